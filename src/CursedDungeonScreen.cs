/*
 * Lists cursed dungeon floors as scrolling blocks of two floors each, built from
 * _CursedInfo._MaxFloor and the CheckPoints flags. OpenCursed instantiates the blocks and queues a
 * scroll that Update starts on the next frame; ClearList destroys them, so each open needs a clear
 * before the next. StartPosition1 sets the start floor to 1 and opens the potions pop-up, and
 * GotoDungeon, run on "GotoDungeonCursed", enters the dungeon.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CursedDungeonScreen : MonoBehaviour
{
    public SplashScreen _splashcreen;
    public EnterDungeonScreen _EDS;

    public Text[] _CursedTexts;
    [Header("Scroll System")]
    public GameObject[] Levels;
    public GameObject CoveredImage;
    public ScrollRect Scroll;
    public GameObject DepthPlayer;
    float Limit;
    bool Limited;
    int MaxReached;
    [Header("New Scroll System")]
    public bool[] CheckPoints;
    public GameObject List;
    public GameObject ElementButton;
    public GameObject InitButton;
    public List<GameObject> Elements = new List<GameObject>();
    bool Moving = false;
    float Quantity;

    public UnityAction InitCursed;

    void Start()
    {
        InitCursed = new UnityAction(GotoDungeon);
        EventManager.StartListening("GotoDungeonCursed", InitCursed);
    }

    void Update()
    {

       if(Moving)
        {
            List.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, Quantity),0.5f);
            Moving = false;           
        }

    }

    public void GotoDungeon()
    {
        DataManager.instance._DungeonType = DungeonType.Cursed;
        PermanentCanvasController.instance.ClosePopUpPotions();
        CanvasLobbyController.instance.GoToDungeon();
    }


    public void OpenCursed()
    {
        InstantiateElements();
    }

    void InstantiateElements() 
    {
        // With _MaxFloor 7, floor(3.5) + 1 gives 4 blocks covering floors 2-3, 4-5, 6-7 and 8-9. A
        // _MaxFloor of 0 or 1 gives 1, which is raised to 2.
        int Quantity = Mathf.FloorToInt(DataManager.instance._CursedInfo._MaxFloor / 2f) + 1 ;
        if (Quantity < 2) Quantity = 2;

        int AuxPos = 2;
        for(int i=0; i < Quantity;i++)
        {
            var item = Instantiate(ElementButton);
            item.transform.SetParent(List.transform);
            item.transform.position = List.transform.position;
            item.transform.localScale = new Vector3(1, 1, 1);
            item.GetComponent<BlockCursedElement>().SetIsActual(GetFloorLastCheckPoint());
            // CheckPoints is indexed by floor minus one, so it needs at least 2 × Quantity + 1
            // entries; 4 blocks read up to CheckPoints[8].
            item.GetComponent<BlockCursedElement>().SetDataBlock(AuxPos,AuxPos+1, CheckPoints[AuxPos-1], CheckPoints[AuxPos]);
            Elements.Add(item);
            AuxPos += 2;         
        }
        if(GetFloorLastCheckPoint() == 1)
        {
            InitButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
        }
        else
        {
            InitButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[1];
        }
        if(Quantity > 2)
        {
            Moving = true;
            // The local Quantity shadows the field. With Screen.height 1000 and 4 blocks, the
            // scroll target is 3 × 420 − 630 = 630.
            this.Quantity = (Quantity - 1) * (Screen.height * 0.42f) - (Screen.height * 0.63f);
        }
            
        
    }

    public void CloseScreen()
    {
        CanvasLobbyController.instance._footer.PressActionReset(2);
        ClearList();
    }


    public void ClearList() 
    {
        this.gameObject.SetActive(false);
        for (int i = 0; i < Elements.Count; i++)
        {
            Destroy(Elements[i]);
        }
        Elements.Clear();
    }

    public int GetFloorLastCheckPoint()
    {
        // Returns the highest floor whose checkpoint is set and that is not above _MaxFloor, or 1
        // if none is.
        int val = 1;
        for (int i = 0; i < CheckPoints.Length; i++)
            if (CheckPoints[i] == true && i + 1 <= DataManager.instance._CursedInfo._MaxFloor)
            {
                val = i + 1;
            }



        return val;
    }

    public void StartPosition1() 
    {
        DataManager.instance.FloorTempInit = 1;
        PermanentCanvasController.instance.OpenPopUpPotionsCursed();
    }


}
