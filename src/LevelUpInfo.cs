/// <summary>
/// What the level-up popup shows (DataManager._LevelUpInfo): the new level's description, the
/// level before and after, the maximum energy before and after, and the energy before.
/// </summary>
[System.Serializable]
public class LevelUpInfo
{
    public string Description;
    public int LevelAct;
    public int LevelAnt;
    public int Old_max_energy;
    public int New_max_energy;
    public int EnergyAct;
}
