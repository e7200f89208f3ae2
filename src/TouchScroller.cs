/*
 * Draws an on-screen touch joystick with IMGUI and turns the knob's position into horizontal and
 * vertical speeds. The background and knob rectangles come from percentage rects and are
 * recomputed whenever the screen size changes. Input is processed at most once per FrameInterval:
 * FixedUpdate re-arms OnGuiFrame, and OnGUI clears it. No input is processed while a settings or
 * options menu exists. With a touch, the knob follows it inside the background and the speeds are
 * sent to every TouchListener-tagged FlakController. Without a touch, the knob eases back to its
 * centre. Resume turns both drawing and input on or off.
 */
using UnityEngine;

[AddComponentMenu("AIEnemies/TouchScroller")]
public class TouchScroller : MonoBehaviour
{
    public Texture ScrollerTextureBackground;
    public Texture ScrollerTexture;
    private GameObject[] Listeners;

    /// <summary>
    /// Fraction of the knob's last offset that slowDown recovers per second.
    /// </summary>
    private float FallBackSpeed = 0.5f;
    public float StartX;
    public float StartY;
    public Rect BackgroundRect;
    public Rect ScrollerRect;
    private Rect BackGroundRectPosition;
    private Rect backGroundRectWithAspectRation;
    private Rect ScrollerRectPosition;
    private int ScrollerHalfWidth;
    private int ScrollerHalfHeight;
    private int BackgroundScrollerHalfWidth;
    private int BackgroundScrollerHalfHeight;
    private float ScrollerX;
    private float ScrollerY;
    private int ScrollerMaxX;
    private int ScrollerMaxY;
    private int ScrollerCenterX;
    private int ScrollerCenterY;
    private int ScrollerAreaHalfWidth;
    private int ScrollerAreaHalfHeight;
    private int ScrollerCenterXReal;
    private int ScrollerCenterYReal;
    private int ScreenWidth;
    private int ScreenHeight;
    private float FrameIntervalTimer;
    private float distanceX;
    private float distanceY;
    private float verticalSpeed;
    private float horizontlSpeed;
    private bool OnGuiFrame = true;
    /// <summary>
    /// 0.04 s limits input handling to about 25 updates a second, however often OnGUI is called.
    /// </summary>
    private float FrameInterval = 0.04f;
    private float FocusDistanceFromCenter;
    private float StopDistanceFromCenter;
    public float HorizontalCalibrationSpeed = 1f;
    public float VerticalCalibrationSpeed = 1f;
    public float FocusDampingSpeed = 0.3f;
    public float MaxFocusDistancePercentFromCenter = 0.05f;
    public float MaxStopDistancePercentFromCenter = 0.01f;
    public float StillWorkingDistancePercent = 0.2f;
    private float StillWorkingDistance;
    private Touch containedTouch;
    private bool play = true;


    /// <summary>
    /// ScrollerTexture must be less than the ScrollerTextureBackground
    /// </summary>
    void Start()
    {
        // The check compares the textures' pixel sizes, while the drawn sizes come from the rects.
        if (ScrollerTexture.width >= ScrollerTextureBackground.width ||
            ScrollerTexture.height >= ScrollerTextureBackground.height)
        {
            Debug.Log("ScrollerTexture must be less than the ScrollerTextureBackground");
            Destroy(gameObject);
        }
        UpdatePosition();
        // Listeners are collected once, so objects tagged later are never notified.
        Listeners = GameObject.FindGameObjectsWithTag(Tags.TouchListenerTag);
    }

    void FixedUpdate()
    {
        if (!OnGuiFrame)
        {
            FrameIntervalTimer += Time.deltaTime;
            if (FrameIntervalTimer >= FrameInterval)
            {
                FrameIntervalTimer = 0f;
                OnGuiFrame = true;
            }
        }
    }

