/*
 * Static store of the player's progress. Per-level high scores, lock states, play counts and
 * secrets live in four string-keyed dictionaries, and counters track the level in progress. Keys
 * follow patterns such as Level{n}HighScore with n counting from 0, and most methods turn a level
 * code into n by subtracting one. LoadHighScores fills all four dictionaries once, from SaveDevice
 * or with defaults, and SaveHighScores writes them back one line per level. ResetLevelVariables
 * starts a level's counters, the Collect methods add to them, and SubmitLevelScore and
 * CommitSecretObjectState copy them into the dictionaries.
 */
using System;
using System.IO;
using System.Collections.Generic;
using EasyStorage;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework;
using BEPUphysics.Entities;
using BEPUphysics;
using Microsoft.Xna.Framework.Input;

using SynapseGaming.LightingSystem.Core;

namespace MazeGame
{

    /// <summary>
    /// This is our custom Player object class. 
    /// DO NOT put asset references in this class! 
    /// Because it's static, the objects will still be loaded into memory after the initial call (all subsequent calls).
    /// </summary>
    [Serializable()]
    public static class Player
    {

        #region Save Device Properties

        private const string ContainerName = "DorradorSaveContainer";
        private const string FileName = "DorradorSaveData";

        /// <summary>
        /// Must be assigned before LoadHighScores or SaveHighScores runs. Both dereference it
        /// inside try blocks, so a null device ends in their catch blocks.
        /// </summary>
        public static IAsyncSaveDevice SaveDevice;
        /// <summary>
        /// Set when a load path completes; together with the null check on LevelHighScores it keeps
        /// LoadHighScores from running twice.
        /// </summary>
        private static Boolean StatsLoaded;

        #endregion

        #region Scoring Properties

        private static Dictionary<string, int> LevelHighScores;
        private static Dictionary<string, bool> LevelLockStates;
        private static Dictionary<string, int> LevelPlayedAmounts;
        private static Dictionary<string, bool> SecretsUnlocked;

        private static int m_CurrentLevel;
        private static int m_CurrentLevelScore;
        private static int m_CurrentLevelNumberOfGoldCoinsCollected;
        private static int m_CurrentLevelNumberOfSilverCoinsCollected;
        private static int m_CurrentLevelNumberOfBronzeCoinsCollected;
        private static int m_CurrentLevelNumberOfEnergyCollected;
        private static bool m_CurrentLevelSecretUnlocked;

        #endregion

        #region Exposed Variables
        public static int CurrentLevel
        {
            get { return m_CurrentLevel; }
            set { m_CurrentLevel = value; }
        }

        #endregion

        #region Level Management Methods

        public static void SubmitLevelScore(string levelCode)
        {
            int levelIndex = Convert.ToInt32(levelCode);
            levelIndex--;

            // Code "7" becomes index 6, so the score goes under Level6HighScore. A non-numeric
            // code makes Convert.ToInt32 throw.
            string levelName = string.Format("Level{0}HighScore", levelIndex);
            if (LevelHighScores == null) { LevelHighScores = new Dictionary<string, int>(); }

            // Keeps the better score: a stored 300 stays when this run scored 250, and becomes 400
            // when it scored 400.
            if (LevelHighScores.ContainsKey(levelName))
            {
                if (LevelHighScores[levelName] < m_CurrentLevelScore)
                {
                    LevelHighScores[levelName] = m_CurrentLevelScore;
                }
            }
            else
            {
                LevelHighScores.Add(levelName, m_CurrentLevelScore);
            }
        }

        internal static void UnlockNextLevel(string levelCode)
        {
            // Uses the code without subtracting one, so code "7" clears Level7Locked, the entry
            // one past that level's own index 6.
            string levelName = string.Format("Level{0}Locked", levelCode);
            if (LevelLockStates == null) { LevelLockStates = new Dictionary<string, bool>(); }

            if (LevelLockStates.ContainsKey(levelName))
            {
                LevelLockStates[levelName] = false;
        }
            else
        {
                LevelLockStates.Add(levelName, false);
            }
        }

