/*
 * Endlessly pulses a UI element to scale 1.25 and back, 0.5 s each way.
 */
using DG.Tweening;
using UnityEngine;

public class NewMovementIcons : MonoBehaviour
{
    void Start()
    {
        GetComponent<RectTransform>().DOScale(1.25f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    void Update()
    {

    }
}
