/*
 * Shows the chapter on the lobby's current scroll page. Update polls
 * CanvasLobbyController.instance.VSS._currentPage every frame, and when it differs from
 * currentChapter it fills the title, star progress, chest reclaim button and potion slots for that
 * chapter. Claiming a chest runs GetChapterChest, then an inventory check, then
 * GetChapterChestFunction, which stores the chapter and loads the store scene. CanReclaim, set by
 * SetButtonReclaim, gates that final step.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CampaingController : MonoBehaviour
{
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI starsProgressText;
    public Image[] SlotsPotions;
    public Sprite PlusSprite;
    public Sprite FillSprite;
    public Button ReclaimButton;
    public GameObject ReclaimText;
    public Image LootBoxreclaim;
    public GameObject ButtonReclaimImage;
    private bool CanReclaim;
    public GameObject PotionEquip;
    public GameObject Pagination;
    /// <summary>
    /// Starts at -1 so the first Update never matches a page index and fills the view.
    /// </summary>
    public int currentChapter = -1;

    void Start()
    {
        // Hides PotionEquip until the tutorial funnel order reaches 17.
        if (DataManager.instance.loginModel.last_tutorial_funnel.order < 17)
        {
            PotionEquip.SetActive(false);
        }
    }

    void Update()
    {
        CheckisChangedPage();
    }

    private void OnEnable()
    {
        // All 8 pagination dots are hidden, then one is shown per chapter, so chapter_list must
        // hold at most 8 chapters.
        for (int i = 0; i < 8; i++)
        {
            Pagination.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < Database.instance.chapterListModel.chapter_list.Count; i++)
        {
            Pagination.transform.GetChild(i).gameObject.SetActive(true);
        }
    }
    private void CheckisChangedPage()
    {
        if (CanvasLobbyController.instance.VSS._currentPage != currentChapter)
        {
            currentChapter = CanvasLobbyController.instance.VSS._currentPage;
            // The page index is used directly as the chapter_list index.
            ChapterListRowModel chapter = Database.instance.chapterListModel.chapter_list[CanvasLobbyController.instance.VSS._currentPage];
            setComponents(chapter);
        }
    }

    public void setComponents(ChapterListRowModel chapter)
    {
        if (chapter != null)
        {
            // currentActId counts from 1, so act 2 reads act_list[1].
            titleText.SetText(DataManager.instance.getActListModel.act_list[DataManager.instance.currentActId - 1].name + " " + chapter.name);
            starsProgressText.SetText(chapter.current_stars + "/" + chapter.total_stars);
            // CheckReclaimed drives the reclaim text, and CheckCanReclaim drives the button.
            SetButtonReclaim(CheckReclaimed(chapter), chapter.id);
            SetSlotsPotions();
        }
    }

    public void SetSlotsPotions()
    {
        for (int i = 0; i < AppController.instance.GetInventoryActive().Length; i++)
        {
            // A slot shows FillSprite when its inventory entry exists and IDType is not 0.
            // SlotsPotions needs as many entries as the active inventory.
            if (AppController.instance.GetInventoryActive()[i] != null && AppController.instance.GetInventoryActive()[i].IDType != 0)
                SlotsPotions[i].sprite = FillSprite;
            else
                SlotsPotions[i].sprite = PlusSprite;
        }
    }

    public void GetChapterChest()
    {
        var chapter = Database.instance.chapterListModel.chapter_list[CanvasLobbyController.instance.VSS._currentPage];
        if (CheckCanReclaim(chapter.id))
        {
            // Proceeds only when CheckInventoryFull(3) returns true; otherwise the
            // WarnCampaignChest popup is raised.
            if (DataManager.instance.CheckInventoryFull(3))
                GetChapterChestFunction();
            else
                PopUpController.instance.ActivatePopUp(PopUpType.WarnCampaignChest, 1);
        }
    }

    public void GetChapterChestFunction()
    {
        // Relies on CanReclaim from the last SetButtonReclaim call.
        if (CanReclaim)
        {
            var chapter = Database.instance.chapterListModel.chapter_list[CanvasLobbyController.instance.VSS._currentPage];

            DataManager.instance.ChestCampaign = chapter.id;
            DataManager.instance._chest_type = ChestTypeReclaim.Campaign;
            PermanentCanvasController.instance.LoadDemoStoreScene();
        }
    }

    private void SetButtonReclaim(bool bol, int id)
    {
        ReclaimText.gameObject.SetActive(bol);
        if (CheckCanReclaim(id))
        {
            LootBoxreclaim.color = Color.white;
            ButtonReclaimImage.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
            ButtonReclaimImage.GetComponent<ButtonAnimation>().enabled = true;
            CanReclaim = true;
        }
        else
        {
            LootBoxreclaim.color = Color.grey;
            ButtonReclaimImage.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
            ButtonReclaimImage.GetComponent<ButtonAnimation>().enabled = false;
            CanReclaim = false;
        }
    }
    /// <summary>
    /// True when the chapter appears in the login's unreclaimed chest list.
    /// </summary>
    private bool CheckCanReclaim(int id)
    {
        for (int i = 0; i < DataManager.instance.loginModel.chapter_with_chest_unreclaimed_list.Count; i++)
        {
            if (id == DataManager.instance.loginModel.chapter_with_chest_unreclaimed_list[i].chapter_id)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True only when every star is earned and the chapter is not in the unreclaimed list. For
    /// example, 9/9 stars and not listed gives true, while 9/9 and listed, or 8/9, gives false.
    /// </summary>
    private bool CheckReclaimed(ChapterListRowModel chapter)
    {
        if (chapter != null)
        {
            if (chapter.current_stars == chapter.total_stars)
            {
                for (int i = 0; i < DataManager.instance.loginModel.chapter_with_chest_unreclaimed_list.Count; i++)
                {
                    if (chapter.id == DataManager.instance.loginModel.chapter_with_chest_unreclaimed_list[i].chapter_id)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        return false;
    }
}
