/*
 * Fills one UI block that shows two cursed-dungeon floors, each with its own torch, and starts a
 * run from either floor. SetIsActual must be called before SetDataBlock, because SetDataBlock
 * builds the visuals at once and reads Actual, which otherwise stays 0. Each torch's look comes
 * from its floor id compared with the saved maximum floor reached. InitCursedDungeon stores the
 * chosen floor and opens the potions pop-up.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlockCursedElement : MonoBehaviour
{
    int IDPart1;
    int IDPart2;

    bool isCheckpoint1;
    bool isCheckpoint2;

    int Actual;

    public GameObject Torch1;
    public GameObject Torch2;

    public GameObject StartHere1;
    public GameObject StartHere2;

    public Sprite TorchLight;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Visuals are built immediately, so the data can't be changed later without calling this
    /// again.
    /// </summary>
    public void SetDataBlock(int id1,int id2, bool check1, bool check2)
    {
        IDPart1 = id1;
        IDPart2 = id2;
        isCheckpoint1 = check1;
        isCheckpoint2 = check2;
        InitCursedBlock();
    }

    void InitCursedBlock()
    {
        Torch1.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = IDPart1.ToString();
       
        // Floors that are not checkpoints lose both the start marker and the child-1 torch flame.
        if (!isCheckpoint1)
        {
            StartHere1.SetActive(false);
            Torch1.transform.GetChild(1).gameObject.SetActive(false);
        }

        // Reached floors get the lit torch sprite. Unreached floors hide the start marker even if
        // they are checkpoints.
        if (DataManager.instance._CursedInfo._MaxFloor >= IDPart1)
        {
            Torch1.transform.GetChild(1).GetComponent<Image>().sprite = TorchLight;
        }
        else
        {
            StartHere1.SetActive(false);
        }

        if (Actual == IDPart1)
        {
            StartHere1.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
        }


        // Child 2 is shown only on the floor that equals the highest floor reached.
        if (DataManager.instance._CursedInfo._MaxFloor == IDPart1)
        { 
            Torch1.transform.GetChild(2).gameObject.SetActive(true);   
        }



        Torch2.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = IDPart2.ToString();

        if (!isCheckpoint2)
        {
            StartHere2.SetActive(false);
            Torch2.transform.GetChild(1).gameObject.SetActive(false); 
        }

        if (DataManager.instance._CursedInfo._MaxFloor >= IDPart2)
        {
            Torch2.transform.GetChild(1).GetComponent<Image>().sprite = TorchLight;
        }
        else
        {
            StartHere2.SetActive(false);
        }

        if (Actual == IDPart2)
        {
            StartHere2.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
        }

        if (DataManager.instance._CursedInfo._MaxFloor == IDPart2)
        {
            Torch2.transform.GetChild(2).gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Type 0 selects the first floor; any other value selects the second.
    /// </summary>
    public void InitCursedDungeon(int type)
    {
        if (type == 0)
        {
            DataManager.instance.FloorTempInit = IDPart1;
            PermanentCanvasController.instance.OpenPopUpPotionsCursed();
        }
        else 
        {
            DataManager.instance.FloorTempInit = IDPart2;
            PermanentCanvasController.instance.OpenPopUpPotionsCursed();
        }
    }

    public void SetIsActual(int id)
    {
        Actual = id;
    }
}
