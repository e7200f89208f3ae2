/*
 * Shows the screen between levels: a background, title and description, plus buttons to continue
 * to the next level, return to the main menu, or share. Everything is laid out from
 * screen-relative rectangles. A next level whose index exceeds MaxFreeSceneIndex is gated on a
 * payment check. FixedUpdate repeatedly sends a web request carrying the device identifier, and
 * CheckPayment reads the reply into the static IsPaid flag. The continue button reads "Validating"
 * until a reply arrives; then an unpaid player sees "Activate", which opens a payment page, and a
 * failed request shows an error label.
 */
using System;
using UnityEngine;
public class LoaderController : MonoBehaviour
{
    public float WaitForLoadingInterval = 5;
    private float WaitTimer ;
    private float TestActivationTimer ;
	  
	/// <summary>
	/// Because the flag is static, a positive result persists across scene loads for the rest of
	/// the process run.
	/// </summary>
	private static bool IsPaid =false;
    // Level information
    public Texture BackgroundTexture;
    /// <summary>
    /// These public rectangles hold fractions of the screen, which Position converts to pixels.
    /// </summary>
    public Rect BackgroundRect;

    private Rect BackgroundRectPosition;
	public Rect LevelDescriptionRect;
    public Rect LevelTitleRect;
    public Rect StartButtonRect;  
	public Rect MainMenuRect;   

    private Rect LevelDescriptionRectPosition;
    private Rect LevelTitleRectPosition;
    private Rect StartButtonRectPosition;
    private Rect MainMenuRectPosition;
    private Rect ShareRectPosition;

    private GUIStyle ActivateButtonStyle = new GUIStyle();
	public string LevelDescriptionText;
    public string LoadingText;
    public string StartButtonTitle = "Proceed";  	 
	public string MainMenuTitle = "Main Menu";   	
    public string TitleText;

    /// <summary>
    /// This is compared with the next level index. From loaded level 8 on (next index 9) continuing
    /// requires payment, while level 7 moves to index 8 freely.
    /// </summary>
    private int MaxFreeSceneIndex = 8;
    private int ScreenWidth;
    private int ScreenHeight;
	public  GUIStyle DescriptionTextStyle;
    public GUIStyle errorMessageStyle = new GUIStyle();
    public GUIStyle StartButtonStyle;
    public GUIStyle TitleTextStyle;
    private float TestActivationInterval=3;
    private void Start()
    {
        Screen.lockCursor = false;
        audio.volume = SettingsController.MusicVolume;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Scales a fractional rect by the screen size, e.g. (0.3, 0.88, 0.2, 0.1) on a 1000x500 screen
    /// becomes (300, 440, 200, 50).
    /// </summary>
    private Rect Position(Rect percent)
    {
        return new Rect(percent.x * Screen.width, percent.y * Screen.height, (percent.width) * Screen.width, (percent.height) * Screen.height);
    }

    private void UpdatePosition()
    {
        // Recomputes layout and font sizes only when the resolution changes. The first OnGUI call
        // always does this because the stored size starts at zero.
        if (ScreenWidth != Screen.width || ScreenHeight != Screen.height)
        {
            BackgroundRectPosition = Position(BackgroundRect);
            LevelDescriptionRectPosition= Position(LevelDescriptionRect);
            LevelTitleRectPosition = Position(LevelTitleRect);
            StartButtonRectPosition = Position(StartButtonRect);
			MainMenuRectPosition=Position(MainMenuRect);
            ShareRectPosition = Position(new Rect(.3f, .88f, .2f, .1f));
            errorMessageRectPosition = Position(new Rect(0.3f, .75f, .4f, .1f));
            Utilities.UpdateFontSize(ref StartButtonStyle);
            Utilities.UpdateFontSize(ref TitleTextStyle);
            Utilities.UpdateFontSize(ref DescriptionTextStyle);
            ScreenWidth = Screen.width;
            ScreenHeight = Screen.height;
            SetActivateStyleManually();
        }
    }

    /// <summary>
    /// Derives the red-text activate and error styles from the start button style, so they follow
    /// its font size after each resize.
    /// </summary>
    private void SetActivateStyleManually()
    {

        ActivateButtonStyle.normal.background = StartButtonStyle.normal.background;
        ActivateButtonStyle.normal.textColor = Color.red;
        ActivateButtonStyle.hover.background = StartButtonStyle.hover.background;
        ActivateButtonStyle.hover.textColor = Color.red;
        ActivateButtonStyle.active.background = StartButtonStyle.active.background;
        ActivateButtonStyle.active.textColor = Color.red;
        ActivateButtonStyle.onActive.background = StartButtonStyle.onActive.background;
        ActivateButtonStyle.onActive.textColor = Color.red;
        ActivateButtonStyle.alignment = StartButtonStyle.alignment;
        ActivateButtonStyle.font = StartButtonStyle.font;
        ActivateButtonStyle.fontSize = StartButtonStyle.fontSize;
        ActivateButtonStyle.fontStyle = StartButtonStyle.fontStyle;
        errorMessageStyle.normal.background = StartButtonStyle.hover.background;
        errorMessageStyle.normal.textColor = Color.red;

        errorMessageStyle.alignment = StartButtonStyle.alignment;
        errorMessageStyle.font = StartButtonStyle.font;
        errorMessageStyle.fontSize = StartButtonStyle.fontSize;
        errorMessageStyle.fontStyle = StartButtonStyle.fontStyle;

    }

    void OnGUI()
    {
        UpdatePosition();   
		GUI.DrawTexture(BackgroundRectPosition, BackgroundTexture);
		GUI.Label( LevelDescriptionRectPosition, LevelDescriptionText,DescriptionTextStyle);
		GUI.Label( LevelTitleRectPosition,TitleText,TitleTextStyle);  
		// Draws either the continue button or the activate button, depending on the payment gate.
		ContinueIfActivated();
		
		if (GUI.Button(MainMenuRectPosition,MainMenuTitle,StartButtonStyle))
        {
			
		 if(MenuSelectedSoundClip!=null)
			  {
			  AudioSource.PlayClipAtPoint(MenuSelectedSoundClip,transform.position);	
			  }	
            Screen.lockCursor = true;  
            Application.LoadLevel("MainMenu");

        }

        if (GUI.Button(ShareRectPosition, "Share on FaceBook", StartButtonStyle))
        {
			
		 if(MenuSelectedSoundClip!=null)
			  {
			  AudioSource.PlayClipAtPoint(MenuSelectedSoundClip,transform.position);	
			  }	
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL("http://203.0.113.25/worldwar3/facebook/app.php?login=true&mobile=true");
            }
            else
            {
                Application.OpenURL("http://203.0.113.25/worldwar3/facebook/app.php?login=true");
            }
        }
        drawErrorMessage();

    }
	   
