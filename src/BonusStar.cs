/*
 * Runs a bonus star that reappears after a delay set by difficulty, at a random angle around its
 * parent. A player racket touching the visible star takes and hides it, and its last movement
 * picks which control button shows a pulsing hint. A double tap on that button or the Down arrow
 * activates the bonus, which is spent once the ball's last hit is the player's, restarting the
 * spawn cycle. inRocketka, cleared each FixedUpdate and set by trigger callbacks while the star is
 * hidden, keeps it from spawning inside a racket.
 */
using UnityEngine;
using System.Collections;

public enum SideBonus
{
	None = 0,
	Player = 1,
	Enemy = 2,
	Activate = 3
};

public class BonusStar : MonoBehaviour {
	
	/// <summary>
	/// Window in seconds for the second release of a double tap.
	/// </summary>
	private const float	MaxTimeDoubleClick = 0.2f;
	
	private Transform	toRootBonusStar;
	
	public BallControl	toBall;
	
	public bool			inRocketka;
	public Side			HowStarShow;
	
	// Данные о последнем движении ракетки
	public Side			DirectionMove;
	
	// Размеры области кнопки управления
	private Rect[]		ControlRects;
	
	// Кто получил бонус: 0 - звезда не получена, 1 - активирована для игрока,
	// 2 - активирована для бота, 3 - активирована
	public SideBonus	BonusGiven;
	
	// Нажата ли кнопка управления ракеткой и в какую сторону
	public Side			HowBtnPressed;
	
	// Таймер, для проверки, нажата ли кнопка ракетки дважды
	public float	TimerDoublePressBtn;
	
	// Задержка спауна звезды, дается при поотскоке звезды
	private int	StarSpawnDelay;
	
	// Указывает не стоит ли игра на паузе
	private bool	isPausedGame;
	
	// Объекты кнопок, как визуальная подсказка активации бонуса
	public GameObject	ButtonObjLeft;
	public GameObject	ButtonObjRight;
	public Vector2[]	OffsetPositionStar;
	
	void Start ()
	{
		BonusGiven = SideBonus.None;
		
		toRootBonusStar = transform.parent;
		
		renderer.enabled = false;
		
		// Whole seconds before each spawn: 10 on Easy, 15 on Normal, 20 on Hard.
		if(MainMenu.DifficultLevel == DifLevel.Easy)
		{
			StarSpawnDelay = 10;
		}
		if(MainMenu.DifficultLevel == DifLevel.Normal)
		{
			StarSpawnDelay = 15;
		}
		if(MainMenu.DifficultLevel == DifLevel.Hard)
		{
			StarSpawnDelay = 20;
		}
		
		StartCoroutine(WaitNextCastStar());
	}
	
	void Update ()
	{	
		DrawStarUnderButton(HowStarShow);
		
		float NewScale = 0.5f + Mathf.Sin(Time.time * 2.0f) / 10.0f;
		transform.localScale = new Vector3(NewScale, NewScale, NewScale);
		
		if(BonusGiven == SideBonus.Player)
		{
			// && binds before ||, so the Down arrow activates alone, while a double tap also needs
			// the pressed side to match the hint side; the double-tap timer only runs while the
			// bonus is held.
			if(ButtonDoublePress() && HowBtnPressed == HowStarShow
				|| Input.GetKeyDown(KeyCode.DownArrow))
			{
				BonusActivate();
			}
		}
		
		if(BonusActivated() && toBall.OutHitPlayerRaketka())
		{
			BonusUsed();
		}
	}
	
	void FixedUpdate()
	{
		inRocketka = false;
	}
	
	void OnTriggerEnter(Collider Other)
	{
		// Only a visible star can be taken; with a Center last direction HowStarShow keeps its
		// previous value.
		if(Other.tag == "RoketkaPlayer" && renderer.enabled == true)
		{
			BonusGiven = SideBonus.Player;
			inRocketka = true;
			renderer.enabled = false;
			
			if(DirectionMove == Side.Right)
			{
				HowStarShow = Side.Right;
			}
			if(DirectionMove == Side.Left)
			{
				HowStarShow = Side.Left;
			}
		}
		// Runs after the block above, whose hiding of the star makes this true for the taking
		// racket too.
		if((Other.tag == "RoketkaPlayer" || Other.tag == "RoketkaEnemy") && renderer.enabled == false)
		{
			inRocketka = true;
		}
	}

	// A racket that already overlaps the spawn point sends no new enter, so it is marked on
	// each step it stays.
	void OnTriggerStay(Collider Other)
	{
		if((Other.tag == "RoketkaPlayer" || Other.tag == "RoketkaEnemy") && renderer.enabled == false)
		{
			inRocketka = true;
		}
	}

	void OnTriggerExit(Collider Other)
	{
		if(Other.tag == "RoketkaPlayer" && renderer.enabled == false
				|| Other.tag == "RoketkaEnemy" && renderer.enabled == false)
		{
			inRocketka = false;
		}
	}
	
