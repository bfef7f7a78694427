/*
 * Runs a three-item crate opening. BuyChest loads each reward's icon and rarity and drops the
 * chest, then OpenChest releases the items and shows a rarity gem for each through a chain of
 * timed Invoke calls. Tapping a gem's button calls RevealReward, and the third reveal shows the
 * continue button. Continue or EndShop switches the chest materials to a dissolve shader, which
 * FixedUpdate advances until CleanChestAndItems hides everything and restores the toon shader. The
 * three counters and rarityItems are shared across these steps, so BuyChest must run before
 * OpenChest.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCrateController : MonoBehaviour
{
    public DemoStoreCanvasController DSCC;
    public GameObject chest;
    /// <summary>
    /// Indexed by the rarity index 0 to 5 held in rarityItems, as are rarityReleasePS and
    /// rarityRevealExplosion.
    /// </summary>
    public GameObject [] rarityGems; 
    /// <summary>
    /// Gems currently on screen, one per slot, which RevealReward and DestroyGems destroy.
    /// </summary>
    public GameObject [] instantiatedGems; 
    [Header ("PS")]
    public GameObject landPs;
    public GameObject openPs;
    public GameObject [] rarityReleasePS;
    public GameObject [] rarityRevealExplosion;
    public GameObject chestOpenPS;
    public GameObject [] ItemRevealCanvas;

    [Header ("SpawnPos")]
    public Transform [] releaseItemSpawnPos;
    public Transform [] gemsSpawnPos;
    /// <summary>
    /// Slot that ReleaseItem and ShowGem handle next; both counters go from 0 to 2 in the same
    /// order, so each gem appears at the slot whose release effect played.
    /// </summary>
    private int itemReleaseCounter;
    private int itemShowCounter;
    /// <summary>
    /// Counts RevealReward calls, and the continue button appears when it reaches 3.
    /// </summary>
    private int itemsRevealedCounter;
    /// <summary>
    /// Rarity index per slot, from 0 for common to 5 for legendary, filled by
    /// SetImagesAndBackgrounds.
    /// </summary>
    public int [] rarityItems;
    [Header("Renders")]
    public Sprite [] itemsSprites;
    public Sprite [] backgroundsSprites;
    public GameObject [] items;
    public GameObject [] icons;
    public GameObject[] glow;
    [Header("Buttons")]
    public GameObject buyBT;
    public GameObject continueBT;
    public GameObject openChestBT;
    public GameObject[] revealItemsBT;

    [Header("Fade Out")]
    private bool fading=false;
    /// <summary>
    /// Dissolve progress written to the _SliceAmount shader property; the fade ends once it reaches
    /// 1.2.
    /// </summary>
    public float sliceAmount;
    /// <summary>
    /// Alpha given to the glow particles during the fade; it starts at 0.2, the same alpha
    /// RevealReward sets.
    /// </summary>
    public float glowAmount;

    /// <summary>
    /// Set by EndShop so queued gems do not appear and CleanChestAndItems hands off to the reward
    /// screen, after which it is cleared.
    /// </summary>
    public bool EndShopBool;

    [Header("Shaders")]
    public Shader dissolve;
    public Texture burnMapTex;
    public Texture sliceGuideTex;
    

    public Sprite ProvaSprite;


    void Start()
    {
        FmodLobbyController.instance.PlayBox();
        PermanentCanvasController.instance.EndLoadingScreen();
    }
    
    void OnDestroy()
    {
        FmodLobbyController.instance.PlayBase();
    }

    /// <summary>
    /// Time.deltaTime inside FixedUpdate returns the fixed step, so the fade advances at the same
    /// rate whatever the frame rate.
    /// </summary>
    void FixedUpdate()
    {
        if(fading)
        {
            FadeOutChestScene();
        }
    }
    public void BuyChest(Element[] Elements)
    {
        TutorialController.instance.CheckBuyTutorial();
        itemReleaseCounter = 0;
        itemShowCounter =0;
        itemsRevealedCounter=0;
        sliceAmount=0;
        glowAmount=0.2f;
        chest.gameObject.SetActive(true);
        Invoke("DropChest",0.2f);
        // With speed 0 after CrateEnter restarts at normalized time 0, the chest holds its first
        // frame until DropChest sets speed back to 1 at 0.2 s; the landing effect follows at 0.22
        // s.
        chest.gameObject.GetComponent<Animator>().speed=0;
        chest.gameObject.GetComponent<Animator>().Play("CrateEnter",-1,0);
        continueBT.SetActive(false);
        buyBT.SetActive(false);
        // Must be allocated before SetImagesAndBackgrounds writes into it; a RarityID outside
        // every mapped range leaves its slot at 0, the common index.
        rarityItems= new int[3];
        SetImagesAndBackgrounds(Elements);
        openChestBT.SetActive(true);
        Invoke("InstantiateLandPs",0.22f);
    }
    public void DropChest()
    {
        chest.gameObject.GetComponent<Animator>().speed=1;
    }
    public void Continue()
    {
        TutorialController.instance.CheckTapTutorial();
        fading=true;
        ChangeAllMatToDissolve();
        // Freezing the chest animator lets the dissolve play over a still pose.
        chest.gameObject.GetComponent<Animator>().speed=0;

    }
    public void CleanChestAndItems()
    {
        //For the animation
        chest.transform.GetChild(0).GetComponent<Animator>().SetBool("open",false);
        // Clearing open and replaying Idle from frame 0 leaves the lid closed for the next
        // opening.
        chest.transform.GetChild(0).gameObject.GetComponent<Animator>().Play("Idle",-1,0);

        chest.SetActive(false);
        
        for(int i=0;i<3;i++)
        {
            glow[i].SetActive(false);
            items[i].SetActive(false);
            icons[i].gameObject.SetActive(false);
        }
        ChangeAllMatToToon();

        // When no further object follows, the store is reset and buying is offered again; in both
        // cases continue stays hidden until the next three reveals.
        if(!DemoStoreController.instance.BuyObjectNext())
        {
            DemoStoreController.instance.SKIP.SetActive(false);
            continueBT.SetActive(false);
            buyBT.SetActive(true);
            DemoStoreController.instance.ResetStore();
        }else
        {
            continueBT.SetActive(false);
        }
        // Runs last, so an EndShop request hands off to the reward screen only after the chest is
        // cleared.
        CheckEndShop();
    }


    
    
    public void ChangeAllMatToDissolve()
    {
        // Reading .material gives each renderer its own material instance. The mesh at child 0 and
        // its first 12 children are swapped, so that mesh needs at least 12 children.
        chest.transform.GetChild(0).GetComponent<Renderer>().material.shader=dissolve;
        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetTexture("_SliceGuide",sliceGuideTex);
        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetTexture("_BurnRamp",burnMapTex);
        for(int i=0;i<12;i++)
        {
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.shader=dissolve;
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.SetTexture("_SliceGuide",sliceGuideTex);
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.SetTexture("_BurnRamp",burnMapTex);
        }

    }
     public void ChangeAllMatToToon()
    {
        sliceAmount=0;
        // Shader.Find looks the toon shader up by name and also puts the slice amount back to
        // zero.
        chest.transform.GetChild(0).GetComponent<Renderer>().material.shader=Shader.Find("Custom/Cartoon");
        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetFloat("_SliceAmount",sliceAmount);
        for(int i=0;i<12;i++)
        {
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.shader=Shader.Find("Custom/Cartoon");
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.SetFloat("_SliceAmount",sliceAmount);
        }

    }
    public void FadeOutChestScene()
    {
        // Example: with a 0.02 s fixed step, sliceAmount reaches 1.2 after 60 steps (1.2 s), while
        // glowAmount falls 0.12 per step from 0.2 and drops below zero on the second step.
        sliceAmount+=Time.deltaTime;
        glowAmount-=Time.deltaTime*6;
        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetFloat("_SliceAmount",sliceAmount);
        
        for(int i=0;i<12;i++)
        {
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.SetFloat("_SliceAmount",sliceAmount);
        }
        for(int i=0;i<3;i++)
        {
            icons[i].GetComponent<Animator>().SetBool("Disolve",true);
            var glowSet = glow[i].GetComponent<ParticleSystem>().main;
            // Each glow keeps its colour and only its alpha is replaced.
            glowSet.startColor = new Color(glowSet.startColor.color.r,glowSet.startColor.color.g,glowSet.startColor.color.b,glowAmount);
        }
        // CleanChestAndItems runs on the step that crosses 1.2, and clearing fading then stops
        // FixedUpdate from calling back here.
        if(sliceAmount>=1.2f)
        {
            CleanChestAndItems();
            fading=false;
        }
    }

    public void OpenChest()
    {
        TutorialController.instance.CloseTapChest();
        openChestBT.SetActive(false);
        chest.transform.GetChild(0).GetComponent<Animator>().SetBool("open",true);
        // A fresh array means DestroyGems and RevealReward index only this opening's gems.
        instantiatedGems= new GameObject[3];
        // Timeline: the open burst plays at 1 s and the first release at 1.6 s, then the others at
        // 1.8 s and 2.0 s. Each release queues ShowGem 1.3 s later, at 2.9, 3.1 and 3.3 s.
        Invoke("ShowopenChestPs",1);
        Invoke("ReleaseItem",1.6f);
    }
    public void ReleaseItem()
    {
        GameObject ps=Instantiate(rarityReleasePS[rarityItems[itemReleaseCounter]],releaseItemSpawnPos[itemReleaseCounter].position,Quaternion.identity);
        ps.transform.rotation=releaseItemSpawnPos[itemReleaseCounter].rotation;
        Invoke("ShowGem",1.3f);
        itemReleaseCounter++;
        // Chains itself until all three slots are released.
        if(itemReleaseCounter<3)
        {
            Invoke("ReleaseItem",0.2f);
        }

    }

    public void ShowGem()
    {
        // After EndShop, a ShowGem that was already queued does nothing and its counter stays
        // where it is.
        if(!EndShopBool)
        {
        instantiatedGems[itemShowCounter]=Instantiate(rarityGems[rarityItems[itemShowCounter]],gemsSpawnPos[itemShowCounter].position,Quaternion.identity);
        instantiatedGems[itemShowCounter].transform.rotation=gemsSpawnPos[itemShowCounter].rotation;
        Instantiate(rarityRevealExplosion[rarityItems[itemShowCounter]],gemsSpawnPos[itemShowCounter].position,Quaternion.identity);
        // Enabling this slot's reveal button offers the player RevealReward for it.
        revealItemsBT[itemShowCounter].SetActive(true);
        itemShowCounter++;}
    }

    public void InstantiateLandPs()
    {
        GameObject a=Instantiate(landPs,landPs.transform.position,Quaternion.identity);
        // The 90 degree turn on x lays the effect flat.
        a.transform.eulerAngles= new Vector3(90,0,0);
    }
    public void ShowopenChestPs()
    {    

        chestOpenPS.GetComponent<ParticleSystem>().Play();
    }

    public void SetImagesAndBackgrounds(Element [] itemsGained)
    {
        // Reads indices 0 to 2, so itemsGained needs at least three elements.
        for(int i=0;i<3;i++)
        {
            // The icon loads from Icons/<element type>/Set<SET>/<IDResources> and the rarity frame
            // from Icons/Rarity/<RarityID>; Resources.Load returns null when no asset exists at
            // that path.
            icons[i].GetComponent<Image>().sprite= Resources.Load<Sprite>("Icons/"+itemsGained[i].GetElementType()+"/Set"+itemsGained[i].SET.ToString()+"/"+itemsGained[i].IDResources);
        
            items[i].GetComponent<Image>().sprite= Resources.Load("Icons/Rarity/"+itemsGained[i].RarityID.ToString(),typeof(Sprite)) as Sprite;

            // Example: RarityID 5 falls in 4 to 6 and maps to index 2, while 14 to 18 map to 5.
            if(itemsGained[i].RarityID==1)//Common
            {
                rarityItems[i]=0;
            }else
            if(itemsGained[i].RarityID>=2 && itemsGained[i].RarityID<=3)//Rare
            {
                rarityItems[i]=1;
            }else
            if(itemsGained[i].RarityID>=4 && itemsGained[i].RarityID<=6)//Grand
            {
                rarityItems[i]=2;
            }else
            if(itemsGained[i].RarityID>=7 && itemsGained[i].RarityID<=10)//Supreme
            {
                rarityItems[i]=3;
            }else
            if(itemsGained[i].RarityID>=11 && itemsGained[i].RarityID<=13)//Divine
            {
                rarityItems[i]=4;
            }else
            if(itemsGained[i].RarityID>=14 && itemsGained[i].RarityID<=18)//Legendary
            {
                rarityItems[i]=5;
            }
        }
        // Runs after the rarity mapping, so icons and glows sit over the gem positions before any
        // reveal.
        ChangeReveleadeItemPosition();
    }
    public void ChangeReveleadeItemPosition()
    {
        // Loops over gemsSpawnPos, so icons and glow need at least as many entries; the main
        // camera converts each icon position from a world point to a screen point.
        for(int i=0;i<gemsSpawnPos.Length;i++)
        {
            icons[i].GetComponent<RectTransform>().position=Camera.main.WorldToScreenPoint(gemsSpawnPos[i].position);
            glow[i].transform.position=gemsSpawnPos[i].position;
        }
    }
    public void RevealReward(int num)
    {
        items[num].gameObject.SetActive(true);
        icons[num].gameObject.SetActive(true);
        glow[num].gameObject.SetActive(true);
        // Replaying from frame 0 restarts the animations even when the object was already shown.
        icons[num].gameObject.GetComponent<Animator>().Play("FadeIn",-1,0);
        items[num].gameObject.GetComponent<Animator>().Play("ItemRevealAnim",-1,0);
        var glowSet = glow[num].GetComponent<ParticleSystem>().main;

        // The 0.2 alpha set in each case is the value FadeOutChestScene later lowers.
        switch(rarityItems[num])
        {
            case 0://Common
            glowSet.startColor = new Color(1,1,1,0.2f);
            
            break;
            case 1:
            glowSet.startColor = new Color(0,1,0,0.2f);
            
            break;
            case 2:
            glowSet.startColor = new Color(0,0,1,0.2f);
            
            break;
            case 3:
            glowSet.startColor = new Color(0.75f,0.6f,0.3f,0.2f);//Supreme
            
            break;
            case 4:
            glowSet.startColor = new Color(0.8f,0.3f,0.8f,0.2f);//Divine
            
            break;
            case 5:
            glowSet.startColor = new Color(0.4f,0.4f,0.9f,0.2f);//Legendary
            
            break;

        }

        Instantiate(rarityRevealExplosion[rarityItems[num]],gemsSpawnPos[num].position,Quaternion.identity);
        // The gem gives way to the revealed item, and hiding the button stops this slot from being
        // offered again.
        Destroy(instantiatedGems[num]);
        revealItemsBT[num].SetActive(false);
        
        itemsRevealedCounter++;
        if(itemsRevealedCounter>=3)
        {
            continueBT.SetActive(true);
        }

    }

    public void EndShop()
    {
       
        // Cancelling the pending invokes and setting EndShopBool stops further releases and gems;
        // any ShowGem that still fires finds EndShopBool set.
        CancelInvoke("ReleaseItem");
        CancelInvoke("ShowGem");
        DestroyGems();
        EndShopBool=true;
        TutorialController.instance.CheckTapTutorial();
        fading=true;
        ChangeAllMatToDissolve();
        chest.gameObject.GetComponent<Animator>().speed=0;
    }
    public void DestroyGems()
    {
        for (int i=0;i<instantiatedGems.Length;i++)
        {
            Destroy(instantiatedGems[i]);
        }
    }
    private void CheckEndShop()
    {
        if(EndShopBool)
        {
            EndShopBool=false;
            // Every reveal canvas is hidden before the reward screen opens.
            for(int i=0;i<ItemRevealCanvas.Length;i++)
            ItemRevealCanvas[i].SetActive(false);
            DemoStoreController.instance.OpenReward();
        }
    }
   
}
