/*
 * Models a maze gate that starts moving once Open is called. After that, each Update call either
 * lifts it or swings it about its own Y axis by a fixed step until a fixed travel is used up, with
 * a looped sound playing meanwhile. The gate also draws the score needed to open it, or "Open", as
 * text on a scoreboard in the 3D scene. It exposes camera positions aimed at that scoreboard.
 * Reset restores the starting pose and travel so the gate can run again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework.Graphics;
using BEPUphysics.Entities;

namespace MazeGame
{
    public class Gate
    {
        SceneObject m_SceneObject = null;     
        Entity m_SceneObjectPhysicsEntity = null;
        
        Matrix m_ScoreboardMatrix = Matrix.Identity;

        SoundEffectInstance m_SoundEffect = null;
        BasicEffect m_BasicEffect = null;

        int m_ScoreToOpen = 0;
        int m_ScoreLeftToOpen = 0;

        GateOpenType m_OpenType = GateOpenType.Translate;
        Matrix m_StartingMatrix;

        float m_AmountToMove;
        float m_AmountToRotate;
        bool m_IsOpen = false;        

        public Gate(SceneObject gateObject, SceneObject scoreboardObject, GameStateManagement.ScreenManager screenManager, int scoreToOpen, GateOpenType openType)
        {
            m_SceneObject = gateObject;
            m_StartingMatrix = gateObject.World;
            // WorldMatrix reads from this physics entity, so the gate's scene object must use a
            // BEPUCollisionMove; the constructor throws otherwise.
            m_SceneObjectPhysicsEntity = ((gateObject.CollisionMove as BEPUPlugin.BEPUCollisionMove).PhysicsComponent.PhysicsEntity) as Entity;
            
            {
                SoundEffect soundEffect;

                if (openType == GateOpenType.Translate)
                {
                    soundEffect = screenManager.Game.Content.Load<SoundEffect>("Sounds/SoundEffects/DrawBridge");
                }
                else
                {
                    soundEffect = screenManager.Game.Content.Load<SoundEffect>("Sounds/SoundEffects/CreakyDoor");
                }

                m_SoundEffect = soundEffect.CreateInstance();
                // Looped so the sound lasts through the whole opening motion; Update stops it once
                // the travel runs out.
                m_SoundEffect.IsLooped = true;
            }

            m_OpenType = openType;

            m_ScoreToOpen = scoreToOpen;

            // These are the remaining travel budgets. Reset restores the same 500 and 200, so the
            // two places must change together.
            m_AmountToMove = 500;
            m_AmountToRotate = 200;

            {
                m_ScoreboardMatrix = Matrix.Identity;

                // Without a scoreboard the matrix stays identity, so the camera properties and the
                // text position are computed around the world origin.
                if (scoreboardObject != null)
                {
                    m_ScoreboardMatrix = scoreboardObject.World;
                }
                
                m_BasicEffect = new BasicEffect(screenManager.GraphicsDevice);
                m_BasicEffect.TextureEnabled = true;
                m_BasicEffect.VertexColorEnabled = true;
            }
        }

        public Matrix WorldMatrix
        {
            get { return m_SceneObjectPhysicsEntity.WorldTransform; }
        }

        public Vector3 CameraLookat
        {
            get { return m_ScoreboardMatrix.Translation; }
        }

        public Vector3 CameraLocation
        {
            // The camera stands 200 units to the scoreboard's left and 1000 units opposite its
            // Forward vector, looking at the point given by CameraLookat.
            get { return m_ScoreboardMatrix.Translation + m_ScoreboardMatrix.Left * 200 - m_ScoreboardMatrix.Forward * 1000.0f; }
        }

        public void Update(int scoreForCurrentLevel)
        {
            // Refreshed on every call, whether or not the gate is open; opening itself happens
            // only through Open.
            m_ScoreLeftToOpen = m_ScoreToOpen - scoreForCurrentLevel;

            if (m_IsOpen)
            {
                if (m_OpenType == GateOpenType.Translate)
                {
                    if (m_AmountToMove > 0)
                    {
                        m_SoundEffect.Play();
                        // Each call lifts the gate 2 units along its own up axis, because the
                        // translation is applied before the current world matrix. The 500 units of
                        // travel take 250 calls.
                        Matrix translation = Matrix.CreateTranslation(0, 2, 0);
                        Matrix world = translation * m_SceneObject.World;
                        m_SceneObject.World = world;
                        m_AmountToMove -= 2;
                    }
                    else
                    {
                        m_SoundEffect.Stop();
                    }
                }
                else //RotateDown
                {
                    if (m_AmountToRotate > 0)
                    {
                        m_SoundEffect.Play();
                        // Each call turns the gate 1 degree about its own Y axis while the budget
                        // drops by 2. The 200 budget therefore gives 100 calls, a 100-degree
                        // swing.
                        Matrix rotation = Matrix.CreateRotationY(MathHelper.ToRadians(1.0f));
                        Matrix world = rotation * m_SceneObject.World;
                        m_SceneObject.World = world;
                        m_AmountToRotate -= 2;
                    }
                    else
                    {
                        m_SoundEffect.Stop();
                    }
                }
            }            
        }

        public void Reset()
        {
            m_SceneObject.World = m_StartingMatrix;
            m_IsOpen = false;
            m_AmountToMove = 500;
            m_AmountToRotate = 200;

            // Stops the sound only while it is playing; a stopped or paused instance is left as it
            // is.
            if (m_SoundEffect.State == SoundState.Playing)
            {
                m_SoundEffect.Stop();
            }
        }

        public void StopSoundEffect()
        {
            // The IsDisposed check lets this run after the sound instance has been disposed
            // without touching it.
            if (!m_SoundEffect.IsDisposed && m_SoundEffect.State == SoundState.Playing)
            {
                m_SoundEffect.Stop();
            }
        }

        public void Open()
        {
            m_IsOpen = true;           
        }

        public bool IsOpen
        {
            get { return m_IsOpen; }
        }

        public int ScoreToOpen
        {
            get { return m_ScoreToOpen; }
        }

        public void DrawText(GameStateManagement.ScreenManager manager)
        {
            float ROTATION_ANGLE = 6;
            // Places the text 10 units against the scoreboard's Forward and 10 units below it,
            // facing along Forward with world up. The next lines tilt it 6 degrees about its own Z
            // axis.
            Matrix world = Matrix.CreateWorld(m_ScoreboardMatrix.Translation - m_ScoreboardMatrix.Forward * 10 - m_ScoreboardMatrix.Up * 10, m_ScoreboardMatrix.Forward, Vector3.Up);
            Matrix rotate = Matrix.CreateRotationZ(MathHelper.ToRadians(ROTATION_ANGLE));

            world = rotate * world;
          
            // Scaling Y by -1 cancels SpriteBatch's downward Y axis so the text reads upright in
            // the 3D view.
            m_BasicEffect.World = Matrix.CreateScale(1, -1, 1) * world;
            m_BasicEffect.View = manager.CameraManager.GetViewMatrix();
            m_BasicEffect.Projection = manager.CameraManager.GetProjectionMatrix(manager);

            string displayString = null;
            if (m_IsOpen)
            {
                displayString = "Open";
            }
            else
            {
                displayString = string.Format("{0}", m_ScoreToOpen);
            }

            Vector2 centerPoint = manager.Font.MeasureString(displayString) / 2.0f;
            // Passing the BasicEffect makes SpriteBatch draw through the world, view and
            // projection set above. DepthRead lets scene geometry hide the text without the text
            // writing depth. CullNone keeps the mirrored quads from being culled.
            manager.SpriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, RasterizerState.CullNone, m_BasicEffect);
            // The string is drawn at the origin of the world matrix, centred on itself by
            // centerPoint, at a quarter of the font size.
            manager.SpriteBatch.DrawString(manager.Font, displayString, Vector2.Zero, Color.Black, 0.0f, centerPoint, 0.25f, SpriteEffects.None, 0);
            manager.SpriteBatch.End();
        }
    }
}
