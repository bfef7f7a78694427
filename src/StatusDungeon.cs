/// <summary>
/// How a dungeon run ends, sent to the server as id_status: the stars won, or a failure.
/// </summary>
public enum StatusDungeon
{
    UnExplored, OneStar, TwoStar, ThreeStar, Failed
}
