using UnityEngine;

/// <summary>
/// A row of three market slots (child 0 holds them).
/// </summary>
public class GenericMarketButton : MonoBehaviour
{
    /// <summary>
    /// Makes the row's slots magatama offers, so a tap opens the magatama purchase screen.
    /// </summary>
    public void InitMagatamaType()
    {
        for (int i = 0; i < 3; i++)
        {
            transform.GetChild(0).GetChild(i).GetComponent<ObjectMarketplace>().Magatama = true;
        }
    }
}
