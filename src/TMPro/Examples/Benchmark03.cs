/*
 * Spawns NumberOfNPC text objects (12 by default), each showing a yellow "@" at font size 96.
 * SpawnType 0 builds them with TextMeshPro and any other value with the legacy TextMesh using
 * TheFont, so both text systems can be compared under the same load.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        public Font TheFont;
        public int NumberOfNPC = 12;
        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            // Both branches place every object at the origin, so all the glyphs overlap.
            for(int i=0;i<NumberOfNPC;i++)
            {if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro text = go.AddComponent<TextMeshPro>();
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;
                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh text = go.AddComponent<TextMesh>();
                    // The legacy TextMesh draws with the font's own material, so the renderer's
                    // shared material is set to it alongside the font.
                    text.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    text.font = TheFont;
                    text.anchor = TextAnchor.MiddleCenter;
                    text.fontSize = 96;
                    text.color = new Color32(255, 255, 0, 255);
                    text.text = "@";
                }                
            }
        }
    }
}
