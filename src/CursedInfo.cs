/// <summary>
/// What the cursed dungeon carries from floor to floor: the highest floor the player reached, the
/// life left (percent) and the essence and mons of the session.
/// </summary>
[System.Serializable]
public class CursedInfo
{
    public int _MaxFloor;
    public float _PlayerLife = 100;
    public double _Essence;
    public double _Mons;
}
