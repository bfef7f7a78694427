/// <summary>
/// The colour set worn most among the equipped pieces (ID, a ColorType value) and how many pieces
/// of it are worn.
/// </summary>
public class SetInfo
{
    public int ID;
    public int Quantity;
}
