/// <summary>
/// The main magic stats by their server id (magic_main_stat_id 1 to 8).
/// </summary>
public enum TypeMagicMain
{
    VIT = 1, DEF = 2, STR = 3, PR = 4, DX = 5, LCK = 6, PW = 7, BLCK = 8
}
