/*
 * Makes the first activation of this chest show the combat canvas's Banner panel for five seconds
 * with input disabled; only a later activation opens the chest. EndBanner hides the panel,
 * re-enables input and stops the chest's particles.
 */
using UnityEngine;

public class ChestDamned : Chest {

    private bool Banner = true;
    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    protected override void ActivateChest()
    {
        // The Activate flag keeps the opening from running twice; two seconds later the method
        // named Destroy is invoked by name.
        if(!Banner)
        {
            if (Activate == false)
            {
                Activate = true;
                CombatGameController.instance.UIDectector.EnableInputFunction(false);
                Invoke("Destroy", 2);
            }
        }
        else
        {
            Banner = false;
            // Requires an object tagged CombatCanvas with a child named Banner.
            GameObject _Cancanvas = GameObject.FindGameObjectWithTag("CombatCanvas");
            GameObject _BannerCanvas = _Cancanvas.transform.Find("Banner").gameObject;
            _BannerCanvas.SetActive(true);
            CombatGameController.instance.UIDectector.EnableInputFunction(false);
            Invoke("EndBanner", 5);
        }
    }
    private void EndBanner()
    {
        GameObject _Cancanvas = GameObject.FindGameObjectWithTag("CombatCanvas");
        GameObject _BannerCanvas = _Cancanvas.transform.Find("Banner").gameObject;
        _BannerCanvas.SetActive(false);
        CombatGameController.instance.UIDectector.EnableInputFunction(true);
        GetComponent<ParticleSystem>().Stop();
    }
}
