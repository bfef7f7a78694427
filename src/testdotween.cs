/*
 * Inspector flags drive DOTween scale tests on this RectTransform. Setting AnimationTest starts an
 * endless yoyo pulse up to scale 1.25, and AnimationTest2 pauses it and eases the scale back to 1.
 * Update clears each flag once it fires, so each one acts once per toggle.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using UnityEngine.UI;
public class testdotween : MonoBehaviour
{
   public bool AnimationTest;
   public bool AnimationTest2;
    private Vector2 pos;
    // Start is called before the first frame update
    void Start()
    {
        pos=GetComponent<RectTransform>().anchoredPosition;
    }
 
    
    // Update is called once per frame
    void Update()
    {
        if(AnimationTest)
        {
            AnimationTest=false;
            GetComponent<RectTransform>().DOScale(1.25f,0.5f).SetLoops(-1,LoopType.Yoyo);
        }
        if(AnimationTest2)
        {
            AnimationTest2=false;
            // DOPause only pauses the running pulse, and the new 0.1 s tween then brings the scale
            // to 1.
            GetComponent<RectTransform>().DOPause();
            GetComponent<RectTransform>().DOScale(1.00f,0.1f);
        }
    }
    /// <summary>
    /// Waits 0.04 s, shakes the anchored position and starts itself again with the incremented
    /// count; started with 0, it shakes nine times over about 0.36 s and stops when count reaches
    /// 10.
    /// </summary>
    IEnumerator c(int count)
    {
        yield return new WaitForSeconds(0.04f);
        count++;
        if(count==10)
        {
            yield break;
        }
         DOTweenModuleUI.DOShakeAnchorPos(GetComponent<RectTransform>(),0.035f,10f,10,90,false,true);
        StartCoroutine(c(count));
    }

    private void PENE()
    {
        Debug.Log("Pene");
    }
}
