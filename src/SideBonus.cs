using UnityEngine;

//enum
public enum SideBonus
{
	Enemy = -1,
	None = 0,
	Player = 1,
	Activate = 2,
}
