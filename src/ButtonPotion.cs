/*
 * Tells a tap on a potion button apart from a press held longer than MaxTime seconds. Pointer-down
 * starts a timer that Update advances, and leaving the button cancels it. A tap equips the potion
 * whose id is in IDObject, while a completed hold sets Keeped so that the next click only clears
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonPotion : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerExitHandler
{

    public double IDObject;
    private float _Time;
    private bool Calculatingtime;
    private float MaxTime = 1;
    public bool isinBreak;
    private bool Keeped = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Calculatingtime)
        {
            _Time += Time.deltaTime;
            if (_Time > MaxTime)
            {
                Calculatingtime = false;
                _Time = 0;
                KeepTap();
                // Makes the click sent on release after a hold do nothing but reset this flag.
                Keeped = true;
            }
        }



    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Calculatingtime = true;
        _Time = 0;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (Calculatingtime)
        {
            _Time = 0;
            Calculatingtime = false;
        }
    }

    private void KeepTap()
    {
    }

    public void OnPointerClick(PointerEventData p)
    {
        if (!Keeped)
        {
			PermanentCanvasController.instance._EDS.EquippedPotion((int)IDObject);


        }
        else
        {
            Keeped = false;
        }

    }
}
