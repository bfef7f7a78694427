namespace ManagePlayerInfo
{
    /// <summary>
    /// The player's totals that the permanent missions count: chapters and acts cleared, sets,
    /// engraves, cursed dungeons, gems equipped and improves.
    /// </summary>
    [System.Serializable]
    public class PlayerInfo
    {
        public int _Chapters;
        public int _Actos;
        public int _Set;
        public int _Engrave;
        public int _Cursed;
        public int _EquipGem;
        public int _Improve;
        public int _ImproveAll;
    }
}
