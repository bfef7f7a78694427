using UnityEngine;

/// <summary>
/// SetOptions and Exit are empty here, so calling them does nothing.
/// </summary>
public class DialogueMaster : MonoBehaviour
{

    public DungeonStore DS;
    public bool OnceActive;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetOptions(string name)
    {
    }

    public void Exit()
    {
    }
}
