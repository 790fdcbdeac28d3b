using System.Collections.Generic;

public enum PrefabData { uGUIMenu }
public enum MenuMode { Soubi_Main }

public class uGUIObject {
	public static T Create<T>(PrefabData prefab) where T : uGUIObject, new() => new T();
}

public class uGUIMenu : uGUIObject {
	public static List<CharaParam> CharaParam;
	public static bool KeyMode;
	public static void ModeChange(MenuMode mode) { }
}
