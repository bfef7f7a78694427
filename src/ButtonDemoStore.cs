using UnityEngine;

public class ButtonDemoStore : MonoBehaviour
{
    public int ID;
    public bool isFree;
    public double Time;
    bool cooldown;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Repeat presses within two seconds are dropped, guarding against double purchases.
    /// </summary>
    public void BuyChest(int quantity)
    {
        if (!cooldown)
        {
            cooldown = true;
            DemoStoreController.instance.BuyChest(ID, quantity, isFree);
            // Invoke looks the method up by name, so renaming activecooldown silently leaves the
            // button locked.
            Invoke("activecooldown", 2);

        }
    }

    void activecooldown()
    {
        cooldown = false;
    }
}
