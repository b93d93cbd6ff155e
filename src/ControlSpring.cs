/*
 * Drives a hinge joint's motor from an integer direction set by other scripts. Enemies take their
 * speed from the difficulty level, and other objects take it from BasespeedChangeVelosity.
 */
using UnityEngine;

public class ControlSpring : MonoBehaviour {

	public int directionMove;

	public int BasespeedChangeVelosity;

	public int speedChangeVelosity;

	int maxVelosity;

	public bool isEnemy;
	
	// Use this for initialization
	void Start () {
		speedChangeVelosity = BasespeedChangeVelosity;

		if(isEnemy) {
			if(MainMenu.DifficultLevel == DifLevel.Easy) {
				speedChangeVelosity = 50;
			}
			
			if(MainMenu.DifficultLevel == DifLevel.Normal) {
				speedChangeVelosity = 100;
			}
			
			if(MainMenu.DifficultLevel == DifLevel.Hard) {
				speedChangeVelosity = 150;
			}
		}


	}
	
	void FixedUpdate () {
		
			JointMotor motor = hingeJoint.motor;
			if(directionMove != 0){
				// E.g. speed 100 and direction -1 give a target velocity of -100.
				motor.targetVelocity = speedChangeVelosity * directionMove;
			}
			if(directionMove == 0) {
				motor.targetVelocity = 0f;
			}
			hingeJoint.motor = motor;
		
	}

	/// <summary>
	/// Scales from the base speed, not the current one: base 100 with multiplier 1.5 gives 150,
	/// truncated to an int.
	/// </summary>
	public void AccelMultipleVelosity(float _Multipler) {
		speedChangeVelosity = (int)(BasespeedChangeVelosity * _Multipler);
	}

	void OnGUI() {
	}
}
