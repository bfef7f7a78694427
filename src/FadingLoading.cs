/*
 * Fades the overlay in on enable and then shows the spinner; Close hides the spinner, fades out,
 * then deactivates the object.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FadingLoading : MonoBehaviour
{
    public Image background;
    public GameObject Spiner;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
        background.DOFade(1, 0.25f).OnComplete(SpinerTrue);
    }

    public void Close()
    {
        Spiner.SetActive(false);
        // Deactivation waits for the fade to finish, and re-enabling the object later runs
        // OnEnable again.
        background.DOFade(0,0.25f).OnComplete(Disable);
    }

    void Disable(){
        gameObject.SetActive(false);
    }

    void SpinerTrue(){
        Spiner.SetActive(true);
    }
}
