// One test for each job in the jobs list, through the scripts as the program joins them.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts a fresh game through the Game helpers and reads shared static state such as
/// MainMenu's options, Engine.objects, GUI.Drawn and AudioSource.Played, so the assembly turns off
/// parallel runs.
/// </summary>
public class JobTests
{
	[Theory]
	[InlineData("tilt mode", 1)]
	[InlineData("buttons mode", 0)]
	public void FirstLaunchSavesTheModeAndALaterStartOpensTheMenu(string mode, int accel)
	{
		// With no PlayerPrefs lines on file, the game opens on its first-run screen, which offers
		// the two control modes.
		Game.Start();
		Assert.True(Game.Drawn("tilt mode") && Game.Drawn("buttons mode"));
		Game.Click(mode);
		Assert.Equal("Menu", Application.loadedLevelName);
		// The click writes exactly these five lines in this order. SoundMusic and SoundFX come out
		// 0 because Game.Start cleared both flags.
		Assert.Equal(new[] { "NoFirstRun=1", "Accel=" + accel, "SoundMusic=0", "SoundFX=0", "LifeScale=1" }, File.ReadAllLines(Game.Prefs));
		MainMenu.AccelState = accel == 0;
		// Program.Start is called directly because Game.Start would delete this prefs file and
		// make an empty one.
		Program.Start(800, 480, Game.Prefs);
		// A start that finds NoFirstRun on file shows the loading picture and goes on to the menu,
		// not to the mode choice.
		Assert.True(Game.Drawn("loading"));
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(accel == 1, MainMenu.AccelState);
	}

	[Theory]
	[InlineData(800, 480, ScreenSize.NexusOne, 7.5f, 200, 2.4f, 150, 80)]
	[InlineData(480, 320, ScreenSize.HTCLegend, 9.4f, 120, 2.7f, 90, 48)]
	public void TheScreenWidthPicksTheLayout(int width, int height, ScreenSize size, float menuView, float menuButton, float gameView, float racketButton, float pauseButton)
	{
		// Both sizes are landscape. The layout and its pixel sizes are checked against
		// MainMenu.NumScreenSize.
		Game.Start(width, height);
		Assert.Equal(size, MainMenu.NumScreenSize);
		// This click gets past the first-run screen, and the wait lets the menu draw its buttons.
		Game.Click("buttons mode");
		Game.Do("wait 0.1");
		Assert.Equal(menuView, Camera.mainCamera.orthographicSize);
		Assert.Equal(menuButton, GUI.Drawn.First(d => d.what == "options").rect.width, 3);
		// The game scene is loaded straight from the menu, skipping the difficulty and load
		// screens.
		Application.LoadLevel("01");
		Game.Do("wait 0.1");
		Assert.Equal(gameView, Camera.mainCamera.orthographicSize);
		Assert.Equal(racketButton, GUI.Drawn.First(d => d.what == "left").rect.width, 3);
		Assert.Equal(pauseButton, GUI.Drawn.First(d => d.what == "pause").rect.width, 3);
	}

