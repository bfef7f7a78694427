/// <summary>
/// The footer's tabs by id (FooterController.PressAction): 0 the marketplace, 1 the players'
/// armory.
/// </summary>
public enum Screens
{
    Market,
    Players
}
