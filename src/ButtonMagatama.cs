using UnityEngine;

using UnityEngine.EventSystems;

public class ButtonMagatama : MonoBehaviour, IPointerClickHandler
{

    public int IDOffer = 0;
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
    }


    /// <summary>
    /// Opens the purchase screen for the offer in IDOffer, which defaults to 0.
    /// </summary>
    public void OpenBuy()
    {
        CanvasLobbyController.instance._SMS.OpenScreenBuy(IDOffer);
    }

}
