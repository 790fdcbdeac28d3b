// Stand-in for the device storage: each save block is a file in a folder.
public class Storage {
	public static string DefaultFolder = "save";
	public string Folder = DefaultFolder;
}
