using UnityEngine;
using UnityEngine.UI;

public class Shopkeeper : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    /// <summary>
    /// OnMouseDown needs a collider on this object.
    /// </summary>
    private void OnMouseDown()
    {
        Debug.Log("Clickem");

        // Swaps the combat screen for the NPC dialog; this needs a CombatCanvas-tagged object with
        // "NPCDialog" and "Combat" children.
        if(!CombatGameController.instance.OnceShoopKeeper)
        {
            GameObject Combat_Canvas = GameObject.FindGameObjectWithTag("CombatCanvas");
            GameObject NPC = Combat_Canvas.transform.Find("NPCDialog").gameObject;
            NPC.SetActive(true);
            GameObject CombatScreen = Combat_Canvas.transform.Find("Combat").gameObject;
            CombatScreen.SetActive(false);
        }
        


    }
}
