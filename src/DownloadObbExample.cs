/*
 * Checks for the game's expansion file at startup and, if it is missing, downloads it inside an
 * OnGUI-driven flow. Start loads the main menu directly when both the file and a saved PlayerPrefs
 * flag exist. Otherwise each OnGUI call advances a small state machine: it waits for storage,
 * starts or polls the web request, writes the bytes to disk and sets the flag. It also offers a
 * retry button after a save or connection failure. Layout rectangles are given as fractions of the
 * screen and converted again only when the screen size changes.
 */
using UnityEngine;
using System;
using System.IO;

public class DownloadObbExample : MonoBehaviour 
{
	public Texture BackgroundTexture;
	
	public Rect BackgroundRect;
	private Rect BackgroundRectPosition;
	public Rect DownloadButtonRect;
	private Rect DownloadRectPosition;
	public Rect ProgressTextRect;
	private Rect ProgressTextRectPosition;
	public Rect TitleTextRect;
	private Rect TitleRectPosition;
	public Rect ErrorMessageRect;
	private Rect ErrorMessageRectPosition;
	public Rect ProgressRect;
	private Rect ProgressRectPosition;
	
	public GUIStyle ButtonStyle,TextStyle,TitleTextStyle;
	
	private string mainExpansionFile;
	private string expPath;
	private bool draw=true;
	
	private int ScreenWidth;
	private int ScreenHeight;
	
	private bool IsExist;
	private bool savingError;
	private bool done;
	
	private WWW www;
	
	public  GUISkin ProgressSkin;
	
	private string TitleText = string.Empty;
	
	/// <summary>
	/// The file only counts as installed when it exists and ExpansionKey is 1, which is set only
	/// after a complete write.
	/// </summary>
	private string expansionName="main.1.com.raldatro.worldwar3.obb";
	private string ExpansionUrl="https://203.0.113.25/worldwar3/targets/android/main.1.com.raldatro.worldwar3.zip";
	
	private string ExpansionKey="Expansion";
	
	string tempMessage=string.Empty;
	
	void Start () 
	{
		Screen.lockCursor=false;
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		audio.volume = SettingsController.MusicVolume;
		
		expPath=GooglePlayDownloader.GetExpansionFilePath();

		if(expPath!=null)
		{
			Directory.CreateDirectory(expPath);
			
			// A null path leaves draw true with no title, so OnGUI shows the storage error and
			// keeps retrying the lookup.
			mainExpansionFile=GooglePlayDownloader.GetExpansionFilePath()+"/"+expansionName;
			
			IsExist=File.Exists(mainExpansionFile) && PlayerPrefs.GetInt(ExpansionKey,0)==1;
			
			if(IsExist)
			{
				draw=false;
				Application.LoadLevel("MainMenu");
			}
			else
			{
				draw=true;
				TitleText="WorldWar3 needs to download game contents";
			}
		}
	}
	
	Rect Position(Rect percent)
	{
		// Example: x = 0.25 and width = 0.5 on a 1280-pixel-wide screen give a left edge of 320
		// and a width of 640.
		return new Rect(percent.x*Screen.width,percent.y*Screen.height,percent.width*Screen.width,percent.height*Screen.height);
	}
	
	void UpdatePosition()
	{
		// ScreenWidth and ScreenHeight start at 0, so the first call always computes positions and
		// later calls skip the work unless the screen is resized.
		if(ScreenWidth!=Screen.width || ScreenHeight!=Screen.height)
		{
			BackgroundRectPosition=Position(BackgroundRect);
			DownloadRectPosition=Position(DownloadButtonRect);
			TitleRectPosition=Position(TitleTextRect);
			ErrorMessageRectPosition=Position(ErrorMessageRect);
			ProgressRectPosition=Position(ProgressRect);
			ProgressTextRectPosition=Position(ProgressTextRect);
			
			Utilities.UpdateFontSize(ref ButtonStyle);
			
			ScreenWidth=Screen.width;
			ScreenHeight=Screen.height;
		}
	}
	
	void OnGUI()
	{
		if(!draw)
			return;
		 
		UpdatePosition();
		
		GUI.DrawTexture(BackgroundRectPosition,BackgroundTexture);
		
		// Once the file is saved, done short-circuits every later frame, so the MainMenu branch is
		// not reached in this session and the player is asked to restart.
		if(done)
		{
			GUI.Label(TitleRectPosition,"Contents successfuly installed",TextStyle);
			
			GUI.Label(ErrorMessageRectPosition,"Restart the game",TextStyle);
			
			return;
		}
		else
			GUI.Label(TitleRectPosition,TitleText,TextStyle);
		
		if(savingError)
		{
			
			GUI.Label(ErrorMessageRectPosition,"Faild to save the needed resources",TextStyle);
			
			if(GUI.Button(DownloadRectPosition,"Download",ButtonStyle))
			{
				// Clearing www makes the next frame issue a new request.
				www=null;
				savingError=false;
			}
			
			return;
		}
		
		if(expPath==null)
		{
			GUI.Label(ErrorMessageRectPosition,"External storage is not available!",TextStyle);
			
			expPath=GooglePlayDownloader.GetExpansionFilePath();
			
			mainExpansionFile=GooglePlayDownloader.GetExpansionFilePath()+"/"+expansionName;
			
			IsExist=File.Exists(mainExpansionFile) && PlayerPrefs.GetInt(ExpansionKey,0)==1;
		}
		else if(IsExist)
		{
			Application.LoadLevel("MainMenu");
		}
		else
		{
			// The request is created on the first pass and then polled once per OnGUI call until
			// it finishes or reports an error.
			if(www==null)
			{
				www=new WWW(ExpansionUrl);
			}
			else if(www.error==null)
			{
				if(www.isDone)
				{
					try
					{
						if(www.bytes==null)
						{
							savingError=true;
							
							return;
						}
						
						tempMessage="size:"+(www.bytes!=null?""+www.bytes.Length : ExpansionUrl );
						
						Directory.CreateDirectory(expPath);
						
						// The flag is saved only after the stream is written and closed. Any
						// exception before that leaves the flag unset and shows the save error
						// instead.
						FileStream stream=File.Create(mainExpansionFile);
						
						stream.Write(www.bytes,0 ,www.bytes.Length);
						
						stream.Flush();
						
						stream.Close();

						PlayerPrefs.SetInt(ExpansionKey,1);
				
						IsExist=true;
						
						PlayerPrefs.Save();
						done=true;
					}catch(Exception)
					{
						savingError=true;
					}
				}
				else
				{
					drawProgress();
				}
			}
			else
			{
				GUI.Label(ErrorMessageRectPosition,"Connection error",TextStyle);
			
				if(GUI.Button(DownloadRectPosition,"Download",ButtonStyle))
				{
					www=null;
				}
			}
		}
	}
	
	
	void drawProgress()
	{
		GUI.skin=ProgressSkin;
		
		GUI.HorizontalSlider(ProgressRectPosition,www.progress*100,0,100);
		
		// The cast truncates, so 99.9% shows as 99; "Saving" appears only when progress reaches
		// exactly 1.
		int perc=(int)(www.progress*100);
		
		GUI.Label(ProgressTextRectPosition,perc==100? "Saving":"Progress "+perc +" %",TextStyle);
		
		// The skin is reset so that the progress skin affects only the slider and label drawn
		// here.
		GUI.skin=null;
	}
}
