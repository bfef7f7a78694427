/*
 * Turns a quest icon on or off by looking up the daily quest whose id matches the icon's type.
 * CheckIcon activates the GameObject only while that quest is listed and not yet completed.
 */
using UnityEngine;

public class QuestIcon : MonoBehaviour
{
    [SerializeField] public QuestIconType _type;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CheckIcon() {
        gameObject.SetActive(CheckDaily());


    }

    /// <summary>
    /// Maps the icon type to its daily quest id; any type not listed here gives 0.
    /// </summary>
    int ConvertIDtoType()
    {
        switch (_type)
        {
            case QuestIconType.Improve:
                return 5;
            case QuestIconType.Potion:
                return 6;
            case QuestIconType.Chest:
                return 7;
            case QuestIconType.Fuse:
                return 9;
            case QuestIconType.Object:
                return 13;
            case QuestIconType.Dungeon:
                return 3;
            default:
                return 0;
        }
    }

    bool CheckDaily()
    {
        for (int i = 0; i < DataManager.instance.loginModel.daily_list.daily_quest_list.Count; i++)
        {

            // Returns on the first match, so only the first quest with that id counts; no match or
            // an empty list hides the icon.
            if (DataManager.instance.loginModel.daily_list.daily_quest_list[i].id == ConvertIDtoType())
            {
                return !DataManager.instance.loginModel.daily_list.daily_quest_list[i].is_completed;
            }
        }
        return false;
}
}
