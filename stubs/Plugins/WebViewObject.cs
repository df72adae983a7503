// Stand-in for gree's unity-webview WebViewObject (with the project's SetCloseButton addition; the
// native web view is not on this machine). Nothing is shown and nothing is loaded: LoadURL logs the
// URL, the other calls keep their values, and the page callback given to Init is never called.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	string url;
	bool visible;

	public void Init(Action<string> cb)
	{
		callback = cb;
	}

	public void LoadURL(string url)
	{
		this.url = url;
		Debug.Log("WebViewObject.LoadURL " + url + " (no web view here; nothing is loaded)");
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool v)
	{
		visible = v;
	}

	public void SetCloseButton(float scale, int x, int y, int rot)
	{
	}
}
