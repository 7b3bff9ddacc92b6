namespace MazeGame
{
    /// <summary>
    /// The figures of one level that the HUD and the end-of-level screens show.
    /// </summary>
    public class LevelInformation
    {
        #region Fields

        /// <summary>
        /// The level's code, "1" to "12".
        /// </summary>
        public string LevelCode;

        public int PreviousHighScore;

        public int NumberOfGoldCoins;
        public int NumberOfSilverCoins;
        public int NumberOfBronzeCoins;
        public int NumberOfEnergyPickups;

        /// <summary>
        /// 1 when the level's secret has been found, else 0.
        /// </summary>
        public int HasFoundSecret;

        #endregion
    }
}
