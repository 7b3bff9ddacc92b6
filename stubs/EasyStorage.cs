// Stand-in for EasyStorage, the save-device library the game was written for (on Xbox it asked
// the player to pick a storage device). This is a small working replacement with real file I/O:
// selecting the device needs no prompt, and files live in <RootDirectory>/<container>/<file>.
// Only the types and members the game's code calls are here.

using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    #region Settings

    /// <summary>
    /// Languages the storage messages can be shown in.
    /// </summary>
    public enum Language
    {
        English
    }

    /// <summary>
    /// Library-wide settings.
    /// </summary>
    public static class EasyStorageSettings
    {
        /// <summary>
        /// Sets the languages for storage messages. No messages are shown here, so this does
        /// nothing.
        /// </summary>
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }

    #endregion

    #region Save device interface

    /// <summary>
    /// Reads or writes one file through the stream it is given.
    /// </summary>
    public delegate void FileAction(Stream stream);

    /// <summary>
    /// A place to save files, grouped in named containers.
    /// </summary>
    public interface IAsyncSaveDevice
    {
        /// <summary>
        /// True once a device has been selected and files can be read and written.
        /// </summary>
        bool IsReady { get; }

        /// <summary>
        /// Whether the file exists in the container.
        /// </summary>
        bool FileExists(string containerName, string fileName);

        /// <summary>
        /// Opens the file for reading and hands the stream to the action.
        /// </summary>
        void Load(string containerName, string fileName, FileAction loadAction);

        /// <summary>
        /// Creates or replaces the file and hands the stream to the action.
        /// </summary>
        void SaveAsync(string containerName, string fileName, FileAction saveAction);
    }

    /// <summary>
    /// What to do after the device selector was cancelled or the device went away.
    /// </summary>
    public enum SaveDeviceEventResponse
    {
        Prompt,
        Force
    }

    /// <summary>
    /// Event data letting a handler choose the response.
    /// </summary>
    public class SaveDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// The handler's choice.
        /// </summary>
        public SaveDeviceEventResponse Response { get; set; }
    }

    #endregion

    #region Save devices

    /// <summary>
    /// A save device backed by a folder on disk. It is a game component: a pending selection
    /// completes in Update.
    /// </summary>
    public abstract class SaveDevice : GameComponent, IAsyncSaveDevice
    {
        #region Fields

        /// <summary>
        /// Environment variable that, when set, replaces the default root folder.
        /// </summary>
        public const string RootDirectoryVariable = "MAZEGAME_SAVE_DIR";

        private static string m_RootDirectory;

        #endregion

        #region Init

        /// <summary>
        /// Creates the device for a game (which may be null).
        /// </summary>
        protected SaveDevice(Game game)
            : base(game)
        {
        }

        #endregion

        #region Events

#pragma warning disable 67 // Selection cannot be cancelled and a folder does not disconnect.

        /// <summary>
        /// Raised, with the device as sender, when a device has been selected.
        /// </summary>
        public event EventHandler DeviceSelected;

        /// <summary>
        /// Raised when the player cancels the device selector. Never happens here.
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;

        /// <summary>
        /// Raised when the selected device goes away. Never happens here.
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

#pragma warning restore 67

        #endregion

        #region Properties

        /// <summary>
        /// The folder holding the containers. Unless set, it is the MAZEGAME_SAVE_DIR environment
        /// variable, or else "MazeGame" in the user's local application data folder.
        /// </summary>
        public static string RootDirectory
        {
            get
            {
                if (!string.IsNullOrEmpty(m_RootDirectory))
                {
                    return m_RootDirectory;
                }

                string fromEnvironment = Environment.GetEnvironmentVariable(RootDirectoryVariable);
                if (!string.IsNullOrEmpty(fromEnvironment))
                {
                    return fromEnvironment;
                }

                string userData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(userData))
                {
                    userData = AppContext.BaseDirectory;
                }

                return Path.Combine(userData, "MazeGame");
            }
            set { m_RootDirectory = value; }
        }

        /// <summary>
        /// True once a device has been selected.
        /// </summary>
        public bool IsReady { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Whether RootDirectory/containerName/fileName exists. Throws if no device is selected.
        /// </summary>
        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(GetFilePath(containerName, fileName));
        }

        /// <summary>
        /// Opens the file for reading and runs the action on it. Throws if no device is selected
        /// or the file does not exist.
        /// </summary>
        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = new FileStream(GetFilePath(containerName, fileName), FileMode.Open, FileAccess.Read))
            {
                loadAction(stream);
            }
        }

        /// <summary>
        /// Creates the container folder if needed, creates or replaces the file and runs the
        /// action on it. The save is finished when this returns. Throws if no device is selected.
        /// </summary>
        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            string path = GetFilePath(containerName, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                saveAction(stream);
            }
        }

        /// <summary>
        /// Selects the root folder as the device: creates it, makes the device ready and raises
        /// DeviceSelected.
        /// </summary>
        protected void SelectDevice()
        {
            Directory.CreateDirectory(RootDirectory);
            IsReady = true;

            EventHandler handler = DeviceSelected;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private string GetFilePath(string containerName, string fileName)
        {
            if (!IsReady)
            {
                throw new InvalidOperationException("No save device has been selected.");
            }

            return Path.Combine(RootDirectory, containerName, fileName);
        }

        #endregion
    }

    /// <summary>
    /// A save device shared by all players.
    /// </summary>
    public class SharedSaveDevice : SaveDevice
    {
        #region Fields

        private bool m_PromptPending;

        #endregion

        #region Init

        /// <summary>
        /// Creates the device; add it to the game's components so it is updated.
        /// </summary>
        public SharedSaveDevice()
            : base(null)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Asks for a device. The selection happens in the next Update, which raises
        /// DeviceSelected once.
        /// </summary>
        public void PromptForDevice()
        {
            m_PromptPending = true;
        }

        /// <summary>
        /// Completes a pending selection.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (m_PromptPending)
            {
                m_PromptPending = false;
                SelectDevice();
            }

            base.Update(gameTime);
        }

        #endregion
    }

    #endregion
}
