// The rules, branches and error paths that the jobs rest on.
using UnityEngine;
using Xunit;

/// <summary>
/// The rules behind the jobs, driven through the same Game helpers and a fresh game each time.
/// </summary>
public class RuleTests
{
	[Fact]
	public void TheComputerTurnsTowardTheCloserBorderAndStopsInsideTheDeadZone()
	{
		Game.Play(3);
		AI ai = Game.Get<AI>("Computer racket");
		// Zeroing the random offsets makes the computer aim exactly at the mirrored point.
		ai.RandomAngleDiff = ai.RandomAngle = 0;
		ControlSpring spring = Game.Get<ControlSpring>("Computer body");
		GameObject player = GameObject.Find("Player body");
		// This turn puts the computer at 90 degrees on the table, the top centre.
		Game.Turn(spring.gameObject, Game.Angle(spring.transform.position) - 90);
		// Before a serve the computer aims at the player's racket mirrored through the centre.
		foreach ((float turn, int side) in new[] { (0f, 0), (-30f, -1), (60f, 1) })
		{
			// The turns add up: the player's racket goes from its start to -30, then to +30.
			Game.Turn(player, turn);
			Game.Do("wait 0.05");
			Assert.Equal(side, spring.directionMove);
		}
	}

	[Fact]
	public void ABounceTurnsTheNormalByTwentyDegreesForEachSecondOfTheRacketsMove()
	{
		BallControl ball = Game.Play(4);
		ball.Acceleration = 3;
		foreach ((string body, string key, float turn) in new[] { ("Player body", "RightArrow", -20f), ("Second body", "Z", 20f) })
		{
			GameObject racket = GameObject.Find(body);
			Game.Do("key " + key + " 0.5");
			float moved = racket.transform.parent.GetComponent<ControlPlayerRacetka>().GetMovedTime();
			// The ball is placed at 0.82 of the racket's position, on the line from the centre,
			// where it overlaps the racket.
			ball.transform.position = racket.transform.position * 0.82f;
			ball.rigidbody.velocity = Vector3.zero;
			// A single fixed step runs the collision test in Physics.Simulate and the bounce.
			Engine.Frame(Time.fixedDeltaTime);
			Vector3 normal = ball.transform.position - racket.transform.position;
			// Half a second of movement turns the normal by 10 degrees: minus for the player's
			// racket, plus for the top one.
			Assert.Equal(Game.Angle(normal) + turn * moved, Game.Angle(ball.rigidbody.velocity), 1);
			Assert.Equal(3, ball.rigidbody.velocity.magnitude, 3);
			// The hit raised Acceleration, so it is set back before the next racket.
			ball.Acceleration = 3;
		}
	}

	[Theory]
	[InlineData(DifLevel.Easy, 3f, 0.05f, 5f)]
	[InlineData(DifLevel.Normal, 3f, 0.1f, 7f)]
	[InlineData(DifLevel.Hard, 4f, 0.15f, 10f)]
	public void EachHitAddsTheDifficultysStepUpToItsCap(DifLevel level, float serve, float step, float cap)
	{
		BallControl ball = Game.Play(3, level);
		Game.Click("start");
		Assert.Equal(serve, ball.rigidbody.velocity.magnitude, 3);
		Assert.True(Game.Until(() => ball.HitPlayerRaketka));
		Assert.Equal(serve + step, ball.Acceleration, 3);
		// A value half a step below the cap makes the next hit pass the cap. On normal, for
		// example, the ball leaves at 6.95, and Acceleration stops at 7 instead of 7.05.
		ball.Acceleration = cap - step / 2;
		Assert.True(Game.Until(() => !ball.HitPlayerRaketka));
		Assert.Equal(cap, ball.Acceleration, 3);
		Assert.Equal(cap - step / 2, ball.rigidbody.velocity.magnitude, 3);
	}

