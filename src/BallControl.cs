/*
 * Drives the ball through a match. A start button gives the first push. Each racket contact sends
 * the ball along the contact normal, turned by the racket's movement, at a speed that grows per
 * hit up to a cap set by difficulty. FixedUpdate casts a ray along the velocity to give the AI a
 * predicted point, read through PointToMovePlayer and PointToMoveEnemy. An OutPlace trigger costs
 * a life and recentres the ball, then either ends the match or counts down and relaunches it, with
 * OnGUI drawing buttons by GameState.
 */
using UnityEngine;
using System.Collections;

public class BallControl : MonoBehaviour {
	
	// Остановка мяча при старте игры перед всем игроку
	private bool		start;
	public 	Rect		startRect;
	private	float		MaxAccel;
	/// <summary>
	/// Speed of the next relaunch; starts at InitialVelosity and grows by 0.5 after each countdown.
	/// </summary>
	private float		ReStartAddAccel;
	public	Texture2D	StartButtonOff;
	public	Texture2D	StartButtonOn;
	
	// Добавлено позже. Таймер скорости ускорения и начальное движение мяча
	
	public	float	Acceleration;
	
	// Корректировка сил
	private	Vector3	CalcForce;
	
	// Каждый раз при столкновении используем Raycast для сверки с ракетками
	public	LayerMask	RayLayer;
	private RaycastHit	RayHit;
	
	// Точка для последующей установки ракеток в одну линию, в зависимости
	// Какая из ракеток не была задета
	public	Vector3		toPlacePlayer;
	public	Vector3		toPlaceEnemy;
	
	// Сообщение о том, что проиходит обратный отсчет
	public	bool	CountStarted;
	
	public	GameObject	toEnemyRaketka;		// Компонент проверки попадания в зону игрока
	public	GameObject	toPlayerRaketka;	// Компонент проверки попадания в зону бота
	
	/// <summary>
	/// True once the last racket to touch the ball was tagged RoketkaPlayer, false after a
	/// RoketkaEnemy contact; it picks which side loses a life and which predicted point is
	/// ray-cast.
	/// </summary>
	public	bool	HitPlayerRaketka;
	
	public	AudioClip[]		PlayerAudio;
	public	AudioClip[]		EnemyAudio;
	public	AudioClip[]		OutBallAudio;
	public	AudioClip[]		WinLooseAudio;
	
	public	GameObject[]	toCountPlanes;
	public	GameObject[]	toLifeStarEnemy;
	public	GameObject[] 	toLifeStarPlayer;
	/// <summary>
	/// Life[0] drives the enemy's stars and Life[1] the player's.
	/// </summary>
	public	int[]			Life = new int[2];
	
	/// <summary>
	/// 0 while playing, 1 once a side has no lives, 2 while the pause menu is open.
	/// </summary>
	private	int		GameState;
	private bool	WaitingCorotine;
	
	public	Rect			WinTexRect;
	public	Texture2D[]		WinTexture;
	
	public	Rect[]			ButtRect0;
	public	Rect[]			ButtRect1;
	public	Rect[]			ButtRectFinal;
	public	Texture2D[]		ButtTextureOff;
	public	Texture2D[]		ButtTextureOn;
	
	public	Rect			MenuRect0;
	public	Rect			MenuRect1;
	public	Rect			MenuRectFinal;
	public	Transform		MenuPos;
	public	Texture2D		MenuTexOff;
	public	Texture2D		MenuTexOn;
	
	public	Rect[]			MenuScreenRect;
	public	Texture2D[]		MenuScreenTexOff;
	public	Texture2D[]		MenuScreenTexOn;
	
	public	Vector3			OutVelocity;
	
	GUIButtonTouch	toGUIButtonTouch;
	
	private	float			BallAccelerationStep;
	private float			InitialVelosity;
	
void Start()
{	
	// Needs a scene object named RootScripts with GUIButtonTouch, through which every button in
	// OnGUI is drawn.
	toGUIButtonTouch = GameObject.Find("RootScripts").GetComponent<GUIButtonTouch>();
	
	GameState = 0;
	
	foreach(GameObject temp in toCountPlanes)
	{
		temp.renderer.enabled = false;
	}
	
	if(MainMenu.DifficultLevel == DifLevel.Easy)
	{
		BallAccelerationStep = 0.05f;
		MaxAccel = 5.0f;
		InitialVelosity = 3f;
	}
	if(MainMenu.DifficultLevel == DifLevel.Normal)
	{
		BallAccelerationStep = 0.1f;
		MaxAccel = 7.0f;
		InitialVelosity = 3f;
	}
	if(MainMenu.DifficultLevel == DifLevel.Hard)
	{
		BallAccelerationStep = 0.15f;
		MaxAccel = 10.0f;
		InitialVelosity = 4f;
	}

	ReStartAddAccel = InitialVelosity;

}

