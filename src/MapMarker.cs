/*
 * Dungeon marker on the map. Clicks open the enter-dungeon view for its idDungeon through
 * CanvasLobbyController, and SetLevel writes a number into a nested text. GotoCampaign works only
 * for completed or current markers and first caches the matching dungeon model from the chapter
 * list.
 */
using UnityEngine;

public class MapMarker : MonoBehaviour
{
    public bool Completed = false;
    public bool Actual = false;
    public int idDungeon = -1;

    public void OnClickMarkerLobby()
    {
        // The default id of -1, and 0, are ignored.
        if (idDungeon > 0 )
        {
            CanvasLobbyController.instance.ShowEnterDungeon(idDungeon);
        }
    }

    public void SetLevel(int level)
    {
        // The level text sits on the first child's first child, for example 3 becomes "3".
        transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = string.Empty +level;

    }

    public void GotoCampaign()
    { 
        if (Completed == true || Actual == true )
        {
            for (int i = 0; i < Database.instance.chapterListModel.chapter_list.Count; i++)
            {
                for (int j = 0; j < Database.instance.chapterListModel.chapter_list[i].dungeon_list.Count; j++)
                {
                    // There is no break, so if several dungeons share the id the last match wins.
                    // With no match, dungeonModelTemp keeps its previous value.
                    if (Database.instance.chapterListModel.chapter_list[i].dungeon_list[j].id == idDungeon)
                    {
                        Database.instance.dungeonModelTemp = Database.instance.chapterListModel.chapter_list[i].dungeon_list[j];
                        
                    }
                }
            }
            CanvasLobbyController.instance.ShowEnterDungeon(idDungeon);
          
        }
    }

}
