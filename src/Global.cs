/*
 * Shared enums: a signed three-way side and three difficulty levels.
 */
using UnityEngine;

//enums
public enum Side
{
	Left = 1,
	Center = 0,
	Right = -1,
}

public enum DifLevel
{
	Normal,
	Easy,
	Hard,
}