        public static void UpdateLevelPlayedAmount(string levelCode)
        {
            int levelIndex = Convert.ToInt32(levelCode);
            levelIndex--;

            string levelName = string.Format("Level{0}PlayedAmount", levelIndex);
            if (LevelPlayedAmounts == null) { LevelPlayedAmounts = new Dictionary<string, int>(); }

            // The first play of a level adds the entry with 1; each later play adds one to it.
            if (LevelPlayedAmounts.ContainsKey(levelName))
            {
                int playedAmount = LevelPlayedAmounts[levelName];
                playedAmount++;

                LevelPlayedAmounts[levelName] = playedAmount;
            }
            else
            {
                LevelPlayedAmounts.Add(levelName, 1);
            }
        }

        public static int GetLevelHighScore(string levelCode)
        {
            // The argument is used as the key as it stands, so callers pass the full name such as
            // Level0HighScore. An unknown key or an unloaded dictionary gives 0.
            if (LevelHighScores != null)
            {
                if (LevelHighScores.ContainsKey(levelCode))
                {
                    return LevelHighScores[levelCode];
                }
            }

            return 0;
        }

        public static bool GetCurrentLevelSecretStatus()
        {
            return m_CurrentLevelSecretUnlocked;
        }

        public static bool HasSecretBeenUnlockedOnLevel(int levelNumber)
        {
            // levelNumber goes into the key unchanged, so it is already the zero-based index.
            string levelName = string.Format("Secret{0}Unlocked", levelNumber);

            if (SecretsUnlocked == null) { SecretsUnlocked = new Dictionary<string, bool>(); }

            if (SecretsUnlocked.ContainsKey(levelName))
            {
                if (SecretsUnlocked[levelName])
                {
                    return true;
                }
            }

            return false;
        }

        public static int GetTimesLeveldPlayed(string levelCode)
        {
            if (LevelPlayedAmounts != null)
            {
                // As with GetLevelHighScore, levelCode must be the full key, such as
                // Level0PlayedAmount.
                if (LevelPlayedAmounts.ContainsKey(levelCode))
                {
                    return LevelPlayedAmounts[levelCode];
                }
            }

            return 0;
        }

        #endregion

        #region Current Level Properties

        public static int CurrentLevelScore
        {
            get { return m_CurrentLevelScore; }
        }

        /// <summary>
        /// Call after CurrentLevel is set, because the secret flag is read for that level.
        /// </summary>
        public static void ResetLevelVariables()
        {
            m_CurrentLevelScore = 0;
            m_CurrentLevelNumberOfBronzeCoinsCollected = 0;
            m_CurrentLevelNumberOfSilverCoinsCollected = 0;
            m_CurrentLevelNumberOfGoldCoinsCollected = 0;
            m_CurrentLevelNumberOfEnergyCollected = 0;

            // CurrentLevel 7 reads Secret6Unlocked, so a secret found on an earlier run shows as
            // already collected.
            string levelName = string.Format("Secret{0}Unlocked", CurrentLevel - 1);

            if (SecretsUnlocked != null)
            {
                if (SecretsUnlocked.ContainsKey(levelName))
                {
                    m_CurrentLevelSecretUnlocked = SecretsUnlocked[levelName];
                }
                else
                {
                    m_CurrentLevelSecretUnlocked = false;
                }
            }
            else
            {
                m_CurrentLevelSecretUnlocked = false;
            }
        }

        public static void CollectSecretObject()
        {
            // Only sets the in-level flag; the flag reaches the dictionary when
            // CommitSecretObjectState runs.
            m_CurrentLevelSecretUnlocked = true;
        }

        public static void CommitSecretObjectState()
        {
            // Uses the same one-based to zero-based shift as ResetLevelVariables, so the flag read
            // at level start is written back to the same key.
            int levelIndex = CurrentLevel;
            levelIndex--;

            string completedLevelName = string.Format("Secret{0}Unlocked", levelIndex);

            if (SecretsUnlocked == null) { SecretsUnlocked = new Dictionary<string, bool>(); }

            if (SecretsUnlocked.ContainsKey(completedLevelName))
            {
                SecretsUnlocked[completedLevelName] = m_CurrentLevelSecretUnlocked;
            }
            else
            {
                SecretsUnlocked.Add(completedLevelName, m_CurrentLevelSecretUnlocked);
            }
        }

        public static void CollectEnergy()
        {
            m_CurrentLevelNumberOfEnergyCollected++;
        }