	public	GameObject TestSphere;
	public	float angleMov;
void FixedUpdate()
{
	// Only the side the ball heads to gets a ray-cast point, at most 10 units ahead on RayLayer;
	// otherwise, or on a miss, the point is the opposite racket's position mirrored through the
	// origin at ball height, so an enemy racket at (2, 0, -3) gives (-2, y, 3).
	if(HitPlayerRaketka && Physics.Raycast(transform.position, rigidbody.velocity.normalized, out RayHit, 
									10.0f, RayLayer))
	{
		toPlaceEnemy = RayHit.point;
	}
	else
	{
		toPlaceEnemy = new Vector3(-toPlayerRaketka.transform.position.x,
									transform.position.y,
									-toPlayerRaketka.transform.position.z);
	}
	
	
	if(HitPlayerRaketka == false && Physics.Raycast(transform.position, rigidbody.velocity.normalized, 
						out RayHit,  10, RayLayer))
	{
		toPlacePlayer = RayHit.point;
	}
	else
	{
		toPlacePlayer = new Vector3(-toEnemyRaketka.transform.position.x,
									transform.position.y,
									-toEnemyRaketka.transform.position.z);
	}
	
	OutVelocity = rigidbody.velocity;
}

void Update ()
{
	// Picks the rectangle set for the screen size each frame, then pins the menu button to MenuPos
	// on screen; GUI rows count from the top, so y is flipped against Screen.height.
	if(MainMenu.NumScreenSize == ScreenSize.NexusOne)
	{
		MenuRectFinal = MenuRect0;
		ButtRectFinal = ButtRect0;
	}
	else
	{
		MenuRectFinal = MenuRect1;
		ButtRectFinal = ButtRect1;
	}
	
	MenuRectFinal.x = Camera.mainCamera.WorldToScreenPoint(MenuPos.position).x;
	MenuRectFinal.y = Screen.height - Camera.mainCamera.WorldToScreenPoint(MenuPos.position).y;
}

// Метод, для определения, с какой из ракеток столкнулся мяч
// Определяем тэг объекта, и задаем оси Z для корректного расчета положения на столкновении
void OnCollisionEnter(Collision collisionInfo)
  {	
	if (collisionInfo.gameObject.tag == "RoketkaPlayer")
	{
		HitPlayerRaketka = true;
		if(MainMenu.SoundFX == false)
		{
			AudioSource.PlayClipAtPoint(PlayerAudio[Random.Range(0, PlayerAudio.GetLength(0))],
									transform.position, 0.7f);
		}
	}
	
	if (collisionInfo.gameObject.tag == "RoketkaEnemy")
	{
		HitPlayerRaketka = false;
		if(MainMenu.SoundFX == false)
		{
			AudioSource.PlayClipAtPoint(EnemyAudio[Random.Range(0, EnemyAudio.GetLength(0))],
										transform.position, 0.7f);
		}
	}
	
	if(collisionInfo.gameObject.tag == "RoketkaPlayer" || 
		collisionInfo.gameObject.tag == "RoketkaEnemy")
	{		
		Vector3 Calc = new Vector3(0, 0, 0);
		float CalcAngle = Vector3.Angle(new Vector3(1, 0, 0), 
						collisionInfo.contacts[0].normal);
		
		// The collider's parent must carry ControlPlayerRacetka and AI; a racket moving Right
		// turns the bounce by GetMovedTime times -20 degrees, Left by times +20, a still one not
		// at all.
		if(collisionInfo.gameObject.transform.parent.GetComponent<ControlPlayerRacetka>().OutDirMove() == Side.Right)
		{
			angleMov = collisionInfo.gameObject.transform.parent.GetComponent<ControlPlayerRacetka>().GetMovedTime() * -20.0f;
		}
		else if(collisionInfo.gameObject.transform.parent.GetComponent<ControlPlayerRacetka>().OutDirMove() == Side.Left)
		{
			angleMov = collisionInfo.gameObject.transform.parent.GetComponent<ControlPlayerRacetka>().GetMovedTime() * 20.0f;
		}
		else
		{
			angleMov = 0.0f;
		}
		
		
		// CalcAngle is 0 to 180 degrees from +X; both branches yield a signed angle plus angleMov,
		// since -(A - m) equals -A + m. Example: normal (0, 0, -1) gives A = 90, and angleMov 10
		// gives -80.
		if(collisionInfo.contacts[0].normal.z > 0)
		{
			CalcAngle += angleMov;
		}
		if(collisionInfo.contacts[0].normal.z <= 0)
		{
			CalcAngle -= angleMov;
			CalcAngle = -(CalcAngle);
		}
		
		Calc.x = Mathf.Cos(CalcAngle * Mathf.Deg2Rad);
		Calc.z = Mathf.Sin(CalcAngle * Mathf.Deg2Rad);
		

		
		Debug.DrawRay(new Vector3(0, 1, 0), collisionInfo.contacts[0].normal, Color.green);
		Debug.DrawRay(new Vector3(0, 1, 0), Calc, Color.magenta);
		print("Result" + Calc);
		
		
		
		//Рассчет силы для Ракетки  
		// Увеличение скорости при каждом отскоке
		CalcForce = new Vector3(Calc.x * Acceleration, Calc.y * 0, 
								Calc.z * Acceleration);
		// Zeroing first makes the new speed exactly Acceleration, since Calc has unit length in
		// the XZ plane.
		rigidbody.velocity = Vector3.zero; // Обнуление до применения силы
		rigidbody.AddForce(CalcForce, ForceMode.VelocityChange);
	
		// The step applies from the next hit. On Easy the speeds run 3, 3.05, 3.1 and on, held at
		// 5 from about the 41st hit.
		Acceleration += BallAccelerationStep;
		if(Acceleration > MaxAccel)
		{
			Acceleration = MaxAccel;
		}
		// Sets SwitchRandom on that racket's AI, which draws a new RandomAngle on its next Update
		// unless isPlayer is set.
		collisionInfo.gameObject.transform.parent.GetComponent<AI>().SetChangeDiff();
	}
  }

