using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class changeAtlas : MonoBehaviour
{

    public string ID;
    public bool Making;
    public Image image;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Making)
        {
            Making = false;
            // Sprite is loaded once per request; set Making to true after changing ID, and the
            // atlas must sit at Resources/Icons/Legs.
            image.sprite = Resources.Load<SpriteAtlas>("Icons/Legs").GetSprite(ID);
        }
    }
}