        public static void CollectGoldCoin()
        {
            // Coins are worth 100 for gold, 50 for silver and 25 for bronze, so one of each brings
            // the score to 175.
            m_CurrentLevelScore = m_CurrentLevelScore + 100;
            m_CurrentLevelNumberOfGoldCoinsCollected++;
        }

        public static void CollectSilverCoin()
        {
            m_CurrentLevelScore = m_CurrentLevelScore + 50;
            m_CurrentLevelNumberOfSilverCoinsCollected++;
        }

        public static void CollectBronzeCoin()
        {
            m_CurrentLevelScore = m_CurrentLevelScore + 25;
            m_CurrentLevelNumberOfBronzeCoinsCollected++;
        }

        /// <summary>
        /// The int counters are returned as Single through implicit conversion.
        /// </summary>
        public static Single NumberOfGoldCoinsCollected
        {
            get { return m_CurrentLevelNumberOfGoldCoinsCollected; }
        }
        public static Single NumberOfSilverCoinsCollected
        {
            get { return m_CurrentLevelNumberOfSilverCoinsCollected; }
        }
        public static Single NumberOfBronzeCoinsCollected
        {
            get { return m_CurrentLevelNumberOfBronzeCoinsCollected; }
        }
        public static Single NumberOfEnergyCollected
        {
            get { return m_CurrentLevelNumberOfEnergyCollected; }
        }

        /// <summary>
        /// The number of per-level entries LoadHighScores creates, and the count the two all-levels
        /// checks loop over.
        /// </summary>
        public static int NumberOfLevels = 12;
        public static int TrialLevelLimit = 3;

        #endregion

        #region Special States

        public static Boolean HaveAllSecretsBeenCollected
        {
            get
            {
                // With 12 levels this checks Secret0Unlocked through Secret11Unlocked; a missing
                // entry counts as not collected.
                for (int i = 0; i < NumberOfLevels; i++)
                {
                    if (!HasSecretBeenUnlockedOnLevel(i)) { return false; }
                }

                return true;
            }
        }

        public static Boolean HasPlayerUnlockedAllLevels
        {
            get
            {
                for (int i = 0; i < NumberOfLevels; i++)
                {
                    string levelName = string.Format("Level{0}Locked", i);

                    // A null dictionary, a missing key or any entry still true makes the result
                    // false.
                    if (LevelLockStates == null) { return false; }

                    if (LevelLockStates.ContainsKey(levelName))
                    {
                        if (LevelLockStates[levelName]) { return false; }
                    }
            else
            {
                        return false;
                    }
                }

                return true;
            }
        }

        #endregion

        #region Saving & Serialization

