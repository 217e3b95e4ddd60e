/*
 * Drives the campaign page through GameRunner: picking a slot with the pad, checking the loaded
 * mission's map, fog, teams and opening dialogues, and checking that a win reaches the save. A
 * test that opens a second runner with freshSave false reads the save the first one left, because
 * only a fresh runner deletes the folder.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LittleKingdom.Tests
{
    public class CampaignTests
    {
        /// <summary>
        /// A on the main menu's first entry must land on page 9 before any test goes on; freshSave
        /// false keeps the save an earlier runner wrote.
        /// </summary>
        static GameRunner OnCampaignPage(bool freshSave = true)
        {
            var game = new GameRunner(freshSave).Started();
            game.Press(0, Buttons.A);
            Assert.Equal(9, game.getMenu().getPage());
            return game;
        }

        /// <summary>
        /// B passes the queued dialogues one by one.
        /// </summary>
        internal static void PassDialogues(GameRunner game)
        {
            while (game.D.getTexte().getBeingRead() != -1) game.Press(0, Buttons.B);
        }

        [Fact]
        public void TheCurrentLevelStartsAtOnceOnItsMapWithItsDialoguesPassedByB()
        {
            using var game = OnCampaignPage();
            // Three DPadRight presses move from slot 0 to slot 3, so mission 3 is loaded.
            for (int i = 0; i < 3; i++) game.Press(0, Buttons.DPadRight);
            game.Press(0, Buttons.A);

            Data D = game.D;
            Map map = D.getMap();
            Assert.False(game.inMenu);
            Assert.True(D.challenge);
            Assert.Equal(3, D.mission);
            Assert.Equal(new Point(21, 21), game.mapSize);
            Assert.Equal(8, map.getDeco(new Point(3, 3)));
            Assert.Equal(0, map.getCamp(new Point(3, 3)));
            Assert.Equal(7, map.getCamp(new Point(3, 10)));
            Assert.Equal(new Point(0, 5), map.getTroup(new Point(7, 7)));
            Assert.Equal(0, map.getFog(new Point(18, 18)));
            Assert.False(D.isAllied(0, 7));
            game.Frame();

            // The first Frame brings up dialogue 23 and pauses play; three B presses move the
            // queue on to 26 and lift the pause.
            Assert.Equal(23, D.getTexte().getBeingRead());
            Assert.True(game.pause);
            for (int i = 0; i < 3; i++) game.Press(0, Buttons.B);
            Assert.False(game.pause);
            Assert.Equal(26, D.getTexte().getBeingRead());
            game.Frame();
        }

        [Fact]
        public void EveryMissionMapGivesCampZeroAFortAgainstAnEnemyUnderItsFogAndTeams()
        {
            using var game = OnCampaignPage();
            Data D = game.D;
            // One fog value per mission 0 to 9, so mission 10 skips the fog check below.
            int[] fog = { 0, 1, 2, 0, 1, 1, 0, 1, 1, 2 };
            for (int mission = 0; mission <= 10; mission++)
            {
                // The same Data is reused, reloading each mission with loadMap, setParam and init
                // in this order before one update.
                D.loadMap(mission);
                D.setParam();
                D.init();
                Assert.Equal(mission == 0 || mission == 2 ? 14 : 21, game.mapSize.X);
                Assert.True(D.getCity().getTower(0) > 0);
                if (mission < 10) Assert.Equal(fog[mission], D.fog);
                D.update();
                // No mission may end on its first update, and each must have a dialogue queued.
                Assert.False(D.finish, "mission " + mission + " ends at once");
                Assert.NotEqual(-1, D.getTexte().getBeingRead());
                if (mission == 9) Assert.True(D.isAllied(0, 1) && !D.isAllied(0, 6));
            }
        }

        [Fact]
        public void ATutorialReplaysThroughPlayerSetupTurnBasedWithAOrRealTimeWithX()
        {
            using var game = OnCampaignPage();
            game.Press(0, Buttons.A);
            Assert.Equal(2, game.getMenu().getPage());
            Assert.True(game.D.turnBase);
            Assert.Equal(0, game.D.mission);
            Assert.Equal(new Point(14, 14), game.mapSize);
            game.Frame();
            game.Press(0, Buttons.Start);
            Assert.False(game.inMenu);
            game.Frame();

            // The return to the campaign page sets the menu state directly instead of using the
            // pad.
            game.inMenu = true;
            game.getMenu().setPage(9);
            game.Press(0, Buttons.DPadRight);
            // X instead of A on slot 1 starts it with turnBase false.
            game.Press(0, Buttons.X);
            Assert.Equal(2, game.getMenu().getPage());
            Assert.False(game.D.turnBase);
            Assert.Equal(1, game.D.mission);
        }

        [Fact]
        public void AWonMissionIsSavedAndLightsTheNextSlot()
        {
            using (var game = OnCampaignPage())
            {
                for (int i = 0; i < 3; i++) game.Press(0, Buttons.DPadRight);
                game.Press(0, Buttons.A);
                Map map = game.D.getMap();
                // Handing the three forts to camp 0 leaves no enemy, so the next update ends the
                // mission as a victory.
                foreach (var fort in new[] { new Point(10, 3), new Point(17, 3), new Point(3, 10) })
                    map.setCamp(fort, 0);
                game.D.update();
                Assert.True(game.D.finish && game.D.victory);
                PassDialogues(game);
                game.Press(0, Buttons.B);
                Assert.True(game.inMenu);
                Assert.Equal(0, game.getMenu().getPage());
            }
            // A new runner over the kept save finds mission 3 won and the campaign moved on to 4.
            using (var game = OnCampaignPage(freshSave: false))
            {
                Assert.True(game.getSaveManager().getVictory(3));
                Assert.Equal(4, game.getSaveManager().getCampaign());
                game.Frame();
            }
        }
    }
}
