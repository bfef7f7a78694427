/// <summary>
/// What a dungeon run carries from one floor to the next (AppController._DInf): the floor reached,
/// the player's life in percent, the mons won so far and the dungeon's experience.
/// </summary>
[System.Serializable]
public class DungeonInfo
{
    public int _Floor;
    public float _LifePlayer;
    public int _Money;
    public int _EXPDungeon;
}