        public static void LoadHighScores()
        {
            int levelIndex;
            try
            {
                // Runs only while the high-score dictionary is null and nothing has loaded. A
                // SubmitLevelScore call before loading creates that dictionary, which turns this
                // into a no-op.
                if (LevelHighScores == null && !StatsLoaded)
                {
                    LevelHighScores = new Dictionary<string, int>();
                    LevelLockStates = new Dictionary<string, bool>();
                    LevelPlayedAmounts = new Dictionary<string, int>();
                    SecretsUnlocked = new Dictionary<string, bool>();

                    // The dictionaries already exist at this point, so the catch block can clear
                    // them whatever fails below.
                    if (SaveDevice.FileExists(ContainerName, FileName))
                    {
                        SaveDevice.Load(ContainerName, FileName, delegate(Stream stream)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                for (int i = 0; i < Player.NumberOfLevels; i++)
                                {
                                    string playerStats = reader.ReadLine();
                                    if (playerStats != null)
                                    {
                                        // Each line holds score, lock state, play count and secret
                                        // flag separated by '-', in the order SaveHighScores
                                        // writes them. For example, "350-False-4-True" is a score
                                        // of 350, unlocked, played 4 times, secret found.
                                        string[] scores = playerStats.Split('-');

                                        LevelHighScores.Add(string.Format("Level{0}HighScore", i.ToString()), Convert.ToInt32(scores[0]));
                                        LevelLockStates.Add(string.Format("Level{0}Locked", i.ToString()), Convert.ToBoolean(scores[1]));
                                        LevelPlayedAmounts.Add(string.Format("Level{0}PlayedAmount", i.ToString()), Convert.ToInt32(scores[2]));
                                        SecretsUnlocked.Add(string.Format("Secret{0}Unlocked", i.ToString()), Convert.ToBoolean(scores[3]));
                                    }
                                    else
                                    {
                                        // A short file fills the remaining levels with defaults,
                                        // and on this path each such level, level 0 included,
                                        // starts locked.
                                        LevelHighScores.Add(string.Format("Level{0}HighScore", i.ToString()), 0);
                                        LevelLockStates.Add(string.Format("Level{0}Locked", i.ToString()), true);
                                        LevelPlayedAmounts.Add(string.Format("Level{0}PlayedAmount", i.ToString()), 0);
                                        SecretsUnlocked.Add(string.Format("Secret{0}Unlocked", i.ToString()), false);
                                    }
                                }

                                StatsLoaded = true;
                            }
                        });
        }
        else
        {
                        // With no save file, only level 0 starts unlocked, with the same entries
                        // as the file-load path.
                        for (levelIndex = 0; levelIndex < NumberOfLevels; levelIndex++)
                        {
                            if (levelIndex == 0)
                            {
                                LevelLockStates.Add(string.Format("Level{0}Locked", levelIndex.ToString()), false);
                            }
                            else
                            {
                                LevelLockStates.Add(string.Format("Level{0}Locked", levelIndex.ToString()), true);
                            }

                            LevelHighScores.Add(string.Format("Level{0}HighScore", levelIndex.ToString()), 0);
                            LevelPlayedAmounts.Add(string.Format("Level{0}PlayedAmount", levelIndex.ToString()), 0);
                            SecretsUnlocked.Add(string.Format("Secret{0}Unlocked", levelIndex.ToString()), false);
                        }

                        StatsLoaded = true;
                    }
                }
            }
            catch
            {
                // Entries parsed before the failure are dropped, so the defaults start afresh.
                LevelHighScores.Clear();
                LevelLockStates.Clear();
                LevelPlayedAmounts.Clear();
                SecretsUnlocked.Clear();
                // Same defaults as the path with no save file, with only level 0 unlocked.
                for (levelIndex = 0; levelIndex < NumberOfLevels; levelIndex++)
                {
                    if (levelIndex == 0)
                    {
                        LevelLockStates.Add(string.Format("Level{0}Locked", levelIndex.ToString()), false);
                    }
                    else
                    {
                        LevelLockStates.Add(string.Format("Level{0}Locked", levelIndex.ToString()), true);
                    }

                    LevelHighScores.Add(string.Format("Level{0}HighScore", levelIndex.ToString()), 0);
                    LevelPlayedAmounts.Add(string.Format("Level{0}PlayedAmount", levelIndex.ToString()), 0);
                    SecretsUnlocked.Add(string.Format("Secret{0}Unlocked", levelIndex.ToString()), false);
                }

                StatsLoaded = true;
            }
        }

        /////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Saves the level statistics to the save device.
        /// </summary>
        /////////////////////////////////////////////////////////////////////
        public static void SaveHighScores()
        {
        try
        {
                // Nothing is written when the device is not ready, and the empty catch discards
                // any exception thrown here.
                if (SaveDevice.IsReady)
                {
                    // Write a file. 
                    SaveDevice.SaveAsync(ContainerName, FileName, delegate(Stream stream)
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            // Loops by the high-score count and looks keys up by index, so all
                            // four dictionaries must hold the same contiguous indexes from 0, as
                            // LoadHighScores creates them.
                            for (int i = 0; i < LevelHighScores.Count; i++)
                        {
                                string highScores = Convert.ToString(LevelHighScores[string.Format("Level{0}HighScore", i.ToString())]);
                                string lockStates = Convert.ToString(LevelLockStates[string.Format("Level{0}Locked", i.ToString())]);
                                string amountPlayed = Convert.ToString(LevelPlayedAmounts[string.Format("Level{0}PlayedAmount", i.ToString())]);
                                string secretsUnlocked = Convert.ToString(SecretsUnlocked[string.Format("Secret{0}Unlocked", i.ToString())]);

                                // Booleans convert to True or False, which Convert.ToBoolean reads
                                // back on load.
                                writer.WriteLine(highScores + "-" + lockStates + "-" + amountPlayed + "-" + secretsUnlocked);
                            }
                        }
                    });
                }
                }
            catch
            {
            }
        }

        #endregion

    }
}
