// Stand-in for the analytics service: sends nothing and records each event (index, count) in order.
using System.Collections.Generic;

public class Analytics {
	public readonly List<(int idx, int n)> Events = new List<(int idx, int n)>();
	public void Send(int idx, int n) { Events.Add((idx, n)); }
}
