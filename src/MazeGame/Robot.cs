using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using BEPUphysics.Entities;
using SynapseGaming.LightingSystem.Rendering;
using BEPUPlugin;
using BEPUphysics;

namespace MazeGame
{
    /// <summary>
    /// This class is responsible for movement and actions in the level.
    /// </summary>
    public class Robot
    {
        /// <summary>
        /// Energy charged per Move call that applies thrust, scaled by stick deflection, so a full
        /// push of 1.0 costs 1.
        /// </summary>
        private const float MoveCost = 1f;
        private Entity m_RobotPhysicsEntity;
        private SynapseGaming.LightingSystem.Rendering.SceneObject m_RobotSceneObject;
        // Keep the initial position of the spaceship so that we can reset back to this
        // position when a new level starts.
        Matrix m_StartingMatrix;

        // A float to represent how much energy the player has left. (1000 full - 0 Empty)
        private float m_EnergyLevel;

        // Keep the player state so we know if the player is dead or not.
        PlayerState m_PlayerState;

        // The x axis rotation method will (glitchy) rotate the model if the process is not paused for a set time between calls.
        float m_MaxFallRotation = 15.0f;

        List<ObjectivePointer> m_ObjectivePointers;

        // Reduce energy by time spent moving or turning.
        float m_TimeTurning = 0;

        /// <summary>
        /// Cosntructor for the Robot class.
        /// </summary>
        /// <param name="sceneObject">The scene object created by the level.</param>
        public Robot(SceneObject sceneObject)
        {
            m_RobotSceneObject = sceneObject;
            // Wrap the physics associated with this object in BEPUPlugin.
            m_RobotPhysicsEntity = ((BEPUCollisionMove)m_RobotSceneObject.CollisionMove).PhysicsComponent.PhysicsEntity 
                as Entity;
            // EndZone and Booster recognise the robot by casting the physics entity's Tag to
            // Robot; without this tag their contacts are ignored.
            m_RobotPhysicsEntity.Tag = this;
            // Cloned here so Reset can put the robot back at its level start position.
            m_StartingMatrix = m_RobotSceneObject.World.Clone();
            Energy = 1000;
            m_ObjectivePointers = new List<ObjectivePointer>();
            m_PlayerState = PlayerState.Alive;
        }

        /// <summary>
        /// Set the quest object that this player will try reach.
        /// </summary>
        /// <param name="objectivePointer"></param>
        public void SetObjectivePointer(ObjectivePointer objectivePointer)
        {
            // Pointers accumulate in the list; Reset does not clear them.
            objectivePointer.SetParentEntity(m_RobotPhysicsEntity);
            m_ObjectivePointers.Add(objectivePointer);
        }

        // Update the player object.
        public void Update()
        {
            // If we are dying then fall over.
            if (m_PlayerState == PlayerState.Dying)
                FallOver();
        }

        // Keep the currnet Energy level of the players vehicle. Calulations to reduce
        // the engery according to the players motion is done on the Move method.
        public float Energy
        {
            get { return m_EnergyLevel; }
            private set { m_EnergyLevel = value; }
        }

        /// <summary>
        /// Returns the engery amount as a percentage.
        /// </summary>
        /// <returns></returns>
        public Int32 GetEnergyPercentage()
        {
            // Energy has no floor or ceiling here, so the result can fall below 0. For example,
            // 437.6 gives 43.76, which rounds to 44.
            double scale = (double)Energy / 1000;
            double percentage = scale * 100;
            return Convert.ToInt32(percentage);
        }

        /// <summary>
        /// Gets teh current players lenor momentum.
        /// </summary>
        public Vector3 CurrentLinerMomentum
        {
            get
            {
                return this.m_RobotPhysicsEntity.LinearVelocity;
            }
        }

        /// <summary>
        /// Gets teh current liniar velocity
        /// </summary>
        public Vector3 CurrentLinerVelocity
        {
            get
            {
                return this.m_RobotPhysicsEntity.LinearVelocity;
            }
        }

        /// <summary>
        /// A property that returns the matrix for the ships world position.
        /// </summary>
        public Matrix RobotWorldMatrix
        {
            get
            {
                return this.m_RobotSceneObject.World;
            }
            set
            {
                this.m_RobotSceneObject.World = value;
            }
        }

        /// <summary>
        /// The rotaion matrix of the robot.
        /// </summary>
        public Quaternion RobotRotationMatrix
        {
            get
            {
                return this.m_RobotPhysicsEntity.Orientation;
            }
        }

        /// <summary>
        /// Reset the players position to the default starting position.
        /// </summary>
        public void Reset()
        {
            m_RobotSceneObject.World = m_StartingMatrix;
            // Reset also restores the fall budget below, so FallOver runs its full tilt again
            // after the next Kill.
            Energy = 1000;
            // Remove all linear velocity.
            m_RobotPhysicsEntity.LinearVelocity = Vector3.Zero;
            m_PlayerState = PlayerState.Alive;
            // Must match the field initialiser so every death tilts the same amount.
            m_MaxFallRotation = 15.0f;
        }

        // The players maximum speed. Set and gets teh speeed in this property.
        public static float MaximumSpeed = 30;

        // Accelleration amount. Requred for the accerleation curve.
        private const float AccelerationFactor= 2.5f;

