using UnityEngine;
/// <summary>
/// Draws the main menu as a one-column selection grid over a background and acts on the chosen
/// entry. The entries are next scene, continue from the last finished level, open the settings
/// prefab, open a web page, and quit. While an object tagged as the settings menu exists, the grid
/// is not drawn, so the instantiated settings menu takes over. Layout is recomputed only when the
/// screen size changes.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public Texture BackgroundTexture;
    public Rect BackgroundRect;
    public Rect OptionsRect;


    private Rect BackgroundRectPosition;
    private Rect OptionsRectPosition;
    private GameObject MainCamera;
    public string[] Options;
    /// <summary>
    /// -1 means nothing is selected. ProcessSelection resets to it so that choosing the same entry
    /// again still registers as a change.
    /// </summary>
    private int selection=-1;
    public GUIStyle TextStyle;

    private int ScreenWidth;
    private int ScreenHeight;
	
	private bool IsQuit=false;

    public AudioClip MenuBack;
    public AudioClip MenuSelect ;
    public AudioClip MenuWrong;

    public GameObject SettingsPref;
    // Use this for initialization
    void Start()
    {
        Screen.lockCursor = false;
        // Settings are read here so LastFinishedLevel is ready for the continue entry.
        SettingsController.ReadSettings();
        MainCamera = GameObject.FindGameObjectWithTag(Tags.MainCameraTag);
        Time.timeScale = 1;
    }

    private Rect Position(Rect percent)
    {
        return new Rect(percent.x * Screen.width, percent.y * Screen.height, (percent.width) * Screen.width, (percent.height) * Screen.height);
    }

    private void UpdatePosition()
    {
        if (ScreenWidth != Screen.width || ScreenHeight != Screen.height)
        {
            BackgroundRectPosition = Position(BackgroundRect);
            OptionsRectPosition = Position(OptionsRect);
            Utilities.UpdateFontSize(ref TextStyle);

            ScreenWidth = Screen.width;
            ScreenHeight = Screen.height;
        }
    }

    void OnGUI()
    {

        if (Input.GetKeyDown(KeyCode.A))
        {
            AudioSource.PlayClipAtPoint(MenuWrong, MainCamera.transform.position);
        }

        if (GameObject.FindGameObjectWithTag(Tags.SettingsMenuTag) ==null)
        {
            UpdatePosition();
            GUI.DrawTexture(BackgroundRectPosition, BackgroundTexture);
            // Options must be ordered to match the cases in ProcessSelection, indices 0 to 4.
            int newSelection = GUI.SelectionGrid(OptionsRectPosition, selection, Options, 1, TextStyle);
            if (newSelection != selection)
            {
                selection = newSelection;
                ProcessSelection();
            }
        }
    }        
    private void ProcessSelection()
    {
        switch (selection)
        {
            case (0):
                // Entry 0 loads the scene after this one and does nothing if this is the last
                // scene.
                if (Application.loadedLevel + 1 < Application.levelCount)
                {
                    AudioSource.PlayClipAtPoint(MenuSelect, MainCamera.transform.position);
                    Application.LoadLevel(Application.loadedLevel + 1);
                }
                break;
            case (1):
                // -1 means no finished level is recorded, which is answered with the wrong-choice
                // sound.
                if (SettingsController.LastFinishedLevel != -1)
                {
                    AudioSource.PlayClipAtPoint(MenuSelect, MainCamera.transform.position);
                    Application.LoadLevel(SettingsController.LastFinishedLevel);
                }
                else
                {
                    AudioSource.PlayClipAtPoint(MenuWrong, MainCamera.transform.position);
                }
                break;
            case (2):
                AudioSource.PlayClipAtPoint(MenuSelect, MainCamera.transform.position);
                Instantiate(SettingsPref);
		        break;    	
            case (3):
                AudioSource.PlayClipAtPoint(MenuSelect, MainCamera.transform.position);
                Application.OpenURL("http://games.example/#!products/c9qb");
		        break;      
            case (4):
			     // IsQuit stops repeated presses from replaying the sound and calling Quit again.
			     if(!IsQuit)
				  {
				  IsQuit=true;
                  AudioSource.PlayClipAtPoint(MenuSelect, MainCamera.transform.position);
                  Application.Quit();
				  }
                break;

        }
        selection = -1;
    }
    void Update()
    {        
    }

}
