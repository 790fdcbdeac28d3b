// Stand-in for the host's sound player: plays nothing and records each request (sound id, argument) in order.
using System.Collections.Generic;

public class Sound {
	public readonly List<(int id, int a)> Requests = new List<(int id, int a)>();
	public void Play(int id, int a) { Requests.Add((id, a)); }
}
