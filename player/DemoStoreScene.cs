using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "DemoStore" scene that PermanentCanvasController.LoadDemoStoreScene loads: the chest store
/// outside the lobby (DemoStoreController with Lobby off) that buys the chest the lobby's store
/// left in DataManager, or shows a reclaimed chapter or cursed chest, and the crate
/// (ShopCrateController) that drops, opens and reveals three items a chest. The persistent
/// controllers come from the login.
/// </summary>
public static class DemoStoreScene
{
    public static void Build()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("TutorialController").AddComponent<TutorialController>();

        GameObject canvas = new GameObject("DemoStoreCanvas");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<DemoStoreCanvasController>();

        GameObject crate = new GameObject("ShopCrate");
        ShopCrateController scc = crate.AddComponent<ShopCrateController>();
        // The crate model: child 0 is the lid with its 12 parts (the dissolve fade walks them).
        scc.chest = Child(crate, "Crate");
        scc.chest.AddComponent<Animator>();
        GameObject lid = Child(scc.chest, "Lid");
        lid.AddComponent<Animator>();
        for (int i = 0; i < 12; i++)
        {
            Child(lid, "Part" + i);
        }
        scc.chest.SetActive(false);
        // One gem, release and reveal effect per rarity tier (six), three items a chest.
        scc.rarityGems = Children(crate, "Gem", 6);
        scc.rarityReleasePS = Children(crate, "ReleasePS", 6);
        scc.rarityRevealExplosion = Children(crate, "RevealExplosion", 6);
        scc.instantiatedGems = new GameObject[3];
        scc.releaseItemSpawnPos = Transforms(crate, "ReleasePos", 3);
        scc.gemsSpawnPos = Transforms(crate, "GemPos", 3);
        scc.items = Children(canvas, "Item", 3);
        scc.icons = Children(canvas, "Icon", 3);
        scc.glow = Children(crate, "Glow", 3);
        scc.revealItemsBT = Children(canvas, "RevealItem", 3);
        scc.ItemRevealCanvas = Children(canvas, "ItemRevealCanvas", 1);
        for (int i = 0; i < 3; i++)
        {
            scc.items[i].AddComponent<Animator>();
            scc.icons[i].AddComponent<Animator>();
            scc.glow[i].AddComponent<ParticleSystem>();
            scc.items[i].SetActive(false);
            scc.icons[i].SetActive(false);
            scc.glow[i].SetActive(false);
            scc.revealItemsBT[i].SetActive(false);
        }
        for (int i = 0; i < 3; i++)
        {
            int item = i;
            scc.revealItemsBT[i].AddComponent<Button>().onClick.AddListener(() => scc.RevealReward(item));
        }
        scc.buyBT = Child(canvas, "Buy");
        scc.continueBT = Child(canvas, "Continue");
        scc.continueBT.AddComponent<Button>().onClick.AddListener(scc.Continue);
        scc.openChestBT = Child(canvas, "OpenChest");
        scc.openChestBT.AddComponent<Button>().onClick.AddListener(scc.OpenChest);
        scc.continueBT.SetActive(false);
        scc.openChestBT.SetActive(false);

        GameObject store = new GameObject("DemoStore");
        DemoStoreController dsc = store.AddComponent<DemoStoreController>();
        dsc.Lobby = false;
        dsc.SCC = scc;
        // Ten chests of three items at most.
        dsc.RewardGO = Child(canvas, "Reward");
        Children(dsc.RewardGO, "RewardSlot", 30);
        dsc.RewardGO.SetActive(false);
        // Skips the rest of a ten-chest opening; Continue leaves the rewards of one.
        dsc.SKIP = Child(canvas, "Skip");
        dsc.SKIP.AddComponent<Button>().onClick.AddListener(dsc.SkipBuy10Objects);
        dsc.ContinueReward = Child(canvas, "ContinueReward");
        dsc.ContinueReward.AddComponent<Button>().onClick.AddListener(dsc.ContinueRewardFunction);
        dsc.ContinueReward.SetActive(false);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static GameObject[] Children(GameObject parent, string name, int count)
    {
        GameObject[] children = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            children[i] = Child(parent, name + i);
        }
        return children;
    }

    static Transform[] Transforms(GameObject parent, string name, int count)
    {
        Transform[] transforms = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            transforms[i] = Child(parent, name + i).transform;
        }
        return transforms;
    }
}
