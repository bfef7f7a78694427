/*
 * Slides the lobby content panel sideways in response to a horizontal swipe. Update reads the
 * touch start and end points. A qualifying swipe sets the remaining distance, the direction and
 * the moving flag. FixedUpdate then shifts the panel by Speed units per physics step until that
 * distance is used up, clamping its x between -550 and 550. New swipes are ignored while a slide
 * is running.
 */
using UnityEngine;
using DG.Tweening;

public class SwipeLobby : MonoBehaviour
{
    [Header ("Swipe")]
    private Vector2 fp;
    private Vector2 lp;
    private float angle;

    [Header("Content")]
    public GameObject LobbyContent;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private float TotalMoved;

    bool MovingBool;
    /// <summary>
    /// Holds +1 or -1 from Mathf.Sign and gives the direction every step of the current slide moves
    /// in.
    /// </summary>
    int Signe;
    float Speed=15;

    /// <summary>
    /// Touches are read once per rendered frame, so every touch phase is seen.
    /// </summary>
    void Update()
    {
        GetSwipe();
    }

    void FixedUpdate()
    {
        if (MovingBool)
        {
            Moving();
        }
    }

    void Moving()
    {
        MoveLobby(Speed*Signe);
        // The distance counts down by Speed per step. With 550 and 15 the loop runs 37 steps and
        // moves 555 units in total; any excess past ±550 is cut off by the clamp in MoveLobby.
        TotalMoved -= Speed;
        
        if (TotalMoved <= 0)
        {
            MovingBool = false;
            TotalMoved = 0;
        }
    }

    /// <summary>
    /// A horizontal swipe of at least a tenth of the screen starts a one-page (550) slide the way
    /// the finger moved.
    /// </summary>
    void GetSwipe ()
    {
        if (Input.touchCount == 0 || MovingBool)
            return;
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
            fp = touch.position;
        else if (touch.phase == TouchPhase.Ended)
        {
            lp = touch.position;
            // The angle is measured from the start point. An absolute value below 45 degrees means
            // a mostly rightward swipe and one above 135 a mostly leftward swipe, so mostly
            // vertical swipes are rejected.
            angle = Mathf.Atan2(lp.y - fp.y, lp.x - fp.x) * Mathf.Rad2Deg;
            if (Mathf.Abs(lp.x - fp.x) > Screen.width / 10f && (Mathf.Abs(angle) < 45 || Mathf.Abs(angle) > 135))
                InitMove(550, (int)Mathf.Sign(lp.x - fp.x));
        }
    }

    void InitMove (float pos, int sign)
    {
        TotalMoved = pos;
        MovingBool = true;
        Signe = sign;
    }

    void MoveLobby (float pos)
    {
        LobbyContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(LobbyContent.GetComponent<RectTransform>().anchoredPosition.x + pos, LobbyContent.GetComponent<RectTransform>().anchoredPosition.y);
        if (LobbyContent.GetComponent<RectTransform>().anchoredPosition.x > 550)
        {
            LobbyContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(550, LobbyContent.GetComponent<RectTransform>().anchoredPosition.y);
        }
        else if (LobbyContent.GetComponent<RectTransform>().anchoredPosition.x < -550)
        {
            LobbyContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-550, LobbyContent.GetComponent<RectTransform>().anchoredPosition.y);
        }
    }
}
