using UnityEngine;
/// <summary>
/// This class can move and rotate an object to onthe cordinates of another object 
/// with opportunity to control speed 
/// </summary>
public class PathController  {
	
	// angle difference in degrees below which no rotation happens 
	private static float MinAngleDiff = 10.0f;
	// static method represents motor controller , uses to calculate angles and positions 
	public static void Motor (GameObject SrcObject , GameObject TargetObject , float MoveSpeed , float RotationSpeed)
	{
		// Per-second speed scaled by frame time: 30 degrees per second over a 0.02 s step gives
		// 0.6 degrees.
		var RotationSpeedScaled = RotationSpeed * Time.deltaTime;
		Vector3 Rotation = new Vector3 (RotationSpeedScaled * 
		                                RotationDirection (SrcObject.transform.eulerAngles.x , 
		                                                   TargetObject.transform.eulerAngles.x),
		                                
		                                RotationSpeedScaled * 
		                                RotationDirection (SrcObject.transform.eulerAngles.y ,
		                                                   TargetObject.transform.eulerAngles.y),
		                                
		                                RotationSpeedScaled * 
		                                RotationDirection (SrcObject.transform.eulerAngles.z ,
		                                                   TargetObject.transform.eulerAngles.z));
		
		
		// Each axis moves by the fixed step in one direction or not at all, never by the remaining
		// difference.
		SrcObject.transform.eulerAngles += Rotation;
		// MoveTowards stops at the target and never goes past it.
		SrcObject.transform.position = Vector3.MoveTowards (SrcObject.transform.position,
		                                                    TargetObject.transform.position , MoveSpeed * Time.deltaTime);
		
		
	}
	
	// rotates only  
	public static void MotorRotation (GameObject SrcObject , GameObject TargetObject ,
	                                  float MoveSpeed , float RotationSpeed)
	{
		var RotationSpeedScaled = RotationSpeed * Time.deltaTime;
		Vector3 Rotation = new Vector3 (RotationSpeedScaled * 
		                                RotationDirection (SrcObject.transform.eulerAngles.x , 
		                                                   TargetObject.transform.eulerAngles.x),
		                                
		                                RotationSpeedScaled * 
		                                RotationDirection (SrcObject.transform.eulerAngles.y , 
		                                                   TargetObject.transform.eulerAngles.y),
		                                
		                                RotationSpeedScaled * 
		                                RotationDirection (SrcObject.transform.eulerAngles.z , 
		                                                   TargetObject.transform.eulerAngles.z));
		
		
		SrcObject.transform.eulerAngles += Rotation;
	}
	
	// used to calc Direction Angle will be 1 (clock wise rotation) or -1 (counter clock wise ) 
	/// if the source angle is larger than Min Angle Diff 
	private static float RotationDirection (float SrcAngle , float TargetAngle){
		
		// eulerAngles values lie in the range 0 to 360.
		float diff = TargetAngle - SrcAngle;
		
		// the plain gap between the two angles, 0 to 360
		float absDiff = Mathf.Abs(diff) ; 
		
		// The angles are in different halves, so the shorter way is picked with no dead zone:
		// source 10, target 350 gives 340 > 20, so it returns -1.
		if ( SrcAngle <= 180 &&  TargetAngle > 180)
		{
			return  (absDiff <= 360 - absDiff)? 1:-1 ; 
		}
		// Source 350, target 10: 340 > 20, so it returns 1, crossing 360 upward.
		if ( SrcAngle > 180 &&  TargetAngle <= 180)
		{
			return  (absDiff <= 360 - absDiff) ?-1:1 ; 
		}
		// if the difference between source angle and target angle is too small , then 
		// do not rotate at all 
		if (absDiff < MinAngleDiff)
			return 0 ; 
		// else return rotation direction 
		return Mathf.Sign (diff);
	}
}