	void OnTriggerEnter(Collider Other)
	{
		if(Other.tag == "OutPlace")
		{
			// The side that did not return the ball pays: after a player hit the enemy's Life[0]
			// drops by MainMenu.LifeScale, otherwise the player's Life[1].
			if(HitPlayerRaketka)
			{
				Life[0] -= MainMenu.LifeScale;
			}
			if(HitPlayerRaketka == false)
			{
				Life[1] -= MainMenu.LifeScale;
			}
			
			PlaySoundOutBall();
			UpdateStars();
			
			rigidbody.velocity = Vector3.zero;
			transform.position = new Vector3(0, transform.position.y, 0);
				
			if(Life[0] <= 0 || Life[1] <= 0)
			{
				GameState = 1;
				
				if(Life[0] <= 0)
				{
					AudioSource.PlayClipAtPoint(WinLooseAudio[0], Vector3.zero, 0.7f);
				}
				else
				{
					AudioSource.PlayClipAtPoint(WinLooseAudio[1], Vector3.zero, 0.7f);
				}
			}
			else
			{
				
				StartCoroutine(CountStart());
			}
		}
	}
	

	
void OnGUI()
{
	// The start button shows only before the first serve, which pushes the ball toward the
	// player's racket at InitialVelosity.
	if(GameState == 0 && !start)
	{
		if(toGUIButtonTouch.DrawButtonTouchSingle(new Rect(Screen.width / 2 - startRect.width / 2,
											Screen.height / 2 - startRect.height / 2,
											startRect.width,
											startRect.height), StartButtonOff, StartButtonOn))
		{
			start = true;
			CalcForce = toPlayerRaketka.transform.position.normalized * InitialVelosity;
			Acceleration = InitialVelosity;
			rigidbody.AddForce(CalcForce, ForceMode.VelocityChange);
		}
	}
	if(GameState == 0)
	{
		if(toGUIButtonTouch.DrawButtonTouchSingle(MenuRectFinal, MenuTexOff, MenuTexOn))
		{
			GameState = 2;
		}
	}
	if(GameState == 1)
	{
		
		if(Life[0] <= 0)
		{
			GUI.Label(new Rect(Screen.width / 2 + WinTexRect.x, Screen.height / 2 + WinTexRect.y, WinTexRect.width,
					WinTexRect.height), WinTexture[0]);
		}
		if(Life[1] <= 0)
		{
			GUI.Label(new Rect(Screen.width / 2 + WinTexRect.x, Screen.height / 2 + WinTexRect.y, WinTexRect.width,
					WinTexRect.height), WinTexture[1]);
		}
		
		toPlayerRaketka.transform.parent.GetComponent<ControlPlayerRacetka>().ResetDirection();
		
		// The first button sits ButtRectFinal[0] from the bottom-left and loads scene 1; the
		// second sits that far from the bottom-right and reloads the current scene.
		if(toGUIButtonTouch.DrawButtonTouchSingle
			(new Rect(ButtRectFinal[0].x,
						Screen.height - ButtRectFinal[0].y,
						ButtRectFinal[0].width,
						ButtRectFinal[0].height),
						ButtTextureOff[0], ButtTextureOn[0]))
		{
			Application.LoadLevel(1);
		}
		
		if(toGUIButtonTouch.DrawButtonTouchSingle
			(new Rect(Screen.width - ButtRectFinal[1].x,
						Screen.height - ButtRectFinal[1].y,
						ButtRectFinal[1].width,
						ButtRectFinal[1].height),
						ButtTextureOff[1], ButtTextureOn[1]))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	if(GameState == 2)
	{
		// A near-zero time scale all but halts physics and the scaled waits in CountStart; each
		// button below restores 1 before acting.
		Time.timeScale = 0.00001f;
		if(toGUIButtonTouch.DrawButtonTouchSingle(
						new Rect(Screen.width / 2 + MenuScreenRect[0].x,
						 Screen.height / 2 + MenuScreenRect[0].y,
						MenuScreenRect[0].width,
						MenuScreenRect[0].height), MenuScreenTexOff[0],
						MenuScreenTexOn[0]))
		{
			Time.timeScale = 1.0f;
			GameState = 0;
		}
		if(toGUIButtonTouch.DrawButtonTouchSingle(
						new Rect(Screen.width / 2 + MenuScreenRect[1].x,
						 Screen.height / 2 + MenuScreenRect[1].y,
						MenuScreenRect[1].width,
						MenuScreenRect[1].height), MenuScreenTexOff[1],
						MenuScreenTexOn[1]))
		{
			Time.timeScale = 1.0f;
			Application.LoadLevel(Application.loadedLevel);
		}
		if(toGUIButtonTouch.DrawButtonTouchSingle(
						new Rect(Screen.width / 2 + MenuScreenRect[4].x,
						 Screen.height / 2 + MenuScreenRect[4].y,
						MenuScreenRect[4].width,
						MenuScreenRect[4].height), MenuScreenTexOff[2],
						MenuScreenTexOn[2]))
		{
			Time.timeScale = 1.0f;
			Application.LoadLevel(1);
		}
	}
}
#region Public Rets
	public bool OutHitPlayerRaketka()
	{
		return HitPlayerRaketka;
	}
	
	public Vector3 PointToMovePlayer()
	{
		return toPlacePlayer;
	}
	
	public Vector3 PointToMoveEnemy()
	{
		return toPlaceEnemy;
	}
	public bool isCountStart()
	{
		return CountStarted;
	}
	
	public int ShowGameState()
	{
		return GameState;
	}
#endregion

	void UpdateStars()
	{
		// Star i shows while i is below the life count: Life[0] = 2 with three stars shows stars 0
		// and 1; zero or negative lives hide all.
		for(int i = 0; i < toLifeStarEnemy.GetLength(0); i++)
		{
			if(i < Life[0])
			{
				toLifeStarEnemy[i].renderer.enabled = true;
			}
			else
			{
				toLifeStarEnemy[i].renderer.enabled = false;
			}
		}
		for(int i = 0; i < toLifeStarPlayer.GetLength(0); i++)
		{
			if(i < Life[1])
			{
				toLifeStarPlayer[i].renderer.enabled = true;
			}
			else
			{
				toLifeStarPlayer[i].renderer.enabled = false;
			}
		}
	}
	
	
	// Обратный отсчет перед перезапуском мяча
	IEnumerator CountStart()
    {
		CountStarted = true;
		// Planes show from the last index down to 0, half a second of scaled time each, with
		// CountStarted true meanwhile.
		for(int i = toCountPlanes.GetLength(0) - 1; i >= 0; i--)
		{
			toCountPlanes[i].renderer.enabled = true;
			yield return new WaitForSeconds(0.5f);
			toCountPlanes[i].renderer.enabled = false;
		}
	
		CountStarted = false;
		// Relaunches from the centre toward the racket of the side that lost the point; on Normal
		// restarts run at 3, 3.5, 4 and on.
		if(HitPlayerRaketka)
		{
			CalcForce = toEnemyRaketka.transform.position.normalized * ReStartAddAccel;
			Acceleration = ReStartAddAccel;
			ReStartAddAccel += 0.5f;
			rigidbody.AddForce(CalcForce, ForceMode.VelocityChange);
		}
		else
		{
			CalcForce = toPlayerRaketka.transform.position.normalized * ReStartAddAccel;
			Acceleration = ReStartAddAccel;
			ReStartAddAccel += 0.5f;
			rigidbody.AddForce(CalcForce, ForceMode.VelocityChange);
		}
	
		
    }
	
	void PlaySoundOutBall()
	{
		if(HitPlayerRaketka)
		{
			AudioSource.PlayClipAtPoint(OutBallAudio[0], Vector3.zero);
		}
		else
		{
			AudioSource.PlayClipAtPoint(OutBallAudio[1], Vector3.zero);
		}
	}
}
