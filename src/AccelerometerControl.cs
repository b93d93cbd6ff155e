using UnityEngine;

/// <summary>
/// Turns device tilt, or AccelShadow when enabled, into a ray hit point on the table and steers the
/// racket toward it.
/// </summary>
public class AccelerometerControl : MonoBehaviour {
	
	public 	GameObject toRaketka;			// Указываем на ракетку, которой управляет комп
	public 	GameObject toBall;				// Указываем на мяч. Получаем по нему информацию
	
	public 	bool	isPlayer;				// Если это AI для игрока - используем простой алгоритм
	
	//Параметры AI
	private Side DirectionMove;				// Направление движения AI (-1, 0, 1)
	private bool DirChange;					// Метка, для упрощения алгоритма изменения направления движения
	
	// Управление сложностью AI
	public 	float	AngleDiff;				// Изначальный угол отклонения AI от линии мяча
	public 	float	RandomAngleDiff;		// Величина случайного отклонения в диапазоне +-
	public 	float	RandomAngle;			// Значение случайного угла в рамках RandomAngleDiff
	private bool	SwitchRandom;			// Метка изменения угла, каждый раз, когда мяч коснется 
											// Любой из ракеток
	
	private ControlSpring toControlSpring;
	
	public 	Vector3 PointToMove;
	public 	LayerMask	RayLayer;
	private RaycastHit RayHit;
	
	public	bool	EnableAccelShadow;
	public	Vector2 AccelShadow;
	
	public GameObject[]	toBorders = new GameObject[2];	
	
	void Start ()
	{	
		toControlSpring = toRaketka.GetComponent<ControlSpring>();
		
		DirectionMove = Side.Left;
	}
	
	void Update ()
	{
		Vector3 PointRay = new Vector3();
		if(EnableAccelShadow)
		{
			PointRay = new Vector3(AccelShadow.x, 0, AccelShadow.y).normalized;
		}
		else
		{
			// Swaps and negates the tilt axes so that tilting the device matches the table's x and
			// z in world space.
			PointRay = new Vector3(-(Input.acceleration.y), 0,
							Input.acceleration.x).normalized;
		}
	
		// If the ray hits nothing, RayHit keeps its last value, so PointToMove stays at the
		// previous point.
		Physics.Raycast(new Vector3(0, 0.3f, 0), PointRay, out RayHit, 100.0f, RayLayer);
	
		PointToMove = RayHit.point;
		
		float Dist1 = Vector3.Distance(PointToMove, 
							toBorders[1].transform.position);
		float Dist2 = Vector3.Distance(PointToMove, 
							toBorders[0].transform.position);
		
		// Equal distances leave the previous direction unchanged.
		if(Dist2 > Dist1)
		{
			DirectionMove = Side.Right;
		}
		if(Dist2 < Dist1)
		{
			DirectionMove = Side.Left;
		}
		
		Vector3 CalcPosRaketka = new Vector3(toRaketka.transform.position.x, 0.3f,
											toRaketka.transform.position.z);
		// Speed scales with the angle gap below 20 degrees; e.g. 10 degrees gives 0.5. At exactly
		// 20 neither branch runs and the last multiplier stays.
		if(Vector3.Angle(PointToMove, CalcPosRaketka) > 20)
		{
			toControlSpring.AccelMultipleVelosity(1);
		}
		if(Vector3.Angle(PointToMove, CalcPosRaketka) < 20)
		{
			toControlSpring.AccelMultipleVelosity(Vector3.Angle(PointToMove, CalcPosRaketka) / 20);
		}
		
		// Checked after the side choice so that the dead zone overrides it.
		if(Vector3.Angle(PointToMove, CalcPosRaketka) < AngleDiff)
		{
			DirectionMove = Side.Center;			
		}
		GetComponent<ControlPlayerRacetka>().InputAccelControl(DirectionMove);
	}
	
	private void OnGUI()
	{		
	}
}
