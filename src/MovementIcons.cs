/*
 * Bobs a UI element endlessly: it tweens up 0.5% of screen height over one second, then back.
 */
using DG.Tweening;
using UnityEngine;

public class MovementIcons : MonoBehaviour
{
    Vector2 pos;
    void Start()
    {
        pos = GetComponent<RectTransform>().anchoredPosition;
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(pos.x, pos.y + Screen.height * 0.005f), 1f).SetLoops(-1, LoopType.Yoyo);
    }

    void Update()
    {

    }
}
