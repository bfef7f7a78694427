using TMPro;
using UnityEngine;

/// <summary>
/// A damage number: shows _text (red on a critical), rises and goes after a second.
/// </summary>
public class MovingText : MonoBehaviour
{
    public int _text;
    public bool critic;

    void Start()
    {
        TextMeshPro text = GetComponent<TextMeshPro>();
        text.text = _text.ToString();
        if (critic)
        {
            text.color = Color.red;
        }
        Destroy(gameObject, 1f);
    }

    void Update()
    {
        transform.position += Vector3.up * Time.deltaTime;
    }
}
