/*
 * Drives a spawned coin, essence or potion pickup. Coins are first flung by physics, then after
 * 1.5 seconds every pickup turns kinematic and flies toward its UI counter, and it is destroyed
 * 0.4 seconds later. The target is chosen once in Start from the isCoin and Essence flags.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinsSpawned : MonoBehaviour
{
    private Transform GoTo;
    private bool ismoving;
    public bool isCoin;
    public bool Essence;
	// Use this for initialization
	void Start ()
    {
        // Essence takes precedence over isCoin; an object with neither flag heads to the potion
        // position.
        if(isCoin && !Essence)
            GoTo = CombatGameController.instance._UICController.CDC.CoinPosition.transform;
        else if (Essence)
            GoTo = CombatGameController.instance._UICController.CDC.EssencePosition.transform;
        else
            GoTo = CombatGameController.instance._UICController.CDC.PotionPosition.transform;
        if (isCoin)
        {
            // The push is always 300 upward, up to 400 toward negative x, and up to 120 sideways
            // in either direction.
            GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-400, 0), 300.0f, UnityEngine.Random.Range(-120, 120)));
            StartCoroutine(CooldownDestroy());
        }
        else
        {
            StartCoroutine(CooldownDestroy());
        }
    }
    // Update is called once per frame
    void Update ()
    {
        if(ismoving)
            transform.position = Vector3.MoveTowards(transform.position, GoTo.position, 35.5f * Time.deltaTime);
    }
    IEnumerator CooldownDestroy()
    {
        yield return new WaitForSeconds(1.5f);
        ismoving = true;
        // Being kinematic stops gravity and forces, so only MoveTowards moves it from here on.
        GetComponent<Rigidbody>().isKinematic = true;
        yield return new WaitForSeconds(.4f);
        DestroyObject();
    }
    private void DestroyObject()
    {
        Destroy(this.gameObject);
    }
}
