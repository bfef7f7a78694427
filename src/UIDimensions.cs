/*
 * Places a UI element, or sets a camera's field of view, according to the main camera's aspect
 * ratio at start-up. With _CameraBool set, it only applies FieldOfView to Camera1 when the aspect
 * lies in (0.7, 1], then returns. Otherwise, each per-ratio position and scale axis left at zero
 * in the inspector takes the element's current anchored position or local scale. A pair is then
 * picked by aspect band and written to the RectTransform. All work happens once in Start, so later
 * screen changes are not followed.
 */
using UnityEngine;

public class UIDimensions : MonoBehaviour
{
    /// <summary>
    /// When set, the component only sets the camera's field of view, and all the RectTransform
    /// logic below is skipped.
    /// </summary>
    public bool _CameraBool;
    public float FieldOfView;
    public Camera Camera1;

    /// <summary>
    /// Each position and scale pair belongs to one aspect band in Start. An x or y of exactly 0
    /// counts as unset and is replaced by the element's own value, so a real zero coordinate cannot
    /// be kept. The z axes are never filled in.
    /// </summary>
    public Vector3 position_3_4 = new Vector3(0,0,0);
    public Vector3 scale_3_4 = new Vector3(0, 0, 0);
    public Vector3 position_10_16 = new Vector3(0, 0, 0);
    public Vector3 scale_10_16 = new Vector3(0, 0, 0);
    public Vector3 position_6_10 = new Vector3(0, 0, 0);
    public Vector3 scale_6_10 = new Vector3(0, 0, 0);
    public Vector3 position_9_18 = new Vector3(0, 0, 0);
    public Vector3 scale_9_18 = new Vector3(0, 0, 0);
    public Vector3 position_IphoneX = new Vector3(0, 0, 0);
    public Vector3 scale_IphoneX = new Vector3(0, 0, 0);

