/// <summary>
/// The place the footer's market tab is opened on when the lobby starts after a chapter chest was
/// claimed (SplashScreen.FinishGetActList): the armory's place among the footer's actions.
/// </summary>
public enum ActionFooters
{
    Armory = 1
}
