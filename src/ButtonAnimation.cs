using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonAnimation : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Shrinks to 90% over 0.15 s while pressed. Each event starts a new tween from the current
        // scale.
        GetComponent<RectTransform>().DOScale(0.9f, 0.15f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Returns to full size over the same 0.15 s.
        GetComponent<RectTransform>().DOScale(1, 0.15f); 
    }
}
