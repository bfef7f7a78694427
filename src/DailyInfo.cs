namespace ManagePlayerInfo
{
    /// <summary>
    /// The player's counters for today that the daily quests count.
    /// </summary>
    [System.Serializable]
    public class DailyInfo
    {
        public int _Missions;
        public int _Enemies;
        public int _Chests;
        public int _Engrave;
        public int _CursedDungeon;
        public int _Fuse;
        public int _Improve;
        public int _ObjectBuyed;
        public int _PotionBuyed;
    }
}
