using UnityEngine;

/// <summary>
/// This class represents in game mene. it controles game state and displaying settings menu 
/// </summary>
public class OptionsController : MonoBehaviour {
	// background texture 
	public Texture BackgroundTexture;
	
	// background rectangle 
	public Rect BackgroundRect;
	
	public Rect ButtonsToolBarRect;
	
	// title rectangle 
	public Rect TitleRect;
	
	// pixel rectangles that calculated after multplying rectanlges with current screen resolution 
	private Rect BackgroundRectPosition;
	
	private Rect ButtonsToolBarRectPosition;
	
	private Rect TitleRectPosition;
	
	// title text VALUE 
	public string Title;

	// buttons values 
	public string[] ButtonsLabel;
	
	// button styles 
	public GUIStyle ButtonStyle ;
	
	// title label style 
	public GUIStyle TitleStyle;
	
	// save the current resolution 
	private int ScreenWidth  ;
	
	// save the current resolution 
	private int ScreenHeight  ;

	// selected button index 
	private int selection = -1;
	// whether the player may continue the game from this menu 
	public bool ContinueEnabled  = true;
	
	/// <summary>
	/// Initialize is called from every OnGUI pass; this flag makes its body run only once.
	/// </summary>
	private bool Initialized = false;
	
	// settings menu object 
	public GameObject SettingsObject;
	private int counter = 1 ;
	
	public GameObject GlobalSoundPref;
	
	public AudioClip MenuBack;
	
	public AudioClip MenuWrong;
	
	public AudioClip MenuSelection;
	// must wait for a EscapeEnableInterval before the player can show the menu again 
	private float EscapeEnableInterval = 0.3f;
	
	/// <summary>
	/// Time since the menu appeared, counted in OnGUI; it stops growing once it reaches the
	/// interval.
	/// </summary>
	private float EscapeEnableTime;
	
	private bool play = true;
	// Use this for initialization
	private void Initialize () {
		if (!Initialized){
			Initialized = true;
			selection = -1;
			
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				Screen.lockCursor = false;
				
		}
	}
	private Rect Position (Rect percent){
		return new Rect(percent.x * Screen.width ,percent.y * Screen.height ,
			percent.width * Screen.width , percent.height * Screen.height);
	}
	// update objects postion depending on current screen resolution 
	private void UpdatePosition () {
		if (Screen.width != ScreenWidth || Screen.height != ScreenHeight) {
			BackgroundRectPosition = Position(BackgroundRect);
			
			ButtonsToolBarRectPosition = Position(ButtonsToolBarRect);
			
			TitleRectPosition = Position (TitleRect);
			
			ScreenWidth = Screen.width;
			ScreenHeight = Screen.height;
		}
	}
	// update menu and each button  postion 
	public void OnGUI(){
		Initialize();
		// While a settings menu exists, this menu draws nothing and ignores the options button.
		if (GameObject.FindGameObjectWithTag (Tags.SettingsMenuTag) == null) {
			// if the options button is pressed, close this menu and resume the game 
			if (Input.GetButtonDown("OptionsMenu") && ContinueEnabled 
			    && EscapeEnableTime >= EscapeEnableInterval)
			    {
				// Closing resumes the game, relocks the cursor and removes the menu; return skips
				// drawing it this pass.
				GameManager.ResumeGame(true);
				Screen.lockCursor = true;
				Destroy (this.gameObject);
				
				return;
			}
			else
			{
				// Until the interval has passed only the timer grows; afterwards ResumeGame(false)
				// is called on each pass while GameManager.IsPlaying is true.
				if (EscapeEnableTime < EscapeEnableInterval)
					EscapeEnableTime += Time.deltaTime;
				
				else if(GameManager.IsPlaying)
					GameManager.ResumeGame (false);
			}
			
			UpdatePosition ();
			GUI.DrawTexture(BackgroundRectPosition , BackgroundTexture);
			GUI.Label (TitleRectPosition , Title , TitleStyle);
			ProcessSelection ();
		}
	}
	// process user selection 
	private void ProcessSelection () {
		// display selection grid and save it to current selection 
		int SelectionTemp = GUI.SelectionGrid (ButtonsToolBarRectPosition , selection , ButtonsLabel , 1 , ButtonStyle);
		// if one touch, or none for the mouse
		if (Input.touchCount <= 1) {
			// A selection is applied with one touch down, or with no touch from a mouse click.
			selection = SelectionTemp;
			HandleSelection () ;
		}
		else if (Input.touchCount > 1) {
			// Several touches at once clear the selection.
			selection = -1;
		}
		
	}
	// handle selection 
	private void HandleSelection () {
		// with only three buttons there is no continue button, so shift the index 
		if (ButtonsLabel.Length == 3 && selection >= 0){
			// Three labels mean there is no Continue button: index 0 becomes Retry (1), 1 Settings
			// (2), and 2 Main Menu (3).
			selection ++ ;
		}
		switch (selection) {
		// Continue if allowed 
		case 0 : 
			if (ContinueEnabled){
				PlaySoundClip(MenuBack);
				GameManager.ResumeGame(true);
				Screen.lockCursor = true;
				Destroy (this.gameObject);
			}
			else{  // else wait 
				PlaySoundClip(MenuWrong);
			}
			break;
			// retry
		case 1: 
			// Reloads the current scene from its start.
			Application.LoadLevel (Application.loadedLevel);
			break;
			
			// settings 
		case 2 :
				{
				if (SettingsObject != null)
					{
						PlaySoundClip(MenuSelection);
						Instantiate (SettingsObject,
				         		transform.position,transform.rotation);
				         
					}
				}
			break;
			// main menu
		case 3 :
			PlaySoundClip(MenuBack);
			Application.LoadLevel("MainMenu");
			break;
		}
		// Reset so the grid shows no button as pressed and the next press is seen anew.
		selection = -1;
	}
	// create a sound clip 
	private void PlaySoundClip(AudioClip clip)
	{
		// Each call spawns a new GlobalSoundPref instance, which must carry a GlobalSoundClip;
		// this object's AudioSource is passed along with the clip.
		GlobalSoundClip soundclip =((GameObject) Instantiate(GlobalSoundPref)).GetComponent<GlobalSoundClip>();
		soundclip.SetAudioSettingsForOneShoot(audio, clip); 
	}
	// false when you want to hide in game menu 
	public void Resume (bool r)
	{
		play = r;
	}
}
