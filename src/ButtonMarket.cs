using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonMarket : MonoBehaviour
{

    public Element ActElement;
    public float PositionParent;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Down()
    {
        
        // Object-type elements never schedule the call; others run a method named "Cooldown" after
        // one second by name.
        if(ActElement.GetElementType() != EquipType.Object.ToString())
        {
             Invoke("Cooldown", 1);
        }
    }

    public void Send()
    {
    }

    public void UpSend()
    {
    }
}