    void ContinueIfActivated()
    {
        // This is the same gate FixedUpdate uses: payment is needed only when the next level index
        // is above MaxFreeSceneIndex.
        if (Application.loadedLevel + 1 > MaxFreeSceneIndex)
        {
            if (IsPaid)
            {
                Activated();
            }
            else
            {
                NotActivated();
            }
        }
        else
        {
            Activated();
        }
    }

    void Activated()
    {
        if (GUI.Button(StartButtonRectPosition, StartButtonTitle, StartButtonStyle))
        {
            // On the last scene there is no next level, so pressing the button does nothing.
            if (Application.loadedLevel + 1 < Application.levelCount)
		    {
			  if(MenuSelectedSoundClip!=null)
			  {
			  AudioSource.PlayClipAtPoint(MenuSelectedSoundClip,transform.position);	
			  }	
			  Screen.lockCursor = true;
              Application.LoadLevel(Application.loadedLevel + 1);
		    }
		}
    }

    void NotActivated()
    {
        // The && connected makes a press do nothing until at least one request has completed.
        if (GUI.Button(StartButtonRectPosition, connected ? "Activate" : "Validating", ActivateButtonStyle) && connected)
        {
		 if(MenuSelectedSoundClip!=null)
			  {
			  AudioSource.PlayClipAtPoint(MenuSelectedSoundClip,transform.position);	
			  }	
            Application.OpenURL("http://203.0.113.25/worldwar3/payment/worldwar3/worldwar3widget.php?referer=ww3"+SystemInfo.deviceUniqueIdentifier);
        }
    }
    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        // The timer drives a cycle of requests. At zero a request is sent and the timer moves past
        // zero; it then accumulates to TestActivationInterval (3 seconds) and resets to zero, so
        // the next step sends a new request. CheckPayment reads whichever request is current on
        // every step.
        if (!IsPaid && Application.loadedLevel + 1 > MaxFreeSceneIndex)
        {
            CheckPayment();
			
			if(TestActivationTimer<=0)
			  {
			   connect();
               TestActivationTimer+=Time.deltaTime;
			  }
			else
			  {
			   TestActivationTimer+=Time.deltaTime;
			   if(TestActivationTimer>=TestActivationInterval)
			     {
				 TestActivationTimer=0;
			     }
			  }
				 
        }
    }

    private WWW www;
    private bool connected;
    private string connectionerror;
    private Rect errorMessageRectPosition;
    public AudioClip MenuSelectedSoundClip;
    void connect()
    {
        string URL = "http://203.0.113.25/worldwar3/payment/ispaid.php?referer=ww3" + SystemInfo.deviceUniqueIdentifier;
        // Replaces any earlier request; only the newest one is checked.
        www = new WWW(URL);
    }

    void CheckPayment()
    {
        if (www != null)
        {
            if (www.isDone)
            {
                // connected stays true after the first completed request, even if later requests
                // fail.
                connected = true;
                if (www.error == null)
                {
                    // Any response containing the substring "true" counts as paid.
                    if (www.text.IndexOf("true") > -1)
                    {
                        IsPaid = true;
                        connectionerror = null;
                    } 
                    else
                    {
                        connectionerror = null;
                        IsPaid = false;
                    }
                }
                else
                {
                    // A failed request marks the player unpaid and sets the message that
                    // drawErrorMessage shows.
                    IsPaid = false;
                    connectionerror = "Faild to connect to internet";
                }
            }
        }
    }

    void drawErrorMessage()
    {
        if (connectionerror != null)
        {
            GUI.Label(errorMessageRectPosition, connectionerror, errorMessageStyle);
        }
    }
}
