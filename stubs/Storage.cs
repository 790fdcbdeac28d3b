// Stand-in for the device storage: each save block is a file in a folder ("block<n>.dat": the start cell
// as 4 bytes, then the cells, little-endian).
using System.IO;

public class Storage {
	public static string DefaultFolder = "save";
	public string Folder = DefaultFolder;

	string PathOf(int block) => Path.Combine(Folder, "block" + block + ".dat");

	public void Write(int block, byte[] data) {
		Directory.CreateDirectory(Folder);
		File.WriteAllBytes(PathOf(block), data);
	}

	// The block's bytes, or null when it was never saved.
	public byte[] Read(int block) {
		string p = PathOf(block);
		return File.Exists(p) ? File.ReadAllBytes(p) : null;
	}
}
