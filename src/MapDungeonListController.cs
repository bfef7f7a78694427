/*
 * Passes map actions on to the lobby canvas and tutorial controllers, and shows or hides MapMarker
 * objects. Hiding uses an array position, while showing matches each marker's idDungeon, so every
 * marker sharing that id appears.
 */
using UnityEngine;

public class MapDungeonListController : MonoBehaviour
{
    public MapMarker[] mapMarkerList;
    public CanvasLobbyController CLC;
    public TutorialController TC;

    // Start is called before the first frame update
    void Start()
    {
      
    }

    public void LoadMapMarkers()
    {
        CLC.CheckStateCampaign();
    }

    public void ShowEnterDungeon(int id)
    {
        CLC.GotoEnterDungeon(id);
        TC.CheckPopUpEnterDungeon();
    }
    void Update()
    {
        
    }

    public void HiddenMapMarker(int pos)
    {
       // Here pos is an index into mapMarkerList, unlike ShowMapMarker, where it is compared with
       // idDungeon.
       mapMarkerList[(pos)].gameObject.SetActive(false);
    }

    public void ShowMapMarker(int pos)
    {
        for (int i = 0; i < mapMarkerList.Length; i++)
        {
            if(mapMarkerList[i].idDungeon == pos)
            {
                mapMarkerList[i].gameObject.SetActive(true);
            }
        }
    }
}
