// Stand-in for Unity's renderer: it draws nothing and records each primitive the game hands it, in order,
// so that a frame can be read back (tests, example/). Textures are blank placeholders.
using System.Collections.Generic;
using System.Linq;

public class Texture {
	public readonly int Id;
	public Texture(int id) { Id = id; }
}

public class Prim {
	// Kind: "sprite" (pattern id), "quad" (texture id in Ptn and source rect), "rect", "text", "window" (Cur = cursor
	// style), "clip", "flush", and "number" (a number drawn with digit sprites: Text = its digits, X, W = the span).
	public string Kind, Text;
	public int Ptn = -1, X, Y, W, H, Color, Alpha = 100, Size, Flags, Cur, SrcX, SrcY, SrcW, SrcH;
	public float Sx = 1, Sy = 1;
	public bool Mirror;

	public override string ToString() {
		switch (Kind) {
			case "text": return $"text \"{Text}\" at {X},{Y} size {Size} colour {Color:x6} flags {Flags}";
			case "sprite": return $"sprite {Ptn} at {X},{Y} {W}x{H} alpha {Alpha}{(Mirror ? " mirrored" : "")}";
			case "quad": return $"quad texture {Ptn} at {X},{Y} {W}x{H} alpha {Alpha}";
			case "number": return $"number \"{Text}\" at {X},{Y} width {W} colour {Color:x6}";
			case "window": return $"window {X},{Y} {W}x{H} type {Flags} cur {Cur} alpha {Alpha}";
			case "rect": return $"rect {X},{Y} {W}x{H} argb {Color:x8}";
			case "clip": return $"clip {X},{Y} {W}x{H}";
			default: return Kind;
		}
	}
}

public class Renderer {
	public readonly List<Prim> Prims = new List<Prim>();

	public void Add(Prim p) { Prims.Add(p); }
	public void Clear() { Prims.Clear(); }
	// Text and the numbers drawn with digit sprites.
	public IEnumerable<string> Texts => Prims.Where(p => p.Kind == "text" || p.Kind == "number").Select(p => p.Text);
	public bool HasText(string s) => Texts.Any(t => t != null && t.Contains(s));
}
