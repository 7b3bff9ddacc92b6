using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using EasyStorage;
using Xunit;

namespace MazeGame.Tests
{
    /// <summary>
    /// Player is static: each test starts from the cleared statics of a fresh program start.
    /// </summary>
    public class PlayerTests
    {
        public PlayerTests()
        {
            foreach (FieldInfo field in typeof(Player).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => !f.IsLiteral))
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            Player.SaveDevice = null;
        }

        /// <summary>
        /// A ready device holding the given save file text, or no file when that is null, so
        /// LoadHighScores takes its "new player" path: level 0 unlocked, the rest locked.
        /// </summary>
        sealed class MemorySaveDevice : IAsyncSaveDevice
        {
            string m_Contents;

            public MemorySaveDevice(string contents)
            {
                m_Contents = contents;
            }

            public bool IsReady
            {
                get { return true; }
            }

            public bool FileExists(string containerName, string fileName)
            {
                return m_Contents != null;
            }

            public void Load(string containerName, string fileName, FileAction loadAction)
            {
                loadAction(new MemoryStream(Encoding.UTF8.GetBytes(m_Contents)));
            }

            public void SaveAsync(string containerName, string fileName, FileAction saveAction)
            {
            }
        }

        static void CommitSecret(int currentLevel, bool collected)
        {
            Player.CurrentLevel = currentLevel;
            Player.ResetLevelVariables();
            if (collected)
            {
                Player.CollectSecretObject();
            }
            Player.CommitSecretObjectState();
        }

        #region Scoring

        [Fact]
        public void CollectCoins_AddGoldHundredSilverFiftyBronzeTwentyFive()
        {
            Player.CollectGoldCoin();
            Assert.Equal(100, Player.CurrentLevelScore);
            Player.CollectSilverCoin();
            Assert.Equal(150, Player.CurrentLevelScore);
            Player.CollectBronzeCoin();
            Player.CollectBronzeCoin();
            Assert.Equal(200, Player.CurrentLevelScore);

            Assert.Equal(1f, Player.NumberOfGoldCoinsCollected);
            Assert.Equal(1f, Player.NumberOfSilverCoinsCollected);
            Assert.Equal(2f, Player.NumberOfBronzeCoinsCollected);
        }

        /// <summary>
        /// Level codes are 1-based, keys 0-based: code "3" writes Level2HighScore only.
        /// </summary>
        [Fact]
        public void SubmitLevelScore_StoresUnderZeroBasedKey()
        {
            Player.CollectGoldCoin();

            Player.SubmitLevelScore("3");

            Assert.Equal(100, Player.GetLevelHighScore("Level2HighScore"));
            Assert.Equal(0, Player.GetLevelHighScore("Level3HighScore"));
        }

        [Fact]
        public void SubmitLevelScore_KeepsHigherStoredScore_ReplacesWithHigherNewScore()
        {
            Player.CollectSilverCoin();
            Player.SubmitLevelScore("2");
            Player.ResetLevelVariables();
            Player.CollectBronzeCoin();

            Player.SubmitLevelScore("2");
            Assert.Equal(50, Player.GetLevelHighScore("Level1HighScore"));

            Player.CollectGoldCoin();
            Player.SubmitLevelScore("2");
            Assert.Equal(125, Player.GetLevelHighScore("Level1HighScore"));
        }

        [Fact]
        public void UpdateLevelPlayedAmount_CountsPlaysUnderZeroBasedKey()
        {
            Player.UpdateLevelPlayedAmount("5");
            Player.UpdateLevelPlayedAmount("5");

            Assert.Equal(2, Player.GetTimesLeveldPlayed("Level4PlayedAmount"));
            Assert.Equal(0, Player.GetTimesLeveldPlayed("Level5PlayedAmount"));
        }

        #endregion

        #region Loading

