/*
 * Aims a gun mount with two angles, yAngle written to the local z rotation and xAngle to local x,
 * and applies them each physics step while play is set. In that step the angles follow the
 * accelerometer, except while a touch is down and touchScroller.containsTouch() is true.
 * MotorLeftRight and MotorUpDown choose which single angle moves, with left-right taking
 * precedence. Every change is scaled by SettingsController sensitivity and clamped by the angle
 * limits.
 */
using UnityEngine;

public class FlakController : MonoBehaviour {

	private float yAngle;
	private float xAngle;

	private float zero;

	public float AutomaticMotorSpeed=0.1f;
	public float MotorMovingSpeed= 20;
	public float MotorMovingSpeedMax= 20;
	public float MotorMaxYAngle= 360;	public float MotorMinYAngle= -360;
	public float MotorMinXAngle= -30;	public float MotorMaxXAngle= 15;

	public bool MotorUpDown;
	public bool MotorLeftRight;
	public bool LimitMotorLeftRight;

	public float touchCalibration= 0.3f;
	private float accelerometerLeftRightFocusCallibration=1;
	private float accelerometerLeftRightAccelerationCallibration=5;
	private float accelerometerFocuseCallibration= 2;
	private float accelerometerAccelerationCallibration= 6;	
	private float AccelerometerFocusSpeed= 100;
	private float AccelerometerAccelerationSpeed= 200;
	private float AccelerometerAccelerationThreshold= 0.1f;
	private float AccelerometerStart= -0.5f;
	public float mouseCallibration=3;


	private int counter;
	private bool play= true;

	private TouchScroller touchScroller;

	void Start() {
		// The starting turn comes from the local z angle, the slot yAngle is written back to;
		// xAngle starts at 0.
		yAngle= transform.localEulerAngles.z;
		// Start needs an object tagged TouchScroller that carries a TouchScroller component.
		touchScroller= GameObject.FindGameObjectWithTag("TouchScroller").GetComponent<TouchScroller>();
	}

	void FixedUpdate () {
		if(play){
			UpdateMotor();
		}
	}
	private void UpdateMotor(){
		if(Input.touchCount > 0){
			if(!touchScroller.containsTouch()){
				updateYXAngleFromAccelerometer();
			}
		}else{
			updateYXAngleFromAccelerometer();
		}

		// Passing through a quaternion returns the angles in Unity's 0 to 360 form; the stored
		// yAngle itself is not wrapped.
		transform.transform.localEulerAngles= Quaternion.Euler(xAngle,0, yAngle).eulerAngles;
	}


	/// <summary>
	/// Uses only the first touch's movement since the last frame, capped by checkSpeedLimit. A
	/// rightward drag raises yAngle, and an upward drag lowers xAngle because of the sign flip.
	/// </summary>
	private void updateYXAngleFromTouch (){
		Touch touch = Input.GetTouch(0);
	
		if(MotorLeftRight){
			float touchDeltaValue= touch.deltaPosition.x*touchCalibration;
			float moveAngleSpeed= checkSpeedLimit(MotorMovingSpeed*touchDeltaValue*Time.deltaTime);
			yAngle += moveAngleSpeed;
			checkYAngleLimit();
		}else if(MotorUpDown){
			float touchDeltaValue= -touch.deltaPosition.y*touchCalibration;
			float moveAngleSpeed= checkSpeedLimit(MotorMovingSpeed*touchDeltaValue*Time.deltaTime);
			xAngle += moveAngleSpeed;
			checkXAngleLimit();
		}
	}
	/// <summary>
	/// Tilts stronger than 0.2 are multiplied by 6 and gentler ones by 2, giving fine control near
	/// level. A tilt of 0.1 gives 0.2, and 0.3 gives 1.8.
	/// </summary>
	private float accelerometerLeftRightSmoothing(){
		float AccelerometerValue= Input.acceleration.x;
		
		if(Mathf.Abs(AccelerometerValue) > 0.2f){
			AccelerometerValue*= accelerometerAccelerationCallibration;
		}else{
			AccelerometerValue*= accelerometerFocuseCallibration;
		}
		return AccelerometerValue;
	}
	/// <summary>
	/// Speed is proportional to how far the y tilt is from AccelerometerStart (-0.5), with a gain
	/// of 100 within 0.1 of it and 200 beyond; the sign of the offset sets the direction. A tilt of
	/// -0.3 is 0.2 past the start, giving dt*0.2*200 = 40*dt. A tilt of -0.55 gives dt*(-0.05)*100
	/// = -5*dt.
	/// </summary>
	private float accelerometerUpDownSmoothing(){
		float AccelerometerValue= Input.acceleration.y;
		float absAccelerometerValue= Mathf.Abs(AccelerometerValue);
		float smoothRotationSpeed= 0;
		float Diff= AccelerometerValue-AccelerometerStart;		
		if(AccelerometerValue >= AccelerometerStart && AccelerometerValue <= (AccelerometerStart+AccelerometerAccelerationThreshold)){
			smoothRotationSpeed=  (Time.deltaTime*Diff*AccelerometerFocusSpeed);
		}else if(AccelerometerValue > (AccelerometerStart+AccelerometerAccelerationThreshold)){
			smoothRotationSpeed=  (Time.deltaTime*Diff*AccelerometerAccelerationSpeed);
		}
		
		if(AccelerometerValue < AccelerometerStart && AccelerometerValue >= (AccelerometerStart-AccelerometerAccelerationThreshold)){
			smoothRotationSpeed=  (Time.deltaTime*Diff*AccelerometerFocusSpeed);
		}else if(AccelerometerValue < (AccelerometerStart-AccelerometerAccelerationThreshold)){
			smoothRotationSpeed=  (Time.deltaTime*Diff*AccelerometerAccelerationSpeed);
		}
		return smoothRotationSpeed;
	} 

