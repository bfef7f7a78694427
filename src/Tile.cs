/// <summary>
/// A tile of the dungeon scenery; LevelSceneManager imports its static members.
/// </summary>
public class Tile
{
}
