// The build's scene list, made in code since engine scenes are not written as files: the objects that the
// scripts reach, their inspector fields, and blank placeholder textures and clips named for what they stand for.
// Rects are set for an 800x480 screen (the Screen0 fields) and scaled for a 480x320 one (Screen1).
using System;
using UnityEngine;

public static class Scenes
{
	// The table's rim, where the rackets turn; the table lies in the XZ plane around the origin.
	public const float Radius = 2;
	public const int RayLayer = 8;

	public static readonly (string name, Action build)[] List =
	{
		("FirstLaunch", FirstLaunch),
		("Menu", Menu),
		("LoadScreen", LoadScreen),
		("01", () => Game(false)),
		("02", () => Game(true)),
	};

	static void FirstLaunch()
	{
		Camera(new Vector3(0, 0, -10), Quaternion.identity);
		FirstLoadMenu menu = Root().AddComponent<FirstLoadMenu>();
		menu.ModeRect = Rects(-210, -40, 200, 80, 10, -40, 200, 80, -100, -50, 200, 100);
		menu.ModeTexOff = Off("tilt mode", "buttons mode");
		menu.ModeTexOn = On("tilt mode", "buttons mode");
		menu.LoadingTex = Tex("loading");
	}

	static void Menu()
	{
		Root();
		MainMenu menu = Camera(new Vector3(0, 0, -10), Quaternion.identity).AddComponent<MainMenu>();
		// Planes 1 to 5 are children of plane 0, far off screen; a "_fw" clip brings that screen's plane in front
		// of the camera, its "_bw" clip puts plane 0 back.
		string[] screens = { "main", "credits", "options", "player mode", "rules", "difficulty" };
		string[] clips = { "", "MainMenuCredits", "MainMenuOptions", "MainMenuPlayerMode", "MainMenuRules", "MainMenuDifficult" };
		menu.toPlanes = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			menu.toPlanes[i] = Pic(screens[i] + " plane", new Vector3(50 * i, 0, 0), screens[i] + " background", i == 0 ? null : menu.toPlanes[0].transform);
		}
		Animation slide = menu.toPlanes[0].AddComponent<Animation>();
		for (int i = 1; i < 6; i++)
		{
			slide.clipEnds[clips[i] + "_fw"] = new Vector3(-50 * i, 0, 0);
			slide.clipEnds[clips[i] + "_bw"] = Vector3.zero;
		}
		// Offsets from the screen position of each screen's plane.
		menu.MenuButtonsRectScreen0 = Rects(-100, 150, 200, 60, -100, -170, 200, 60, -100, -90, 200, 60, -100, -10, 200, 60, -100, 70, 200, 60, -380, 160, 120, 60);
		menu.ButtonTexOff = Off("exit", "player mode", "options", "rules", "credits", "back");
		menu.ButtonTexOn = On("exit", "player mode", "options", "rules", "credits", "back");
		menu.CreditsRectScreen0 = Rects(-200, -120, 400, 40, -200, -60, 400, 40, -200, 0, 400, 40);
		menu.CreditsText = new[] { "Game design and programming", "Graphics", "Music and sound effects" };
		menu.OptionsRectScreen0 = Rects(-150, -150, 300, 60, -150, -70, 300, 60, -150, 10, 300, 60, -150, 90, 300, 60);
		menu.OptionsTexOff = Off("music on", "music off", "effects on", "effects off", "one life a miss", "two lives a miss", "buttons", "tilt");
		menu.PlayModeRectScreen0 = Rects(-150, -80, 300, 70, -150, 20, 300, 70);
		menu.PlayModeTexOff = Off("vs computer", "vs player");
		menu.PlayModeTexOn = On("vs computer", "vs player");
		menu.RulesRectScreen0 = Rects(-300, 0, 560, 900);
		menu.RulesRectImagesScreen0 = new Rect(-300, 0, 120, 80);
		menu.RulesRectImagesOffset0 = new float[] { 90, 310, 510, 710 };
		menu.RulesImages = Off("rules ball", "rules point", "rules bonus", "rules controls");
		menu.SliderRect0 = new Rect(330, -200, 30, 400);
		menu.DifficultLevelRectScreen0 = Rects(-150, -120, 300, 70, -150, -35, 300, 70, -150, 50, 300, 70);
		menu.DifficultLevelTexOff = Off("easy", "normal", "hard");
		menu.DifficultLevelTexOn = On("easy", "normal", "hard");
		menu.MenuButtonsRectScreen1 = Small(menu.MenuButtonsRectScreen0);
		menu.CreditsRectScreen1 = Small(menu.CreditsRectScreen0);
		menu.OptionsRectScreen1 = Small(menu.OptionsRectScreen0);
		menu.PlayModeRectScreen1 = Small(menu.PlayModeRectScreen0);
		menu.RulesRectScreen1 = Small(menu.RulesRectScreen0);
		menu.RulesRectImagesScreen1 = Small(menu.RulesRectImagesScreen0);
		menu.RulesRectImagesOffset1 = Array.ConvertAll(menu.RulesRectImagesOffset0, y => y * 2 / 3);
		menu.SliderRect1 = Small(menu.SliderRect0);
		menu.DifficultLevelRectScreen1 = Small(menu.DifficultLevelRectScreen0);

