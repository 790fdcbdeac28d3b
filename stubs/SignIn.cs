// Stand-in for the game-service sign-in (Google Play Games: achievements and sign-in button): it answers
// "not signed in" and signs in to nothing.
public class SignIn {
	public bool SignedIn => false;
}
