using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The training scene: counts the slashes on the pole sticks by type (0, 1, 2), tells when the
/// basic drill is finished and puts up a new pole stick when one breaks.
/// </summary>
public class DojoController : MonoBehaviour
{
    public static DojoController instance;

    /// <summary>
    /// The pole stick prefab and where a new one stands.
    /// </summary>
    public GameObject PoleStick;
    public Transform SpawnPosition;

    /// <summary>
    /// Slashes of each type the basic drill asks for.
    /// </summary>
    public int[] SlashesBasic = new int[] { 3, 3, 3 };
    private int[] Slashes = new int[3];
    public Text SlashesText;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ShowSlashes();
    }

    public void AddSlashPoleStick(int type)
    {
        Slashes[type]++;
        ShowSlashes();
    }

    public bool GetFinishBasic()
    {
        for (int i = 0; i < Slashes.Length; i++)
        {
            if (Slashes[i] < SlashesBasic[i])
                return false;
        }
        return true;
    }

    /// <summary>
    /// The broken pole stick takes 1.5 s to fly apart and hand the input back; the new one stands
    /// after that and becomes the player's target, as a spawned enemy does.
    /// </summary>
    public void RespawnPoleStick()
    {
        Invoke("SpawnPoleStick", 2f);
    }

    private void SpawnPoleStick()
    {
        Instantiate(PoleStick, SpawnPosition.position, SpawnPosition.rotation);
        CombatGameController.instance.AssignEnemy();
    }

    private void ShowSlashes()
    {
        string text = "Slashes";
        for (int i = 0; i < Slashes.Length; i++)
            text += "  " + i + ": " + Slashes[i] + "/" + SlashesBasic[i];
        SlashesText.text = text;
    }
}
