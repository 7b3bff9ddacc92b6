/*
 * Keeps all game audio as static state: LoadContent must run once before any other member, because
 * every play method and the alarm property use the sounds it loads. Loading also starts the game
 * song looping through MediaPlayer at volume 0.2. Pausing and resuming gameplay dims the song to
 * 0.1 and restores it to 0.2, and pauses or resumes the looping low-energy alarm. The alarm is a
 * single lazily created instance shared by every caller, and it is stopped when a level completes
 * or the menu music is requested.
 */
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace MazeGame
{
    public static class MusicManager
    {
        public static Song GameMusic;
        public static Song MenuMusic;

    
        private static SoundEffect m_CoinCollected;

        private static SoundEffect m_EnergyCollected;

        private static SoundEffect m_TeleporterUsed;

        private static SoundEffect m_SecretCollected;

        private static SoundEffect m_LevelComplete;
        private static SoundEffect m_LowEnergyAlarm;
        /// <summary>
        /// Created on the first read of LowEnergyAlarm and reused afterwards, so Stop, Pause and
        /// Resume always act on the same looping sound.
        /// </summary>
        private static SoundEffectInstance m_LowEnergyAlarmInstance;

        private static SoundEffect m_Accepted;

        private static SoundEffect m_Rejected;


        public static void LoadContent(ContentManager content)
        {
            GameMusic = content.Load<Song>("Sounds/GameMusic");
            MenuMusic = content.Load<Song>("Sounds/MenuMusic");
            m_CoinCollected = content.Load<SoundEffect>("Sounds/SoundEffects/CollectCoin");
            m_EnergyCollected = content.Load<SoundEffect>("Sounds/SoundEffects/EnergyPickup");
            m_TeleporterUsed = content.Load<SoundEffect>("Sounds/SoundEffects/Teleported");
            m_SecretCollected = content.Load<SoundEffect>("Sounds/SoundEffects/SecretCollected");
            m_LevelComplete = content.Load<SoundEffect>("Sounds/SoundEffects/LevelComplete");
            m_LowEnergyAlarm = content.Load<SoundEffect>("Sounds/SoundEffects/LowEnergyAlarm");
            m_Accepted = content.Load<SoundEffect>("Sounds/SoundEffects/Next");
            m_Rejected = content.Load<SoundEffect>("Sounds/SoundEffects/Back");


           

           MediaPlayer.Volume = 0.3f;
            
        
            
           
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Volume = 0.2f;
            MediaPlayer.Play(GameMusic);
            
        
        
        }

        /// <summary>
        /// Only stops the alarm; the song MediaPlayer is playing is left unchanged.
        /// </summary>
        public static void SwitchToMenuMusic()
        {
            
            
            LowEnergyAlarm.Stop();
            
        }

        public static void PauseGamePlay()
        {
            if (LowEnergyAlarm.State == SoundState.Playing)
            {
                LowEnergyAlarm.Pause();
            }
            MediaPlayer.Volume = 0.1f;
        }

        public static void ResumeGamePlay()
        {
            // Only a paused alarm is resumed, so an alarm that was stopped before pausing stays
            // silent after resuming.
            if (LowEnergyAlarm.State == SoundState.Paused)
            {
                LowEnergyAlarm.Resume();
            }

            MediaPlayer.Volume = 0.2f;
        }
   
        public static void PlayCoinCollected()
        {
            m_CoinCollected.Play();
        }
        public static void PlayEnergyCollected()
        {
            // The arguments are full volume, no pitch shift and a centred pan.
            m_EnergyCollected.Play(1.0f, 0.0f, 0.0f);
        }

        public static void PlayTeleported()
        {
            m_TeleporterUsed.Play();
        }

        public static void PlaySecretCollected()
        {
            m_SecretCollected.Play(1.0f, 0.0f, 0.0f);
        }

        public static void PlayLevelComplete()
        {
            LowEnergyAlarm.Stop();
            m_LevelComplete.Play(1.0f, 0.0f, 0.0f);
        }

        /// <summary>
        /// The first read creates the instance from the loaded effect, so LoadContent must have run
        /// by then; the instance loops at volume 0.3 until it is stopped.
        /// </summary>
        public static SoundEffectInstance LowEnergyAlarm
        {
            get
            {
                if (m_LowEnergyAlarmInstance == null)
                {
                    m_LowEnergyAlarmInstance = m_LowEnergyAlarm.CreateInstance();
                    m_LowEnergyAlarmInstance.Volume = 0.3f;
                    m_LowEnergyAlarmInstance.IsLooped = true;
                }
                return m_LowEnergyAlarmInstance;
            }
        }
        public static void PlayAcceptedMenu()
        {
            m_Accepted.Play(1.0f, 0.0f, 0.0f);
        }

        public static void PlayRejected()
        {
            m_Rejected.Play(1.0f, 0.0f, 0.0f);
        }



    }
}
