using UnityEngine;

public class GSYS : MonoBehaviour {
	// The character models, one handle per character id.
	public static object[] cobj_data_obj = new object[8];
}