	IEnumerator WaitNextCastStar()
	{
		yield return new WaitForSeconds(StarSpawnDelay);
		
		// The int overload gives whole degrees from -180 to 179; rotating the parent moves the
		// star around it.
		float ranAngle = Random.Range(-180, 180);
		toRootBonusStar.Rotate(0, ranAngle, 0);
		// Resumes after a physics step's trigger callbacks, so inRocketka tells whether a racket
		// overlaps the new spot; if so the loop turns again.
		yield return new WaitForFixedUpdate();
		
		while(inRocketka)
		{
			ranAngle = Random.Range(-180, 180);
			toRootBonusStar.Rotate(0, ranAngle, 0);
			yield return new WaitForFixedUpdate();
		}
		
		renderer.enabled = true;
	}
	
	public void BonusActivate()
	{
		BonusGiven = SideBonus.Activate;
	}
	
	public void BonusUsed()
	{
		BonusGiven = SideBonus.None;
		HowStarShow = Side.Center;
		StartCoroutine(WaitNextCastStar());
	}
	
	#region Public Fun
	// Проверяет, получила ли ракетка бонус
	public bool PlayerGiveBonus()
	{
		return BonusGiven == SideBonus.Player;
	}
	public bool EnemyGiveBonus()
	{
		return BonusGiven == SideBonus.Enemy;
	}
	
	// Проверяем, активирован ли был бонус
	public bool BonusActivated()
	{
		return BonusGiven == SideBonus.Activate;
	}
	
	// Получаем данные, в какую сторону двигалась ракетка при соприкосновении
	public void SetLastDirection(Side _Direction)
	{
		DirectionMove = _Direction;
	}
	// Получаем размеры зоны управления
	public void SetControlRects(Rect[] _SourceRect)
	{
		ControlRects = _SourceRect;
	}
	
	#endregion
	
	void DrawStarUnderButton(Side _SideToDraw)
	{
		float SinNewScale = 4.0f + Mathf.Sin(Time.time * 2.0f) / 2.0f;
		
		// Отрисовка слева
		if(_SideToDraw == Side.Left
			&& BonusGiven != SideBonus.Activate && GameSwitchPause() == false)
		{
			// Hidden once the bonus is activated or while GameState is not 0; ControlRects must be
			// set through SetControlRects before a side is drawn.
			ButtonObjLeft.renderer.enabled = true;
			Vector3 RotSinus = new Vector3(0, Mathf.Sin(Time.time) * Time.timeScale, 0);
			ButtonObjLeft.transform.Rotate(RotSinus);
			
			Vector3 ScaleSin = new Vector3(SinNewScale, SinNewScale, SinNewScale);
			ButtonObjLeft.transform.localScale = ScaleSin;

			ButtonObjLeft.transform.position = Camera.mainCamera.ScreenToWorldPoint(
				new Vector3(ControlRects[0].x + ControlRects[0].width / 2
				+ OffsetPositionStar[0].x,
				ControlRects[0].y - ControlRects[0].height / 2
				+ OffsetPositionStar[0].y,
					 Camera.mainCamera.nearClipPlane));
		}
		else
		{
			ButtonObjLeft.renderer.enabled = false;
		}
		
		// Отрисовка справа
		if(_SideToDraw == Side.Right
			&& BonusGiven != SideBonus.Activate && GameSwitchPause() == false)
		{
			ButtonObjRight.renderer.enabled = true;
			Vector3 RotSinus = new Vector3(0, -Mathf.Sin(Time.time) * Time.timeScale, 0);
			ButtonObjRight.transform.Rotate(RotSinus);
			
			Vector3 ScaleSin = new Vector3(SinNewScale, SinNewScale, SinNewScale);
			ButtonObjRight.transform.localScale = ScaleSin;
			
			// Placed from the screen's right edge, mirroring the left hint's x.
			ButtonObjRight.transform.position = Camera.mainCamera.ScreenToWorldPoint(
								new Vector3(Screen.width - ControlRects[1].x +
				ControlRects[1].width / 2 + OffsetPositionStar[1].x,
				ControlRects[1].y - ControlRects[1].height /
				2 + OffsetPositionStar[1].y, Camera.mainCamera.nearClipPlane));
		}
		else
		{
			ButtonObjRight.renderer.enabled = false;
		}
		
		// Нажата кнопка центр
		if(_SideToDraw == Side.Center)
		{
			ButtonObjLeft.renderer.enabled = false;
			ButtonObjRight.renderer.enabled = false;
		}
	}
	
	public void SetClickToButton(Side _HowBtnPressed)
	{
		HowBtnPressed = _HowBtnPressed;
	}
	
	private bool ButtonDoublePress()
	{
		// A release while the window is open is the second tap; otherwise the window shrinks by
		// the frame time, floored at 0, and a release with it closed opens a new one. Releases at
		// 0 and 0.15 s return true; at 0 and 0.25 s the second opens a fresh window.
		if(TimerDoublePressBtn > 0 &&  HowBtnPressed != Side.Center
			&& Input.GetMouseButtonUp(0) == true)
		{
			TimerDoublePressBtn = 0;
			return true;
		}
		else
		{
			TimerDoublePressBtn -= Time.deltaTime;
			
			if(TimerDoublePressBtn < 0)
			{
				TimerDoublePressBtn = 0;
			}
			
			if(TimerDoublePressBtn <= 0 && HowBtnPressed != Side.Center
				&& Input.GetMouseButtonUp(0) == true)
			{
				TimerDoublePressBtn = MaxTimeDoubleClick;
			}
			return false;
		}
	}
	
	private bool GameSwitchPause()
	{
		// Game over and the pause menu both count as paused.
		if(toBall.ShowGameState() == 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
}
