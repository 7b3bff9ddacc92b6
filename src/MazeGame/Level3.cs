/*
 * Defines level three, code "3", whose opening messages all use the same fixed camera view with
 * the HUD hidden, together with a RotatingSun class that holds a directional light. Each message
 * is confirmed with A or Enter, and the command list ends with a command that moves the camera
 * behind the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using BEPUphysics.Collidables;
using BEPUphysics;
using SynapseGaming.LightingSystem.Effects;

namespace MazeGame
{
    public class RotatingSun
    {
        DirectionalLight m_DirectionLight;
        public RotatingSun(SynapseGaming.LightingSystem.Lights.BaseLight light)
        {
            // The as cast leaves the field null when the given light is not a DirectionalLight.
            this.m_DirectionLight = light as DirectionalLight;
        }
        public void Update()
        {
        }
    }
    public class Level3 : LevelBase
    {
        public override void LoadLevelCommands(GameStateManagement.ScreenManager manager)
        {
            this.LevelCommands.Add(new LevelCommand("Be on the look out for the secret box in each level.\nIt contains a part of Quinbu's ship.\nYou will need to collect each one\nto help him return home!", 
                Buttons.A, Keys.Enter, manager, CameraType.Fixed) { CameraLookAt=new Vector3(355.31f,14.36f,-81.02f),
                CameraPosition=new Vector3(355.36f,14.67f,-80.07f),
                    HideHud=true});
            this.LevelCommands.Add(new LevelCommand("You have to collect the box and complete\nthe level for it to count.\nMake sure your plan you route carefully\nbefore you rush to find it.",
                Buttons.A, Keys.Enter, manager, CameraType.Fixed) {
                CameraLookAt = new Vector3(355.31f, 14.36f, -81.02f),
                CameraPosition = new Vector3(355.36f, 14.67f, -80.07f),
                HideHud = true });
            // The third message is added only while the game runs in trial mode, so the full game
            // shows two messages before play starts.
            if (Guide.IsTrialMode)
            {
                this.LevelCommands.Add(new LevelCommand("Once you purchase the full game you will\nbe able to access the secrets option from the main menu\nwhere you can track your progress and see how\nmany parts you have collected.",
                   Buttons.A, Keys.Enter, manager, CameraType.Fixed)
                {
                    CameraLookAt = new Vector3(355.31f, 14.36f, -81.02f),
                    CameraPosition = new Vector3(355.36f, 14.67f, -80.07f),
                    HideHud = true
                });
            }
            // This command is added last in both modes, after any trial-only message.
            this.LevelCommands.Add(new LevelCommand(manager, CameraType.BehindPlayer));            
        }

        public override string GetLevelCode()
        {
            return "3";
        }
    }
}
