/*
 * Spawns the level backdrop for combat. On Start it picks a LevelScenes entry from the onboarding
 * state or from the current dungeon's scene id, instantiates that prefab twice at the Scene1 and
 * Scene2 anchors, and hands both copies to the DungeonCombatController as Scenario1 and Scenario2.
 * During onboarding, either copy can later be swapped for entry 0. The list order is part of the
 * contract, because the onboarding code reads entries 0, 1 and 2 by position.
 */
using System.Collections.Generic;
using UnityEngine;
using static Tile;
using System.Runtime.CompilerServices;

public class LevelSceneManager : MonoBehaviour
{
    public GameObject Scene1;
    public GameObject Scene2;

    public DungeonCombatController DCC;

    public List<LevelScene> LevelScenes = new List<LevelScene>();

    private void Start()
    {

        // Onboarding states take precedence over the saved dungeon: entry 1 is used for the Start
        // state and entry 2 for dungeon navigation.
        if (OnboardingController.instance.OBState == OnBoardingState.Start)
        {
            InitSceneOnboarding();
        }
        else if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
        {
            InitSceneOnboardingDungeonnavigation();
        }
        else
        {
            InitScene(GetPositionLevel(Database.instance.dungeonModel.id_dungeon_scene));
        }

    }

    private void Update()
    {
     
    }

    /// <summary>
    /// Linear search by ID. For example, IDs [5, 7, 9] with id 7 give 1. An id with no match gives
    /// 0, so the first entry doubles as the fallback scene.
    /// </summary>
    private int GetPositionLevel(int id)
    {

        for (int i = 0; i < LevelScenes.Count; i++)
        {
            if (LevelScenes[i].ID == id)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Both copies come from the same prefab. DCC keeps the references, and the ChangeScene methods
    /// destroy them before replacing them.
    /// </summary>
    private void InitScene(int pos)
    {
        GameObject Scenario1 = Instantiate(LevelScenes[pos].Scene);
        Scenario1.transform.position = Scene1.transform.position;
        DCC.Scenario1 = Scenario1;

        GameObject Scenario2 = Instantiate(LevelScenes[pos].Scene);
        Scenario2.transform.position = Scene2.transform.position;
        DCC.Scenario2 = Scenario2;
    }

    private void InitSceneOnboarding()
    {
        GameObject Scenario1 = Instantiate(LevelScenes[1].Scene);
        Scenario1.transform.position = Scene1.transform.position;
        DCC.Scenario1 = Scenario1;

        GameObject Scenario2 = Instantiate(LevelScenes[1].Scene);
        Scenario2.transform.position = Scene2.transform.position;
        DCC.Scenario2 = Scenario2;
    }

    public void ChangeScene1Onboarding()
    {
        Destroy(DCC.Scenario1);

        GameObject Scenario1 = Instantiate(LevelScenes[0].Scene);
        Scenario1.transform.position = Scene1.transform.position;
        DCC.Scenario1 = Scenario1;
    }
    public void ChangeScene2Onboarding()
    {
        Destroy(DCC.Scenario2);

        GameObject Scenario2 = Instantiate(LevelScenes[0].Scene);
        Scenario2.transform.position = Scene2.transform.position;
        DCC.Scenario2 = Scenario2;
    }

    private void InitSceneOnboardingDungeonnavigation()
    {
        GameObject Scenario1 = Instantiate(LevelScenes[2].Scene);
        Scenario1.transform.position = Scene1.transform.position;
        DCC.Scenario1 = Scenario1;

        GameObject Scenario2 = Instantiate(LevelScenes[2].Scene);
        Scenario2.transform.position = Scene2.transform.position;
        DCC.Scenario2 = Scenario2;
    }

    private void RandomScenario()
    {
        // The int overload of Random.Range excludes the upper bound, so the index is 0 to 4.
        int rnd = Random.Range(0, 5);
        InitScene(rnd);
    }

}

[System.Serializable]
public class LevelScene
{
    public int ID;
    public string Name;
    public GameObject Scene;
}
