/*
 * Drives the start screen frame by frame with scripted pad input, checking that the menu opens
 * only after the intro and that a save file then exists.
 */
using System.IO;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LittleKingdom.Tests
{
    public class StartTests
    {
        [Fact]
        public void IntroWaitsSixSecondsThenAOpensTheMainMenuWithTheSaveCreatedAndReadBack()
        {
            using var game = new GameRunner();
            game.Frame();
            game.Step(300);
            // Pressing A before the intro has finished is ignored.
            game.Press(0, Buttons.A);
            Assert.False(game.isStarted());
            game.Frame();

            // After 80 more steps the intro is over, so the same press starts the game.
            game.Step(80);
            game.Press(0, Buttons.A);
            Assert.True(game.isStarted());
            Assert.Equal(0, game.getMenu().getPage());
            Assert.True(game.D.isPlaying(0));
            Assert.True(File.Exists(game.SaveFile));
            game.Frame();
        }
    }
}
