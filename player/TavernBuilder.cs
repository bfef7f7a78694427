using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static SceneParts;

/// <summary>
/// The equipment screens, as their scenes hold them: the compare screen on the permanent canvas
/// ("Login") and the tavern with its upgrade panel on the lobby's canvas ("Lobby"). Only what the
/// scripts index or look up is built here (array lengths, tags, the inventory button prefabs, the
/// pages' scroll) and the buttons' wiring; every other part is a placeholder.
/// </summary>
public static class TavernBuilder
{
    /// <summary>
    /// The compare screen and the stat icons the screens index.
    /// </summary>
    public static void Compare(PermanentCanvasController pcc)
    {
        // IconsBars[id - 1] for stat ids 1 to 8.
        pcc.IconsBars = new Sprite[8];
        GameObject go = Child(pcc.gameObject, "CompareScreen");
        CompareScreen compare = go.AddComponent<CompareScreen>();
        pcc._compare = compare;
        compare.ComparePopUP = Child(go, "ComparePopUP");
        compare.ComparePopUP.SetActive(false);
        compare.CompareBarsEquipped = Objects(compare.ComparePopUP, "BarEquipped", 4);
        compare.CompareBarsActual = Objects(compare.ComparePopUP, "BarActual", 4);
        compare.RarirtyCompare = Objects(compare.ComparePopUP, "RarityCompare", 3);
        compare.PotentialText = new TMPro.TextMeshProUGUI[0];
        // Indexed by CompareType: equip, add to fuse, buy.
        compare.Buttons = new[]
        {
            Button(compare.ComparePopUP, "CompareEquip", compare.Equip),
            Button(compare.ComparePopUP, "CompareAddFuse", compare.AddFuse),
            Button(compare.ComparePopUP, "CompareBuy", compare.BuyObject),
        };
        Button(compare.ComparePopUP, "CompareClose", compare.CloseCompare);
    }

    /// <summary>
    /// The tavern (off until its footer tab opens it) with its upgrade panel on the same object.
    /// </summary>
    public static TavernScreen Tavern(GameObject canvas, CanvasLobbyController clc)
    {
        GameObject go = Child(canvas, "Armory");
        go.tag = "TavernCanvas";
        go.SetActive(false);
        TavernScreen ts = go.AddComponent<TavernScreen>();
        UpgradeController uc = go.AddComponent<UpgradeController>();
        clc.TavernScript = ts;
        ts.UC = uc;
        uc.TS = ts;
        // The tavern's own hero, dressed in the equipped pieces.
        ts.EC = Child(go, "Hero").AddComponent<EquipController>();

        // The slots, indexed by the slot type (EquipType 0 to 5); a tap opens that slot's list.
        ts.ElementsButtons = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            int type = i;
            ts.ElementsButtons[i] = Button(go, "Slot" + (EquipType)i, () => ts.ShowEquipStats(type));
        }
        ts.StatsPlayer = Objects(go, "StatPlayer", 8);
        ts.PositionsPopUpStats = Objects(go, "PositionPopUpStats", 5);

        // The inventory: pages of ten slots under the scroll's content, one button per piece.
        ts.ElementButton = Engine.Asset("ElementButton", b =>
        {
            b.tag = "ButtonTavern";
            b.AddComponent<RectTransform>();
            b.AddComponent<ButtonTavernScreen>();
        });
        ts.Page = Engine.Asset("Page", p => p.AddComponent<RectTransform>());
        // The list panel (the pages and the general buttons), shown while a slot's list is open.
        ts.PopUpScroll = Child(go, "PopUpScroll");
        ts.PopUpScroll.SetActive(false);
        ts.HSS = Scroll(ts.PopUpScroll, "Inventory", out ts.HSSContent, out ts.Content);

