/*
 * Builds a small SunBurn scene in code and makes the content pipeline return it. Install registers
 * reader creators and writes stub xnb files at the paths GameplayScreen loads. Each file only
 * names a reader, and that reader's Read calls a builder instead of parsing bytes. Install has to
 * run before a level loads, and each registered name must match the name written into its file
 * exactly.
 */
using System;
using System.IO;
using BEPUPlugin;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;

namespace MazeGame.Tests
{
    /// <summary>
    /// A small level built by the tests, put where GameplayScreen loads its SunBurn data: one
    /// object of each kind the level code looks for, spaced apart so that the robot touches one
    /// at a time.
    /// </summary>
    static class TestScene
    {
        #region Positions

        /// <summary>
        /// Pickups lie 20 apart along +X from the robot at the origin, while the gate, teleporter
        /// and end base lie on the Z axis, out of the pickups' line.
        /// </summary>
        public static readonly Vector3 GoldCoin = new Vector3(20, 0, 0);
        public static readonly Vector3 SilverCoin = new Vector3(40, 0, 0);
        public static readonly Vector3 BronzeCoin = new Vector3(60, 0, 0);
        public static readonly Vector3 EnergyPickup = new Vector3(80, 0, 0);
        public static readonly Vector3 SecretBox = new Vector3(100, 0, 0);
        public static readonly Vector3 Gate = new Vector3(0, 0, 60);
        public static readonly Vector3 Teleporter = new Vector3(0, 0, -60);
        /// <summary>
        /// Off both the X and Z axes, so it stands away from every other object placed here.
        /// </summary>
        public static readonly Vector3 TeleportDestination = new Vector3(-100, 0, -100);
        public static readonly Vector3 EndBase = new Vector3(0, 0, 200);

        /// <summary>
        /// The gate is named to open at this score.
        /// </summary>
        public const int GateScore = 150;

        #endregion

        #region Build

        public static Scene Build()
        {
            Scene scene = new Scene();
            // The robot's box gets collision like the pickups do; SkyDome, LevelCenter, the
            // scoreboard and the teleport destination are added without a CollisionMove.
            scene.Objects.Add(Solid("Robot", Vector3.Zero));
            // Box(500) spans -500 to 500 on each axis, enclosing every position above; the
            // farthest is EndBase at 200.
            scene.Objects.Add(new SceneObject("SkyDome", Matrix.Identity, Box(500)));
            scene.Objects.Add(new SceneObject("LevelCenter", Matrix.Identity, Box(1)));
            scene.Objects.Add(Solid("GoldCoin", GoldCoin));
            scene.Objects.Add(Solid("SilverCoin", SilverCoin));
            scene.Objects.Add(Solid("BronzeCoin", BronzeCoin));
            scene.Objects.Add(Solid("EnergyPickup", EnergyPickup));
            scene.Objects.Add(Solid("SecretBox", SecretBox));
            // Gives the name Gate_A_150; Scoreboard_A carries the same letter and sits 10 units
            // above the gate.
            scene.Objects.Add(Solid("Gate_A_" + GateScore, Gate));
            scene.Objects.Add(new SceneObject("Scoreboard_A", Matrix.CreateTranslation(Gate + new Vector3(0, 10, 0)), Box(1)));
            // The inside and destination names share the suffix _1.
            scene.Objects.Add(Solid("TeleportInside_1", Teleporter));
            scene.Objects.Add(new SceneObject("TeleportDestination_1", Matrix.CreateTranslation(TeleportDestination), Box(1)));
            scene.Objects.Add(Solid("EndBase", EndBase));
            scene.Lights.Add(new SpotLight() { Name = "EndLight", Volume = 10 });
            return scene;
        }

        static SceneObject Solid(string name, Vector3 position)
        {
            return new SceneObject(name, Matrix.CreateTranslation(position), Box(1)) { CollisionMove = new BEPUCollisionMove() };
        }

        /// <summary>
        /// Takes a half-size, not an edge length: Box(1) is a cube of edge 2 centred on the
        /// object's origin.
        /// </summary>
        static BoundingBox Box(float halfSize)
        {
            return new BoundingBox(new Vector3(-halfSize), new Vector3(halfSize));
        }

        #endregion

        #region Content

        /// <summary>
        /// Writes the three assets GameplayScreen.LoadLevel asks its content manager for, each
        /// naming a reader that hands back what the tests build.
        /// </summary>
        public static void Install()
        {
            // Each creator's key is the same string that is later written into the matching xnb,
            // so loading that file builds its object through this reader.
            ContentTypeReaderManager.AddTypeCreator(typeof(BuiltReader<Scene>).FullName + "Scene", () => new BuiltReader<Scene>(Build));
            ContentTypeReaderManager.AddTypeCreator(typeof(BuiltReader<ContentRepository>).FullName + "Repository", () => new BuiltReader<ContentRepository>(() => new ContentRepository()));
            ContentTypeReaderManager.AddTypeCreator(typeof(BuiltReader<SceneEnvironment>).FullName + "Environment", () => new BuiltReader<SceneEnvironment>(() => new SceneEnvironment()));

            string content = Path.Combine(AppContext.BaseDirectory, "Content");
            WriteXnb(Path.Combine(content, "Content.xnb"), typeof(BuiltReader<ContentRepository>).FullName + "Repository");
            WriteXnb(Path.Combine(content, "Environment", "Environment.xnb"), typeof(BuiltReader<SceneEnvironment>).FullName + "Environment");
            // Writes one scene file per level, Scene1 up to Scene{NumberOfLevels}, and all of them
            // build the same scene.
            for (int level = 1; level <= Player.NumberOfLevels; level++)
            {
                WriteXnb(Path.Combine(content, "Scenes", "Scene" + level + ".xnb"), typeof(BuiltReader<Scene>).FullName + "Scene");
            }
        }

        /// <summary>
        /// An uncompressed xnb holding one object read by the named reader.
        /// </summary>
        static void WriteXnb(string path, string readerName)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Six header bytes come first, then a 4-byte size placeholder at offset 6 that is
                // patched at the end.
                writer.Write(new[] { (byte)'X', (byte)'N', (byte)'B', (byte)'d', (byte)5, (byte)0 });
                writer.Write(0);
                // The reader table has one entry: its name and a version of 0.
                writer.Write7BitEncodedInt(1);
                writer.Write(readerName);
                writer.Write(0);
                // No shared resources; the object's reader index of 1 refers to the first reader,
                // since 0 would mean a null object.
                writer.Write7BitEncodedInt(0);
                writer.Write7BitEncodedInt(1);
                // Returns to offset 6 to write the real file length now that all bytes are known.
                writer.Seek(6, SeekOrigin.Begin);
                writer.Write((int)stream.Length);
                File.WriteAllBytes(path, stream.ToArray());
            }
        }

        /// <summary>
        /// Reads nothing from the file: it builds the object.
        /// </summary>
        class BuiltReader<T> : ContentTypeReader<T>
        {
            readonly Func<T> m_Build;

            public BuiltReader(Func<T> build)
            {
                m_Build = build;
            }

            /// <summary>
            /// Ignores both input and existingInstance and returns whatever the builder makes.
            /// </summary>
            protected override T Read(ContentReader input, T existingInstance)
            {
                return m_Build();
            }
        }

        #endregion
    }
}