    private void UpdatePosition()
    {
        // ScreenWidth and ScreenHeight start at 0, so the first call always computes the layout.
        if (ScreenWidth != Screen.width || Screen.height != ScreenHeight)
        {
            ScreenWidth = Screen.width;
            ScreenHeight = Screen.height;

            BackGroundRectPosition = Utilities.GetCoordinatesFromRectPercents(BackgroundRect);
            ScrollerRectPosition = Utilities.GetCoordinatesFromRectPercents(ScrollerRect);
            // The knob starts centred in the background.
            ScrollerRectPosition.x = BackGroundRectPosition.x + (BackGroundRectPosition.width - ScrollerRectPosition.width) / 2f;
            ScrollerRectPosition.y = BackGroundRectPosition.y + (BackGroundRectPosition.height - ScrollerRectPosition.height) / 2f;

            ScrollerHalfWidth = (int)(ScrollerRectPosition.width / 2f);
            ScrollerHalfHeight = (int)(ScrollerRectPosition.height / 2f);
            BackgroundScrollerHalfWidth = (int)(BackGroundRectPosition.width / 2f);
            BackgroundScrollerHalfHeight = (int)(BackGroundRectPosition.height / 2f);
            // ScrollerMaxX and ScrollerMaxY are the largest top-left coordinates that keep the
            // knob inside the background.
            ScrollerMaxX = (int)(BackGroundRectPosition.xMax - ScrollerRectPosition.width);
            ScrollerMaxY = (int)(BackGroundRectPosition.yMax - ScrollerRectPosition.height); ;
            // Worked example: a background at x 100, width 200, with a knob width of 50 (half 25).
            // ScrollerCenterX = 200 - 25 = 175, ScrollerMaxX = 300 - 50 = 250,
            // ScrollerAreaHalfWidth = (250 - 100) / 2 = 75, and ScrollerCenterXReal = 175. The
            // integer casts can make the two centres differ by a pixel.
            ScrollerCenterX = (int)(BackGroundRectPosition.center.x - ScrollerHalfWidth);
            ScrollerCenterY = (int)(BackGroundRectPosition.center.y - ScrollerHalfHeight);
            ScrollerAreaHalfWidth = (int)((ScrollerMaxX - BackGroundRectPosition.x) / 2f);
            ScrollerCenterXReal = (int)(BackGroundRectPosition.x + ScrollerAreaHalfWidth);
            ScrollerAreaHalfHeight = (int)((ScrollerMaxY - BackGroundRectPosition.y) / 2);
            ScrollerCenterYReal = (int)(BackGroundRectPosition.y + ScrollerAreaHalfHeight);
            // All three thresholds scale with screen width, and the same values are used for both
            // axes. At a width of 1000 with the defaults, stop is 10 px, focus is 50 px and
            // still-working is 200 px.
            FocusDistanceFromCenter = MaxFocusDistancePercentFromCenter * Screen.width;
            StopDistanceFromCenter = MaxStopDistancePercentFromCenter * Screen.width;
            StillWorkingDistance = Screen.width * StillWorkingDistancePercent;
        }
    }

    void OnGUI()
    {
        if (play)
        {
            if (OnGuiFrame)
            {
                OnGuiFrame = false;

                if (GameObject.FindGameObjectWithTag(Tags.SettingsMenuTag) == null && GameObject.FindGameObjectWithTag(Tags.OptionsMenuTag) == null)
                {
                    UpdatePosition();
                    if (Input.touchCount > 0)
                    {
                        updateScrollerXYFromTouch();
                        updateVerticalHorizontalSpeedFromTouch();
                        updateListener();
                    }
                    else
                    {
                        // Speeds are zeroed, but listeners are only called when a touch is
                        // present, so they keep the last speeds they received.
                        slowDown();	//To make the scroller go to its center
                        horizontlSpeed = verticalSpeed = 0f;
                    }
                }//settings
            }//OnGuiFrame
            // Drawing happens on every OnGUI call, even when input handling is gated, so the knob
            // is always shown at its current rect.
            GUI.DrawTexture(BackGroundRectPosition, ScrollerTextureBackground);
            GUI.DrawTexture(ScrollerRectPosition, ScrollerTexture);
        }
    }

    private void updateScrollerXYFromTouch()
    {
        if (containsTouch())
        {
            // Touch positions count y upward from the bottom of the screen, while GUI rects count
            // downward from the top, hence the flip.
            float touchposy = Screen.height - containedTouch.position.y;
            float touchPosX = containedTouch.position.x;
            // The offset is taken before the knob moves, so slowDown uses the last touched
            // position's distance from centre as its return speed.
            distanceX = Mathf.Abs(ScrollerCenterX - ScrollerRectPosition.x);
            distanceY = Mathf.Abs(ScrollerCenterY - ScrollerRectPosition.y);
            // The knob's centre is placed under the touch.
            ScrollerRectPosition.x = (touchPosX - ScrollerHalfWidth);
            ScrollerRectPosition.y = (touchposy - ScrollerHalfHeight);
            if (ScrollerX + ScrollerTexture.width > ScrollerMaxX)
            {
                ScrollerX = ScrollerMaxX - ScrollerTexture.width;
            }
            if (ScrollerY + ScrollerTexture.height > ScrollerMaxY)
            {
                ScrollerY = ScrollerMaxY - ScrollerTexture.height;
            }
            // These four clamps keep the knob inside the background.
            if (ScrollerRectPosition.xMax > BackGroundRectPosition.xMax)
            {
                ScrollerRectPosition.x = BackGroundRectPosition.xMax - ScrollerRectPosition.width;
            }
            if (ScrollerRectPosition.yMax > BackGroundRectPosition.yMax)
            {
                ScrollerRectPosition.y = BackGroundRectPosition.yMax - ScrollerRectPosition.height;
            }
            if (ScrollerRectPosition.x < BackGroundRectPosition.x)
            {
                ScrollerRectPosition.x = BackGroundRectPosition.x;
            }
            if (ScrollerRectPosition.y < BackGroundRectPosition.y)
            {
                ScrollerRectPosition.y = BackGroundRectPosition.y;
            }

        }
    }