        ts.EquipmentStatsGO = Child(go, "EquipmentStats");
        GenericShowStats stats = ts.EquipmentStatsGO.AddComponent<GenericShowStats>();
        stats.EquipStats = new TMPro.TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++)
            stats.EquipStats[i] = Child(ts.EquipmentStatsGO, "EquipStat" + i).AddComponent<TMPro.TextMeshProUGUI>();
        stats.BarsStats = Objects(ts.EquipmentStatsGO, "BarStat", 4);

        // The popup beside the chosen piece: 1 its marker, 3 equip, 4 compare (with the equipped
        // one), 5 unequip, 7 the equipped mark.
        ts.EquipPopUp = Child(go, "EquipPopUp");
        Child(ts.EquipPopUp, "EquipPopUpFrame");
        Child(ts.EquipPopUp, "EquipPopUpMarker").AddComponent<GenericMarker>();
        Button(ts.EquipPopUp, "ImproveButton", ts.InitImprove);
        Button(ts.EquipPopUp, "EquipButton", ts.EquipEspecific);
        Button(ts.EquipPopUp, "CompareButton", stats.Compare);
        Button(ts.EquipPopUp, "UnequipButton", ts.Unequip);
        Button(ts.EquipPopUp, "FuseButton", () => ts.EnhancePopUp(2));
        Child(ts.EquipPopUp, "EquippedMark");

        // 0 upgrade, 1 break the chosen piece.
        ts.ButtonsGeneral = Child(ts.PopUpScroll, "ButtonsGeneral");
        Button(ts.ButtonsGeneral, "UpgradeButton", ts.InitImprove);
        Button(ts.ButtonsGeneral, "BreakButton", ts.OpenPopUpSellIndividual);
        ts.PopUpSell = Child(go, "PopUpSell");
        ts.TextPopUpSell = Child(ts.PopUpSell, "TextPopUpSell").AddComponent<TMPro.TextMeshProUGUI>();
        Button(ts.PopUpSell, "YesSell", ts.YesSell);
        Button(ts.PopUpSell, "NoSell", ts.NoSell);
        ts.PopUpSell.SetActive(false);
        ts.BreakAllGO = Child(go, "BreakAll");
        Child(ts.BreakAllGO, "BreakAllCount").AddComponent<TMPro.TextMeshProUGUI>();
        Child(Child(ts.BreakAllGO, "BreakAllButton"), "BreakAllIcon");
        Child(ts.BreakAllGO.transform.GetChild(1).gameObject, "BreakAllValue").AddComponent<TMPro.TextMeshProUGUI>();
        ts.BreakAllGO.transform.GetChild(1).gameObject.AddComponent<Button>().onClick.AddListener(ts.OpenPopUpSell);
        ts.BreakAllGO.SetActive(false);
        ts.ButtonCloseCharacterSmall = Button(go, "CloseCharacterSmall", ts.CloseButton);
        ts.ButtonCloseCharacterBig = Button(go, "CloseCharacterBig", ts.CloseButton);
        Button(go, "CloseTavern", ts.CloseTavern);

        Upgrade(go, uc);
        return ts;
    }

    /// <summary>
    /// The act's set shown on a hero of its own (the act preview): the five colour swatches, and
    /// for each set from the second on the weapon art (full counter) of each colour.
    /// </summary>
    public static PreviewScreen Preview(CanvasLobbyController clc)
    {
        PreviewScreen ps = clc.ActPreview.AddComponent<PreviewScreen>();
        ps.Lobby = clc.Lobby;
        ps.ActScreen = clc.ActSelection;
        ps.PreviewCanvas = Child(clc.ActPreview, "PreviewCanvas");
        ps.EC = Child(ps.PreviewCanvas, "PreviewAvatar").AddComponent<EquipController>();
        ps.SelectImages = Objects(clc.ActPreview, "ColorSelected", 5);
        ps.ImagesColors = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            int color = i + 1;
            ps.ImagesColors[i] = Button(clc.ActPreview, "Color" + color, () => ps.ChangeColor(color));
        }
        for (int set = 0; set < 2; set++)
        {
            FCList weapons = (FCList)Activator.CreateInstance(typeof(FCList), true);
            for (int color = 1; color <= 5; color++)
                weapons.Type.Add(color);
            ps.FullCounterType.Add(weapons);
        }
        Button(clc.ActPreview, "ClosePreview", ps.Close);
        return ps;
    }

    /// <summary>
    /// The upgrade panel's tabs (1 improve, 2 fuse, 3 gems), the improve and fuse popups and the
    /// gem list.
    /// </summary>
    static void Upgrade(GameObject go, UpgradeController uc)
    {
        TavernScreen ts = uc.TS;
        uc.ButtonOpenEnhance = Child(go, "ButtonOpenEnhance");
        for (int i = 1; i <= 3; i++)
        {
            int tab = i;
            Button(uc.ButtonOpenEnhance, "Tab" + i, () => ts.EnhancePopUp(tab)).AddComponent<Image>();
        }
        uc.UpgradeStats = new TMPro.TextMeshProUGUI[12];
        for (int i = 0; i < uc.UpgradeStats.Length; i++)
            uc.UpgradeStats[i] = Child(go, "UpgradeStat" + i).AddComponent<TMPro.TextMeshProUGUI>();
        uc.MarkersImprove = Objects(go, "MarkerImprove", 2);
        uc.NextBars = Objects(go, "NextBar", 4);
        uc.NextBarsFuse = Objects(go, "NextBarFuse", 4);

        uc.ImprovePopUp = Child(go, "ImprovePopUp");
        uc.ImprovePopUp.SetActive(false);
        uc.ButtonUpImprove = Child(uc.ImprovePopUp, "ButtonUpImprove");
        uc.ButtonUpImproveMagatama = Button(uc.ImprovePopUp, "ButtonUpImproveMagatama", uc.Upgrade);
        Button(uc.ImprovePopUp, "CloseImprove", uc.CloseImprove);

        uc.FusePopUp = Child(go, "FusePopUp");
        uc.FusePopUp.SetActive(false);
        uc.AddItemGO = Button(uc.FusePopUp, "AddItem", uc.AddItem);
        uc.ButtonFuseInit = Child(uc.FusePopUp, "ButtonFuseInit");
        Child(uc.ButtonFuseInit, "FuseSlots");
        Button(uc.ButtonFuseInit, "FuseObjects", uc.FuseObjects);
        Button(uc.FusePopUp, "CloseFuse", () => ts.ClosePopUpEnhance(true));
        // The fuse candidates: a button each in the fuse list; its popup adds or removes one.
        uc.ElementButtonFuse = ts.ElementButton;
        uc.ContentFuse = Child(uc.FusePopUp, "ListFuse");
        uc.EquipPopUp = Child(go, "EquipPopUpFuse");
        Child(uc.EquipPopUp, "FuseFrame");
        Child(uc.EquipPopUp, "FuseMarker").AddComponent<GenericMarker>();
        Child(uc.EquipPopUp, "FuseInfo");
        Button(uc.EquipPopUp, "AddToFuse", uc.AddItemToFuse);
        Child(uc.EquipPopUp, "FuseCompare");
        Button(uc.EquipPopUp, "RemoveFromFuse", uc.RemoveFuseItemAdded);
        Child(uc.EquipPopUp, "FuseEquippedMark");

        // The gems: a page of ten under the gem scroll, one GemButton each.
        uc.PopUpGems = Child(go, "PopUpGems");
        uc.PopUpGems.SetActive(false);
        uc.ElementButton = Engine.Asset("GemButton", b => b.AddComponent<GemButton>());
        uc.Page = ts.Page;
        uc.HSS = Scroll(uc.PopUpGems, "Gems", out uc.HSSContent, out uc.Content);
        Button(go, "SelectGem", uc.SelectButtonGem);
        uc.EquipGemButton = Button(go, "EquipGem", uc.EquipGem);
        uc.UpgradeGemButton = Button(go, "EngraveGem", uc.EngraveGem);
    }

    /// <summary>
    /// A paged scroll: its pages are the children of the content of the ScrollRect on the snap's
    /// object.
    /// </summary>
    static HorizontalScrollSnap Scroll(GameObject parent, string name, out GameObject scrollObject, out GameObject content)
    {
        scrollObject = Child(parent, name + "Scroll");
        content = Child(scrollObject, name + "Content");
        scrollObject.AddComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
        return scrollObject.AddComponent<HorizontalScrollSnap>();
    }

    static GameObject[] Objects(GameObject parent, string name, int count)
    {
        GameObject[] objects = new GameObject[count];
        for (int i = 0; i < count; i++)
            objects[i] = Child(parent, name + i);
        return objects;
    }

    static GameObject Button(GameObject parent, string name, UnityAction action)
    {
        GameObject button = Child(parent, name);
        button.AddComponent<Button>().onClick.AddListener(action);
        return button;
    }
}
