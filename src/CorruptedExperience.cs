/// <summary>
/// The corruption level (the profile's VIP level) that the magatama store shows: the level, the
/// VIP points earned, and the points the next level starts at.
/// </summary>
[System.Serializable]
public class CorruptedExperience
{
    public int _LVL;
    public int TotalEXP;
    public int NextEXP;
    public Benefits _VIP = new Benefits();

    public void Fill(LoginModel login)
    {
        _LVL = login.vip.level;
        TotalEXP = (int)login.vip_points;
        NextEXP = TotalEXP;
        foreach (VipModel vip in login.all_vip_list)
        {
            if (vip.level == _LVL + 1)
                NextEXP = (int)vip.min_vip_points;
        }
    }
}
