/*
 * Shows a 3D preview of one act's equipment set that the user can spin with a horizontal touch
 * drag and recolour with five colour buttons. InitPreviewScreen must run first: it swaps the
 * visible screens, fills Elements with base ids placed by local equipment type, and sets SET and
 * ColorID from the act data before ShowEquipment rebuilds the model through EC. ChangeColor only
 * reapplies materials to the pieces already equipped. Slot 5 is handled as the weapon, and its key
 * suffix comes from FullCounterType rather than from the colour id.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PreviewScreen : MonoBehaviour
{
    public EquipController EC;

    int ActID;
    int ColorID;
    int SET;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;

    /// <summary>
    /// One base id per slot 0 to 5; a slot the act does not list keeps its value from an earlier
    /// act, or 0 at first.
    /// </summary>
    int[] Elements = new int[6];

    public List<FCList> FullCounterType = new List<FCList>();

    [Header("Game Objects")]
    public GameObject PreviewCanvas;
    public GameObject Lobby;
    public GameObject ActScreen;

    // Start is called before the first frame update
    void Start()
    {

    }

    Vector2 _oldPos;
    bool CanRotate;
    bool Rotating;
    float speedR;
    bool SignR;

    public Transform OriginalPosition;

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            switch (touch.phase)
            {

                case TouchPhase.Began:
                    _oldPos = new Vector2(touch.position.x, touch.position.y);
                    // One second after the touch begins, CooldownRotating clears Rotating; any
                    // later Moved event sets it again, so this mainly stops a spin while the
                    // finger is held still.
                    Invoke("CooldownRotating", 1f);
                    break;
                case TouchPhase.Moved:
                    // Distance is measured from where the touch began, not from the last frame, so
                    // the spin speeds up as the drag lengthens: a 200 px drag gives speedR 150, or
                    // 150 degrees per second.
                    float speed = Mathf.Abs(touch.position.x - _oldPos.x);
                    float sign = Mathf.Sign(touch.position.x - _oldPos.x);
                    // Mathf.Sign returns 1 for zero, so a finger moved back to its starting x
                    // lands here with speedR 0.
                    if (sign > 0)
                    {
                        Rotating = true;
                        speedR = speed * 0.75f;
                        
                        SignR = true;
                    }
                    else if (sign < 0)
                    {
                        Rotating = true;
                        speedR = speed * 0.75f;
                       
                        SignR = false;
                    }
                    break;
                case TouchPhase.Ended:
                    Rotating = false;
                    break;
            }
        }

        if (Rotating)
        {
            if (SignR)
            {
                PreviewCanvas.transform.GetChild(0).transform.Rotate(Vector3.down * Time.deltaTime * speedR);
            }
            else
            {
                PreviewCanvas.transform.GetChild(0).transform.Rotate(Vector3.up * Time.deltaTime * speedR);
            }
            
        }
    }

    void CooldownRotating()
    {
        Rotating = false;
    }

    public GameObject[] SelectImages;
    public GameObject[] ImagesColors;

    public void ChangeColor(int id)
    {
        if(ColorID != id)
        {
            SetColorSelected(id);
            ColorID = id;

            ChangeColorModel();
        }
    }

    public void InitPreviewScreen(int act)
    {
        PreviewCanvas.SetActive(true);
        Lobby.SetActive(false);
        ActScreen.SetActive(false);

        PreviewCanvas.transform.GetChild(0).transform.position = OriginalPosition.position;

        // Act numbers start at 1, while act_list indexes from 0.
        ActID = act - 1;

        for(int i = 0; i < DataManager.instance.getActListModel.act_list[ActID].equipment_base_list.Count; i++)
        {
            int temp = DataManager.instance.GetIDTypeEquipmentLocal(DataManager.instance.getActListModel.act_list[ActID].equipment_base_list[i].equipment_type_id);
            Elements[temp] = DataManager.instance.getActListModel.act_list[ActID].equipment_base_list[i].equipment_base_id;
        }

        // Reads the set from the first equipment entry, so the list must not be empty; for set id
        // 3, SET is 2 and the weapon lookup uses FullCounterType[1].
        SET = DataManager.instance.getActListModel.act_list[ActID].equipment_base_list[0].equipment_set_id - 1;

        // Resets to the first colour, since ChangeColor does nothing when asked for the colour
        // that is already current.
        ColorID = 1;
        
        ShowEquipment();
        
        SetColorSelected(1);

        Title.text = DataManager.instance.getActListModel.act_list[ActID].equipment_base_list[0].equipment_set_name;
        Description.text = DataManager.instance.getActListModel.act_list[ActID].equipment_base_list[0].equipment_set_description;
    }

    void ShowEquipment()
    {
        EC.ClearAllElements();

        EC.InitEquip("Preview");

        for (int i = 0; i < 6; i++)
        {

            // The key has the form base id, underscore, colour, e.g. "12_3".
            string temp = Elements[i] + "_" + ColorID;

            if (i == 5)
            {
                // With ColorID 2, the suffix is FullCounterType[SET - 1].Type[1].
                temp = Elements[i] + "_" + FullCounterType[SET - 1].Type[ColorID - 1].ToString();
                EC.EquipWeaponBot(temp);
            }
            else{
               
                EC.EquipElement(i, Elements[i], SET);

                // The slot index cast to EquipType supplies the part name for the material lookup.
                EC.ChangeMaterialArmour(i, ((EquipType)i).ToString(),temp,SET);
            }

            
        }
    }

    void ChangeColorModel()
    {
        for (int i = 0; i < 6; i++)
        {
            string temp = Elements[i] + "_" + ColorID;

            if (i == 5)
            {
                temp = Elements[i] + "_" + FullCounterType[SET-1].Type[ColorID-1].ToString();
                EC.EquipWeaponBot(temp);
            }
            else{
                
                EC.ChangeMaterialArmour(i, ((EquipType)i).ToString(),temp,SET);
            }

            
        }
    }

    public void Close()
    {
        EC.ClearAllElements();

        PreviewCanvas.SetActive(false);
        Lobby.SetActive(true);
        ActScreen.SetActive(true);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike Close, this leaves Lobby and ActScreen hidden as well.
    /// </summary>
    public void CloseFromlobby()
    {
        EC.ClearAllElements();

        PreviewCanvas.SetActive(false);
        Lobby.SetActive(false);
        ActScreen.SetActive(false);
        this.gameObject.SetActive(false);
    }

    void SetColorSelected(int id)
    {
        int _id = id - 1;

        // Colour ids 1 to 5 map to buttons 0 to 4; the chosen button grows to 1.25 over 0.5 s, and
        // the others shrink back to 1 over 0.25 s.
        for(int i = 0; i < 5; i++)
        {
            if(i == _id)
            {
                ImagesColors[i].GetComponent<RectTransform>().DOScale(1.25f, 0.5f);
                SelectImages[i].SetActive(true);
            }
            else
            {
                ImagesColors[i].GetComponent<RectTransform>().DOScale(1f, 0.25f);
                SelectImages[i].SetActive(false);
            }
        }
    }


}

/// <summary>
/// One entry per set, holding weapon key suffixes in colour order.
/// </summary>
[System.Serializable]
public class FCList{
    public List<int> Type;

    FCList()
    {
        Type = new List<int>();
    }

}
