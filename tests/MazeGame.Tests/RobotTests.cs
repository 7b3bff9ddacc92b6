using System;
using System.Reflection;
using BEPUphysics.Entities;
using BEPUPlugin;
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Rendering;
using Xunit;

namespace MazeGame.Tests
{
    public class RobotTests
    {
        #region Helpers

        /// <summary>
        /// A robot on a stand-in scene object of mass 1 (an impulse adds itself to the velocity),
        /// returned with its physics entity.
        /// </summary>
        static Robot CreateRobot(Matrix world, out Entity entity)
        {
            SceneObject sceneObject = new SceneObject("Robot", world, new BoundingBox(new Vector3(-1), new Vector3(1)))
            {
                CollisionMove = new BEPUCollisionMove()
            };
            entity = ((BEPUCollisionMove)sceneObject.CollisionMove).PhysicsComponent.PhysicsEntity;
            return new Robot(sceneObject);
        }

        /// <summary>
        /// The heading about the Y axis; RotationY(a) gives a.
        /// </summary>
        static float Yaw(Robot robot)
        {
            Vector3 forward = robot.RobotWorldMatrix.Forward;
            return (float)Math.Atan2(-forward.X, -forward.Z);
        }

        static PlayerState State(Robot robot)
        {
            return (PlayerState)typeof(Robot).GetField("m_PlayerState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(robot);
        }

        #endregion

        #region Moving

        /// <summary>
        /// Both edges of the ±0.2 stick dead zone, at the float nearest to 0.2 from inside (0.2f
        /// itself is above the double 0.2 the code compares with).
        /// </summary>
        [Theory]
        [InlineData(0.19999999f)]
        [InlineData(-0.19999999f)]
        public void Move_WithinDeadZone_NeitherMovesNorCostsEnergy(float stick)
        {
            Entity entity;
            Robot robot = CreateRobot(Matrix.Identity, out entity);

            robot.Move(new Vector2(0, stick));

            Assert.Equal(Vector3.Zero, entity.LinearVelocity);
            Assert.Equal(1000f, robot.Energy);
        }

        /// <summary>
        /// The impulse is stick Y × 2.5 along forward (−Z here). Energy is charged |Y| only when X
        /// or Z velocity leaves the open band (−1, 1) after the impulse: 0.4 lands exactly on ±1.
        /// </summary>
        [Theory]
        [InlineData(0f, 0.3f, 1000f)]
        [InlineData(0f, 0.4f, 999.6f)]
        [InlineData(0f, -0.4f, 999.6f)]
        [InlineData(2f, 0.3f, 999.7f)]
        public void Move_PushesAlongForward_ChargingOnlyOutsideSlowBand(float startVelocityX, float stick, float expectedEnergy)
        {
            Entity entity;
            Robot robot = CreateRobot(Matrix.Identity, out entity);
            entity.LinearVelocity = new Vector3(startVelocityX, 0, 0);

            robot.Move(new Vector2(0, stick));

            Assert.Equal(-stick * 2.5f, entity.LinearVelocity.Z, 4);
            Assert.Equal(expectedEnergy, robot.Energy, 3);
        }

        /// <summary>
        /// Once |X| or |Z| velocity reaches MaximumSpeed the push adds nothing and costs nothing.
        /// </summary>
        [Theory]
        [InlineData(1f, 0f)]
        [InlineData(-1f, 0f)]
        [InlineData(0f, 1f)]
        [InlineData(0f, -1f)]
        public void Move_AtMaximumSpeed_AddsNoImpulse(float signX, float signZ)
        {
            Entity entity;
            Robot robot = CreateRobot(Matrix.Identity, out entity);
            Vector3 capped = new Vector3(signX, 0, signZ) * Robot.MaximumSpeed;
            entity.LinearVelocity = capped;

            robot.Move(new Vector2(0, 1));

            Assert.Equal(capped, entity.LinearVelocity);
            Assert.Equal(1000f, robot.Energy);
        }

        /// <summary>
        /// Facing −X (turned 90°), a boost is an impulse of 25 along that facing and costs 5.
        /// </summary>
        [Fact]
        public void Boost_PushesAlongFacingAndCostsFive()
        {
            Entity entity;
            Robot robot = CreateRobot(Matrix.CreateRotationY(MathHelper.PiOver2), out entity);

            robot.Boost();

            Assert.Equal(-25f, entity.LinearVelocity.X, 3);
            Assert.Equal(0f, entity.LinearVelocity.Z, 3);
            Assert.Equal(995f, robot.Energy);
        }

        #endregion

        #region Turning

        /// <summary>
        /// Each held call turns 0.01 rad more than the last (rate +0.05, angle 2 × input × rate / 10)
        /// until the rate caps at 0.5, i.e. 0.1 rad per call.
        /// </summary>
        [Fact]
        public void Turn_RampsUpByStepAndCapsAfterTenCalls()
        {
            Entity entity;
            Robot robot = CreateRobot(Matrix.Identity, out entity);

            for (int call = 1; call <= 12; call++)
            {
                float before = Yaw(robot);
                robot.Turn(1f);
                Assert.Equal(0.01f * Math.Min(call, 10), before - Yaw(robot), 4);
            }
        }

        /// <summary>
        /// A stick on either inner edge of the dead zone does not turn and restarts the ramp.
        /// </summary>
        [Theory]
        [InlineData(0.19999999f)]
        [InlineData(-0.19999999f)]
        public void Turn_WithinDeadZone_DoesNotTurnAndRestartsRamp(float stick)
        {
            Entity entity;
            Robot robot = CreateRobot(Matrix.Identity, out entity);
            robot.Turn(1f);
            robot.Turn(1f);
            robot.Turn(1f);

            float before = Yaw(robot);
            robot.Turn(stick);
            Assert.Equal(before, Yaw(robot));

            robot.Turn(1f);
            Assert.Equal(0.01f, before - Yaw(robot), 4);
        }

        #endregion

        #region Dying and reset

        [Fact]
        public void Kill_StopsMoveBoostAndTurn()
        {
            Entity entity;
            Robot robot = CreateRobot(Matrix.Identity, out entity);

            robot.Kill();
            robot.Move(new Vector2(0, 1));
            robot.Boost();
            robot.Turn(1f);

            Assert.False(robot.IsAlive);
            Assert.Equal(Vector3.Zero, entity.LinearVelocity);
            Assert.Equal(Matrix.Identity, robot.RobotWorldMatrix);
            Assert.Equal(1000f, robot.Energy);
        }

        /// <summary>
        /// The fall budget of 15 at 0.4 a call gives 38 tilts of 0.04 rad about Z; the next update
        /// makes the robot Dead and tilts no further.
        /// </summary>
        [Fact]
        public void Update_WhileDying_FallsOverThenDies()
        {
            Entity entity;
            Robot robot = CreateRobot(Matrix.Identity, out entity);
            robot.Kill();

            for (int i = 0; i < 38; i++)
            {
                robot.Update();
            }
            Matrix fallen = robot.RobotWorldMatrix;

            Assert.Equal(PlayerState.Dying, State(robot));
            Assert.Equal(Matrix.CreateRotationZ(0.04f * 38).Up.X, fallen.Up.X, 3);

            robot.Update();

            Assert.Equal(PlayerState.Dead, State(robot));
            Assert.Equal(fallen, robot.RobotWorldMatrix);
        }

        /// <summary>
        /// Reset puts a dead robot back at its start with full energy and no velocity, and refills
        /// the fall budget so the next death takes the full 38 tilts again.
        /// </summary>
        [Fact]
        public void Reset_RestoresStartEnergyVelocityAndFallBudget()
        {
            Matrix start = Matrix.CreateTranslation(5, 0, 7);
            Entity entity;
            Robot robot = CreateRobot(start, out entity);
            robot.Boost();
            robot.Kill();
            for (int i = 0; i < 39; i++)
            {
                robot.Update();
            }

            robot.Reset();

            Assert.True(robot.IsAlive);
            Assert.Equal(start, robot.RobotWorldMatrix);
            Assert.Equal(Vector3.Zero, entity.LinearVelocity);
            Assert.Equal(1000f, robot.Energy);

            robot.Kill();
            for (int i = 0; i < 38; i++)
            {
                robot.Update();
            }
            Assert.Equal(PlayerState.Dying, State(robot));
        }

        #endregion
    }
}
