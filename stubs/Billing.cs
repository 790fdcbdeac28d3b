// Stand-in for the billing (in-app purchase) service: it answers "unpaid": 0 points held on the store's side
// and nothing bought. Only a test's own code may set Points.
public class Billing {
	public int Points;
	// What the store holds for the player; no request leaves the machine.
	public int QueryPoints() => Points;
}
