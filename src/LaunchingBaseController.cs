/*
 * Holds a set of enemies and releases each one at its scheduled time, handing it the node at the
 * same list index. Launching starts when a matching starter collider enters this object's trigger
 * or when StartTheLaunching is called. FixedUpdate then advances a timer, and TimeLine launches
 * the due entries and removes them from all three parallel lists. Count reports how many enemies
 * are still held, and Destructor tears down the ones not yet launched. Resume(false) freezes the
 * timer.
 */
using System.Collections.Generic;
using UnityEngine;
public class LaunchingBaseController : MonoBehaviour
{
    public GameObject Starter;
    public List<GameObject> Enemies;
    public List<GameObject> Nodes;
    /// <summary>
    /// Times are in seconds, measured from when launching started; index z pairs with Enemies[z]
    /// and Nodes[z].
    /// </summary>
    public List<float> LaunchingTimeLine;
    public bool HideSoliders;
    private float Timer = 0;
    public bool StartLaunching;
    private bool play = true;
	void Start () {
	// A mismatch is only logged and setup continues, so later index lookups assume the three lists
	// have the same length.
	if(Enemies.Count!=Nodes.Count || Nodes.Count!=LaunchingTimeLine.Count)
	{
	Debug.Log(this.name + " lanunching base is not setup correctly . wrong mapping");
	}
	// Soldiers hidden here are made visible again in LaunchEnemy when their turn comes.
	if(HideSoliders)
	{
	   for(int z=0;z<Enemies.Count;z++)
	   {
	    if(Enemies[z].tag.Contains(Tags.SoliderTag))
		 {
		  Utilities.SetVisiblity(Enemies[z].transform,false);
		 }
	   }
	}
	
	}

	void FixedUpdate () {
	if(play && StartLaunching)
	 TimeLine();

	}
	public void OnTriggerEnter(Collider obj)
	{
	  // Both tests are substring matches, so the collider's name must contain the Starter object's
	  // name. The starter is destroyed so it cannot trigger launching again.
	  if(obj.tag.Contains(Tags.LaunchingStarterTag) && obj.name.Contains(Starter.name))
	  {
	   StartLaunching=true;
	   Destroy(obj.gameObject);
	  }
	  
	}
	
	public int Count()
	{
	 return Enemies.Count;
	
	}
	private void TimeLine()
	{
	 // Timer only advances while launching is active and not paused, e.g. an entry of 2.5 becomes
	 // due after 2.5 seconds of running time.
	 Timer+=Time.deltaTime;
	 for(int z=0;z<LaunchingTimeLine.Count;z++)
	 {
	  if(LaunchingTimeLine[z]<=Timer)
	  {
	   LaunchEnemy(z);
	   // All three lists drop the same index so the remaining enemy, node and time stay aligned.
	   LaunchingTimeLine.RemoveAt(z);
	   Nodes.RemoveAt(z);
	   Enemies.RemoveAt(z);
	  }
	 }
	
	}
	/// <summary>
	/// The enemy is unparented and switched to non-kinematic, gravity-driven physics before its
	/// controller is given its node. A null entry is skipped here but is still removed by TimeLine.
	/// </summary>
	private void LaunchEnemy(int index)
	{
	 GameObject enemy=Enemies[index];
	   if(enemy!=null)
	    {
	    enemy.transform.parent=null;
	     enemy.rigidbody.isKinematic=false;
	     enemy.rigidbody.useGravity=true; 
		 if(enemy.tag.Contains(Tags.TankTag))
		  {
		   TankController  controller=enemy.GetComponent<TankController>();
		   controller.LaunchingBaseInterface(Nodes[index]);
		  }
		  else if(enemy.tag.Contains(Tags.AirCraftTag))
		  {
		   AirCraftController  controller=enemy.GetComponent<AirCraftController>();
		   controller.LaunchingBaseInterface(Nodes[index]);
		  }
		  else  if(enemy.tag.Contains(Tags.TransportTag))
		  {
		   TransportController controller=enemy.GetComponent<TransportController>();
		   controller.LaunchingBaseInterface(Nodes[index]);
		  }
		  else  if(enemy.tag.Contains(Tags.RobotTag))
		  {
		   RobotController controller=enemy.GetComponent<RobotController>();
		   controller.LaunchingBaseInterface(Nodes[index]);
		  }
		   else  if(enemy.tag.Contains(Tags.SoliderTag))
		  {
		   if(HideSoliders)
		   {
		   Utilities.SetVisiblity(enemy.transform,true);
		   }
		 
		   SoliderController controller=enemy.GetComponent<SoliderController>();
		   controller.LaunchingBaseInterface(Nodes[index]);
		  }
		  else 
		  {
		  Debug.Log("Wrong Enemy type in Launching base with tag:"+enemy.tag);
		  }
		}
	
	
	
	}
	
	public void Destructor()
	{
	StartLaunching=false;
	// Only enemies still in the list, i.e. not yet launched, are affected; aircraft get
	// StartFalling instead of Destructor.
	for(int z=0;z<Enemies.Count;z++)
	 {
	  GameObject enemy=Enemies[z];
	   if(enemy!=null)
	    {
		 if(enemy.tag.Contains(Tags.TankTag))
		  {
		   TankController  controller=enemy.GetComponent<TankController>();
		   controller.Destructor();
		  }
		  else if(enemy.tag.Contains(Tags.AirCraftTag))
		  {
		   AirCraftController  controller=enemy.GetComponent<AirCraftController>();
		   controller.StartFalling();
		  }
		  else  if(enemy.tag.Contains(Tags.TransportTag))
		  {
		   TransportController controller=enemy.GetComponent<TransportController>();
		   controller.Destructor();
		  }
		  else  if(enemy.tag.Contains(Tags.RobotTag))
		  {
		   RobotController controller=enemy.GetComponent<RobotController>();
		   controller.Destructor();
		  }
		   else  if(enemy.tag.Contains(Tags.SoliderTag))
		  {
		   SoliderController controller=enemy.GetComponent<SoliderController>();
		   controller.Destructor();
		  }
		  else 
		  {
		  Debug.Log("Wrong Enemy type in Launching base with tag:"+enemy.tag);
		  }
		}
 
	 }
	
	}
	
	public void StartTheLaunching() {
	   StartLaunching = true;
	}
	
	public void Resume(bool p)
	{
	 play=p;
	}
	
}
