using UnityEngine;
/// <summary>
/// Handles level changing or mission complete 
/// 
/// </summary>
public class NextLevelLoader : MonoBehaviour {
	// if it's true, this object will stop the level progress till all objects that must destroyed
	// will destroyed
	
	public bool MustDestroyedObjects; 
	//  must destroyed object progress menu 
	public GameObject MissionFaildMenuForMustDestroyedObjects; 
	void OnTriggerEnter (Collider o){
		// check if next level loader collided with aircraft 
		if (o.tag == Tags.NextLevelLoaderTag){
			// check if must destroyed objects are destroyed
			
			if (MustDestroyedObjects){
				// is there are still objects with that tag 
				if (GameObject.FindGameObjectsWithTag(Tags.MustBeDestroyedObjectTag).Length >0){
					// if yes display failer menu 
					if (MissionFaildMenuForMustDestroyedObjects!=null){
						Instantiate(MissionFaildMenuForMustDestroyedObjects);
					}
					else {
						Debug.LogError ("Wrong setup next level loader  mission faild menu not set ");
					}	
					return ;
				}
				else {
					LoadNextLevel();
				}
			}
			else {
				LoadNextLevel();
			}
		}
	}
	
	private void LoadNextLevel(){
		// Scene indices run from 0 to levelCount - 1, so with 5 scenes, index 4 has no next level
		// and nothing loads.
		if (Application.loadedLevel+1<Application.levelCount){
			Application.LoadLevel(Application.loadedLevel+1);
		}
		else {
			Debug.LogError ("there is no next level");
		}
	}
}
