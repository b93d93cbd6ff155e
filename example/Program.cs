// Plays the Unity player's part on the stand-in: starts scene 0 of the build list, takes the phone's touch, keys
// and tilt from typed commands, one a line, and prints what is on screen after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1 / 60f;
	const string Usage = "commands: click X Y, hold X Y, release, key NAME [SECONDS], tilt X Y Z, wait SECONDS, quit";

	public static void Main(string[] args)
	{
		string[] size = (args.Length > 0 ? args[0] : "800x480").Split('x');
		Start(int.Parse(size[0]), int.Parse(size[1]), "playerprefs.txt");
		Console.Write(Listing());
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.Write(Do(line) ? Listing() : Usage + "\n");
		}
	}

	// The build's scenes, a device held upright, scene 0 loaded and its first frame run.
	public static void Start(int width, int height, string prefsPath)
	{
		Engine.Start(width, height, prefsPath, Scenes.List);
		Input.acceleration = new Vector3(0, -1, 0);
		Engine.Load(0);
		Engine.Frame(FrameTime);
	}

	// One command, coordinates in GUI pixels (y from the top); false when it is not understood.
	public static bool Do(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
			switch (words.FirstOrDefault())
			{
				case "click":
					Press(Number(1), Number(2));
					Frames(1);
					Release();
					Frames(1);
					return true;
				case "hold":
					Press(Number(1), Number(2));
					Frames(1);
					return true;
				case "release":
					Release();
					Frames(1);
					return true;
				case "key":
					KeyCode key = Enum.Parse<KeyCode>(words[1], true);
					Input.keys.Add(key);
					Frames(words.Length > 2 ? Number(2) / FrameTime : 1);
					Input.keys.Remove(key);
					return true;
				case "tilt":
					Input.acceleration = new Vector3(Number(1), Number(2), Number(3));
					Frames(1);
					return true;
				case "wait":
					Frames(Number(1) / FrameTime);
					return true;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
		}
		return false;
	}

	// A touch that is also the mouse, as on a phone.
	static void Press(float x, float y)
	{
		Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		Input.mouseHeld = true;
		Input.touches.Clear();
		Input.touches.Add(new Vector2(x, Screen.height - y));
	}

	static void Release()
	{
		Input.mouseHeld = false;
		Input.touches.Clear();
	}

	static void Frames(float count)
	{
		for (int i = 0; i < Math.Max(1, (int)Math.Round(count)) && !Engine.HasQuit; i++)
		{
			Engine.Frame(FrameTime);
		}
	}

	public static bool OnScreen(Rect r) => r.x < Screen.width && r.x + r.width > 0 && r.y < Screen.height && r.y + r.height > 0;

	// The scene, each GUI draw of the last frame that meets the screen, each object with an enabled renderer, and
	// the sounds played since the last listing.
	public static string Listing()
	{
		string text = "== scene " + Application.loadedLevelName + (Engine.HasQuit ? ", quit" : "") + "\n";
		foreach ((string kind, string what, Rect rect) in GUI.Drawn.Where(d => OnScreen(d.rect)))
		{
			text += "  " + kind + " \"" + what?.Split('\n')[0] + "\" " + rect + "\n";
		}
		foreach (GameObject o in Engine.Objects.Where(o => o.renderer != null && o.renderer.enabled))
		{
			text += "  " + o.name + " at " + o.transform.position + ": " + o.renderer.material.mainTexture?.name + "\n";
		}
		foreach (AudioSource sound in AudioSource.Played)
		{
			text += "  sound " + sound.clip.name + (sound.mute ? " (muted)" : "") + "\n";
		}
		AudioSource.Played.Clear();
		return text;
	}
}
