using UnityEngine;
/// <summary>
/// Opens the left and right doors once when the linked launching base starts launching. It tears
/// down that base's remaining contents once the linked tank's health reaches zero. Each action is
/// guarded by a flag so it happens only one time, and Resume(false) suspends both checks.
/// </summary>
public class LightTankTransportationDoorsController : MonoBehaviour {
    public GameObject  LaunchingBaseObject;
	public GameObject TankControllerObject;  
	public GameObject LeftDoorObject;
	public GameObject RightDoorObject;  
	public string LeftDoorAnim="OpenLeftDoor";
	public string RightDoorAnim="OpenRightDoor";  	
    private LaunchingBaseController LaunchingController;
	private  TankController TController;
	private  bool IsDoorOpened;  
	private bool IsLauchingBaseDestroyed;  
	private bool play = true;
	void Start () {
   
  	LaunchingController=LaunchingBaseObject.GetComponent<LaunchingBaseController>();
	TController=TankControllerObject.GetComponent<TankController>();  
	}

	void Update () {
	if(play)
	{   
	 // Once the base has been torn down, the doors stay shut even if launching starts later.
	 if(LaunchingController.StartLaunching && !IsDoorOpened && !IsLauchingBaseDestroyed)
	 {
	  IsDoorOpened=true;
	  LeftDoorObject.animation.CrossFade(LeftDoorAnim);
	  RightDoorObject.animation.CrossFade(RightDoorAnim);
	 }
	 
	 if(!IsLauchingBaseDestroyed && TController.Health<=0)
	 {
	  LaunchingController.Destructor();
	  IsLauchingBaseDestroyed=true;
	 }
	
	}
	
	}
	 public void Resume(bool p)
	 {
	 play=p;
	 }
}