	/// <summary>
	/// Left-right adds MotorMovingSpeed times the smoothed tilt times the step time. Up-down uses
	/// the tilt speed, which already includes step time, with InvertAxis flipping its sign. Neither
	/// path goes through checkSpeedLimit, so only the angle clamps bound them.
	/// </summary>
	private void updateYXAngleFromAccelerometer(){
		if(MotorLeftRight){
			float Value= MotorMovingSpeed*accelerometerLeftRightSmoothing()*Time.deltaTime;

			yAngle += (Value * SettingsController.RotationSensitivity);
			checkYAngleLimit();
		}else if(MotorUpDown){
			float Value= accelerometerUpDownSmoothing();
			
			xAngle += (Value * SettingsController.RotationSensitivity * (SettingsController.InvertAxis? -1 : 1));
			checkXAngleLimit();
		}
	}

	private void updateYXAngleFromMouseKeyboardJoystick(){
		
		if(MotorLeftRight){
			float MouseValue= Input.GetAxis("Mouse X");
			// Mouse movement is used when it is nonzero; otherwise the keyboard or joystick axis
			// is read.
			float AxisValue= (Mathf.Abs(MouseValue) > 0) ? MouseValue : Input.GetAxis("Horizontal");
			float MouseCalibratedValue= AxisValue*mouseCallibration;
			float moveAngleSpeed= checkSpeedLimit(MotorMovingSpeed*MouseCalibratedValue*Time.deltaTime);
			
			yAngle += (moveAngleSpeed * SettingsController.RotationSensitivity);
			checkYAngleLimit();
		}else if(MotorUpDown){
			float MouseValue= -Input.GetAxis("Mouse Y");
			float AxisValue= (Mathf.Abs(MouseValue) > 0) ? MouseValue : -Input.GetAxis("Vertical");
			float MouseCalibratedValue= AxisValue*mouseCallibration;
			float moveAngleSpeed= checkSpeedLimit(MotorMovingSpeed*MouseCalibratedValue*Time.deltaTime);
			
			xAngle += (moveAngleSpeed * SettingsController.RotationSensitivity * (SettingsController.InvertAxis? -1 : 1));
			checkXAngleLimit();
		}
	}
	/// <summary>
	/// Caps one step's angle change at plus or minus MotorMovingSpeedMax degrees. With the default
	/// 20, a change of 35 becomes 20 and -35 becomes -20.
	/// </summary>
	private float checkSpeedLimit(float moveAngleSpeed){
		if(moveAngleSpeed != zero && Mathf.Abs( moveAngleSpeed ) > MotorMovingSpeedMax){
			moveAngleSpeed= (moveAngleSpeed > 0)? MotorMovingSpeedMax: -MotorMovingSpeedMax;
		}
		return moveAngleSpeed;
	}
	/// <summary>
	/// Pitch is clamped after every change, to -30..15 degrees by default.
	/// </summary>
	private void checkXAngleLimit(){
		if(xAngle > MotorMaxXAngle){
			xAngle= MotorMaxXAngle;
		}else if(xAngle < MotorMinXAngle){
			xAngle= MotorMinXAngle;
		}
	}
	/// <summary>
	/// Turning is clamped only when LimitMotorLeftRight is set. Otherwise yAngle can grow without
	/// bound and is wrapped only by the conversion in UpdateMotor.
	/// </summary>
	private void checkYAngleLimit(){


		if(LimitMotorLeftRight){
			if(yAngle > MotorMaxYAngle){
				yAngle= MotorMaxYAngle;
			}else if (yAngle < MotorMinYAngle){
				yAngle= MotorMinYAngle;
			}
		}
	}
	/// <summary>
	/// Adds speed times step time, in degrees, to the active angle. Sensitivity, InvertAxis and the
	/// clamps apply as on the accelerometer path.
	/// </summary>
	public void TouchScrollerInterface(float horizontalSpeed, float verticalSpeed){
		if(MotorLeftRight){
			yAngle += (Time.deltaTime*horizontalSpeed * SettingsController.RotationSensitivity);
			checkYAngleLimit();
		}else if(MotorUpDown){
			xAngle += (Time.deltaTime*verticalSpeed*SettingsController.RotationSensitivity  * (SettingsController.InvertAxis? -1 : 1));
			checkXAngleLimit();
		}
	}

	/// <summary>
	/// Clearing play stops UpdateMotor from running, which freezes the aim.
	/// </summary>
	public void Resume(bool p){
		play=p;
	}
}
