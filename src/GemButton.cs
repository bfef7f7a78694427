using UnityEngine;
using UnityEngine.EventSystems;

public class GemButton : MonoBehaviour, IPointerClickHandler
{

    public int Position;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerClick(PointerEventData p)
    {
        ShowStats();

    }

    /// <summary>
    /// Position is passed straight through as the gem's slot; nothing here checks its range.
    /// </summary>
    void ShowStats()
    {
        GameObject can = GameObject.FindGameObjectWithTag("TavernCanvas");
        can.GetComponent<UpgradeController>().ShowGem(Position, this.gameObject);
    }
}
