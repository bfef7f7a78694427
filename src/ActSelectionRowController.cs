/*
 * Fills one act's page from its ActModel and routes its buttons to the lobby canvas.
 * ActSelectionController assigns actModel and calls SetActiveChapter right after instantiation,
 * before Start runs, so Start can read the model and the lock state is set before any click.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActSelectionRowController : MonoBehaviour
{
    public ActModel actModel;
    public TextMeshProUGUI actText, scenarioText, descriptionText, recommendedLevelText, chapterProgressText, equipmentSetText;
    public Image scenarioImage;
    public GameObject Button;
    private bool Active;

    private void Start()
    {
        if (actModel != null)
        {
            // The sprite is loaded from Resources by the act's dungeon asset name, and the same
            // name fills the scenario text.
            scenarioImage.sprite = Resources.Load<Sprite>("Icons/Scenario/" + actModel.act_dungeon_asset_name);
            actText.SetText(actModel.name);
            scenarioText.SetText(actModel.act_dungeon_asset_name);
            descriptionText.SetText(actModel.description);
            recommendedLevelText.SetText(actModel.recommended_level);
            chapterProgressText.SetText(actModel.recommended_level);
            // Shows progress as completed over total, so 2 of 5 chapters reads "2/5 Chapter".
            chapterProgressText.SetText(actModel.chapter_completed_count + "/" + actModel.total_chapter_count + " Chapter");
            if(actModel.equipment_base_list.Count > 0)
                equipmentSetText.SetText("Set " + (actModel.equipment_base_list[0].equipment_set_id - 1));
        }
    }

    private void Update()
    {
    }

    public void LoadChapterList()
    {
        // Locked acts ignore this click, while Preview works on any act.
        if (Active)
        {
            DataManager.instance.currentActId = actModel.id;
            CanvasLobbyController.instance.LoadChapterList();
        }
    }

    public void Preview()
    {
        DataManager.instance.currentActId = actModel.id;
        CanvasLobbyController.instance.OpenPreview();
    }

    public void SetActiveChapter(bool bol)
    {
        Active = bol;
        
        // Only the locked case changes visuals; passing true leaves the button as it is.
        if (!Active)
        {
            Button.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
            Button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
        }
    }
}
