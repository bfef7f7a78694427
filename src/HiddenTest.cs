using UnityEngine;

public class HiddenTest : MonoBehaviour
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
    /// Unity calls these per renderer; the scene view camera also counts.
    /// </summary>
    private void OnBecameVisible()
    {
        Debug.Log("Visiiiible");
    }

    private void OnBecameInvisible()
    {
        Debug.Log("Inviisiiiible");
    }
}
