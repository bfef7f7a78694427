using UnityEngine;

/// <summary>
/// The player's level and the experience gained within it (DataManager.PlayerExp), with the
/// login's level curve.
/// </summary>
[System.Serializable]
public class PlayerExperience
{
    public int LVL;
    public int CURREXP;

    /// <summary>
    /// The corruption (VIP) level, read from the profile each time it is asked for.
    /// </summary>
    public CorruptedExperience CorruptedEXP
    {
        get
        {
            CorruptedExperience corrupted = new CorruptedExperience();
            corrupted.Fill(DataManager.instance.loginModel);
            return corrupted;
        }
    }

    /// <summary>
    /// The level and experience from the profile's level and total experience: what the levels
    /// below took is left out.
    /// </summary>
    public void Fill(LoginModel login)
    {
        LVL = login.level;
        double spent = 0;
        for (int i = 1; i < LVL; i++)
            spent += CalculateNextLevelExp(i);
        CURREXP = (int)(login.total_experience_earned - spent);
    }

    /// <summary>
    /// Adds the experience and goes up as many levels as it fills.
    /// </summary>
    public void CheckUPLevel(int exp)
    {
        CURREXP += exp;
        int next = CalculateNextLevelExp(LVL);
        while (next > 0 && CURREXP >= next)
        {
            CURREXP -= next;
            LVL++;
            next = CalculateNextLevelExp(LVL);
        }
    }

    /// <summary>
    /// The experience from the level to the next one; 0 past the end of the curve.
    /// </summary>
    public int CalculateNextLevelExp(int level)
    {
        foreach (UserLevelCurveModel step in DataManager.instance.loginModel.user_level_curve)
        {
            if (step.level == level)
                return (int)step.experience;
        }
        return 0;
    }
}