    // Start is called before the first frame update
    void Start()
    {

        if (_CameraBool)
        {
            // This is the same 3:4 band used for the RectTransform. Outside it, the camera's field
            // of view is left as it is.
            if (Camera.main.aspect > 0.7f && Camera.main.aspect<=1)
            {
                Camera1.fieldOfView = FieldOfView;
            }

            return;
        }

        //3:4
        if (position_3_4.x == 0)

        {
            // Unset axes fall back to the layout already in the scene, so a band left fully at
            // zero leaves the element where it stands.
            position_3_4 = new Vector3(GetComponent<RectTransform>().anchoredPosition.x, position_3_4.y, position_3_4.z);
        }

        if (position_3_4.y == 0)
        {
            position_3_4 = new Vector3(position_3_4.x, GetComponent<RectTransform>().anchoredPosition.y, position_3_4.z);
        }

        if (scale_3_4.x == 0)
        {
            scale_3_4 = new Vector3(GetComponent<RectTransform>().localScale.x, scale_3_4.y, scale_3_4.z);
        }

        if (scale_3_4.y == 0)
        {
            scale_3_4 = new Vector3(scale_3_4.x, GetComponent<RectTransform>().localScale.y, scale_3_4.z);
        }
        //10:16
        if (position_10_16.x == 0)
        
        {
            position_10_16 = new Vector3(GetComponent<RectTransform>().anchoredPosition.x, position_10_16.y, position_10_16.z);
        }

        if (position_10_16.y == 0)
        {
            position_10_16 = new Vector3(position_10_16.x, GetComponent<RectTransform>().anchoredPosition.y, position_10_16.z);
        }

        if (scale_10_16.x == 0)
        {
            scale_10_16 = new Vector3(GetComponent<RectTransform>().localScale.x, scale_10_16.y, scale_10_16.z);
        }

        if (scale_10_16.y == 0)
        {
            scale_10_16 = new Vector3(scale_10_16.x,GetComponent<RectTransform>().localScale.y, scale_10_16.z);
        }
        //6:10
        if (position_6_10.x == 0)
        
        {
            position_6_10 = new Vector3(GetComponent<RectTransform>().anchoredPosition.x, position_6_10.y, position_6_10.z);
        }

        if (position_6_10.y == 0)
        {
            position_6_10 = new Vector3(position_6_10.x, GetComponent<RectTransform>().anchoredPosition.y, position_6_10.z);
        }

        if (scale_6_10.x == 0)
        {
            scale_6_10 = new Vector3(GetComponent<RectTransform>().localScale.x, scale_6_10.y, scale_6_10.z);
        }

        if (scale_6_10.y == 0)
        {
            scale_6_10 = new Vector3(scale_6_10.x, GetComponent<RectTransform>().localScale.y, scale_6_10.z);
        }
        //9:18
        if (position_9_18.x == 0)
        
        {
            position_9_18 = new Vector3(GetComponent<RectTransform>().anchoredPosition.x, position_9_18.y, position_9_18.z);
        }

        if (position_9_18.y == 0)
        {
            position_9_18 = new Vector3(position_9_18.x, GetComponent<RectTransform>().anchoredPosition.y, position_9_18.z);
        }

        if (scale_9_18.x == 0)
        {
            scale_9_18 = new Vector3(GetComponent<RectTransform>().localScale.x, scale_9_18.y, scale_9_18.z);
        }

        if (scale_9_18.y == 0)
        {
            scale_9_18 = new Vector3(scale_9_18.x, GetComponent<RectTransform>().localScale.y, scale_9_18.z);
        }
        //IphoneX
        if (position_IphoneX.x == 0)

        {
            position_IphoneX = new Vector3(GetComponent<RectTransform>().anchoredPosition.x, position_IphoneX.y, position_IphoneX.z);
        }

        if (position_IphoneX.y == 0)
        {
            position_IphoneX = new Vector3(position_IphoneX.x, GetComponent<RectTransform>().anchoredPosition.y, position_IphoneX.z);
        }

        if (scale_IphoneX.x == 0)
        {
            scale_IphoneX = new Vector3(GetComponent<RectTransform>().localScale.x, scale_IphoneX.y, scale_IphoneX.z);
        }

        if (scale_IphoneX.y == 0)
        {
            scale_IphoneX = new Vector3(scale_IphoneX.x, GetComponent<RectTransform>().localScale.y, scale_IphoneX.z);
        }

        

        // Bands are tested in order and the first match wins. An aspect of 0.75 (3:4) takes the
        // first pair, 0.625 (10:16) the second, and 0.5 (9:18) the fifth. Exactly 0.58 takes the
        // 6:10 pair, because that band is tested first. Aspects above 1 or below 0.48, and those
        // in the gaps 0.61 to 0.625 and 0.65 to 0.7, fall to the IphoneX pair.
        if (Camera.main.aspect > 0.7f && Camera.main.aspect<=1)
        {
            GetComponent<RectTransform>().anchoredPosition = position_3_4;
            GetComponent<RectTransform>().localScale = scale_3_4;
        }
        else if (Camera.main.aspect >= 0.625f && Camera.main.aspect<=0.65f)
        {
            GetComponent<RectTransform>().anchoredPosition = position_10_16;
            GetComponent<RectTransform>().localScale = scale_10_16;
        }
        else if (Camera.main.aspect >= 0.58f && Camera.main.aspect <= 0.61f)
        {
            GetComponent<RectTransform>().anchoredPosition = position_6_10;
            GetComponent<RectTransform>().localScale = scale_6_10;
        }
        else if (Camera.main.aspect >= 0.53f && Camera.main.aspect <= 0.58f)
        {
        }
        else if (Camera.main.aspect >= 0.48f && Camera.main.aspect <= 0.53f)
        {
            GetComponent<RectTransform>().anchoredPosition = position_9_18;
            GetComponent<RectTransform>().localScale = scale_9_18;
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = position_IphoneX;
            GetComponent<RectTransform>().localScale = scale_IphoneX;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
