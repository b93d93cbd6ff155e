// Starts the game as the program does, each test with its own PlayerPrefs file, and plays it as the device does.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	public static string Prefs;

	// A new start: the scripts' saved options as a new process has them, the given PlayerPrefs lines on file.
	public static void Start(int width = 800, int height = 480, params string[] prefs)
	{
		MainMenu.SoundMusic = MainMenu.SoundFX = MainMenu.AccelState = MainMenu.NoFirstRun = false;
		MainMenu.LifeScale = 0;
		MainMenu.DifficultLevel = DifLevel.Normal;
		if (Prefs != null)
		{
			File.Delete(Prefs);
		}
		Prefs = Path.Combine(System.AppContext.BaseDirectory, Path.GetRandomFileName());
		if (prefs.Length > 0)
		{
			File.WriteAllLines(Prefs, prefs);
		}
		Program.Start(width, height, Prefs);
	}

	// A started game scene ("01" or "02"), as the menu leaves it, LifeScale 1.
	public static BallControl Play(int scene, DifLevel level = DifLevel.Normal, bool tilt = false)
	{
		Start();
		MainMenu.DifficultLevel = level;
		MainMenu.AccelState = tilt;
		MainMenu.LifeScale = 1;
		Engine.Load(scene);
		Do("wait 0.05");
		return Get<BallControl>("Ball");
	}

	public static void Do(string command) => Assert.True(Program.Do(command));

	public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	public static bool Drawn(string what) => GUI.Drawn.Any(d => d.what == what && Program.OnScreen(d.rect));

	// A click on the centre of the drawn rect of that texture that meets the screen.
	public static void Click(string texture)
	{
		Rect r = GUI.Drawn.First(d => d.what == texture && Program.OnScreen(d.rect)).rect;
		Do("click " + (r.x + r.width / 2) + " " + (r.y + r.height / 2));
	}

	// A click on a menu button, then the frames that bring its screen in front.
	public static void Open(string button)
	{
		Click(button);
		Do("wait 0.1");
	}

	// Waits until the condition holds, at most the given seconds; says whether it came.
	public static bool Until(System.Func<bool> condition, float seconds = 10)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++)
		{
			Do("wait 0");
		}
		return condition();
	}

	// The menu, as a later start opens it.
	public static void Menu()
	{
		Start(800, 480, "NoFirstRun=1");
		Do("wait 0.1");
	}

	// Turns a racket's body about the table's centre, as its hinge does.
	public static void Turn(GameObject body, float degrees)
	{
		Quaternion turn = Quaternion.Euler(0, degrees, 0);
		body.transform.position = turn * body.transform.position;
		body.transform.rotation = turn * body.transform.rotation;
	}

	// The direction's angle on the table, counter-clockwise from +x as seen from above.
	public static float Angle(Vector3 v) => (float)(System.Math.Atan2(v.z, v.x) * 180 / System.Math.PI);
}
