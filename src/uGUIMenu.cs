using System.Collections.Generic;

// The game's uGUI screens. Their layout is an engine asset (a prefab), not written here.
public enum PrefabData { uGUIMenu }
public enum MenuMode { Soubi_Main }

public class uGUIObject {
	// Makes the object of the prefab (the engine instantiates it: stubs/uGUI.cs) and opens it.
	public static T Create<T>(PrefabData prefab) where T : uGUIObject, new() {
		T obj = uGUIHost.Instantiate<T>(prefab);
		obj.Open();
		return obj;
	}

	protected virtual void Open() { }
}

// The uGUI equipment menu. Its members are static as the game calls them: one menu is open at a time.
// The state is per thread (the engine runs its UI on one thread), so games run side by side, as the tests
// do, do not share it.
public class uGUIMenu : uGUIObject {
	[System.ThreadStatic] public static uGUIMenu Current;	// the open menu, null when closed
	[System.ThreadStatic] public static List<CharaParam> CharaParam;
	[System.ThreadStatic] public static bool KeyMode;	// set from sys_save[0x1F] == 0 by menu_soubi_init
	[System.ThreadStatic] public static MenuMode Mode;

	public static bool IsOpen => Current != null;

	protected override void Open() { Current = this; }

	public static void ModeChange(MenuMode mode) { Mode = mode; }

	public static void Close() {
		if(Current != null) uGUIHost.Destroy(Current);
		Current = null;
	}
}