        /// <summary>
        /// A malformed line after a good one makes the whole load fall back to the new player
        /// defaults.
        /// </summary>
        [Fact]
        public void LoadHighScores_MalformedLineFallsBackToDefaults()
        {
            Player.SaveDevice = new MemorySaveDevice("100-False-1-True\nbroken\n");

            Player.LoadHighScores();

            Assert.Equal(0, Player.GetLevelHighScore("Level0HighScore"));
            Assert.Equal(0, Player.GetTimesLeveldPlayed("Level0PlayedAmount"));
        }

        #endregion

        #region Unlocks and secrets

        /// <summary>
        /// UnlockNextLevel takes the code as given, so codes "1" to "lastCode" clear keys 1 up. All
        /// levels count as unlocked only with the loaded dictionary (key 0 unlocked) and all of
        /// 1..11 cleared; a locked key, a missing key or no dictionary at all means false.
        /// </summary>
        [Theory]
        [InlineData(true, 11, true)]
        [InlineData(true, 10, false)]
        [InlineData(false, 11, false)]
        [InlineData(false, 0, false)]
        public void HasPlayerUnlockedAllLevels_NeedsEveryKeyUnlocked(bool loadNewPlayer, int lastCode, bool expected)
        {
            if (loadNewPlayer)
            {
                Player.SaveDevice = new MemorySaveDevice(null);
                Player.LoadHighScores();
            }

            for (int code = 1; code <= lastCode; code++)
            {
                Player.UnlockNextLevel(code.ToString());
            }

            Assert.Equal(expected, Player.HasPlayerUnlockedAllLevels);
        }

        /// <summary>
        /// CommitSecretObjectState stores the flag of CurrentLevel under key CurrentLevel - 1, so
        /// levels 1..12 fill keys 0..11. A secret missing or stored as not collected on the last
        /// level leaves the set incomplete.
        /// </summary>
        [Theory]
        [InlineData(12, true, true)]
        [InlineData(12, false, false)]
        [InlineData(11, true, false)]
        public void HaveAllSecretsBeenCollected_NeedsEveryZeroBasedKeyTrue(int lastLevel, bool lastCollected, bool expected)
        {
            for (int level = 1; level < lastLevel; level++)
            {
                CommitSecret(level, true);
            }
            CommitSecret(lastLevel, lastCollected);

            Assert.Equal(expected, Player.HaveAllSecretsBeenCollected);
        }

        /// <summary>
        /// A later run that finds the secret replaces the saved "not found" of that level.
        /// </summary>
        [Fact]
        public void CommitSecretObjectState_OverwritesSavedFlag()
        {
            CommitSecret(3, false);
            Assert.False(Player.HasSecretBeenUnlockedOnLevel(2));

            CommitSecret(3, true);

            Assert.True(Player.HasSecretBeenUnlockedOnLevel(2));
        }

        [Fact]
        public void ResetLevelVariables_ClearsCountersAndSecretWhenNothingSaved()
        {
            Player.CurrentLevel = 2;
            Player.CollectGoldCoin();
            Player.CollectSilverCoin();
            Player.CollectBronzeCoin();
            Player.CollectEnergy();
            Player.CollectSecretObject();

            Player.ResetLevelVariables();

            Assert.Equal(0, Player.CurrentLevelScore);
            Assert.Equal(0f, Player.NumberOfGoldCoinsCollected);
            Assert.Equal(0f, Player.NumberOfSilverCoinsCollected);
            Assert.Equal(0f, Player.NumberOfBronzeCoinsCollected);
            Assert.Equal(0f, Player.NumberOfEnergyCollected);
            Assert.False(Player.GetCurrentLevelSecretStatus());
        }

        /// <summary>
        /// The secret of level 4 is saved under key 3; reset reloads it for CurrentLevel 4 only.
        /// </summary>
        [Fact]
        public void ResetLevelVariables_ReloadsSavedSecretOfCurrentLevelMinusOne()
        {
            CommitSecret(4, true);

            Player.CurrentLevel = 5;
            Player.ResetLevelVariables();
            Assert.False(Player.GetCurrentLevelSecretStatus());

            Player.CurrentLevel = 4;
            Player.ResetLevelVariables();
            Assert.True(Player.GetCurrentLevelSecretStatus());
        }

        #endregion
    }
}