        /// <summary>
        /// Boost the player in the direction they are facing.
        /// </summary>
        public void Boost()
        {
            if (m_PlayerState == PlayerState.Alive)
            {
                Vector3 position = m_RobotPhysicsEntity.WorldTransform.Translation;
                Vector3 direction = m_RobotPhysicsEntity.WorldTransform.Forward;
                direction.Normalize();
                // A boost is a fixed impulse of 25 along the facing direction and costs 5 energy
                // per call, whatever energy is left.
                direction *= 25;
                m_RobotPhysicsEntity.ApplyImpulse(ref position, ref direction);
                Energy -= 5;
            }
        }

        /// <summary>
        /// Allows the player to boost forward.
        /// </summary>
        /// <param name="direction">A Vector2 where Y = forward boost.</param>
        public void Move(Vector2 direction)
        {
            if (m_PlayerState == PlayerState.Alive)
            {
                //Get the position.
                Vector3 position = m_RobotPhysicsEntity.WorldTransform.Translation;

                // Dead zone, so stick drift within ±0.2 neither moves the robot nor costs energy.
                if (direction.Y > 0.2 || direction.Y < -0.2)
                {
                    // The cap is checked per axis on X and Z only, before the impulse is applied.
                    // Vertical speed is never limited, a diagonal can reach about 30 × √2 ≈ 42,
                    // and one impulse may push just past the cap.
                    if (m_RobotPhysicsEntity.LinearVelocity.X < MaximumSpeed && m_RobotPhysicsEntity.LinearVelocity.X > -MaximumSpeed && 
                        m_RobotPhysicsEntity.LinearVelocity.Z < MaximumSpeed && m_RobotPhysicsEntity.LinearVelocity.Z > -MaximumSpeed)
                    {
                        Vector3 impulse = m_RobotPhysicsEntity.WorldTransform.Forward;
                        impulse.Normalize();
                        // Impulse is stick Y × 2.5, so a full forward push gives 2.5 and a
                        // negative Y pushes backwards.
                        impulse *= direction.Y * AccelerationFactor;
                        m_RobotPhysicsEntity.ApplyImpulse(ref position, ref impulse);
                        Vector3 velocity = this.m_RobotPhysicsEntity.LinearVelocity;
                        // No energy is charged while both X and Z velocity stay within ±1 after
                        // the impulse.
                        if (velocity.X < 1 && velocity.X > -1 && velocity.Z < 1 && velocity.Z > -1)
                        {
                        }
                        else
                        {
                            if (direction.Y > 0)
                            {
                                Energy -= MoveCost*direction.Y;
                            }
                            else
                            {
                                // Y is negative here, so adding it lowers energy; both branches
                                // subtract |Y|.
                                Energy += MoveCost*direction.Y;
                            }
                        }
                    }
                }
            }
        }

        public bool IsAlive
        {
            get { return m_PlayerState == PlayerState.Alive; }
        }

        /// <summary>
        /// Called once per Update while Dying. Each call tilts 0.04 rad about the local Z axis and
        /// spends 0.4 of the budget. From 15 that is about 38 calls, roughly 1.52 rad, before the
        /// state becomes Dead.
        /// </summary>
        private void FallOver()
        {
            if (m_MaxFallRotation > 0)
            {
                m_MaxFallRotation -= 0.4f;
                // Premultiplying applies the rotation in the robot's own space.
                this.m_RobotPhysicsEntity.WorldTransform = 
                    Matrix.CreateRotationZ(0.04f) * this.m_RobotPhysicsEntity.WorldTransform;
            }
            else
            {
                m_PlayerState = PlayerState.Dead;
            }
        }

        // Find a good balance of speed with taking a long time to turn. Turning constantly will cause rotation acceleration.
        /// <summary>
        /// Allows the player to turn on the spot.
        /// </summary>
        /// <param name="radians">The direction to turn.</param>
        public void Turn(float radians)
        {
            if (m_PlayerState == PlayerState.Alive)
            {
                if (radians > 0.2 || radians < -0.2)
                {
                    // The turn rate ramps up by 0.05 per call and is capped at 0.5 after 10 calls.
                    // The angle per call is 2 × input × time / 10, for example 0.01 rad on the
                    // first full-stick call and 0.1 rad once capped.
                    m_TimeTurning += 0.05f;
                    radians = radians + radians;
                    if (m_TimeTurning > 0.5)
                    {
                        m_TimeTurning = 0.5f;
                    }
                    this.m_RobotPhysicsEntity.WorldTransform = 
                        Matrix.CreateRotationY(-radians*m_TimeTurning/10) * this.m_RobotPhysicsEntity.WorldTransform;
                }
                else
                {
                    // Reset the amount of time currnetly turning.
                    m_TimeTurning = 0;
                }
            }
            else
            {
                // Reset the amount of time currnetly turning.
                m_TimeTurning = 0;
            }
        }

        /// <summary>
        /// Kill the robot.
        /// </summary>
        public void Kill()
        {
            // IsAlive becomes false at once, so Move, Boost and Turn stop while the robot falls
            // over.
            m_PlayerState = PlayerState.Dying;
        }

        /// <summary>
        /// Fully replinish the engery 
        /// </summary>
        public void AwardEnergy()
        {
            Energy = 1000;
        }

        /// <summary>
        /// Subtracts 100 unconditionally and can take energy below zero.
        /// </summary>
        public void DepleteEnergy()
        {
            Energy -= 100;
        }
    }
}