	[Fact]
	public void MenuButtonsBringEachScreenInFrontAndBackReturns()
	{
		Game.Menu();
		// The screen in front is the plane at the world origin. Plane 0 is the main menu, and the
		// pairs below give each button's plane.
		GameObject[] planes = Camera.mainCamera.GetComponent<MainMenu>().toPlanes;
		foreach ((string button, int plane) in new[] { ("player mode", 3), ("options", 2), ("rules", 4), ("credits", 1) })
		{
			Game.Open(button);
			Assert.Equal(Vector3.zero, planes[plane].transform.position);
			Game.Open("back");
			Assert.Equal(Vector3.zero, planes[0].transform.position);
		}
		// The exit button ends the program, which the engine records in HasQuit.
		Game.Click("exit");
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void OptionsFlipOnATapAndAreSavedOnLeaving()
	{
		Game.Menu();
		Game.Open("options");
		// All four taps happen in a single frame, each flipping one option.
		foreach (string option in new[] { "music on", "effects on", "one life a miss", "buttons" })
		{
			Game.Click(option);
		}
		// One frame runs so the labels drawn after the taps can be read.
		Game.Do("wait 0");
		// The labels name the saved state. SoundMusic=1 goes with "music off", and the sound test
		// shows that SoundMusic true mutes the music.
		Assert.True(Game.Drawn("music off") && Game.Drawn("effects off") && Game.Drawn("two lives a miss") && Game.Drawn("tilt"));
		// The taps alone leave the file as Game.Menu wrote it.
		Assert.Equal(new[] { "NoFirstRun=1" }, File.ReadAllLines(Game.Prefs));
		Game.Click("back");
		// Leaving the options screen writes all five settings.
		Assert.Equal(new[] { "NoFirstRun=1", "Accel=1", "SoundMusic=1", "SoundFX=1", "LifeScale=2" }, File.ReadAllLines(Game.Prefs));
	}

	[Fact]
	public void CreditsShowThreeLinesAndTheRulesScrollWithTheSlider()
	{
		Game.Menu();
		Game.Open("credits");
		// Only text drawn inside the screen is counted, so labels of screens pushed out of view
		// are left out.
		Assert.Equal(3, GUI.Drawn.Count(d => d.kind == "text" && Program.OnScreen(d.rect)));
		Game.Open("back");
		Game.Open("rules");
		// The "Rules\n" prefix picks the heading and not the two "rules …" pictures that also
		// start with "Rules".
		float Top(string what) => GUI.Drawn.First(d => d.what.StartsWith(what)).rect.y;
		Assert.Equal((50, 140, 760), (Top("Rules\n"), Top("rules ball"), Top("rules controls")));
		Rect slider = GUI.Drawn.First(d => d.kind == "slider" && Program.OnScreen(d.rect)).rect;
		// The slider is held near its left edge at its bottom y and then let go.
		Game.Do("hold " + (slider.x + 5) + " " + (slider.y + slider.height));
		Game.Do("release");
		// Every item moves up by the same 450 pixels: 50 → -400, 140 → -310 and 760 → 310.
		Assert.Equal((-400, -310, 310), (Top("Rules\n"), Top("rules ball"), Top("rules controls")));
	}

	[Fact]
	public void ADifficultyOpensTheLoadScreenWhichLoadsTheGameAtIt()
	{
		Game.Menu();
		Game.Open("player mode");
		Game.Open("vs computer");
		// Choosing a difficulty opens the load screen first. Only a later frame loads the game
		// scene.
		Game.Click("hard");
		Assert.Equal("LoadScreen", Application.loadedLevelName);
		Game.Do("wait 0.05");
		Assert.Equal("01", Application.loadedLevelName);
		// 150 degrees a second is the computer racket's top speed on hard. The tilt test shows 120
		// on normal.
		Assert.Equal(150, Game.Get<ControlSpring>("Computer body").speedChangeVelosity);
	}

	[Fact]
	public void VsPlayerOpensTheTwoPlayerSceneWhoseTopRacketAnswersZXAndItsButtons()
	{
		Game.Menu();
		Game.Open("player mode");
		// The wait after this click is what loads scene "02".
		Game.Click("vs player");
		Game.Do("wait 0.05");
		Assert.Equal("02", Application.loadedLevelName);
		ControlSpring top = Game.Get<ControlSpring>("Second body");
		// Holding X turns the top racket at -120 degrees a second, and holding Z turns it at +120.
		Game.Do("key X 0.2");
		Assert.Equal(-120, top.hingeJoint.motor.targetVelocity);
		Game.Do("key Z 0.2");
		Assert.Equal(120, top.hingeJoint.motor.targetVelocity);
		// Click coordinates count y down from the top of the 480-pixel screen. A hold at y 160
		// lands on the top racket's side and moves only that racket.
		Game.Do("hold 705 160");
		Game.Do("wait 0.1");
		Assert.Equal(-1, top.directionMove);
		Assert.Equal(0, Game.Get<ControlSpring>("Player body").directionMove);
	}

	[Fact]
	public void AMissCostsALifeAndServesAgainFasterWhichTheRacketSendsBack()
	{
		// The serve goes straight along -z at the normal speed of 3.
		BallControl ball = Game.Play(3);
		Game.Click("start");
		Assert.Equal(new Vector3(0, 0, -3), ball.rigidbody.velocity);
		Vector3 serve = Vector3.zero;
		foreach (int lives in new[] { 2, 1 })
		{
			// Holding the key for half a second moves the player's racket out of the ball's path,
			// so the serve is missed.
			Game.Do("key LeftArrow 0.5");
			Assert.True(Game.Until(() => ball.Life[1] == lives, 1));
			// The "Count 3" picture is the countdown shown before the ball is served again.
			Assert.True(Game.Get<Renderer>("Count 3").enabled);
			Assert.True(Game.Until(() => ball.rigidbody.velocity.magnitude > 0, 2));
			serve = ball.rigidbody.velocity;
			// An angle of 0 to the racket's position, measured from the table centre at the
			// origin, means the new serve is aimed straight at the player's racket.
			Assert.Equal(0, Vector3.Angle(serve, GameObject.Find("Player body").transform.position), 1);
		}
		Assert.Equal((true, false, false), (Game.Get<Renderer>("Life bottom 1").enabled, Game.Get<Renderer>("Life bottom 2").enabled, Game.Get<Renderer>("Life bottom 3").enabled));
		// After two misses the serve has grown from 3 to 3.5.
		Assert.Equal(3.5f, serve.magnitude, 3);
		Assert.True(Game.Until(() => ball.HitPlayerRaketka));
		Assert.Equal(180, Vector3.Angle(serve, ball.rigidbody.velocity), 1);
		// 3.5 plus the normal step of 0.1 from one hit gives 3.6.
		Assert.Equal(3.6f, ball.Acceleration, 3);
	}

	[Fact]
	public void WhenTheLastLifeGoesTheLosePictureAndSoundShowAndMenuReturns()
	{
		BallControl ball = Game.Play(3);
		// With one life left, the next miss ends the game.
		ball.Life[1] = 1;
		Game.Click("start");
		Game.Do("key LeftArrow 0.5");
		Assert.True(Game.Until(() => ball.ShowGameState() == 1, 1));
		// One more frame draws the end picture.
		Game.Do("wait 0");
		Assert.True(Game.Drawn("you lose"));
		Assert.Contains(AudioSource.Played, s => s.clip.name == "lose");
		Game.Click("menu");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PauseNearlyStopsTimeAndOffersResumeRestartAndMainMenu()
	{
		BallControl ball = Game.Play(3);
		Game.Click("start");
		Game.Click("pause");
		Vector3 at = ball.transform.position;
		// While paused, a second of frames leaves the ball where it stopped.
		Game.Do("wait 1");
		Assert.Equal(at, ball.transform.position);
		Game.Click("resume");
		Game.Do("wait 0.1");
		Assert.NotEqual(at, ball.transform.position);
		Game.Click("pause");
		Game.Click("restart");
		Game.Do("wait 0");
		Assert.True(Game.Drawn("start"));
		Game.Click("pause");
		Game.Click("main menu");
		// Leaving for the menu from the pause screen has to put time back to its normal scale.
		Assert.Equal(("Menu", 1f), (Application.loadedLevelName, Time.timeScale));
	}

	[Fact]
	public void HoldingAButtonTurnsTheRacketButNotIntoTheOtherOne()
	{
		Game.Play(4);
		GameObject player = GameObject.Find("Player body"), top = GameObject.Find("Second body");
		// The point (705, 420) is the player's right-hand button.
		Game.Do("hold 705 420");
		Game.Do("wait 0.25");
		Assert.Equal(-120, player.GetComponent<HingeJoint>().motor.targetVelocity);
		Assert.InRange(Game.Angle(player.transform.position), -70, -55);
		Game.Do("release");
		Game.Do("key LeftArrow 0.25");
		Assert.InRange(Game.Angle(player.transform.position), -100, -85);
		// The other racket a little further on toward the right: the racket stops short of it.
		Game.Turn(top, 135);
		Game.Do("hold 705 420");
		// Two seconds of holding would carry the racket well past the other one. Instead the motor
		// must stop, with the bodies still more than 0.6 units apart.
		Game.Do("wait 2");
		Assert.Equal(0, player.GetComponent<HingeJoint>().motor.targetVelocity);
		Assert.True(Vector3.Distance(player.transform.position, top.transform.position) > 0.6f);
	}

	[Fact]
	public void TiltTurnsTheRacketTowardItsPointSlowingAndStoppingThere()
	{
		Game.Play(3, tilt: true);
		ControlSpring spring = Game.Get<ControlSpring>("Player body");
		// The tilt vector has length 1 and points to the racket's target near -45 degrees on the
		// table.
		Game.Do("tilt -0.707 -0.707 0");
		Game.Do("wait 0.1");
		Assert.Equal((-1, 120), (spring.directionMove, spring.speedChangeVelosity));
		Game.Do("wait 2");
		Assert.Equal(0, spring.directionMove);
		// Near its target the racket slows below its full speed of 120.
		Assert.True(spring.speedChangeVelosity < 120);
		Assert.InRange(Game.Angle(spring.transform.position), -48, -42);
	}

	[Fact]
	public void TheComputerTurnsToWhereTheBallMeetsTheRimAndReturnsIt()
	{
		BallControl ball = Game.Play(3, DifLevel.Hard);
		ControlSpring spring = Game.Get<ControlSpring>("Computer body");
		AI ai = Game.Get<AI>("Computer racket");
		Assert.Equal(150, spring.speedChangeVelosity);
		// A ball from the player's side toward the top left of the rim.
		ball.HitPlayerRaketka = true;
		// The velocity (-2.1, 0, 2.1) points at 135 degrees, toward the top left, with a speed of
		// about 2.97.
		ball.rigidbody.velocity = new Vector3(-2.1f, 0, 2.1f);
		Game.Do("wait 0.1");
		Assert.Equal(-150, spring.hingeJoint.motor.targetVelocity);
		// The aim is recorded so the test can show that a new one is drawn after the computer's
		// hit.
		float aim = ai.RandomAngle;
		Assert.True(Game.Until(() => !ball.HitPlayerRaketka, 2));
		Assert.NotEqual(aim, ai.RandomAngle);
	}

	[Fact]
	public void TheStarIsCollectedActivatedByADoubleTapAndSteersThePlayersRacketUntilItsHit()
	{
		// A seed whose first spawn lands on a racket, so the star must be cast again.
		Random.seed = 5;
		BallControl ball = Game.Play(3, DifLevel.Easy);
		BonusStar star = Game.Get<BonusStar>("Bonus star");
		GameObject player = GameObject.Find("Player body"), computer = GameObject.Find("Computer body");
		// The star must first show between 9.8 and 10.1 seconds. Its new spot must be more than
		// 0.5 units from both rackets.
		Game.Do("wait 9.8");
		Assert.False(star.renderer.enabled);
		Game.Do("wait 0.3");
		Assert.True(star.renderer.enabled);
		Assert.True(Vector3.Distance(star.transform.position, computer.transform.position) > 0.5f);
		Assert.True(Vector3.Distance(star.transform.position, player.transform.position) > 0.5f);
		Game.Do("key RightArrow 0.1");
		// Turning the player's racket by this difference sets it on the star's bearing, so the
		// star is collected.
		Game.Turn(player, Game.Angle(player.transform.position) - Game.Angle(star.transform.position));
		Game.Do("wait 0.05");
		Assert.Equal(SideBonus.Player, star.BonusGiven);
		Assert.False(star.renderer.enabled);
		Vector3 under = Camera.mainCamera.WorldToScreenPoint(star.ButtonObjRight.transform.position);
		// WorldToScreenPoint counts y up from the bottom. The button at y 60 is therefore at 480 -
		// 60 = 420 from the top, where the clicks below land.
		Assert.Equal((true, 705.0, 60.0), (star.ButtonObjRight.renderer.enabled, System.Math.Round(under.x), System.Math.Round(under.y)));
		// Two clicks in the same moment count as the double tap.
		Game.Do("click 705 420");
		Game.Do("click 705 420");
		Assert.Equal(SideBonus.Activate, star.BonusGiven);
		// Served at the racket, which is then put aside: the computer brings it back to the ball.
		Game.Turn(player, Game.Angle(player.transform.position) + 90);
		Game.Click("start");
		Game.Turn(player, -30);
		Assert.True(Game.Until(() => ball.HitPlayerRaketka, 1));
		// When the player hits the ball, the active bonus ends. The star comes back within the
		// next 11 seconds.
		Assert.Equal(SideBonus.None, star.BonusGiven);
		Assert.True(Game.Until(() => star.renderer.enabled, 11));
	}

	[Fact]
	public void TheMenuPlaysItsIntroThenLoopsAndTheGamePlaysItsSounds()
	{
		Game.Menu();
		AudioSource music = Game.Get<AudioSource>("Music");
		Assert.Equal(("menu intro", false), (music.clip.name, music.loop));
		// After eight seconds the intro clip has run out, since a clip that does not loop only
		// plays for its length. The loop then takes over.
		Game.Do("wait 8");
		Assert.Equal(("menu loop", true, false), (music.clip.name, music.loop, music.mute));
		MainMenu.SoundMusic = true;
		// The mute follows SoundMusic within one frame.
		Game.Do("wait 0");
		Assert.True(music.mute);
		BallControl ball = Game.Play(3);
		music = Game.Get<AudioSource>("Music");
		Assert.True(music.loop && music.isPlaying && music.clip.name.StartsWith("game music"));
		// A miss plays its sound even when the effects are off; a hit plays one only when they are on.
		MainMenu.SoundFX = true;
		Game.Click("start");
		Game.Do("key LeftArrow 0.5");
		Assert.True(Game.Until(() => ball.Life[1] == 2, 1));
		Assert.True(Game.Until(() => ball.HitPlayerRaketka, 3));
		// Apart from the game music, only the miss sound was played; the player's hit made no
		// sound.
		Assert.Equal(new[] { "point lost" }, AudioSource.Played.Select(s => s.clip.name).Where(n => !n.StartsWith("game music")));
		MainMenu.SoundFX = false;
		Assert.True(Game.Until(() => !ball.HitPlayerRaketka, 3));
		Assert.Contains(AudioSource.Played, s => s.clip.name.StartsWith("opponent hit"));
	}

	[Fact]
	public void PicturesLogoLightStarsAndTheLoadScreensBallMove()
	{
		Game.Menu();
		Renderer picture = Game.Get<Renderer>("Picture");
		Transform light = GameObject.Find("Light").transform;
		Quaternion lightAim = light.localRotation;
		string frames = "";
		Game.Do("wait 0.15");
		for (int i = 0; i < 7; i++)
		{
			// The last character of the texture's name, sampled every 0.3 seconds, gives the
			// picture's frame.
			frames += picture.material.mainTexture.name[^1];
			Game.Do("wait 0.3");
		}
		Assert.Equal("1233212", frames);
		Assert.NotEqual(lightAim, light.localRotation);
		Engine.Load(2);
		Transform ball = GameObject.Find("Ball").transform;
		Game.Do("wait 0");
		// After one frame the load screen's ball has turned 100 degrees a second times the frame
		// time about the centre, measured from +x.
		Assert.Equal(100 * Program.FrameTime, Vector3.Angle(new Vector3(1, 0, 0), ball.position), 2);
		Assert.Equal("01", Application.loadedLevelName);
		Game.Do("wait 1");
		Assert.Equal(0.01f, GameObject.Find("Table").renderer.material.GetFloat("_Blend"), 3);
		// The counted rate stays near the 60 frames a second that the engine runs.
		Assert.InRange(Game.Get<FPSPrint>("RootScripts").OutFps(), 58, 62);
		Transform star = GameObject.Find("Life top 1").transform;
		Quaternion starAim = star.localRotation;
		Game.Do("wait 0.1");
		Assert.NotEqual(starAim, star.localRotation);
		Game.Click("pause");
		starAim = star.localRotation;
		Game.Do("wait 0.5");
		// While the game is paused, the life stars stop turning.
		Assert.Equal(starAim, star.localRotation);
	}
}
