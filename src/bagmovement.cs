/*
 * Loot bag that is thrown up when it spawns and then flies to the bag HUD position. CooldownBag
 * runs the normal sequence: after 0.5 s it can land and be skipped, after another 2.5 s it starts
 * moving, and 0.4 s later it shrinks, reports its rarity to the UI and destroys itself. A tap, or
 * FastMovement in one boss case, cuts this short by stopping the coroutine and running Upbag.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class bagmovement : MonoBehaviour
{
    private float velocityX;
    private float velocityZ;
    private float velocityY;
    bool CanCollision;
    public string rarity;
    Transform GoTo;
    bool ismoving;
    Coroutine cor;
    bool CanSkip;
    
    // Start is called before the first frame update
    void Start()
    {
        
        GoTo = CombatGameController.instance._UICController.CDC.BagHUDPosition.transform;
        // A single world-space impulse that throws the bag left and up.
        GetComponent<Rigidbody>().AddForce(-200f, 1100f, 0f);
        cor = StartCoroutine(CooldownBag());
        // The bag is skipped automatically after 1 s only in dungeon scene 4, during the boss
        // fight, when the current floor's boss is "Ayakashi".
        if (Database.instance.dungeonModel.id_dungeon_scene == 4 && CombatGameController.instance.isinBoss == true && DungeonController.instance._bossF[AppController.instance._DInf._Floor].Boss == "Ayakashi")
        {
            Invoke("FastMovement", 1);
        }
    }
    void FastMovement()
    {

        // CanSkip is true only from 0.5 s to 3 s after spawn, and any skip clears it, so a tap and
        // FastMovement cannot both start Upbag.
        if (CanSkip == true)
        {
            GetComponent<BoxCollider>().isTrigger = false;
            GetComponent<Rigidbody>().isKinematic = true;
            ismoving = true;
            CanSkip = false;
            StopCoroutine(cor);
            StartCoroutine(Upbag());
        }
    }

    void FixedUpdate()
    {
        if (ismoving == true)
        { 
                // MoveTowards moves at most 35.5 units per second toward the HUD point and stops
                // exactly on it.
                transform.position = Vector3.MoveTowards(transform.position, GoTo.position, 35.5f  * Time.deltaTime);
        }
    }
    public void AddForceGravity()
    {
        GetComponent<Rigidbody>().AddForce(0, -1200, 0);
    }


    IEnumerator CooldownBag()
    {

        yield return new WaitForSeconds(0.5f);
        CanCollision = true;
        CanSkip = true;
        yield return new WaitForSeconds(2.5f);
        
            ismoving = true;
        CanSkip = false;
        yield return new WaitForSeconds(0.4f);
        // Disables the Animator, then scales child 3 down to a quarter of its size over 0.5 s, and
        // the bag is destroyed after a further 0.4 s.
        GetComponent<Animator>().enabled = false;
        transform.GetChild(3).GetComponent<Transform>().DOScale(new Vector3(0.25f, 0.25f, 0.25f), 0.5f);
        CombatGameController.instance._UICController.ActualizeBags(rarity);
        Destroy(this.gameObject);
    }


    IEnumerator Upbag()
    {

        GetComponent<Animator>().enabled = false;
        transform.GetChild(3).GetComponent<Transform>().DOScale(new Vector3(0.25f, 0.25f, 0.25f), 0.5f);
        yield return new WaitForSeconds(0.4f);
        CombatGameController.instance._UICController.ActualizeBags(rarity);
        Destroy(this.gameObject);
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Terra")
        {
            // Only the first ground contact after the 0.5 s delay takes effect: the collider turns
            // solid and the body kinematic, so the bag stays where it landed.
            if (CanCollision == true)
            {
                CanCollision = false;
                GetComponent<BoxCollider>().isTrigger = false;
                GetComponent<Rigidbody>().isKinematic = true;
            }

        }
    }

    void OnMouseDown()
    {
        if (CanSkip == true)
        {
            // ismoving starts the MoveTowards flight in FixedUpdate while Upbag shrinks the bag
            // and destroys it 0.4 s later.
            ismoving = true;
            CanSkip = false;
            StopCoroutine(cor);
            StartCoroutine(Upbag());
        }
    }

    /// <summary>
    /// Freezes the bag the same way as the ground trigger, but without checking CanCollision.
    /// </summary>
    public void TocaTerra()
    {
        GetComponent<BoxCollider>().isTrigger = false;
        GetComponent<Rigidbody>().isKinematic = true;
      
    }
}
