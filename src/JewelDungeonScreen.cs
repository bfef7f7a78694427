/*
 * Fills each on-screen dungeon entry with the name and icon of the first reward gem of the dungeon
 * at the same index in DataManager's gem dungeon list, once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class JewelDungeonScreen : MonoBehaviour
{
    public GameObject[] Dungeons;
    // Start is called before the first frame update
    void Start()
    {
        CheckInitDungeons();       
    }

    // Update is called once per frame
    void Update()
    {

    }

    void CheckInitDungeons()
    {
        for (int i = 0; i < Dungeons.Length; i++)
        {
            // Entry i is paired with list element i, so the list needs at least as many elements
            // as Dungeons; the label Text sits at child 1/child 0 and the icon Image at child
            // 0/child 1, whose sprite is loaded from Icons/Gems/ plus the gem name.
            Dungeons[i].transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<Text>().text = DataManager.instance.getGemDungeonListModel.gem_dungeon_list[i].reward_gems_list[0].name;
            Dungeons[i].transform.GetChild(0).transform.GetChild(1).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Gems/" + DataManager.instance.getGemDungeonListModel.gem_dungeon_list[i].reward_gems_list[0].name);
        }

    }

    void CheckisDone()
    {
        for (int i = 0; i < Dungeons.Length; i++)
        {
            if(DataManager.instance.getGemDungeonListModel.gem_dungeon_list[i].its_done)
            {
            }
        }
    }
}
