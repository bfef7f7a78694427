/*
 * Serializable data holder for one benefit level: daily counts, a float percentage bonus and an
 * extra stat.
 */
using System;

[Serializable]
public class Benefits
{
    public int Level;
    public int IDbenefit;
    public int DailyResistence;
    public int DailyAssault;
    public int DailyDungeonsReset;
    public int DailyMidas;
    public int DailyArena;
    public float PercentageBonus;
    public int ExtraStat;
}
