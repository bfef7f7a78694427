using System.Collections.Generic;

/// <summary>
/// One rarity of the compare screen (DataManager._CompareData): the rarity shown and the bars of
/// the equipped piece and of the piece compared with it.
/// </summary>
public class CompareData
{
    public int RarityID;
    public int RarityLVL;
    public string RarityNameWithoutLVL;
    public List<CompareBarData> BarDataEquipped = new List<CompareBarData>();
    public List<CompareBarData> BarDataActual = new List<CompareBarData>();
}
