// The example: plays the Unity engine's part for the game's scripts. It loads a scene built in
// code (Scenes.cs), then reads commands from standard input: look, click N|NAME, wait S, pause,
// resume, rate, remind, cancel.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : "Start");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Limiting the split to two parts keeps the rest of the line as one argument, so a
			// name with spaces can still be clicked.
			var words = line.Trim().Split(' ', 2);
			switch (words[0])
			{
				case "look":
					var items = Items();
					for (int i = 0; i < items.Count; i++) Console.WriteLine("{0}. {1}", i + 1, Describe(items[i]));
					if (RateMe.prompt != null) Console.WriteLine("Rating prompt: " + RateMe.prompt);
					break;
				case "click":
					Click(words[1]);
					break;
				case "wait":
					Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "pause":
				case "resume":
					// Every scene object gets the message: true for "pause", false for "resume".
					foreach (var go in Engine.SceneObjects) go.SendMessage("OnApplicationPause", words[0] == "pause");
					break;
				case "rate":
				case "remind":
				case "cancel":
					if (RateMe.prompt == null) Console.WriteLine("No rating prompt is open");
					else RateMeListener.Answer(words[0]);
					break;
				case "":
					break;
				default:
					Console.WriteLine("Commands: look, click N|NAME, wait S, pause, resume, rate, remind, cancel");
					break;
			}
		}
	}

	// What is on screen: objects with a label, sprite, texture or click handler, then the OnGUI
	// buttons (as their text).
	static List<object> Items()
	{
		// An object counts as on screen if it has a widget or any script with an OnClick method,
		// whatever its visibility.
		var objects = Engine.SceneObjects.Where(o => o.GetComponent<UIWidget>() != null
			|| o.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null));
		// Scene objects come before the OnGUI buttons, and the list is rebuilt for each command,
		// so a number given to "click" can point to a different item after the scene changes.
		return objects.Cast<object>().Concat(GUI.buttons).ToList();
	}

	static string Describe(object item)
	{
		if (item is string button) return "button \"" + button + "\"";
		var go = (GameObject)item;
		var widget = go.GetComponent<UIWidget>();
		var shown = widget is UILabel label ? " \"" + label.text + "\""
			: widget is UISprite sprite ? " sprite " + sprite.spriteName
			: widget is UITexture texture ? " texture " + texture.material?.mainTexture?.name : "";
		var p = go.transform.localPosition;
		var scale = go.transform.localScale;
		// Adding 0.0 turns the -0 that rounding a small negative gives into 0, so such a value
		// prints as "0", not "-0".
		return string.Format(CultureInfo.InvariantCulture, "{0}{1} x {2} y {3}{4}", go.name, shown, Math.Round(p.x, 1) + 0.0, Math.Round(p.y, 1) + 0.0,
			scale.x == 1 && scale.y == 1 && scale.z == 1 ? "" : " scale " + scale);
	}

	static void Click(string what)
	{
		var items = Items();
		// A number in range picks by position. Any other text picks the first object whose name,
		// or button whose text, matches it exactly.
		var item = int.TryParse(what, out int n) && n >= 1 && n <= items.Count ? items[n - 1]
			: items.FirstOrDefault(i => (i as GameObject)?.name == what || i as string == what);
		if (item is GameObject go) go.SendMessage("OnClick");
		else if (item is string button)
		{
			GUI.pressed = button;
			// One frame is run so the OnGUI code sees the press.
			Engine.Frame();
		}
		else Console.WriteLine("Nothing to click: " + what);
	}
}
