// Stand-in for Unity's prefab instantiation (the uGUI screens' prefabs are engine assets): makes and
// releases the object; nothing is shown.
public static class uGUIHost {
	public static T Instantiate<T>(PrefabData prefab) where T : new() => new T();
	public static void Destroy(object obj) { }
}
