using UnityEngine;
/// <summary>
/// This object represents next version window when the player completed this version
/// </summary>
public class NextVersion : MonoBehaviour {
	// GUI background texture 
	public Texture BackgroundTexture;

	// background rectangle position on screen 
	public Rect BackgroundRect;

	// background rectangle position after adujusting it according to current screen resulotion
	private Rect BackgroundRectPosition; 
	
	
	// style for next version screen buttons 
	public GUIStyle  ButtonStyle;

	// button 1 rec in percent 
	public Rect NextVersionButtonRect;

	// button 2 rec in percent 
	public Rect MainMenuRect;

	// button 1 position in the screen  
	private Rect NextVersionRectPosition;

	// button 2 position in the screen  
	private Rect MainMenuRectPosition;


	/// <summary>
	/// Both start at 0, so the first OnGUI call always differs from the real resolution and
	/// computes the pixel rectangles.
	/// </summary>
	private int ScreenWidth ; // current screen width 

	private int ScreenHeight ; // current screen height 
	
	// must be changed depending of current lnaguage so most players can understand it
	public string NextVersionTitle = "Next Season";

	// must be changed depending of current lnaguage so most players can understand it
	public string MainMenuTitle = "Main Menu";

	private float WaitTimer;
    // menu select sound clip
    public AudioClip MenuSelectedSoundClip;
	// wait for loading interval
	public float WaitForLoadingInterval = 5.0f;

	// Use this for initialization
	void Start () {
		
		// Frees the cursor and lets time run at normal speed, whatever the previous scene left
		// set.
		Screen.lockCursor = false;
		audio.volume = SettingsController.MusicVolume;
		Time.timeScale =1.0f;
		
	}
	// calculates pixel position of the rectangle after multiplying it presentages with
	// current screen width and screen height 
	// 
	private Rect Position (Rect percent){
		// Rect fields hold fractions of the screen: x 0.25 on a 1920 pixel wide screen gives 480
		// pixels.
		return new Rect (percent.x * Screen.width,percent.y * Screen.height,
			percent.width * Screen.width,percent.height * Screen.height);
	}
	// updates controles position on the screen depending on current resolution 
	private void UpdatePosition (){
		// check if screen resolution has been changed 
		if (ScreenWidth != Screen.width || ScreenHeight != Screen.height) {
			BackgroundRectPosition = Position (BackgroundRect);
			NextVersionRectPosition = Position (NextVersionButtonRect);
			MainMenuRectPosition = Position (MainMenuRect);
			// The font size is rescaled together with the rectangles, and only when the resolution
			// changes.
			Utilities.UpdateFontSize (ref ButtonStyle);
			// save the current screen resulotion 
			ScreenWidth = Screen.width;
			ScreenHeight = Screen.height;
            
		}
		// if screen resolution is not change , then there is no needd to waste cpu cycles on recalculation 
	}
	void OnGUI(){
			
		// update posiiton of buttons and labels according to current screen resolution
		UpdatePosition ();
		
		// draw background 
		GUI.DrawTexture(BackgroundRectPosition,BackgroundTexture);
		
		
		// GUI.Button returns true only for the click event, so the sound and the scene load happen
		// once per click.
		if (GUI.Button(MainMenuRectPosition,MainMenuTitle,ButtonStyle)){
            if (MenuSelectedSoundClip != null)
            {
                AudioSource.PlayClipAtPoint(MenuSelectedSoundClip, transform.position);
            }
			Screen.lockCursor =true;
			Application.LoadLevel ("MainMenu");
	
		}
		
		// check if the player wants to open the next version page 
		if (GUI.Button (NextVersionRectPosition,NextVersionTitle,ButtonStyle)){
            if (MenuSelectedSoundClip != null)
            {
                AudioSource.PlayClipAtPoint(MenuSelectedSoundClip, transform.position);
            }
			// Opens the page in the system browser; this screen stays loaded.
			Application.OpenURL ("http://nextversion.example/products");
		}
	}
	
	
	
	
	
}
