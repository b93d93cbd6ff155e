/*
 * Tracks whether the opposing racket overlaps this trigger, in Colide[0] when isRight is set and
 * Colide[1] otherwise. A body with isPlayer set watches objects tagged RoketkaEnemy; the other
 * watches RoketkaPlayer. OnTriggerStay sets the flag on each physics step of overlap, and
 * OnTriggerExit clears it.
 */
using UnityEngine;

public class CallBackRoketkaBody : MonoBehaviour {
	
	// Указываем, какая ракетка у нас и с какой стороны
	public	bool	isPlayer;
	public	bool	isRight;
	
	public	bool[]	Colide = new bool[2];
	public	bool[]	Colide2 = new bool[2];
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerStay(Collider Other)
	{	
		if(Other.tag == "RoketkaPlayer" && isPlayer == false && isRight == true)
		{
			Colide[0] = true;
		}
		if(Other.tag == "RoketkaPlayer" && isPlayer == false && isRight == false)
		{
			Colide[1] = true;
		}
		
		if(Other.tag == "RoketkaEnemy" && isPlayer == true && isRight == true)
		{
			Colide[0] = true;
		}
		if(Other.tag == "RoketkaEnemy" && isPlayer == true && isRight == false)
		{
			Colide[1] = true;
		}
	}
	
	void OnTriggerExit(Collider Other)
	{
		if(Other.tag == "RoketkaPlayer" && isPlayer == false && isRight == true)
		{
			Colide[0] = false;
		}
		if(Other.tag == "RoketkaPlayer" && isPlayer == false && isRight == false)
		{
			Colide[1] = false;
		}
		
		if(Other.tag == "RoketkaEnemy" && isPlayer == true && isRight == true)
		{
			Colide[0] = false;
		}
		if(Other.tag == "RoketkaEnemy" && isPlayer == true && isRight == false)
		{
			Colide[1] = false;
		}
	}
	
	#region Public Rets
	/// <summary>
	/// Returns the right-hand flag, which stays true until an exit event for the watched tag
	/// arrives.
	/// </summary>
	public bool ExitColideRight()
	{
		return Colide[0];
	}
	public bool ExitColideLeft()
	{
		return Colide[1];
	}
	#endregion
}
