/*
 * Fills one row of the quest list from either a Daily, through SetDaily, or a Misions entry,
 * through SetMision. Each setter stores the entry and its ID and then draws the row. Drawing sets
 * the description, shows or hides the reward icons and writes "+ N" amounts into each icon's first
 * child text. It then shows either a progress label or the completed look. ButtonGO passes the
 * stored ID to the lobby's quest screen, so a setter must run before it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ButtonQuest : MonoBehaviour
{
    //quest text
    public TextMeshProUGUI Description;
    //reward ui
    public GameObject Magatama;
    public GameObject Energy;
    public GameObject Experience;
    public GameObject Button;
    /// <summary>
    /// Tick's first child holds the progress text and its second child the completion mark, and
    /// completion swaps which of them is shown.
    /// </summary>
    public GameObject Tick;

    public Sprite CompletedQuest;
    public Image ButtonQuestImage;
    public GameObject Mons;
    public GameObject Omamoris;

    Daily daily;
    public Misions mision;
    int ID;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ButtonGO()
    {
        CanvasLobbyController.instance._QS.GoButtonQuest(ID);
    }

    public void SetDaily(Daily dai)
    {
        daily = dai;
        ID = daily.ID;
        InitButtonDaily();
    }
    public void SetMision(Misions mi)
    {
        mision = mi;
        ID = mision.ID;
        InitButtonMission();
    }



    public void InitButtonDaily()
    {
        
        Description.text = daily.Description;

        // VIP magatama dailies show only the magatama reward and energy dailies only energy. Every
        // other type shows experience, plus magatama when its amount is above zero.
        if (daily.Type == DailyType.VIPMagatama)
        {
            Magatama.SetActive(true);
            Energy.SetActive(false);
            Experience.SetActive(false);
        }
        else if (daily.Type == DailyType.Energy)
        {
            Magatama.SetActive(false);
            Energy.SetActive(true);
            Experience.SetActive(false);
        }
        else
        {
            // Magatama is only switched on here, never off, so with a zero amount it keeps
            // whatever active state it already had.
            if (daily.Magatama > 0)
            {
                Magatama.SetActive(true);
            }
            Energy.SetActive(false);
            Experience.SetActive(true);
        }

        


        // Texts are written for all three icons whether or not they are visible, so XP 120 reads
        // "+ 120XP".
        Energy.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+ " + daily.Energy.ToString();
        Magatama.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+ " + daily.Magatama.ToString();
        Experience.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+ " + daily.XP.ToString()+"XP";

        // An unfinished daily of type All gets its action button hidden, while other unfinished
        // dailies leave it as it was.
        if(daily.Type == DailyType.All && !daily.Completed)
        {
            Button.SetActive(false);
        }
        // Completed entries relabel the button "Reclaim", give it the first sprite of the
        // permanent canvas's Buttons list and swap the tick's two children.
        if (daily.Completed)
        {

            Button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Reclaim";
            Button.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
            Tick.transform.GetChild(0).gameObject.SetActive(false);
            Tick.transform.GetChild(1).gameObject.SetActive(true);
            ButtonQuestImage.sprite = CompletedQuest;
        }
        else
        {
            // Progress shows current over needed, so Act 3 and Needed 10 read "3/10".
            Tick.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = daily.Act.ToString()+ "/" + daily.Needed.ToString();
        }


    }
    public void InitButtonMission()
    {

        Description.text = mision.Description;
        // Missions start with magatama and experience visible, and a positive Mons or Omamoris
        // amount further down hides magatama in favour of that reward.
        Magatama.SetActive(true);
        Energy.SetActive(false);
        Experience.SetActive(true);

        Energy.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+ " + mision.Energy.ToString();
        Magatama.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+ " + mision.Magatama.ToString();
        Experience.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+ " + mision.XP.ToString()+"XP";
        // With zero XP only the amount text is blanked, and the experience icon stays active.
        if (mision.XP == 0)
            Experience.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Empty;

        // Unlike dailies, every unfinished mission hides its action button whatever its type.
        if (!mision.Completed)
        {
            Button.SetActive(false);
        }
        if (mision.Completed)
        {

            Button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Reclaim";
            Button.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
            Tick.transform.GetChild(0).gameObject.SetActive(false);
            Tick.transform.GetChild(1).gameObject.SetActive(true);
            ButtonQuestImage.sprite = CompletedQuest;
        }
        else
        {
            // Missions show no progress count, only the empty label.
            Tick.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Empty;
        }
        // Mons and Omamoris are checked independently, so if both are positive both icons show and
        // magatama stays hidden.
        if (mision.Mons > 0)
        {
            Magatama.SetActive(false);
            Mons.SetActive(true);
            Mons.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+ " + mision.Mons.ToString();
        }
        if (mision.Omamoris > 0)
        {
            Magatama.SetActive(false);
            Omamoris.SetActive(true);
            Omamoris.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+ " + mision.Omamoris.ToString();
        }

    }




}
