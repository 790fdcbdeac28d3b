// Stand-in for the host's in-app web view (the platform browser control, not rebuilt): it records each page
// it was asked to open and opens nothing. No network.
using System.Collections.Generic;

public class WebView {
	public readonly List<string> Opened = new List<string>();

	public void Open(string page) { Opened.Add(page); }
}
