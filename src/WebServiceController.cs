using UnityEngine;

/// <summary>
/// Kept across scenes. The older entry to the server's requests: it hands them on to
/// ServerController, and ConectingFalse ends a request that is under way or failed, so another
/// may be sent.
/// </summary>
public class WebServiceController : MonoBehaviour
{
    public static WebServiceController instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The token is the login's, which ServerController sends with every request.
    /// </summary>
    public void Dungeon(int idDungeon, double idCharacter, string token)
    {
        ServerController.instance.Dungeon(idDungeon);
    }

    public void DungeonFinished(DungeonFinishedPostModel finished)
    {
        ServerController.instance.DungeonFinished(finished);
    }

    public void ConectingFalse()
    {
        DataManager.instance.ConectingBool = false;
    }
}
