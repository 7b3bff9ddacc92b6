using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EasyStorage;
using GameStateManagement;
using MazeGame.Screens;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MazeGame.Tests
{
    /// <summary>
    /// Starts the game as Program does, steps it a frame at a time and holds keys down through
    /// MonoGame's own keyboard state, so every press travels through InputState and the
    /// ScreenManager to the screen that has focus.
    /// </summary>
    sealed class GameHarness : IDisposable
    {
        #region Fields

        /// <summary>
        /// MonoGame's run loop carries out the graphics work queued by other threads (the level
        /// loader's) before each frame; RunOneFrame does not, so the harness does.
        /// </summary>
        static readonly MethodInfo s_RunQueuedActions = typeof(Microsoft.Xna.Framework.Game).Assembly.GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);

        public readonly StarterGame Game;
        public readonly ScreenManager Manager;
        public readonly string SaveDirectory;

        #endregion

        #region Init

        public GameHarness()
        {
            ResetStatics();
            SaveDirectory = Path.Combine(Path.GetTempPath(), "mazegame-tests", Guid.NewGuid().ToString("N"));
            SaveDevice.RootDirectory = SaveDirectory;

            Game = new StarterGame();
            Game.RunOneFrame();
            Manager = Game.Components.OfType<ScreenManager>().Single();
        }

        /// <summary>
        /// Clears what the game keeps in statics, as a fresh start of the program would.
        /// </summary>
        static void ResetStatics()
        {
            Guide.IsTrialMode = true;
            ResetStatics(typeof(TextureManager), typeof(MusicManager), typeof(Player));
            Player.SaveDevice = null;
        }

        /// <summary>
        /// Clears the private statics of the given types.
        /// </summary>
        public static void ResetStatics(params Type[] types)
        {
            foreach (Type type in types)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => !f.IsLiteral))
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
        }

        #endregion

        #region Stepping and input

        public GameScreen[] Screens
        {
            get { return Manager.GetScreens(); }
        }

        public GameScreen Top
        {
            get { return Screens.Last(); }
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Game.RunOneFrame();
                s_RunQueuedActions.Invoke(null, null);
            }
        }

        /// <summary>
        /// Steps until the condition holds; fails the test after the given number of frames.
        /// </summary>
        public void StepUntil(Func<bool> condition, int maximumFrames = 600)
        {
            for (int i = 0; i < maximumFrames && !condition(); i++)
            {
                Step();
            }
            Assert.True(condition(), "condition not reached in " + maximumFrames + " frames");
        }

        /// <summary>
        /// Holds each key down for one frame, then releases it for one frame.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Hold(key);
                Step();
                Release(key);
                Step();
            }
        }

        public void Hold(Keys key)
        {
            KeyboardKeys.Add(key);
        }

        public void Release(Keys key)
        {
            KeyboardKeys.Remove(key);
        }

        /// <summary>
        /// The list MonoGame's keyboard state is read from.
        /// </summary>
        static List<Keys> KeyboardKeys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        #endregion

        #region Shortcuts

        /// <summary>
        /// Ends the title's splash, then presses Enter on "Press Start", which selects the save
        /// device and brings up the main menu.
        /// </summary>
        public GameStateManagementSample.MainMenuScreen ShowMainMenu()
        {
            PressStartScreen title = Screens.OfType<PressStartScreen>().Single();
            typeof(PressStartScreen).GetField("m_SplashScreenTimer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(title, 0);
            Step(2);
            Press(Keys.Enter);
            StepUntil(() => Top is GameStateManagementSample.MainMenuScreen);
            return (GameStateManagementSample.MainMenuScreen)Top;
        }

        /// <summary>
        /// Reads a private field of a game object.
        /// </summary>
        public static T Private<T>(object target, string field)
        {
            Type type = target.GetType();
            while (type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance) == null)
            {
                type = type.BaseType;
            }
            return (T)type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        #endregion

        public void Dispose()
        {
            KeyboardKeys.Clear();
            Game.Dispose();
            if (Directory.Exists(SaveDirectory))
            {
                Directory.Delete(SaveDirectory, true);
            }
        }
    }
}
