/*
 * Walks the main menu with pad 0: opening the instructions, credits, options, campaign and custom
 * game pages, checking that options survive a restart through the save, and capturing what the
 * Guide prints for the X and Y buttons.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LittleKingdom.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Right presses, then down presses, then A, from where the main menu cursor stands.
        /// </summary>
        static void Open(GameRunner game, int right, int down)
        {
            for (int i = 0; i < right; i++) game.Press(0, Buttons.DPadRight);
            for (int i = 0; i < down; i++) game.Press(0, Buttons.DPadDown);
            game.Press(0, Buttons.A);
        }

        /// <summary>
        /// Down 0 opens page 1 with three sheets and down 2 opens page 5 with four; A on the last
        /// sheet returns to page 0.
        /// </summary>
        [Theory]
        [InlineData(0, 3)]
        [InlineData(2, 4)]
        public void InstructionsAndCreditsStepThroughTheirSheetsWithAThenReturn(int down, int sheets)
        {
            using var game = new GameRunner().Started();
            Open(game, 1, down);
            Menu menu = game.getMenu();
            Assert.Equal(down == 0 ? 1 : 5, menu.getPage());
            for (int sheet = 0; sheet < sheets; sheet++)
            {
                // The cursor's X is the sheet shown, so each A moves on by one.
                Assert.Equal(sheet, menu.getCurseur().X);
                game.Frame();
                game.Press(0, Buttons.A);
            }
            Assert.Equal(0, menu.getPage());

            Open(game, 1, down);
            // B on the first sheet goes straight back to page 0.
            game.Press(0, Buttons.B);
            Assert.Equal(0, menu.getPage());
        }

        [Fact]
        public void OptionsTurnMusicAndSoundOffAndBSavesThemForTheNextStart()
        {
            using (var game = new GameRunner().Started())
            {
                Open(game, 1, 1);
                Assert.Equal(4, game.getMenu().getPage());
                // A on the first row turns music off; one row down, A turns sound off.
                game.Press(0, Buttons.A);
                game.Press(0, Buttons.DPadDown);
                game.Press(0, Buttons.A);
                game.Frame();
                Assert.False(game.getSaveManager().getMusic());
                Assert.False(game.getSaveManager().getSound());
                // B leaves and writes the settings, which the second runner, keeping the save,
                // must read back as off.
                game.Press(0, Buttons.B);
                Assert.Equal(0, game.getMenu().getPage());
            }
            using (var game = new GameRunner(freshSave: false).Started())
            {
                Assert.False(game.getSaveManager().getMusic());
                Assert.False(game.getSaveManager().getSound());
            }
        }

        [Fact]
        public void CampaignAndCustomGamePagesOpenAndDraw()
        {
            using var game = new GameRunner().Started();
            Open(game, 0, 0);
            Assert.Equal(9, game.getMenu().getPage());
            game.Frame();
            game.Press(0, Buttons.B);

            Open(game, 0, 1);
            Assert.Equal(3, game.getMenu().getPage());
            // Opening the custom game page already builds a 21 by 21 map.
            Assert.Equal(new Microsoft.Xna.Framework.Point(21, 21), game.mapSize);
            game.Frame();
        }

        [Fact]
        public void XComposesAMessageAndYOffersToBuyInTrialOrWritesToAllFriendsOnceBought()
        {
            // Guide writes to the console, so output is captured and restored in finally, together
            // with the static trial flag that later tests share.
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                using var game = new GameRunner().Started();
                game.Press(0, Buttons.X);
                // PlayerIndex.One prints as One, and the message text is dialogue 59.
                Assert.Contains("message from One to 0 recipient(s): " + game.D.getTexte().getTexte(59), output.ToString());
                game.Press(0, Buttons.Y);
                // In trial mode Y brings up sign-in.
                Assert.Contains("Guide: sign-in", output.ToString());

                Guide.SimulateTrialMode = false;
                game.Step();
                // Cleared so that the earlier X message cannot satisfy the check below.
                output.GetStringBuilder().Clear();
                game.Press(0, Buttons.Y);
                Assert.Contains("message from One to 0 recipient(s)", output.ToString());
            }
            finally
            {
                Console.SetOut(console);
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
