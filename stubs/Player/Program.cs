// Stand-in for the Unity player (the host program): starts the game server stand-in, creates the
// scene root `Main`, runs frames and plays the device for a person or a script on standard input.
// Commands: dump, click <name or path>, type <path> <text>, scroll <path> <y>, wait <s>,
// web <url>, open <url>, network on|off, dialog ok|cancel, quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Android;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	private const float FRAME = 1f / 30f;
	private static GameObject _Main;

	public static int Main(string[] args)
	{
		var config = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Config.json")));
		var remote = new Uri(config.RootElement.GetProperty("RemoteUrl").GetString());
		var server = new GameServer.Server(remote.Scheme + "://" + remote.Authority + "/");
		server.Start();

		var commands = new BlockingCollection<string>();
		var reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null) commands.Add(line);
			commands.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		_Main = new GameObject("Main");
		_Main.AddComponent<Main>();
		_Settle(2f);

		while (true)
		{
			string line;
			if (!commands.TryTake(out line, 30))
			{
				if (commands.IsCompleted) break;
				Engine.Frame(FRAME);
				continue;
			}
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Engine.Print("> " + line);
			if (line == "quit") break;
			try
			{
				_Run(line);
			}
			catch (Exception e)
			{
				Engine.Print("[player] " + e.Message);
			}
		}
		Engine.Quit();
		server.Stop();
		return 0;
	}

	private static void _Run(string line)
	{
		string[] parts = line.Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		switch (parts[0])
		{
			case "dump":
				_Dump();
				return;
			case "click":
				_Click(_Find(arg));
				break;
			case "type":
				int space = arg.IndexOf(' ');
				var input = _Find(space < 0 ? arg : arg.Substring(0, space)).GetComponentInChildren<InputField>();
				string text = space < 0 ? string.Empty : arg.Substring(space + 1);
				if (input.characterLimit > 0 && text.Length > input.characterLimit) text = text.Substring(0, input.characterLimit);
				input.text = text;
				input.onValueChanged.Invoke(text);
				input.onEndEdit.Invoke(text);
				break;
			case "scroll":
				int cut = arg.LastIndexOf(' ');
				_Scroll(_Find(arg.Substring(0, cut)), float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture));
				break;
			case "wait":
				_Settle(float.Parse(arg, CultureInfo.InvariantCulture));
				return;
			case "web":
				if (UniWebView.Current == null) throw new Exception("no web view");
				UniWebView.Current.Navigate(arg);
				break;
			case "open":
				_Main.SendMessage("OnDeepLink", arg);
				break;
			case "network":
				Engine.NetworkOn = arg == "on";
				break;
			case "dialog":
				if (!NativeUIFunctions.Answer(arg == "ok")) throw new Exception("no dialog");
				break;
			default:
				throw new Exception("unknown command: " + parts[0]);
		}
		_Settle(1.5f);
	}

	/// <summary>Runs frames for at least `seconds` of game time and until background requests are answered.</summary>
	private static void _Settle(float seconds)
	{
		float end = Time.time + seconds;
		var wall = Stopwatch.StartNew();
		while (Time.time < end || (Engine.Pending > 0 && wall.Elapsed.TotalSeconds < 20))
		{
			Engine.Frame(FRAME);
			if (Engine.Pending > 0) Thread.Sleep(2);
		}
	}

	// --- looking things up as a finger would: the top layer and the topmost view first

	private static IEnumerable<GameObject> _TopFirst(GameObject go)
	{
		if (!go.activeInHierarchy || go.name == "delete") yield break;
		for (int i = go.transform.childCount - 1; i >= 0; i--)
			foreach (var o in _TopFirst(go.transform.GetChild(i).gameObject)) yield return o;
		yield return go;
	}

	private static string _Path(GameObject go)
	{
		var names = new List<string>();
		for (var t = go.transform; t != null && t.gameObject != _Main; t = t.parent) names.Insert(0, t.gameObject.name);
		return string.Join("/", names);
	}

	private static GameObject _Find(string path)
	{
		var found = _TopFirst(_Main).FirstOrDefault(o => ("/" + _Path(o)).EndsWith("/" + path));
		if (found == null) throw new Exception("not found: " + path);
		return found;
	}

	private static void _Click(GameObject go)
	{
		// A Unity click goes to the handler on the object that was hit or on its nearest parent.
		// This one takes the named object, or else its first active descendant (depth first,
		// parents before children) that has a click handler, so clicking a view's name clicks the
		// first button inside it.
		var target = new[] { go }.Concat(_Descendants(go)).FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<IPointerClickHandler>() != null);
		if (target == null) throw new Exception("nothing to click on " + go.name);
		Engine.Print("[click] " + _Path(target));
		foreach (var h in target.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData());
	}

	private static IEnumerable<GameObject> _Descendants(GameObject go)
	{
		foreach (Transform child in go.transform)
		{
			yield return child.gameObject;
			foreach (var o in _Descendants(child.gameObject)) yield return o;
		}
	}

	private static void _Scroll(GameObject go, float y)
	{
		var scroll = go.GetComponent<ScrollRect>();
		var content = scroll != null ? scroll.content : (RectTransform)go.transform;
		for (var t = go.transform; scroll == null && t != null; t = t.parent) scroll = t.GetComponent<ScrollRect>();
		content.anchoredPosition = new Vector2(content.anchoredPosition.x, y);
		// Unity's ScrollRect.onValueChanged passes the normalized scroll position, from 0 to 1.
		// Here it gets the raw anchored y that was just set, so a scroll to 240 reports (0, 240).
		if (scroll != null && scroll.enabled) scroll.onValueChanged.Invoke(new Vector2(0, y));
	}

	// --- what the screen shows

	private static void _Dump()
	{
		foreach (var go in _Descendants(_Main).Where(o => o.activeInHierarchy && o.name != "delete" && !_Path(o).Split('/').Contains("delete")))
		{
			var notes = new List<string>();
			var text = go.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) notes.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
			var image = go.GetComponent<Image>();
			if (image != null && image.enabled && image.sprite != null) notes.Add("[sprite " + image.sprite.name + "]");
			var input = go.GetComponent<InputField>();
			if (input != null) notes.Add("[input \"" + input.text + "\"]");
			var button = go.GetComponent<Button>();
			if (button != null && button.isActiveAndEnabled) notes.Add("[button]");
			foreach (var c in go.GetComponents<MonoBehaviour>())
			{
				var isOn = c.GetType().GetField("isOn");
				if (isOn != null && isOn.FieldType == typeof(bool)) notes.Add((bool)isOn.GetValue(c) ? "[on]" : "[off]");
			}
			// the views themselves (children of Main's layers) are always listed
			if (notes.Count > 0 || go.transform.parent.parent == _Main.transform) Engine.Print(("  " + _Path(go) + " " + string.Join(" ", notes)).TrimEnd());
		}
		if (UniWebView.Current != null) Engine.Print("  [webview] " + (UniWebView.Current.Shown ? "shown " : "hidden ") + UniWebView.Current.PageUrl);
		if (NativeUIFunctions.Current != null) Engine.Print("  [dialog] " + NativeUIFunctions.Current);
		foreach (var n in NotificationFunctions.Scheduled) Engine.Print("  [notification] " + n);
	}
}
