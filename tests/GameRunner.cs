using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LittleKingdom.Tests
{
    /// <summary>
    /// The game as Program starts it (new Game1, FirstInit, then the game loop), with its save in a
    /// scratch folder. Frames are stepped by hand, 16 ms each, and pads are pressed straight into
    /// GameControl's pad states.
    /// </summary>
    class GameRunner : Game1
    {
        public static readonly string SaveRoot = Path.Combine(Path.GetTempPath(), "lk-tests-" + Environment.ProcessId);
        TimeSpan total;

        public GameRunner(bool freshSave = true)
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
            if (freshSave && Directory.Exists(SaveRoot)) Directory.Delete(SaveRoot, true);
            Guide.SimulateTrialMode = true;
            FirstInit();
            RunOneFrame();
        }

        public Data D => Get<Data>("D");
        public GameControl Control => Get<GameControl>("GControl");
        public string SaveFile => Path.Combine(SaveRoot, "SavedGames", gameName, gameName + ".sav");

        T Get<T>(string field) => (T)typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                total += TimeSpan.FromMilliseconds(16);
                Update(new GameTime(total, TimeSpan.FromMilliseconds(16)));
            }
        }

        public void Frame()
        {
            Draw(new GameTime(total, TimeSpan.FromMilliseconds(16)));
        }

        /// <summary>
        /// The colour the last frame drew near the top-left corner of a map cell.
        /// </summary>
        public Color Pixel(Point cell)
        {
            Point dec = D.getDec();
            int x = (int)((cell.X * caseSize.X - dec.X + (cell.Y % 2 == 0 ? caseSize.X / 2 : 0) + 4) * masterScale);
            int y = (int)((cell.Y * caseSize.Y - dec.Y + 4) * masterScale);
            var data = new Color[1];
            GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), data, 0, 1);
            return data[0];
        }

        /// <summary>
        /// Intro past its 6 seconds, then A on pad 0: the main menu.
        /// </summary>
        public GameRunner Started()
        {
            Step(380);
            Press(0, Buttons.A);
            return this;
        }

        /// <summary>
        /// One press and release of the buttons on a pad, read by the menu or the game as the
        /// frame's checkButton would.
        /// </summary>
        public void Press(int pad, params Buttons[] buttons)
        {
            var control = Control;
            control.padOld[pad] = State(0, 0);
            control.padNew[pad] = State(0, 0, buttons);
            Handle(pad);
            control.padOld[pad] = control.padNew[pad];
            control.padNew[pad] = State(0, 0);
            Handle(pad);
            control.padOld[pad] = control.padNew[pad];
        }

        /// <summary>
        /// Holds a trigger through one read (the editor paints while a trigger is held).
        /// </summary>
        public void Hold(int pad, float leftTrigger, float rightTrigger)
        {
            var control = Control;
            control.padNew[pad] = State(leftTrigger, rightTrigger);
            Handle(pad);
            control.padOld[pad] = control.padNew[pad] = State(0, 0);
        }

        static GamePadState State(float leftTrigger, float rightTrigger, params Buttons[] buttons)
        {
            return new GamePadState(Vector2.Zero, Vector2.Zero, leftTrigger, rightTrigger, buttons);
        }

        void Handle(int pad)
        {
            if (inMenu) Control.checkMenuPress(pad);
            else typeof(GameControl).GetMethod("checkGamePress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Control, new object[] { pad });
        }
    }
}
