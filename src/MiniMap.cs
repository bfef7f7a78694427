using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dungeon's minimap: one child per room, shown once visited, the current one in white and
/// cleared ones in grey.
/// </summary>
public class MiniMap : MonoBehaviour
{
    public void StartMiniMap()
    {
        gameObject.SetActive(true);
        UpdateMiniMap();
    }

    public void UpdateMiniMap()
    {
        DungeonController.DungeonMap dungeon = DungeonController.instance.currentDungeon;
        for (int i = 0; i < dungeon.roomList.Length; i++)
        {
            GameObject room = transform.GetChild(i).gameObject;
            bool current = i == dungeon.currentRoomId;
            room.SetActive(current || dungeon.roomList[i].Clean);
            room.GetComponent<Image>().color = current ? Color.white : Color.grey;
        }
    }
}
