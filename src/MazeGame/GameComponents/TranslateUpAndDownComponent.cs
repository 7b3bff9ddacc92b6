/*
 * Bobs the parent entity one unit per update, 100 updates up and then 100 down, repeating. The two
 * fields carry the direction and step count between updates; both start at their defaults, so the
 * first movement is upward.
 */
using System;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Components;

namespace MazeGame.GameComponents
{
    [Serializable()]
    public class TranslateUpAndDownComponent : BaseComponentAutoSerialization<ISceneEntity>
    {

        #region Init

        public override void OnInitialize()
        {
            base.OnInitialize();
        }

        #endregion

        #region Update

        private Boolean m_IsMovingDown;
        private int m_MoveAmount;

        public override void OnUpdate(GameTime gameTime)
        {
            Matrix translationUp = Matrix.CreateTranslation(Vector3.Up);
            Matrix translationDown = Matrix.CreateTranslation(Vector3.Down);

            if (m_IsMovingDown)
            {
                if (m_MoveAmount < 100)
                {
                    // Multiplying the translation on the left applies it in the entity's local
                    // frame, so the step follows the entity's own up axis and scale.
                    this.ParentObject.World = translationDown * this.ParentObject.World;
                    m_MoveAmount++;

                    // After 100 steps the direction flips and the count restarts, so the entity
                    // returns to its starting height every 200 updates.
                    if (m_MoveAmount >= 100) { m_IsMovingDown = false; m_MoveAmount = 0; }
                }
            }
            else
            {
                if (m_MoveAmount < 100)
                {
                    this.ParentObject.World = translationUp * this.ParentObject.World;
                    m_MoveAmount++;

                    if (m_MoveAmount >= 100) { m_IsMovingDown = true; m_MoveAmount = 0; }
                }
            }
        }

        #endregion

    }
}
