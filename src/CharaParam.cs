// Stat increase for one character, handed to AddCharaParam and listed in the uGUI equipment menu.
public class CharaParam {
	public int ID, STR, VIT, MND, SPD, MaxHP, MaxMP;

	public CharaParam(int id) {
		ID = id;
	}
}
