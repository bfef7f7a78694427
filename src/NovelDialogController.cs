/*
 * Runs a visual-novel style dialogue from the Conversation list. SetConversation resets to the
 * first entry, picks the initial left and right portraits, then shows the entry's first text line
 * with a typewriter reveal while it updates portraits, names and an optional hurt effect.
 * CheckPress drives progress: during a reveal it completes the line at once, otherwise it marks
 * the entry as said and advances, and after the last entry it raises the EndConversation event.
 * The Conversating and Revealing flags are the shared state that decides what a press does.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NovelDialogController : MonoBehaviour
{
    /// <summary>
    /// Index into Conversation of the entry on screen. It reaches Count only after the last entry,
    /// when Conversating turns false.
    /// </summary>
    private int _position_conversation = 0;
    private bool Conversating = false;


    [Header("GameObjects")]
    public GameObject Character1_image;
    public GameObject Character2_image;
    public GameObject Character1_name;
    public GameObject Character2_name;
    public TextMeshProUGUI TextConversation;
    public GameObject CanPressImage;

    public Sprite[] Portraits;


    /// <summary>
    /// Character count of the current line; the reveal stops when counter reaches it.
    /// </summary>
    private int _maxcharacters;
    /// <summary>
    /// Handle of the latest reveal step, so EndToReveal can stop it.
    /// </summary>
    private Coroutine _reveal_coroutine = null;

    /// <summary>
    /// Number of characters currently revealed; EndToReveal resets it to 0.
    /// </summary>
    private int counter = 0;

    private bool Revealing = false;

    public GameObject Hurt;


    [Header("Conversation Data")]
    public List<EventConversation> Conversation = new List<EventConversation>();


    private void Start()
    {

    }

    private void Update()
    {

    }

    public void SetConversation()
    {
        InitConversation();
    }

    private void InitConversation()
    {
        Conversating = true;

        _position_conversation = 0;
        // An empty list leaves Conversating true with nothing shown.
        if (Conversation.Count > 0)
        {
            SetFirstPortrait();
            SetNextConversation();
        }
    }

    private void SetNextConversation()
    {
        // Only Text[0] of each entry is displayed; further strings in the list are not shown by
        // this controller.
        TextConversation.text = Conversation[_position_conversation].Text[0];
        _maxcharacters = Conversation[_position_conversation].Text[0].Length;
        TextConversation.maxVisibleCharacters = 0;

        _reveal_coroutine = StartCoroutine(RevealEffect());
        Revealing = true;

        SetImageConversation();
        SetEffectEspecial();

        CanPressImage.SetActive(false);
    }


    private void SetEffectEspecial()
    {

        EspecialEffect effect = Conversation[_position_conversation].Effect;

        // The hurt flash and camera shake run only when Effect equals the enum's default value.
        // Any other value does nothing here.
        if (effect != default(EspecialEffect))
        {

        }
        else
        {
            Hurt.SetActive(true);
            AppController.instance.ActivateShake(0.25f,0.9f,1f);
            // Invoke finds the method by name, so renaming cooldownEndEffect would stop the hurt
            // overlay from hiding after 0.75 s.
            Invoke("cooldownEndEffect", 0.75f);
        }

    }

    void cooldownEndEffect()
    {
        Hurt.SetActive(false);
    }

    private void SetImageConversation()
    {
        if (!TwoCharactersInConversation())
        {
            Character2_image.SetActive(false);
            Character2_name.SetActive(false);
        }
        else
        {
            Character2_image.SetActive(true);
        }

        // Outside the Start and Register onboarding steps, and when BGW is false, player lines
        // take the logged-in username. This overwrites CharacterName on the entry itself.
        if (OnboardingController.instance.OBState != OnBoardingState.Start && OnboardingController.instance.OBState != OnBoardingState.Register && !OnboardingController.instance.BGW)
        {
            if (Conversation[_position_conversation].Character == Charactertype.Player)
            {
                Conversation[_position_conversation].CharacterName = DataManager.instance.loginModel.username;
            }
        }


        // Narrator lines hide both portraits and names. Other lines show the speaking slot at full
        // opacity and fade the other slot to 0.4 alpha over 0.5 s.
        if (Conversation[_position_conversation].Portrait != PortraitType.Narrator)
        {
            Character1_image.SetActive(true);

            if (Conversation[_position_conversation].SlotCharacter == 0)
            {
                Character2_name.SetActive(false);
                Character2_image.transform.GetChild(0).GetComponent<Image>().DOColor(new Color(1, 1, 1, 0.4f), 0.5f);

                if (Conversation[_position_conversation].Portrait != PortraitType.None)
                {
                    // The PortraitType value is used directly as an index into Portraits, so the
                    // array order must follow the enum.
                    Character1_image.transform.GetChild(0).GetComponent<Image>().sprite = Portraits[(int)Conversation[_position_conversation].Portrait];
                }

                Character1_name.SetActive(true);
                Character1_image.transform.GetChild(0).GetComponent<Image>().DOColor(new Color(1, 1, 1, 1f), 0.5f);
                Character1_name.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Conversation[_position_conversation].CharacterName + "";


                if (Conversation[_position_conversation].Portrait == PortraitType.None)
                {
                    Character1_image.SetActive(false);
                }

            }
            else
            {
                Character1_name.SetActive(false);
                Character1_image.transform.GetChild(0).GetComponent<Image>().DOColor(new Color(1, 1, 1, 0.4f), 0.5f);

                Character2_name.SetActive(true);
                Character2_image.transform.GetChild(0).GetComponent<Image>().DOColor(new Color(1, 1, 1, 1f), 0.5f);

                if (Conversation[_position_conversation].Portrait != PortraitType.None)
                {
                    Character2_image.transform.GetChild(0).GetComponent<Image>().sprite = Portraits[(int)Conversation[_position_conversation].Portrait];
                }

                Character2_name.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Conversation[_position_conversation].CharacterName + "";

                if (Conversation[_position_conversation].Portrait == PortraitType.None)
                {
                    Character2_image.SetActive(false);
                }
            }

        }
        else
        {
            Character2_image.SetActive(false);
            Character1_image.SetActive(false);
            Character2_name.SetActive(false);
            Character1_name.SetActive(false);
        }


    }

    private void SetPortraitImage()
    {

    }

    /// <summary>
    /// Seeds both slots before the first line. The left sprite comes from the first slot-0 entry
    /// with a portrait. The right sprite comes from the first slot-1 entry by a different character
    /// whose portrait is neither None nor Narrator.
    /// </summary>
    private void SetFirstPortrait()
    {
        bool first = false;

        Charactertype FirstPortraitType = Charactertype.Sensei;

        for (int i = 0; i < Conversation.Count; i++)
        {
            if (!first)
            {
                if (Conversation[i].Portrait != PortraitType.None && Conversation[i].SlotCharacter == 0)
                {
                    FirstPortraitType = Conversation[i].Character;
                    Character1_image.transform.GetChild(0).GetComponent<Image>().sprite = Portraits[(int)Conversation[i].Portrait];
                    first = true;
                }

            }

        }

        if (TwoCharactersInConversation())
        {
            bool second = false;
            for (int i2 = 0; i2 < Conversation.Count; i2++)
            {
                if (!second)
                {
                    if (Conversation[i2].Character != FirstPortraitType && Conversation[i2].Portrait != PortraitType.None)
                    {
                        if (Conversation[i2].SlotCharacter == 1)
                        {
                            if (Conversation[i2].Portrait != PortraitType.Narrator)
                            {
                                second = true;
                                Debug.Log(Conversation[i2].Portrait);

                                Character2_image.transform.GetChild(0).GetComponent<Image>().sprite = Portraits[(int)Conversation[i2].Portrait];
                            }

                        }

                    }
                }

            }
        }
        else
        {
            Character2_image.gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// Each step shows one more character, then waits 0.025 s and starts a fresh coroutine for the
    /// next step, storing it in _reveal_coroutine. For example, a 40-character line takes about 1
    /// s.
    /// </summary>
    IEnumerator RevealEffect()
    {

        counter++;

        TextConversation.maxVisibleCharacters = counter;
        if (counter == _maxcharacters)
        {
            EndToReveal();
            yield break;
        }
        yield return new WaitForSeconds(0.025f);
        _reveal_coroutine = StartCoroutine(RevealEffect());
    }

    /// <summary>
    /// Shared end of a reveal, reached naturally or by a press. It shows the whole line, resets
    /// counter for the next line, and lets the next press advance.
    /// </summary>
    void EndToReveal()
    {
        CanPressImage.SetActive(true);

        // Revealing
        Revealing = false;

        //RevealEffect
        counter = 0;
        TextConversation.maxVisibleCharacters = _maxcharacters;
        StopCoroutine(_reveal_coroutine);

        Conversation[_position_conversation].CanPress = true;

    }

    public void CheckPress()
    {
        if (Conversating)
        {
            if (!Revealing)
            {
                // Sayed and CanPress are written onto the entries themselves, and nothing here
                // clears them when a conversation starts again.
                Conversation[_position_conversation].Sayed = true;
                _position_conversation++;

                // Advancing past the last entry ends the dialogue instead of indexing out of
                // range.
                if (_position_conversation == Conversation.Count)
                {
                    EndConversation();
                }
                else
                {
                    SetNextConversation();
                }
            }
            else
            {
                EndToReveal();
            }
        }
    }

    void EndConversation()
    {
        Conversating = false;
        EventManager.TriggerEvent("EndConversation");


    }

    public bool GetConversationActive()
    {
        return Conversating;
    }

    /// <summary>
    /// True when any entry's Character differs from the first entry's and is not None. It needs a
    /// non-empty list, because Conversation[0] throws on an empty one.
    /// </summary>
    public bool TwoCharactersInConversation()
    {


        Charactertype firstCharacter = Conversation[0].Character;

        for (int i = 0; i < Conversation.Count; i++)
        {
            if (Conversation[i].Character != firstCharacter && Conversation[i].Character != Charactertype.None)
            {
                return true;
            }
        }

        return false;
    }
}


[System.Serializable]
public class EventConversation
{
    public int ID;

    public bool isPlaying;

    public bool CanPress = false;

    public bool Sayed = false;

    /// <summary>
    /// In SetImageConversation, 0 selects the left portrait slot and any other value selects the
    /// right.
    /// </summary>
    public int SlotCharacter;
    public string CharacterName;
    public Charactertype Character = Charactertype.Sensei;
    public PortraitType Portrait = PortraitType.Default;
    public List<string> Text = new List<string>();
    public EspecialEffect Effect = EspecialEffect.None;

}
