// Stand-in for the host's 3D character models (Unity scene objects): builds nothing and records each request
// as text ("scale 0 3,3,3", "anim 0 0", "img_get 1 ...", "img_del 2", "del ..."), in order.
using System.Collections.Generic;

public class Models3D {
	public readonly List<string> Requests = new List<string>();
	public void Request(string what) { Requests.Add(what); }
}
