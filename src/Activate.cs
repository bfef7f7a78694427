using UnityEngine;

public class Activate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Disables this whole GameObject, so its Update stops until it is reactivated.
    /// </summary>
    public void Desactivate()
    {
        gameObject.SetActive(false);
    }
}