	[Fact]
	public void AMissCostsLifeScaleLivesAndTheSideLeftWithNoneLoses()
	{
		BallControl ball = Game.Play(3);
		MainMenu.LifeScale = 2;
		// The ball counts as the player's return, so sending it off the table costs the top side
		// its lives.
		ball.HitPlayerRaketka = true;
		foreach (int lives in new[] { 1, -1 })
		{
			ball.rigidbody.velocity = new Vector3(6, 0, 0);
			// With LifeScale at 2, the top side's lives go 3, then 1, then -1.
			Assert.True(Game.Until(() => ball.Life[0] == lives, 1));
		}
		Assert.Equal(3, ball.Life[1]);
		Assert.DoesNotContain(new[] { 1, 2, 3 }, i => Game.Get<Renderer>("Life top " + i).enabled);
		Game.Do("wait 0");
		Assert.True(Game.Drawn("you win") && !Game.Drawn("you lose"));
		Assert.Contains(AudioSource.Played, s => s.clip.name == "win");
		// Playing again gives both sides 3 lives and waits for a new start.
		Game.Click("play again");
		Game.Do("wait 0");
		Assert.Equal(new[] { 3, 3 }, Game.Get<BallControl>("Ball").Life);
		Assert.True(Game.Drawn("start"));
	}

	[Fact]
	public void OnlyASecondTapOnTheStarsButtonWithinAFifthOfASecondOrTheDownArrowActivatesIt()
	{
		Game.Play(3);
		BonusStar star = Game.Get<BonusStar>("Bonus star");
		star.BonusGiven = SideBonus.Player;
		star.HowStarShow = Side.Right;
		// The first two taps are on the left button, but the star is on the right. The right
		// button's two taps are 0.25 seconds apart, more than a fifth of a second, so none of them
		// activates the star.
		foreach (string tap in new[] { "click 245 420", "click 245 420", "click 705 420", "wait 0.25", "click 705 420" })
		{
			Game.Do(tap);
		}
		Assert.Equal(SideBonus.Player, star.BonusGiven);
		// This tap comes within a fifth of a second of the one before, so it activates the star.
		Game.Do("click 705 420");
		Assert.Equal(SideBonus.Activate, star.BonusGiven);
		star.BonusGiven = SideBonus.Player;
		Game.Do("key DownArrow");
		Assert.Equal(SideBonus.Activate, star.BonusGiven);
	}

	[Fact]
	public void SavedOptionsComeBackAtTheNextStart()
	{
		// The given lines are written to the prefs file before the game starts.
		Game.Start(800, 480, "NoFirstRun=1", "Accel=1", "SoundMusic=1", "SoundFX=1", "LifeScale=2");
		Game.Do("wait 0.1");
		Game.Open("options");
		Assert.True(Game.Drawn("music off") && Game.Drawn("effects off") && Game.Drawn("two lives a miss") && Game.Drawn("tilt"));
		Assert.Equal(2, MainMenu.LifeScale);
	}

	[Fact]
	public void AToggleFlipsOnTheReleaseOnlyAndOnlyOneToggleOrButtonTakesIt()
	{
		Game.Menu();
		Game.Open("options");
		Game.Do("hold 300 100");
		Game.Do("wait 0.5");
		Assert.False(MainMenu.SoundMusic);
		Game.Do("release");
		Game.Do("wait 0.5");
		Assert.True(MainMenu.SoundMusic);
		// A release where no toggle is: the first of two toggles drawn there takes it, the second does not.
		Game.Do("click 5 5");
		GUIButtonTouch touch = Game.Get<GUIButtonTouch>("RootScripts");
		Rect corner = new Rect(0, 0, 10, 10);
		// Both calls use the same corner rect. Only the first call reports the release.
		Assert.Equal((true, false), (touch.DrawToggleTouchSingle(corner, null, null, false), touch.DrawToggleTouchSingle(corner, null, null, false)));
		// So with buttons, as when OnGUI runs more than once in the release frame.
		Game.Do("click 5 5");
		Assert.Equal((true, false), (touch.DrawButtonTouchSingle(corner, null, null), touch.DrawButtonTouchSingle(corner, null, null)));
	}
}
