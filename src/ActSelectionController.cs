/*
 * Builds a vertical snap-scrolling list with one page per act from DataManager's act list, then
 * sets up a paginator whose toggles match the reachable acts. InitPages must run before
 * InitPaginator, since it computes lastPosAct, which the paginator reads to enable toggles and
 * pick the scroll position. After building, and again on later enables, it hands off to the
 * onboarding controller's tutorial checks for the current tutorial state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ActSelectionController : MonoBehaviour
{
    [Header("Scroll")] 
    public GameObject Page;
    public List<GameObject> ListPages;
    public GameObject Content;
    public GameObject HSSContent;
    public VerticalScrollSnap HSS;
    public GameObject pagination;
    /// <summary>
    /// Index of the last page the paginator offers; derived in InitPages and read by InitPaginator.
    /// </summary>
    private int lastPosAct = 0;
    /// <summary>
    /// Set half a second after Init, so OnEnable reruns the tutorial checks only on enables after
    /// that delay and not alongside Init's own checks.
    /// </summary>
    private bool Initiated = false;
    /// <summary>
    /// Number of paginator children InitPaginator touches; pagination needs at least this many
    /// children or GetChild throws.
    /// </summary>
    private int maxAct = 8;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        InitPages();
        InitPaginator();
        if (OnboardingController.instance.OBState == OnBoardingState.CampaignTutorial)
            OnboardingController.instance.PHC.CheckStateCampaignController();
        if (OnboardingController.instance.OBState == OnBoardingState.TutorialPotion &&
            OnboardingController.instance.PHC.TPS >= TutorialPotionState.TutorialStep3)
            OnboardingController.instance.PHC.CheckPotionTutorialState();
        if (OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial &&
            OnboardingController.instance.PHC.OT >= OmamoriTutorial.TutorialStep3)
            OnboardingController.instance.PHC.CheckOmamoriTutorialState();
        Invoke("cooldowninitiated", 0.5f);
    }

    void cooldowninitiated()
    {
        Initiated = true;
    }

    void OnEnable()
    {
        if (Initiated)
        {
            if (OnboardingController.instance.OBState == OnBoardingState.CampaignTutorial)
                OnboardingController.instance.PHC.CheckStateCampaignController();
            if (OnboardingController.instance.OBState == OnBoardingState.TutorialPotion &&
                OnboardingController.instance.PHC.TPS >= TutorialPotionState.TutorialStep3)
                OnboardingController.instance.PHC.CheckPotionTutorialState();
            if (OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial &&
                OnboardingController.instance.PHC.OT >= OmamoriTutorial.TutorialStep3)
                OnboardingController.instance.PHC.CheckOmamoriTutorialState();
        }
    }

    void InitPages()
    {
        for (int i = 0; i < DataManager.instance.getActListModel.act_list.Count; i++)
        {
            GameObject icon = Instantiate(Page);
            icon.transform.SetParent(Content.transform);
            // Takes x and y from the new page's world position and zeroes local z so the page sits
            // flat in the content.
            icon.transform.localPosition = new Vector3(icon.transform.position.x, icon.transform.position.y, 0);
            icon.transform.localScale = new Vector3(1f, 1f, 1f);
            icon.GetComponent<ActSelectionRowController>().actModel = DataManager.instance.getActListModel.act_list[i];
            // The last act is shown locked unless it sits at index 7; with 5 acts index 4 is
            // locked, while with 8 acts all are active.
            if (i == DataManager.instance.getActListModel.act_list.Count - 1 && i != 7)
                icon.GetComponent<ActSelectionRowController>().SetActiveChapter(false);
            else
                icon.GetComponent<ActSelectionRowController>().SetActiveChapter(true);
            ListPages.Add(icon);
            // Ends as count minus 2, or 7 when the list holds exactly 8 acts: 5 acts give 3, 8
            // give 7, and an empty list leaves 0.
            lastPosAct = i - 1;
            if (i == 7)
                lastPosAct = 7;
        }

        HSSContent.SetActive(true);
        // The scroll uses the value from before the tutorial reset, while InitPaginator later sees
        // the reset 0.
        int oldPositionAct = lastPosAct;
        // FOR ONBOARDING ONLY
        if (OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial)
            lastPosAct = 0;
        HSS.StartScroll(oldPositionAct);
    }

    public void DeleteIcons()
    {
        GameObject[] tempListPages;
        HSS.RemoveAllChildren(out tempListPages);
        // Indexes the removed children by ListPages.Count, so the scroll snap must return at least
        // that many.
        for (int i = 0; i < ListPages.Count; i++)
        {
            Destroy(tempListPages[i]);
        }

        ListPages = new List<GameObject>();
    }

    public void InitPaginator()
    {
        for (int i = 0; i < maxAct; i++)
        {
            // Toggles up to lastPosAct are shown and clickable; later ones are hidden.
            pagination.transform.GetChild(i).gameObject.SetActive(i <= lastPosAct);
            pagination.transform.GetChild(i).GetComponent<Toggle>().interactable = i <= lastPosAct;
        }

        // With lastPosAct 0, as with one or two acts or during the Omamori tutorial, the whole
        // paginator is hidden.
        if (lastPosAct == 0)
            pagination.gameObject.SetActive(false);
        else
            pagination.gameObject.SetActive(true);

        int oldPositionAct = lastPosAct;
        // FOR ONBOARDING ONLY
        if (OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial)
            lastPosAct = 0;
        HSS.StartScroll(oldPositionAct);
    }
}
