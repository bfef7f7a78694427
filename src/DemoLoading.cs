/*
 * Loading overlay used to enter a dungeon. LoadDungeon shows it, clears the cached dungeonModel
 * and requests dungeon data from the web service, except for id 5, which opens the Dojo scene
 * directly. The finish and error methods hide or show ErrorPopup and then either refresh the map
 * markers or load the dungeon scene.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DemoLoading : MonoBehaviour
{
    public MapDungeonListController mapDungeonListController;
    public UnityAction LoadDungeonListWSListener;
    public UnityAction LoadDungeonWSListener;
    public UnityAction LoadDungeonListErrorWSListener;
    public UnityAction LoadDungeonErrorWSListener;
    public enum ErrorType
    {
        None,
        LoadMap,
        LoadDungeon
    }

    public GameObject ErrorPopup;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void LoadDungeon(int idDungeon)
    {
        // Dungeon 5 skips both the overlay and the web request.
        if (idDungeon != 5)
        { 
            gameObject.SetActive(true);
            // Nulled before the request, so a model left over from a previous dungeon is not kept
            // while the new one loads.
            Database.instance.dungeonModel = null;
            WebServiceController.instance.Dungeon(idDungeon, 4d, DataManager.instance.loginModel.token);
        }
        else
        {
            SceneManager.LoadScene("Dojo");
        }
    }
    void FinishLoadMap()
    {
        ErrorPopup.SetActive(false);
        //MAPVIEW
        mapDungeonListController.LoadMapMarkers();

        // Only the map path hides the overlay; FinishLoadDungeon leaves it active while the scene
        // loads.
        gameObject.SetActive(false);
    }
    void FinishLoadDungeon()
    {
        ErrorPopup.SetActive(false);
        PermanentCanvasController.instance.LoadDungeonScene();
    }

    void ErrorLoadMap()
    {
        ErrorPopup.SetActive(true);
    }
    void ErrorLoadDungeon()
    {
        ErrorPopup.SetActive(true);
    }
   
}
