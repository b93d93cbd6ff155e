using UnityEngine;

/// <summary>
/// Steers a racket each frame by picking a Side (-1, 0, 1) toward the ball's predicted point and
/// passing it to ControlPlayerRacetka.
/// </summary>
public class AI : MonoBehaviour {
	
	public 	GameObject toEnemyRaketka;		// Указываем на ракетку, которой управляет комп
	public 	GameObject toBall;				// Указываем на мяч. Получаем по нему информацию
	
	//Параметры AI
	private Side DirectionMove;				// Направление движения AI (-1, 0, 1)
	private bool DirChange;					// Метка, для упрощения алгоритма изменения направления движения
	
	// Управление сложностью AI
	public 	float	AngleDiff;				// Изначальный угол отклонения AI от линии мяча
	public 	float	RandomAngleDiff;		// Величина случайного отклонения в диапазоне +-
	public 	float	RandomAngle;			// Значение случайного угла в рамках RandomAngleDiff
	private bool	SwitchRandom;			// Метка изменения угла, каждый раз, когда мяч коснется 
											// Любой из ракеток
	public 	bool 	isPlayer;			// Если это AI для игрока - используем простой алгоритм
	public 	GameObject[]	toBorders = new GameObject[2];	
                        
	void Start ()
	{
		DirectionMove = Side.Left;
		SwitchRandom = true;
	}
	
	void Update ()
	{
	if(isPlayer == false)
	{
		// A new random offset is drawn only once per racket hit, when SetChangeDiff re-arms the
		// flag, so the aim stays steady between hits.
		if(SwitchRandom)
		{
			SwitchRandom = false;
			RandomAngle = Random.Range(-RandomAngleDiff, RandomAngleDiff);
		}
		
		Vector3 CalcInv = new Vector3(0, 0, 0);
		// Vector3.Angle is unsigned (0..180), so the sign of z below restores which half of the
		// table the point lies in.
		float CalcAngle = Vector3.Angle(new Vector3(1, 0, 0), 
						toBall.GetComponent<BallControl>().PointToMoveEnemy().normalized);
		
		if(toBall.GetComponent<BallControl>().PointToMoveEnemy().normalized.z > 0)
		{
			CalcAngle += RandomAngle;
		}
		// For negative z the angle is mirrored, so the random offset is subtracted first to keep
		// its turn direction consistent on both halves.
		if(toBall.GetComponent<BallControl>().PointToMoveEnemy().normalized.z <= 0)
		{
			CalcAngle -= RandomAngle;
			CalcAngle = -(CalcAngle);
		}
		
		// Rebuilds a unit direction from the offset angle; e.g. 90 degrees gives (0, 0, 1).
		CalcInv.x = Mathf.Cos(CalcAngle * Mathf.Deg2Rad);
		CalcInv.z = Mathf.Sin(CalcAngle * Mathf.Deg2Rad);
		
		// Scales the aim point to radius 2 so it is compared with the border markers at a
		// comparable distance.
		CalcInv *= 2;
		
		float Dist1 = Vector3.Distance(CalcInv, toBorders[1].transform.position);
		float Dist2 = Vector3.Distance(CalcInv, toBorders[0].transform.position);
		
		// Moves toward whichever border is closer to the aim point; equal distances keep the
		// previous direction.
		if(Dist2 > Dist1)
		{
			DirectionMove = Side.Right;
		}
		if(Dist2 < Dist1)
		{
			DirectionMove = Side.Left;
		}
		
		// Stops inside the dead zone of AngleDiff degrees, which keeps the racket from jittering
		// around the target.
		if(Vector3.Angle(CalcInv, toEnemyRaketka.transform.position) < AngleDiff)
		{
			DirectionMove = Side.Center;
		}

		Debug.DrawLine(Vector3.zero, toBall.GetComponent<BallControl>().PointToMoveEnemy(), Color.black);
		Debug.DrawLine(Vector3.zero, CalcInv, Color.cyan);		
	}
	else
	{
		float Dist1 = Vector3.Distance(toBall.GetComponent<BallControl>().PointToMovePlayer(),
							toBorders[1].transform.position);
		float Dist2 = Vector3.Distance(toBall.GetComponent<BallControl>().PointToMovePlayer(), 
							toBorders[0].transform.position);
		
		if(SwitchRandom)
		{
			SwitchRandom = false;
		}
		
		if(Dist2 > Dist1)
		{
			DirectionMove = Side.Right;
		}
		if(Dist2 < Dist1)
		{
			DirectionMove = Side.Left;
		}
		
		// Here RandomAngle widens or narrows the dead zone instead of shifting the aim.
		if(Vector3.Angle(toBall.GetComponent<BallControl>().PointToMovePlayer(), 
			toEnemyRaketka.transform.position) + RandomAngle < AngleDiff)
		{
			DirectionMove = Side.Center;
		}
	}
		
		GetComponent<ControlPlayerRacetka>().InputAIControl(DirectionMove);
	}
	
	public void SetChangeDiff()
	{
		SwitchRandom = true;
	}
}
