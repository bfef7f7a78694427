/*
 * Drives a five-tab lobby footer. Each press moves the tab hit-areas, icons, bars and a highlight
 * image, and closes the previous lobby screen before opening the new one. The public press methods
 * share one sequence: refresh badges, lay out the hit-areas, retarget bars, rescale icons, swap
 * screens, then record LastPos. LastPos must be updated last, because the layout and icon steps
 * read it as the previous tab. CheckIcons locks input for 0.6 seconds through cooldownPress. Bar
 * moves are queued as flags and applied in a later Update.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// One footer bar. posBar is the position index it currently sits at, and NextPos is the index it
/// will snap to on the next CheckMoving while ismoving is set.
/// </summary>
[System.Serializable]
public class BarsFooter {
    public GameObject Bar;
    public int posBar;
    public int NextPos;
    public bool ismoving;
}

public class FooterController : MonoBehaviour {

    public List<BarsFooter> _Bars;
    public List<GameObject> _PositionBars;
    public List<GameObject> _Clicable;
    public GameObject Selectedimage;
    public List<GameObject> _Icons;
    public GameObject Header;
    public int SizeXClick;
    public int SizeXNo;

    /// <summary>
    /// Market sub-position passed in by the two-argument press methods and reset to 0 by
    /// PressAction(int). Other code reads it through GetPositionMarket.
    /// </summary>
    int positionMarket;
    /// <summary>
    /// Index of the selected tab, used by the layout and icon steps as the tab being left.
    /// </summary>
    public int LastPos = 2;
    /// <summary>
    /// Index of the screen that is currently open. ManageActions closes it, so the first switch
    /// closes the screen for tab 2.
    /// </summary>
    int LastAction = 2;

    /// <summary>
    /// Starts true, so the first Update applies any queued bar moves once. CheckBars sets it again
    /// for each press.
    /// </summary>
    bool moving = true;
    bool cooldownPress = true;


    void Start() {

        // Widths are read once: SizeXClick from the initially selected tab and SizeXNo from tab 0.
        SizeXClick = (int)_Clicable[LastPos].GetComponent<RectTransform>().sizeDelta.x;
        SizeXNo = (int)_Clicable[0].GetComponent<RectTransform>().sizeDelta.x;
        _Icons[LastPos].transform.localScale = new Vector3(_Icons[LastPos].transform.localScale.x * 1.5f, _Icons[LastPos].transform.localScale.y * 1.5f, _Icons[LastPos].transform.localScale.z);
        // Shows the label of tab 2, the same index LastAction starts at.
        SetText(2);
        CheckNewIcons();
    }

    public int GetPositionMarket() {
        return positionMarket;
    }

    void Update() {
        // Bar moves are applied in one frame and the flag is then cleared, so Update does nothing
        // until the next press.
        if (moving) {
            CheckMoving();
            moving = false;
        }
    }

    void CheckMoving() {
        for (int i = 0; i < _Bars.Count; i++) {
            if (_Bars[i].ismoving) {
                // Only x changes: the bar jumps to the x of its target position and keeps its own
                // y and z.
                _Bars[i].Bar.transform.localPosition = new Vector3(_PositionBars[_Bars[i].NextPos].transform.localPosition.x, _Bars[i].Bar.transform.localPosition.y, _Bars[i].Bar.transform.localPosition.z);
                _Bars[i].posBar = _Bars[i].NextPos;
                _Bars[i].ismoving = false;
            }
        }
    }

    /// <summary>
    /// Switches screens and records the tab without the cooldown check or any visual update.
    /// </summary>
    public void PressActionReset(int id) {
        ManageActions(id);
        LastPos = id;
    }

    /// <summary>
    /// Ignored while the input lock from CheckIcons is active or when the tab is already selected.
    /// </summary>
    public void PressAction(int id, int pos) {
        if (LastPos != id && cooldownPress) {
            positionMarket = pos;
            CheckNewIcons();
            CheckSizeActivators(id);
            CheckBars(id);
            CheckIcons(id);
            ManageActions(id);
            LastPos = id;
        }
    }

    /// <summary>
    /// Same sequence without the already-selected check, so the current tab can be refreshed.
    /// </summary>
    public void PressActionSame(int id, int pos) {
        if(cooldownPress) {
            positionMarket = pos;
            CheckNewIcons();
            CheckSizeActivators(id);
            CheckBars(id);
            CheckIcons(id);
            ManageActions(id);
            LastPos = id;
        }
    }

    public void PressAction(int id) {
        if (LastPos != id && cooldownPress) {
            // Tabs 1 and 2 are always allowed. Other tabs are allowed only when
            // AppController.instance.GSD casts to 0. Otherwise a warning popup is shown instead.
            if ((int)AppController.instance.GSD == 0 || id == 1 || id == 2) {
                positionMarket = 0;
                CheckNewIcons();
                CheckSizeActivators(id);
                CheckBars(id);
                CheckIcons(id);
                ManageActions(id);
                LastPos = id;



                switch (id) {
                    case 0:
                        AnalyticsController.instance.SendPressFooterScreen(FooterEnum.Marketplace);
                        break;
                    case 1:
                        AnalyticsController.instance.SendPressFooterScreen(FooterEnum.Armory);
                        break;
                    case 2:
                        AnalyticsController.instance.SendPressFooterScreen(FooterEnum.Campaign);
                        break;
                    case 3:
                        AnalyticsController.instance.SendPressFooterScreen(FooterEnum.Quest);
                        break;
                    case 4:
                        AnalyticsController.instance.SendPressFooterScreen(FooterEnum.Social);
                        break;
                    default:
                        break;
                }
                
            } else {
                PopUpController.instance.ActivatePopUp(PopUpType.Warning, "Not available in this version.", 5);
            }
        }
    }

    /// <summary>
    /// Hands the non-selected positions out to the bars in order. With 5 positions and idPos 2,
    /// bars 0 to 3 receive positions 0, 1, 3 and 4. This needs at least Count - 1 bars.
    /// </summary>
    void CheckBars(int idPos) {
        int temp = 0;
        for (int i = 0; i < _PositionBars.Count; i++) {
            if (i != idPos) {
                _Bars[temp].NextPos = i;
                _Bars[temp].ismoving = true;
                moving = true;
                temp++;
            }
        }
    }

    /// <summary>
    /// Hit-areas and icons to the left of the selected tab are placed 90 units left of their
    /// anchor, the selected one sits on its anchor, and those to the right are placed 90 units
    /// right.
    /// </summary>
    void CheckSizeActivators(int id) {
        int temp = 90;
        bool doIt = true;

        // The previous tab's x scale is reset to 1 before the new one is multiplied by 1.5. When
        // id equals LastPos this yields 1.5 rather than 2.25.
        _Clicable[LastPos].GetComponent<RectTransform>().localScale = new Vector3(1, _Clicable[LastPos].GetComponent<RectTransform>().localScale.y, _Clicable[LastPos].GetComponent<RectTransform>().localScale.z);
        _Clicable[id].GetComponent<RectTransform>().localScale = new Vector3(_Clicable[id].GetComponent<RectTransform>().localScale.x * 1.5f, _Clicable[id].GetComponent<RectTransform>().localScale.y, _Clicable[id].GetComponent<RectTransform>().localScale.z);

        for (int i = 0; i < _Clicable.Count; i++) {


            if (doIt) {
                if (id == i) {
                    _Clicable[i].transform.localPosition = new Vector3(_PositionBars[i].transform.localPosition.x, _Clicable[i].transform.localPosition.y, _Clicable[i].transform.localPosition.z);
                    // The highlight image glides to the selected anchor over 0.5 seconds through
                    // DOTween, while the hit-area and icon jump there at once.
                    Selectedimage.GetComponent<RectTransform>().DOLocalMove(new Vector3(_PositionBars[i].transform.localPosition.x, Selectedimage.transform.localPosition.y, Selectedimage.transform.localPosition.z), .5f);
                    _Icons[i].transform.localPosition = new Vector3(_PositionBars[i].transform.localPosition.x, _Icons[i].transform.localPosition.y, _Icons[i].transform.localPosition.z);
                    SetText(i);
                    doIt = false;
                } else {
                    _Clicable[i].transform.localPosition = new Vector3(_PositionBars[i].transform.localPosition.x - temp, _Clicable[i].transform.localPosition.y, _Clicable[i].transform.localPosition.z);
                    _Icons[i].transform.localPosition = new Vector3(_PositionBars[i].transform.localPosition.x - temp, _Icons[i].transform.localPosition.y, _Icons[i].transform.localPosition.z);
                }
            } else {
                _Clicable[i].transform.localPosition = new Vector3(_PositionBars[i].transform.localPosition.x + temp, _Clicable[i].transform.localPosition.y, _Clicable[i].transform.localPosition.z);
                _Icons[i].transform.localPosition = new Vector3(_PositionBars[i].transform.localPosition.x + temp, _Icons[i].transform.localPosition.y, _Icons[i].transform.localPosition.z);

            }
        }
    }

    void CanChangeTrue() {
        SetInputFooter(true);
    }

    /// <summary>
    /// Child 0 of each icon is its label, and only the selected tab's label is shown.
    /// </summary>
    void SetText(int id) {
        for (int i = 0; i < _Icons.Count; i++) {
            if (id == i) {
                _Icons[i].transform.GetChild(0).gameObject.SetActive(true);
            } else {
                _Icons[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    void CheckIcons(int id) {
        SetInputFooter(false);
        // Invoke looks the method up by name, so renaming CanChangeTrue would leave input locked.
        // The 0.6 second delay outlasts the 0.5 second scale tween.
        Invoke("CanChangeTrue", .6f);
        for (int i = 0; i < _Icons.Count; i++) {
            // Each icon is reset to 1 on x and y, and all of them take their z from the previous
            // tab's icon.
            _Icons[i].transform.localScale = new Vector3(1, 1, _Icons[LastPos].transform.localScale.z);
        }
        _Icons[id].GetComponent<RectTransform>().DOScale(new Vector3(1.5f, 1.5f, 1), .5f);
    }


    /// <summary>
    /// Child 1 of icons 0 to 3 is a notification badge, shown when its source reports something
    /// pending. Icon 4 has no badge check here.
    /// </summary>
    public void CheckNewIcons() {
        if (AppController.instance.HasEquipmentTypeNewObject()) {
            _Icons[1].transform.GetChild(1).gameObject.SetActive(true);
        } else {
            _Icons[1].transform.GetChild(1).gameObject.SetActive(false);
        }

        if (DataManager.instance.GetFREEChest()) {
            _Icons[0].transform.GetChild(1).gameObject.SetActive(true);
        } else {
            _Icons[0].transform.GetChild(1).gameObject.SetActive(false);
        }

        // The campaign badge appears when at least one chapter has an unclaimed chest.
        if (DataManager.instance.loginModel.chapter_with_chest_unreclaimed_list.Count > 0) {
            _Icons[2].transform.GetChild(1).gameObject.SetActive(true);
        } else {
            _Icons[2].transform.GetChild(1).gameObject.SetActive(false);
        }

        if (DataManager.instance.GetAnyQuest()) {
            _Icons[3].transform.GetChild(1).gameObject.SetActive(true);
        } else {
            _Icons[3].transform.GetChild(1).gameObject.SetActive(false);
        }

        CanvasLobbyController.instance.CheckQuestIcon();       
    }

    /// <summary>
    /// Closes LastAction rather than LastPos, because PressActionReset can switch screens without
    /// moving the visual selection.
    /// </summary>
    public void ManageActions(int id) {
        CloseScreens(LastAction);
        OpenScreen(id);
        LastAction = id;
    }

    /// <summary>
    /// Case 1 leaves Header untouched, and its opening case never turns Header on, so Header stays
    /// hidden while tab 1 is open.
    /// </summary>
    void CloseScreens(int id) {
        switch (id) {
            case 0:
                Header.SetActive(false);
                CanvasLobbyController.instance.CloseMarket();
                break;
            case 1:
                CanvasLobbyController.instance.CloseTavern();
                break;
            case 2:
                // Leaving tab 2 also closes the potions popup held by PermanentCanvasController.
                Header.SetActive(false);
                PermanentCanvasController.instance.ClosePopUpPotions();
                CanvasLobbyController.instance.CloseLobby();
                break;
            case 3:
                Header.SetActive(false);
                CanvasLobbyController.instance.CloseQuestScreen();
                break;
            case 4:
                Header.SetActive(false);
                CanvasLobbyController.instance.CloseSocialScreen();
                break;
            default:
                break;
        }
    }

    void OpenScreen(int id) {
        switch (id) {
            case 0:
                Header.SetActive(true);
                CanvasLobbyController.instance.GotoMarket();
                break;
            case 1:
                CanvasLobbyController.instance.GotoTavernScreen();
                break;
            case 2:
                Header.SetActive(true);
                CanvasLobbyController.instance.InitLobby();
                break;
            case 3:
                Header.SetActive(true);
                // The quest screen's ID is reset before it opens.
                CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ResetID();
                CanvasLobbyController.instance.OpenQuestScreen();
                break;
            case 4:
                Header.SetActive(true);
                CanvasLobbyController.instance.InitSocial();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// false blocks the press methods, and CanChangeTrue sets it back to true.
    /// </summary>
    public void SetInputFooter(bool bol) {
        cooldownPress = bol;
    }
}