    private void slowDown()
    {
        // The clamps below snap exactly to the centre, so this equality test eventually stops the
        // movement.
        if (ScrollerRectPosition.x != ScrollerCenterX || ScrollerRectPosition.y != ScrollerCenterY)
        {
            // The step is the fixed offset times FallBackSpeed times deltaTime. For example, 60 px
            // × 0.5 × 0.02 gives 0.6 px per call. The offset does not shrink as the knob moves, so
            // the return is linear, and each axis is clamped so it never overshoots.
            float slowTime = FallBackSpeed * Time.deltaTime;
            float xdecress = distanceX * slowTime;
            float ydecress = distanceY * slowTime;
            if (ScrollerRectPosition.x > ScrollerCenterX)
            {
                ScrollerRectPosition.x -= xdecress;
                if (ScrollerRectPosition.x < ScrollerCenterX)
                {
                    ScrollerRectPosition.x = ScrollerCenterX;
                }
            }
            else if (ScrollerRectPosition.x < ScrollerCenterX)
            {
                ScrollerRectPosition.x += xdecress;
                if (ScrollerRectPosition.x > ScrollerCenterX)
                {
                    ScrollerRectPosition.x = ScrollerCenterX;
                }
            }
            if (ScrollerRectPosition.y > ScrollerCenterY)
            {
                ScrollerRectPosition.y -= ydecress;
                if (ScrollerRectPosition.y < ScrollerCenterY)
                {
                    ScrollerRectPosition.y = ScrollerCenterY;
                }
            }
            else if (ScrollerRectPosition.y < ScrollerCenterY)
            {
                ScrollerRectPosition.y += ydecress;
                if (ScrollerRectPosition.y > ScrollerCenterY)
                {
                    ScrollerRectPosition.y = ScrollerCenterY;
                }
            }
        }
    }

    private void updateVerticalHorizontalSpeedFromTouch()
    {
        float distanceAbsX = Mathf.Abs(ScrollerRectPosition.x - ScrollerCenterXReal);
        float distanceAbsY = Mathf.Abs(ScrollerRectPosition.y - ScrollerCenterYReal);

        if (distanceAbsX < StopDistanceFromCenter)
        {
            horizontlSpeed = 0f;
        }
        else
        {
            // The offset is divided by the half-range, so a knob at the edge gives ±1 ×
            // HorizontalCalibrationSpeed. Example: a half-range of 75 and an offset of 30 gives
            // 0.4; with that offset inside the 50 px focus zone it is multiplied by 0.3, giving
            // 0.12. A half-range of 0 makes this float division produce infinity or NaN.
            horizontlSpeed = (((ScrollerRectPosition.x - ScrollerCenterXReal) / ScrollerAreaHalfWidth)) * HorizontalCalibrationSpeed *
                (distanceAbsX < FocusDistanceFromCenter ? FocusDampingSpeed : 1f);
        }

        if (distanceAbsY < StopDistanceFromCenter)
        {
            verticalSpeed = 0f;
        }
        else
        {
            // Vertical speed is positive when the knob is below centre, because GUI y grows
            // downward.
            verticalSpeed = (((ScrollerRectPosition.y - ScrollerCenterYReal) / ScrollerAreaHalfHeight)) * VerticalCalibrationSpeed *
                (distanceAbsY < FocusDistanceFromCenter ? FocusDampingSpeed : 1f);
        }
    }

    private void updateListener()
    {
        // When no listeners were found, a message is logged on every processed frame with a touch.
        if (Listeners.Length > 0)
        {
            foreach (GameObject listener in Listeners)
            {
                FlakController controllerListener = listener.GetComponent<FlakController>();
                if (controllerListener != null)
                {
                    controllerListener.TouchScrollerInterface(horizontlSpeed, verticalSpeed);
                }
                else
                {
                    // The error names this scroller's object, not the listener.
                    Debug.LogError("Wrong assigned flack cotroller object with touch listener flag object name:" + name);
                }
            }
        }
        else
        {
            Debug.Log("Touch Listeners not set .");
        }
    }

    /// <summary>
    /// Check if the background contains a touch, or a touch lies within StillWorkingDistance of the scroller center
    /// </summary>
    public bool containsTouch()
    {
        // The first qualifying touch wins, and the background test is tried before the distance
        // test. On false, containedTouch keeps its old value, and the speeds are still computed
        // from the knob's last position and sent.
        foreach (Touch touch in Input.touches)
        {
            Vector2 touchPos = new Vector2(touch.position.x, (Screen.height - touch.position.y));
            if (BackGroundRectPosition.Contains(touchPos))
            {
                containedTouch = touch;
                return true;
            }

            // The distance is measured from ScrollerCenterX and ScrollerCenterY, the knob's
            // top-left corner when centred, not from the background's centre point.
            float distanceTouch = Vector2.Distance(new Vector2(ScrollerCenterX, ScrollerCenterY), touchPos);
            if (distanceTouch < StillWorkingDistance) //The touch pointer far away but within Still working distance
            {
                containedTouch = touch;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Private, but still reachable through SendMessage or BroadcastMessage, which is how
    /// TankController's Resume broadcast reaches its children.
    /// </summary>
    private void Resume(bool p)
    {
        play = p;
    }
}
