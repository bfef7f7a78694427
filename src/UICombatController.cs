/*
 * Drives the combat HUD: the attack cooldown bar and its colour states, the green and red life
 * bars, a pulsing low-life background, the money and essence counters, the dropped-bag icons, the
 * resurrection countdown and price, and overlay particles. Other combat code calls the public
 * methods on events such as hits, fails, full counters, drops and healing. FixedUpdate advances
 * the timed effects each physics step: the red bar catching up, the fade pulse, the reborn timer,
 * and forcing the bar full and orange while the player can attack. Player stats are read through
 * CombatGameController.instance, and bag state lives in AppController.instance._DropedBags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UICombatController : MonoBehaviour {

    public CanvasDungeonController CDC;

    public Image _CooldownAttack1;
    public Image _CooldownAttack2;
    public Image _CooldownCombo;
    public Image _BaseCooldown;

    public TextMeshProUGUI _MoneyGamePlay;
    public TextMeshProUGUI _EssenceGamePlay;

    public GameObject _FeedbackFail;
    public GameObject _FeedbackCanAttack;

    public GameObject _Life;
    public Image _FeedbackLifeBackground;
    public Image _Fading;
    /// <summary>
    /// Chooses the next pulse target: false fades the background to alpha 1 and true fades it to
    /// 0.1.
    /// </summary>
    bool FadingDirectionBackground = false;
    /// <summary>
    /// True while no FadeFunction coroutine is running, so only one pulse runs at a time.
    /// </summary>
    bool FadingLifeBackground = true;


    /// <summary>
    /// Set by ActivateFadeLife. While false, no new pulse starts, although a pulse that is already
    /// running still finishes.
    /// </summary>
    bool FeedbackLifeBool = false;

    public GameObject CanvasDEBUG;

    [Header ("ColorBars")]
    public Sprite BarRed;
    public Sprite BarGrey;
    public Sprite BarBlue;
    public Sprite BarOrange;
    public GameObject Bars;

    [Header ("Logos")]
    public Sprite LogoBase;
    public Sprite LogoBaseFC;
    public Sprite LogoFullBase;
    public Sprite LogoFullFC;

    [Header ("Life")]
    public Image LifeGreen;
    public Image LifeRed;
    /// <summary>
    /// The fill lost in the last UpdateLife.
    /// </summary>
    float DifferenceFA;
    bool UpdatingBar;
    /// <summary>
    /// How much of DifferenceFA the red bar has drained so far.
    /// </summary>
    float ActFA;

    [Header ("IconsChest")]
    public RectTransform InitialPosition;
    public Sprite BagCommon;
    public Sprite BagMagic;
    public Sprite BagRare;
    public Sprite BagEnchanted;
    public Sprite BagCursed;
    public Sprite BagDivine;

    /// <summary>
    /// Needs at least eight entries, because slots 0 to 7 are indexed directly.
    /// </summary>
    public Image[] Bags;
    public TextMeshProUGUI ExtraBags;

    [Header ("Magatamas Reborn")]
    public TextMeshProUGUI MagatamaPrice;
    public TextMeshProUGUI TotalMagatama;
    /// <summary>
    /// While true, FixedUpdate counts TimerReborn down in seconds.
    /// </summary>
    bool ActiveCD = false;
    float TimerReborn = 30;
    public TextMeshProUGUI _TextCountdown;
    public GameObject ButtonResurrect;

    [Header ("Coins Spawned")]
    public int CoinsSpawned;
    public int EssenceSpawned;
    /// <summary>
    /// The per-tick increment for animating the coin counter in ActMoney.
    /// </summary>
    int CoinsToUp;
    int EssenceToUp;
    /// <summary>
    /// The tick count for the coin counter, capped at 10.
    /// </summary>
    int MaxCounterCoins;
    int MaxCounterEssence;
    public Image IconMon;
    public Image IconEssence;

    public Text DebugStats;
    // Start is called before the first frame update
    void Start() {
        // Outside cursed dungeons the shared bag list is emptied each time this HUD starts. In
        // cursed dungeons the list is kept, and ActualizeBagsCursed may rebuild it.
        if (DataManager.instance._DungeonType != DungeonType.Cursed) {
            AppController.instance._DropedBags.Clear();
        }

        // The order matters. The cursed bag list has to be built before ActualizeDropedBags draws
        // icons from it, and the life bars and counters need the player and combat controllers to
        // exist already.
        ActualizeBagsCursed();
        UpdateLifeInit();
        ActMoneyInit();
        ActualizeDropedBags();
    }

    /// <summary>
    /// Fills the attack bar to 1.2 minus the player's cooldown multiplier. For example, a
    /// multiplier of 1 leaves it at 0.2. Image.fillAmount is clamped to the range 0 to 1.
    /// </summary>
    public void EmptyBar() {
        float _mult = 1.2f - CombatGameController.instance._player.GetComponent<Character>().Stats.getMultiplyCD();
        float _timer = CombatGameController.instance._player.GetComponent<Character>().Stats.getTimeCDAttack() * 1.2f;
        float _division = _mult / _timer;
        _CooldownAttack1.fillAmount = _mult;

    }

    //Bolsas en Cursed de la mazmorra actual
    void ActualizeBagsCursed() {
        // CursedMoreFloor marks that the list was already built from the session. On later starts
        // the method returns early and keeps the existing bags.
        if (DataManager.instance._DungeonType == DungeonType.Cursed) {
            if (!DataManager.instance.CursedMoreFloor) {
                AppController.instance._DropedBags.Clear();
                DataManager.instance.CursedMoreFloor = true;
            } else {
                return;
            }
            // Adds one bag per item in the first current session's equipment list and copies each
            // item's rarity. Index i addresses the element just added only because the list was
            // cleared above.
            for (int i = 0; i < DataManager.instance.getCursedDungeonModel.user_cursed_dungeon_status.current_session[0].equipment_list.Count; i++) {
                Element _Info = new Element();
                AppController.instance._DropedBags.Add(_Info);
                AppController.instance._DropedBags[i].RarityID = DataManager.instance.getCursedDungeonModel.user_cursed_dungeon_status.current_session[0].equipment_list[i].equipment_rarity_id;
            }
        }
    }

    void FixedUpdate() {
        UpdateFeedbackLife();

        if (UpdatingBar) {
            // The red bar drains in 50 equal steps. A loss of 0.2 fill removes 0.004 per
            // FixedUpdate, which takes about one second at a 0.02 s fixed step.
            float _Difference = DifferenceFA / 50;
            LifeRed.fillAmount -= _Difference;
            ActFA += _Difference;
            // Finishing snaps red to green, so rounding in the steps leaves no visible gap.
            if (ActFA >= DifferenceFA) {
                LifeRed.fillAmount = LifeGreen.fillAmount;
                UpdatingBar = false;
                DifferenceFA = 0;
                ActFA = 0;
            }
        }

        if (ActiveCD) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step. The label shows the
            // remaining time rounded, so 29.6 shows as 30.
            TimerReborn -= Time.deltaTime;
            _TextCountdown.text = Mathf.Round(TimerReborn).ToString();
            // ActiveCD is cleared first, so TimeOut runs once per countdown.
            if (TimerReborn < 0) {
                ActiveCD = false;
                TimeOut();
            }
        }
        // This runs every step, so while the player can attack it overrides any fill or colour set
        // by the cooldown methods.
        if (CombatGameController.instance._player.GetComponent<Character>().Stats._CanAttack) {
            _CooldownAttack1.fillAmount = 1;
            _CooldownAttack1.sprite = BarOrange;
        }
    }

    public void UpdateCanvas() {
        UpdateLife();
    }
    public void ChangeImageCenterAttack() {
        if (!CombatGameController.instance.isInPost) {
            // While the player is not in a post, shakes the cooldown HUD for 0.1 s with strength
            // 35 and 10 vibrations, fading out.
            DungeonController.instance._HUDCooldownAttack.GetComponent<RectTransform>().DOShakePosition(0.1f, 35, 10, 90, false, true);
            if (OnboardingController.instance.CheckInputByOnboarding("Spam")) {
            }
            _CooldownAttack1.sprite = BarOrange;
        }
    }

    public void Fail() {
        AppController.instance.ActivateShake(0.25f, 0.075f, 0.75f);
        _CooldownAttack1.sprite = BarRed;
        // Invoke finds ChangeColorBars by name. Renaming that method would stop the reset after
        // 0.25 s, which clears the Shake flag and turns the bar grey.
        Invoke("ChangeColorBars", 0.25f);
        Bars.GetComponent<Animator>().SetBool("Shake", true);
    }

    void ChangeColorBars() {
        Bars.GetComponent<Animator>().SetBool("Shake", false);
        _CooldownAttack1.sprite = BarGrey;
    }
    /// <summary>
    /// The fill is 1 minus the remaining cooldown divided by 1.2 times the base cooldown. For
    /// example, 0.6 s left of a 1 s cooldown gives 1 - 0.6/1.2 = 0.5.
    /// </summary>
    public void UpdateCooldown() {
        float _value = CombatGameController.instance._player.GetComponent<Character>().Stats._currAttackCd;
        float _dividend = CombatGameController.instance._player.GetComponent<Character>().Stats.getTimeCDAttack() * 1.2f;
        float _division = _value / _dividend;
        _CooldownAttack1.fillAmount = 1 - _division;
    }
    public void UpdateCooldownCombo(float timeTotal, float current) {
        _CooldownAttack1.fillAmount = 1;
    }
    public void ChangeBars() {
        //Cambiando colores de las barras.
        _CooldownAttack1.sprite = BarGrey;
    }

    void UpdateLife() {
        float _valueTemporal = LifeGreen.fillAmount;
        // Green fill is the ratio of getCRRHP to getVTGameplay.
        LifeGreen.fillAmount = CombatGameController.instance._player.GetComponent<Character>().Stats.getCRRHP() / CombatGameController.instance._player.GetComponent<Character>().Stats.getVTGameplay();
        // A positive difference means life was lost. The red bar then holds its old fill and
        // starts draining after 0.5 s. After a heal it jumps straight to the new fill.
        DifferenceFA = _valueTemporal - LifeGreen.fillAmount;
        if (DifferenceFA > 0) {
            Invoke("cooldownupdatingbar", 0.5f);
        } else {
            LifeRed.fillAmount = LifeGreen.fillAmount;
        }
    }

    public void UpdateLifeInit() {
        LifeGreen.fillAmount = CombatGameController.instance._player.GetComponent<Character>().Stats.getCRRHP() / CombatGameController.instance._player.GetComponent<Character>().Stats.getVTGameplay();
        LifeRed.fillAmount = LifeGreen.fillAmount;
    }

    void cooldownupdatingbar() {
        UpdatingBar = true;
    }

    public void SetActiveLife(bool boolean) {
        _Life.SetActive(boolean);
    }

    public void ActivateFadeLife(bool boolean) {
        _FeedbackLifeBackground.gameObject.SetActive(boolean);
        FeedbackLifeBool = boolean;
    }

    void FadeBackground() {
        // A pulse starts only when feedback is on and no fade is running. FadeFunction flips both
        // flags when it finishes, so the next FixedUpdate starts the opposite fade. The alpha
        // therefore alternates between 1 and 0.1 every half second.
        if (FeedbackLifeBool && FadingLifeBackground) {
            FadingLifeBackground = false;
            if (!FadingDirectionBackground) {
                StartCoroutine(FadeFunction(1, 0.5f));
            } else {
                StartCoroutine(FadeFunction(0.1f, 0.5f));
            }
        }
    }

    void UpdateFeedbackLife() {
        FadeBackground();
    }

    IEnumerator FadeFunction(float fade, float length) {
        // The last argument (ignoreTimeScale) is false, so the fade is scaled by Time.timeScale,
        // like the WaitForSeconds below.
        _FeedbackLifeBackground.CrossFadeAlpha(fade, length, false);
        yield return new WaitForSeconds(length);
        FadingDirectionBackground = !FadingDirectionBackground;
        FadingLifeBackground = !FadingLifeBackground;
    }

    public void Fading(bool boolean) {
        if (boolean) {
            _Fading.CrossFadeAlpha(1, 1, false);
        } else {
            _Fading.CrossFadeAlpha(0, 1, false);
        }
    }

    public void ActMoney(int Money) {
        _MoneyGamePlay.text = Money.ToString();
    }
    public void ActMoneyInit() {
        _MoneyGamePlay.text = DungeonCombatController.instance.GetTotalMoney().ToString();
        _EssenceGamePlay.text = DungeonCombatController.instance.GetTotalEssence().ToString();
    }

    public void ActMoney() {
        // Each counter animates over at most 10 ticks.
        if (EssenceSpawned != 0) {
            MaxCounterEssence = EssenceSpawned;
            if (MaxCounterEssence > 10) {
                MaxCounterEssence = 10;
            }
            // The division is integer division before CeilToInt. For example, 25 essence gives 10
            // ticks of 2. Ticks 1 to 9 show total - 25 + 2×tick, and tick 10 jumps from total - 7
            // to the real total.
            EssenceToUp = Mathf.CeilToInt(EssenceSpawned / MaxCounterEssence);
            if (EssenceToUp == 0) {
                EssenceToUp = 1;
            }
            StartCoroutine(LerpEssence(0));
        }
        if (CoinsSpawned != 0) {
            MaxCounterCoins = CoinsSpawned;
            if (MaxCounterCoins > 10) {
                MaxCounterCoins = 10;
            }
            CoinsToUp = Mathf.CeilToInt(CoinsSpawned / MaxCounterCoins);
            if (CoinsToUp == 0) {
                CoinsToUp = 1;
            }
            StartCoroutine(LerpMons(0));
        }
    }

    /// <summary>
    /// Each tick waits 0.04 s, shakes the icon, and starts a fresh coroutine for the next tick. The
    /// last tick writes the real total, so a truncated increment never leaves the label wrong.
    /// </summary>
    IEnumerator LerpMons(int counter) {
        yield return new WaitForSeconds(0.04f);
        counter++;
        IconMon.GetComponent<RectTransform>().DOShakeAnchorPos(0.035f, 10, 10, 90, false, true);
        if (counter == MaxCounterCoins) {
            _MoneyGamePlay.text = DungeonCombatController.instance.GetTotalMoney().ToString();
        } else {
            _MoneyGamePlay.text = (DungeonCombatController.instance.GetTotalMoney() - CoinsSpawned + CoinsToUp * counter).ToString();
            StartCoroutine(LerpMons(counter));
        }
    }

    IEnumerator LerpEssence(int counter) {
        yield return new WaitForSeconds(0.04f);
        counter++;
        IconEssence.GetComponent<RectTransform>().DOShakeAnchorPos(0.035f, 10, 10, 90, false, true);
        if (counter == MaxCounterEssence) {
            _EssenceGamePlay.text = DungeonCombatController.instance.GetTotalEssence().ToString();
        } else {
            _EssenceGamePlay.text = (DungeonCombatController.instance.GetTotalEssence() - EssenceSpawned + EssenceToUp * counter).ToString();
            StartCoroutine(LerpEssence(counter));
        }
    }

    public void ExecuteParticleCanvasFC(string name) {
        OverlayParticles.FC(name, CanvasDEBUG.transform.position);
    }

    public void ExecuteParticleCanvas(string name) {
        OverlayParticles.ShowParticles(name, CanvasDEBUG.transform.position);
    }
    public void SlashRender(float angle) {
        OverlayParticles.RenderSlash(angle, CanvasDEBUG.transform.position);
    }


    public void TapRender() {
        OverlayParticles.RenderTAp(CanvasDEBUG.transform.position);
    }

    public void TapRenderBlock(int type) {
        OverlayParticles.RenderBlockTap(CanvasDEBUG.transform.position, type);
    }

    public void InitFullCounter() {
        StartCoroutine(cooldownInitFC());
    }

    /// <summary>
    /// The bar turns blue at once, and the side-bar and idle particles follow 0.25 s later.
    /// EndTimeFC stops those three particles and empties the bar.
    /// </summary>
    IEnumerator cooldownInitFC() {
        ExecuteParticleCanvas("StartFC");
        _CooldownAttack1.sprite = BarBlue;
        yield return new WaitForSeconds(0.25f);
        ExecuteParticleCanvas("LeftBar");
        ExecuteParticleCanvas("RightBar");
        ExecuteParticleCanvas("IdleFC");
    }

    public void EndFC() {
        _CooldownAttack1.sprite = BarRed;
    }

    public void EndTimeFC() {
        OverlayParticles.Stop("LeftBar");
        OverlayParticles.Stop("RightBar");
        OverlayParticles.Stop("IdleFC");

        _CooldownAttack1.fillAmount = 0;
    }

    public void ActualizeBags(string rarity) {
        // Count - 1 is the index of the bag just added, so call this only after adding to the
        // list. The first eight bags get an icon. From the ninth on, only the overflow label
        // changes; for example, 11 bags show "3+".
        if (AppController.instance._DropedBags.Count - 1 < 8) {
            Bags[AppController.instance._DropedBags.Count - 1].gameObject.SetActive(true);
            // The sprite is found by reflection on the public field named "Bag" + rarity. The
            // rarity must spell one of the Bag sprite fields exactly, or GetField returns null and
            // GetValue throws.
            Bags[AppController.instance._DropedBags.Count - 1].sprite = (Sprite)GetType().GetField("Bag" + rarity).GetValue(this);
        } else {
            ExtraBags.text = (AppController.instance._DropedBags.Count - 8).ToString() + "+";
        }
    }

    void ActualizeDropedBags() {
        //Actualiza el material en los drops por defecto
        for (int i = 0; i < AppController.instance._DropedBags.Count; i++) {
            if (i < 8) {
                // RarityID is reduced by one before the cast to RarityType. Only the part of the
                // enum name before the first underscore selects the Bag field.
                int p_iRarity = AppController.instance._DropedBags[i].RarityID - 1;
                RarityType _RaretyEnum = (RarityType)p_iRarity;
                var _stringRarity = _RaretyEnum.ToString().Split('_');
                Bags[i].gameObject.SetActive(true);
                Bags[i].sprite = (Sprite)GetType().GetField("Bag" + _stringRarity[0]).GetValue(this);
            } else {
                // Every bag past the eighth rewrites the same overflow label, so the last write
                // equals the first.
                ExtraBags.text = (AppController.instance._DropedBags.Count - 8).ToString() + "+";
            }
        }
    }

    /// <summary>
    /// Uses the same icon and overflow logic as ActualizeDropedBags, but reads
    /// AppController.instance._DropedElements.
    /// </summary>
    void ActualizeBags() {
        //Actualiza el material en caso de haber loot extra
        for (int i = 0; i < AppController.instance._DropedElements.Count; i++) {
            if (i < 8) {
                int p_iRarity = AppController.instance._DropedElements[i].RarityID;
                RarityType _RaretyEnum = (RarityType)p_iRarity;
                var _stringRarity = _RaretyEnum.ToString().Split('_');
                Bags[i].gameObject.SetActive(true);
                Bags[i].sprite = (Sprite)GetType().GetField("Bag" + _stringRarity[0]).GetValue(this);
            } else {
                ExtraBags.text = (AppController.instance._DropedElements.Count - 8).ToString() + "+";
            }
        }
    }
    public void Succes() {
        UpdateCooldown();
        _CooldownAttack1.sprite = BarOrange;
        Invoke("CooldownSucces", 0.5f);
    }

    /// <summary>
    /// Half a second after a success, the bar turns grey again only if more than 1% of the
    /// multiplied cooldown remains. For example, 0.3 s left of 1 s with multiplier 1 gives 0.3, so
    /// it turns grey.
    /// </summary>
    void CooldownSucces() {
        float _value = CombatGameController.instance._player.GetComponent<Character>().Stats._currAttackCd;
        float _mult = CombatGameController.instance._player.GetComponent<Character>().Stats.getMultiplyCD();
        float _dividend = CombatGameController.instance._player.GetComponent<Character>().Stats.getTimeCDAttack();
        float _division = _value / (_dividend * _mult);
        if (_division > 0.01f) {
            _CooldownAttack1.sprite = BarGrey;
        }
    }

    #region Reborn Cursed

    /// <summary>
    /// Puts the resurrect button in its active look, starts the 30-second countdown and shows the
    /// price for the current floor. TimeOut reverses the button's sprite and child states.
    /// </summary>
    public void FillMagatamaTextsCursed() {
        ButtonResurrect.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[3];
        ButtonResurrect.transform.GetChild(3).GetComponent<TextMeshProUGUI>().color = Color.white;
        ButtonResurrect.transform.GetChild(1).gameObject.SetActive(true);
        ActiveCD = true;
        TotalMagatama.text = DataManager.instance.loginModel.magatamas.ToString();
        int actualfloor = AppController.instance._DInf._Floor;
        // Floors past the end of the price list use the last price. For example, floor 7 with five
        // prices uses index 4. The list must not be empty.
        if (actualfloor > DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list.Count - 1) {
            actualfloor = DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list.Count - 1;
        }
        MagatamaPrice.text = DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list[actualfloor].price.ToString();
        // The price turns red when the player's magatamas cannot cover it.
        if (DataManager.instance.loginModel.magatamas < DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list[actualfloor].price) {
            MagatamaPrice.color = Color.red;
        } else {
            MagatamaPrice.color = Color.white;
        }
    }

    void TimeOut() {
        ButtonResurrect.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
        ButtonResurrect.transform.GetChild(3).GetComponent<TextMeshProUGUI>().color = Color.grey;
        ButtonResurrect.transform.GetChild(1).gameObject.SetActive(false);
    }
    public void RebornPlayer() {
        ActiveCD = false;
        TimerReborn = 30;
    }
    #endregion
    void FillTextStatsDebug() {

        // Writes the enemy's and player's DEF, vitality and STR into DebugStats, only while an
        // enemy is present.
        if (CombatGameController.instance._currentEnemy != null) {
            DebugStats.text = "DEF Enemy " + CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.getDEFGameplay() + "      \n" +
                                "Vitality Enemy " + CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.getVTGameplay() + "     \n" +
                                "STR Enemy" + CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.GetSTRGameplay() + "     \n" +

                                "DEF Player " + CombatGameController.instance._player.GetComponent<Character>().Stats.getDEFGameplay() + "     \n" +
                                "VIT Player " + CombatGameController.instance._player.GetComponent<Character>().Stats.getVTGameplay() + "     \n" +
                                "STR Player " + CombatGameController.instance._player.GetComponent<Character>().Stats.GetSTRGameplay();
        }
    }
}