		Music(false, Clip("menu intro", 8), Clip("menu loop", 30));
		Obj("Light", new Vector3(0, 5, -5)).AddComponent<ControlLightMenu>().SpeedRotate = new Vector3(0.5f, 0.3f, 0);
		Star("Star left", new Vector3(-9, 5, -1), menu.toPlanes[0].transform, 1);
		Star("Star right", new Vector3(9, 5, -1), menu.toPlanes[0].transform, -1);
		AnimPic picture = Pic("Picture", new Vector3(0, 5.5f, -1), "", menu.toPlanes[0].transform).AddComponent<AnimPic>();
		picture.Pic = Off("picture 1", "picture 2", "picture 3");
		picture.SpeedChange = 0.3f;
	}

	static void LoadScreen()
	{
		GameObject ball = Obj("Ball root", Vector3.zero);
		Pic("Ball", new Vector3(1, 0, 0), "ball", ball.transform);
		Obj("LoadScreen", Vector3.zero).AddComponent<LoadScreen>().toRootBall = ball;
	}

	// A round table seen from above (+z up on screen), the player's racket at the bottom, the computer's, or in
	// "02" the second player's, at the top.
	static void Game(bool twoPlayers)
	{
		Camera(new Vector3(0, 10, 0), Quaternion.Euler(90, 0, 0));
		Root().AddComponent<FPSPrint>();
		Pic("Table", Vector3.zero, "table").AddComponent<BlendLogoStol>();
		// A ring of triggers on the ray layer at the rackets' radius, where the ball's and the tilt's rays meet the
		// rim, and a ring of "OutPlace" triggers outside it.
		for (int i = 0; i < 36; i++)
		{
			Quaternion turn = Quaternion.Euler(0, i * 10, 0);
			Sphere("Rim", turn * new Vector3(0, 0.15f, Radius), 0.3f, true).layer = RayLayer;
			Sphere("Out", turn * new Vector3(0, 0, Radius + 0.7f), 0.3f, true).tag = "OutPlace";
		}

		GameObject ballObject = Show(Sphere("Ball", Vector3.zero, 0.1f, false), "ball");
		ballObject.tag = "Ball";
		ballObject.AddComponent<Rigidbody>();
		BallControl ball = ballObject.AddComponent<BallControl>();

		GameObject starRoot = Obj("Bonus root", Vector3.zero);
		BonusStar star = Show(Sphere("Bonus star", new Vector3(Radius, 0, 0), 0.2f, true, starRoot.transform), "bonus star").AddComponent<BonusStar>();
		star.toBall = ball;
		star.ButtonObjLeft = Pic("Bonus under left button", Vector3.zero, "bonus star");
		star.ButtonObjRight = Pic("Bonus under right button", Vector3.zero, "bonus star");
		star.OffsetPositionStar = new Vector2[2];

		ControlPlayerRacetka player = Racket("Player", "RoketkaPlayer", 0, false, ball, star);
		player.gameObject.GetComponent<AI>().isPlayer = true;
		AccelerometerControl tilt = player.gameObject.AddComponent<AccelerometerControl>();
		tilt.toRaketka = player.toControlSpring.gameObject;
		tilt.toBall = ballObject;
		tilt.AngleDiff = 3;
		tilt.RayLayer = 1 << RayLayer;
		tilt.toBorders = player.gameObject.GetComponent<AI>().toBorders;
		ControlPlayerRacetka top = Racket(twoPlayers ? "Second" : "Computer", "RoketkaEnemy", 180, twoPlayers, ball, star);
		top.SwitchAIControl = top.toControlSpring.isEnemy = !twoPlayers;

		ball.toPlayerRaketka = player.toControlSpring.gameObject;
		ball.toEnemyRaketka = top.toControlSpring.gameObject;
		ball.RayLayer = 1 << RayLayer;
		ball.startRect = new Rect(0, 0, 200, 80);
		ball.StartButtonOff = Tex("start");
		ball.StartButtonOn = Tex("start_on");
		ball.PlayerAudio = new[] { Clip("player hit 1", 1), Clip("player hit 2", 1) };
		ball.EnemyAudio = new[] { Clip("opponent hit 1", 1), Clip("opponent hit 2", 1) };
		ball.OutBallAudio = new[] { Clip("point won", 1), Clip("point lost", 1) };
		ball.WinLooseAudio = new[] { Clip("win", 3), Clip("lose", 3) };
		ball.toCountPlanes = new[] { Pic("Count 1", new Vector3(0, 1, 0), "1"), Pic("Count 2", new Vector3(0, 1, 0), "2"), Pic("Count 3", new Vector3(0, 1, 0), "3") };
		ball.toLifeStarEnemy = new GameObject[3];
		ball.toLifeStarPlayer = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			ball.toLifeStarEnemy[i] = Star("Life top " + (i + 1), new Vector3(-3.5f + 0.4f * i, 1, 2), null, 1);
			ball.toLifeStarPlayer[i] = Star("Life bottom " + (i + 1), new Vector3(-3.5f + 0.4f * i, 1, -2), null, 1);
		}
		ball.Life = new[] { 3, 3 };
		ball.WinTexRect = new Rect(-150, -120, 300, 100);
		ball.WinTexture = Off("you win", "you lose");
		ball.ButtRect0 = Rects(20, 100, 200, 80, 220, 100, 200, 80);
		ball.ButtRect1 = Small(ball.ButtRect0);
		ball.ButtTextureOff = Off("menu", "play again");
		ball.ButtTextureOn = On("menu", "play again");
		ball.MenuRect0 = new Rect(0, 0, 80, 60);
		ball.MenuRect1 = Small(ball.MenuRect0);
		ball.MenuPos = Obj("Pause anchor", new Vector3(3, 0, 2.1f)).transform;
		ball.MenuTexOff = Tex("pause");
		ball.MenuTexOn = Tex("pause_on");
		ball.MenuScreenRect = Rects(-100, -100, 200, 60, -100, -30, 200, 60, 0, 0, 0, 0, 0, 0, 0, 0, -100, 40, 200, 60);
		ball.MenuScreenTexOff = Off("resume", "restart", "main menu");
		ball.MenuScreenTexOn = On("resume", "restart", "main menu");

		Music(true, Clip("game music 1", 60), Clip("game music 2", 60));
	}

	// A racket: a root at the centre holding the body on the rim, which its hinge turns about the centre and which
	// holds the trigger zones and the border markers at its ends. Side.Right turns it toward its local +x end, where
	// the first zone and toBorders[1] stand.
	static ControlPlayerRacetka Racket(string name, string tag, float angle, bool invert, BallControl ball, BonusStar star)
	{
		GameObject root = Obj(name + " racket", Vector3.zero);
		GameObject body = Show(Sphere(name + " body", Quaternion.Euler(0, angle, 0) * new Vector3(0, 0, -Radius), 0.3f, false, root.transform), "racket");
		body.transform.rotation = Quaternion.Euler(0, angle, 0);
		body.tag = tag;
		body.AddComponent<Rigidbody>();
		body.AddComponent<HingeJoint>();
		ControlSpring spring = body.AddComponent<ControlSpring>();
		spring.BasespeedChangeVelosity = 120;
		// A zone counts the other racket; the second player's buttons read the zones from the other side.
		foreach (float end in new[] { 0.45f, -0.45f })
		{
			CallBackRoketkaBody zone = Sphere(name + " zone", new Vector3(end, 0, 0), 0.15f, true, body.transform).AddComponent<CallBackRoketkaBody>();
			zone.isPlayer = tag == "RoketkaPlayer";
			zone.isRight = end > 0 != invert;
		}

		ControlPlayerRacetka control = root.AddComponent<ControlPlayerRacetka>();
		control.toButtonTexOff = Off("left", "right", "bonus");
		control.toButtonTexOn = On("left", "right", "bonus");
		control.toBall = ball;
		control.toControlSpring = spring;
		control.toBonusStar = star;
		// Rect 0 from the left and rect 1 from the right edge, y from the bottom; the second player's buttons are
		// the same rects mirrored.
		control.ControlRectsScreen0 = Rects(170, 110, 150, 100, 170, 110, 150, 100);
		control.ControlRectsScreen1 = Small(control.ControlRectsScreen0);
		control.InvertControl = control.TwoPlayerGame = invert;
		AI ai = root.AddComponent<AI>();
		ai.toEnemyRaketka = body;
		ai.toBall = ball.gameObject;
		ai.toBorders = new[] { Obj(name + " left end", new Vector3(-0.3f, 0, 0), body.transform), Obj(name + " right end", new Vector3(0.3f, 0, 0), body.transform) };
		ai.AngleDiff = 3;
		ai.RandomAngleDiff = 5;
		return control;
	}

	static GameObject Obj(string name, Vector3 localPosition, Transform parent = null)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = localPosition;
		return o;
	}

	static GameObject Show(GameObject o, string texture)
	{
		o.AddComponent<Renderer>().material.mainTexture = Tex(texture);
		return o;
	}

	static GameObject Pic(string name, Vector3 localPosition, string texture, Transform parent = null) => Show(Obj(name, localPosition, parent), texture);

	static GameObject Sphere(string name, Vector3 localPosition, float radius, bool trigger, Transform parent = null)
	{
		SphereCollider collider = Obj(name, localPosition, parent).AddComponent<SphereCollider>();
		collider.radius = radius;
		collider.isTrigger = trigger;
		return collider.gameObject;
	}

	static GameObject Star(string name, Vector3 localPosition, Transform parent, int turn)
	{
		GameObject star = Pic(name, localPosition, "star", parent);
		star.AddComponent<StarsMove>().dirrotate = turn;
		return star;
	}

	static GameObject Camera(Vector3 position, Quaternion rotation)
	{
		GameObject camera = Obj("Camera", position);
		camera.transform.rotation = rotation;
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraControlSize>();
		return camera;
	}

	// Every scene that draws buttons has it.
	static GameObject Root()
	{
		GameObject root = new GameObject("RootScripts");
		root.AddComponent<GUIButtonTouch>();
		return root;
	}

	static void Music(bool isGame, AudioClip first, AudioClip second)
	{
		GameObject music = Obj("Music", Vector3.zero);
		music.AddComponent<AudioSource>();
		ControlSound sound = music.AddComponent<ControlSound>();
		sound.isGame = isGame;
		sound.toClips = new[] { first, second };
	}

	static Texture2D Tex(string name) => new Texture2D { name = name };

	static Texture2D[] Off(params string[] names) => Array.ConvertAll(names, Tex);

	// The pressed look of each button.
	static Texture2D[] On(params string[] names) => Array.ConvertAll(names, n => Tex(n + "_on"));

	static AudioClip Clip(string name, float seconds) => new AudioClip { name = name, length = seconds };

	static Rect[] Rects(params float[] v)
	{
		Rect[] rects = new Rect[v.Length / 4];
		for (int i = 0; i < rects.Length; i++)
		{
			rects[i] = new Rect(v[4 * i], v[4 * i + 1], v[4 * i + 2], v[4 * i + 3]);
		}
		return rects;
	}

	// The 480x320 layout: the 800x480 one scaled to the smaller screen.
	static Rect Small(Rect r) => new Rect(r.x * 0.6f, r.y * 2 / 3, r.width * 0.6f, r.height * 2 / 3);

	static Rect[] Small(Rect[] rects) => Array.ConvertAll(rects, Small);
}
