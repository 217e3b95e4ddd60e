/*
 * Plays games through GameRunner: custom game rows, player setup with several pads, a turn-based
 * tutorial turn, real-time turns, pause, victory, defeat and the map editor. Helpers chain the
 * menu presses that reach each state. To reach an end, tests change cell owners through Map and
 * call Data.update directly. Tests that restart with freshSave false check what the first runner
 * saved.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LittleKingdom.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Main menu, Custom game, then A on its first row and Start: a random map, in play.
        /// </summary>
        static GameRunner CustomGame(GameRunner game)
        {
            // Start on player setup begins play on the map the custom page built.
            PlayerSetup(game);
            game.Press(0, Buttons.Start);
            Assert.False(game.inMenu);
            return game;
        }

        /// <summary>
        /// Main menu, Custom game, then A on its first row: player setup.
        /// </summary>
        static void PlayerSetup(GameRunner game)
        {
            // Down to the second main menu entry, A for the custom page, then A on its first row.
            game.Press(0, Buttons.DPadDown);
            game.Press(0, Buttons.A);
            game.Press(0, Buttons.A);
        }

        /// <summary>
        /// Campaign, the first tutorial through player setup, its dialogues passed.
        /// </summary>
        internal static GameRunner Tutorial(GameRunner game)
        {
            // A opens the campaign, A on slot 0 reaches player setup for mission 0, and Start
            // begins it; pause must be off once the opening dialogues are passed.
            game.Press(0, Buttons.A);
            game.Press(0, Buttons.A);
            game.Press(0, Buttons.Start);
            CampaignTests.PassDialogues(game);
            Assert.False(game.pause);
            return game;
        }

        /// <summary>
        /// Each step is one full press and release.
        /// </summary>
        static void Move(GameRunner game, Buttons direction, int steps)
        {
            for (int i = 0; i < steps; i++) game.Press(0, direction);
        }

        static Point[] Owned(Map map, Point size, Func<int, bool> camp)
        {
            // Index i becomes column i / Y and row i % Y, so each cell of an X by Y map is visited
            // once; on a 14 by 14 map, i = 15 gives (1, 1).
            return Enumerable.Range(0, size.X * size.Y).Select(i => new Point(i / size.Y, i % size.Y))
                .Where(p => camp(map.getCamp(p))).ToArray();
        }

        [Fact]
        public void CustomGameRowsRegenerateTheMapAndCycleFogAndRealTime()
        {
            using var game = new GameRunner().Started();
            game.Press(0, Buttons.DPadDown);
            game.Press(0, Buttons.A);
            Map map = game.D.getMap();
            int[,] ground = map.getGround();

            // X rebuilds the map, so getGround then returns a different array.
            game.Press(0, Buttons.X);
            Assert.NotSame(ground, map.getGround());
            // Three rows down, A sets a 14 by 14 map with four cells whose camp is not -1.
            Move(game, Buttons.DPadDown, 3);
            game.Press(0, Buttons.A);
            Assert.Equal(new Point(14, 14), game.mapSize);
            Assert.Equal(4, Owned(map, game.mapSize, c => c != -1).Length);
            // The next two rows set fog to 2 and turn turnBase off.
            game.Press(0, Buttons.DPadDown);
            game.Press(0, Buttons.A);
            Assert.Equal(2, game.D.fog);
            game.Press(0, Buttons.DPadDown);
            game.Press(0, Buttons.A);
            Assert.False(game.D.turnBase);
            game.Frame();

            // The last row goes on to player setup, page 2, and keeps the 14 by 14 map.
            game.Press(0, Buttons.DPadDown);
            game.Press(0, Buttons.A);
            Assert.Equal(2, game.getMenu().getPage());
            Assert.Equal(new Point(14, 14), game.mapSize);
        }

        [Fact]
        public void PlayerSetupJoinsAndLeavesPadsPicksColoursAndTeamsAndStartBegins()
        {
            using var game = new GameRunner().Started();
            PlayerSetup(game);
            Data D = game.D;

            // Start on pad 1 joins it as a second player; Back removes it.
            game.Press(1, Buttons.Start);
            Assert.True(D.isPlaying(1));
            Assert.Equal(2, game.playerNb);
            game.Press(1, Buttons.Back);
            Assert.False(D.isPlaying(1));
            Assert.Equal(1, game.playerNb);

            game.Press(1, Buttons.Start);
            // Pad 0's A sets its colour to 0, then to 2 one row lower, while pad 1's A gives it
            // colour 1.
            game.Press(0, Buttons.DPadDown);
            game.Press(0, Buttons.A);
            Assert.Equal(0, D.getPlayerColor(0));
            game.Press(0, Buttons.DPadDown);
            game.Press(0, Buttons.A);
            Assert.Equal(2, D.getPlayerColor(0));
            game.Press(1, Buttons.A);
            Assert.Equal(1, D.getPlayerColor(1));
            // One step right, then A, sets team entry 2 to 4.
            game.Press(0, Buttons.DPadRight);
            game.Press(0, Buttons.A);
            Assert.Equal(4, D.getTeam(2));
            game.Frame();

            // Start from pad 1 begins the game with player 0's cursor on the HQ of colour 2, the
            // colour it picked.
            game.Press(1, Buttons.Start);
            Assert.False(game.inMenu);
            Assert.Equal(D.getCity().getHQPos(2), D.getCursor(0));
        }

        [Fact]
        public void TurnBasedPlayOrdersATroopRecruitsTerraformsAndEndsTheTurn()
        {
            using var game = Tutorial(new GameRunner().Started());
            Data D = game.D;
            Map map = D.getMap();
            Point fort = new Point(3, 3);
            // The tutorial starts player 0's cursor on the fort at (3,3).
            Assert.Equal(fort, D.getCase(D.getCursor(0)));

            // A selects the fort, and 16 DPadRight presses carry the cursor to (4,3), one path
            // step away.
            game.Press(0, Buttons.A);
            Assert.Equal(fort, D.select[0]);
            Move(game, Buttons.DPadRight, 16);
            Assert.Equal(1, D.getIA().getPath(0, new Point(4, 3)));
            // A there clears the selection and sends troop (0,1) to (4,3) with (5,3) as its goal;
            // dialogue 4 follows.
            game.Press(0, Buttons.A);
            Assert.Equal(new Point(-1, -1), D.select[0]);
            Assert.Equal(new Point(0, 1), map.getTroup(new Point(4, 3)));
            Assert.Equal(new Point(5, 3), map.getObjectif(new Point(4, 3)));
            Assert.Equal(4, D.getTexte().getBeingRead());
            game.Frame();
            CampaignTests.PassDialogues(game);

            // Back on the fort, X recruits a troop there and gold drops to 0.
            Move(game, Buttons.DPadLeft, 16);
            game.Press(0, Buttons.X);
            Assert.Equal(new Point(0, 1), map.getTroup(fort));
            Assert.Equal(0, D.getCity().getGold(0));
            CampaignTests.PassDialogues(game);

            // With 50 gold added, 30 left presses reach a cell of ground 2; B turns it into ground
            // 0 of camp 0 and spends all 50.
            D.getCity().addGold(0, 50);
            Move(game, Buttons.DPadLeft, 30);
            Point water = D.getCase(D.getCursor(0));
            Assert.Equal(2, map.getGround(water));
            game.Press(0, Buttons.B);
            Assert.Equal(0, map.getGround(water));
            Assert.Equal(0, map.getCamp(water));
            Assert.Equal(0, D.getCity().getGold(0));

            // Y ends the turn: turn 1, the troop moves on to (5,3), gold goes from 0 to 1 and
            // dialogue 5 starts.
            game.Press(0, Buttons.Y);
            Assert.Equal(1, D.getTurnNum());
            Assert.Equal(new Point(0, 1), map.getTroup(new Point(5, 3)));
            Assert.Equal(2, map.getTroup(1));
            Assert.Equal(1, D.getCity().getGold(0));
            Assert.Equal(5, D.getTexte().getBeingRead());
            game.Frame();
            // (4,3), now camp 0, shares its deco with (4,5), so the differing pixels come from the
            // owner drawn on the cell.
            Point left = new Point(4, 3), plain = new Point(4, 5);
            Assert.Equal(0, map.getCamp(left));
            Assert.Equal(map.getDeco(plain), map.getDeco(left));
            Assert.NotEqual(game.Pixel(plain), game.Pixel(left));
        }

        [Fact]
        public void RealTimeTurnsPassOnTheTimerExceptDuringPause()
        {
            using var game = new GameRunner().Started();
            // These presses go from the custom page to a started game whose turns pass on a timer.
            game.Press(0, Buttons.DPadDown);
            game.Press(0, Buttons.A);
            game.Press(0, Buttons.DPadUp);
            game.Press(0, Buttons.A);
            game.Press(0, Buttons.DPadDown);
            game.Press(0, Buttons.A);
            game.Press(0, Buttons.Start);
            Data D = game.D;

            // 61 updates pass the first turn; while paused, 200 more leave the turn count alone.
            for (int i = 0; i < 61; i++) D.update();
            Assert.Equal(1, D.getTurnNum());
            game.pause = true;
            for (int i = 0; i < 200; i++) D.update();
            Assert.Equal(1, D.getTurnNum());
            game.pause = false;
            // The next turn comes after 60 updates plus 5 per land of player 0's colour, plus one
            // to cross it; with 3 land, 76 updates.
            int wait = (60 + D.getCity().getLand(D.getPlayerColor(0)) * 5) + 1;
            for (int i = 0; i < wait; i++) D.update();
            Assert.Equal(2, D.getTurnNum());
        }

        [Fact]
        public void PauseResumesWithAAndBackRemovesThePadTheLastOneEndingTheGame()
        {
            using var game = new GameRunner().Started();
            PlayerSetup(game);
            // Pad 1 joins and picks a colour with A, then pad 0's Start begins the game.
            game.Press(1, Buttons.Start);
            game.Press(1, Buttons.A);
            game.Press(0, Buttons.Start);

            // Start on a pad pauses and A resumes.
            game.Press(1, Buttons.Start);
            Assert.True(game.pause);
            game.Frame();
            game.Press(1, Buttons.A);
            Assert.False(game.pause);
            // Start then Back drops pad 1 and lifts the pause, while play goes on for pad 0.
            game.Press(1, Buttons.Start);
            game.Press(1, Buttons.Back);
            Assert.False(game.D.isPlaying(1));
            Assert.False(game.pause);
            Assert.False(game.inMenu);

            // Back from the last pad ends the game and returns to the main menu.
            game.Press(0, Buttons.Start);
            game.Press(0, Buttons.Back);
            Assert.True(game.inMenu);
            Assert.Equal(0, game.getMenu().getPage());
        }

        [Fact]
        public void ACustomGameWonWithTheLastEnemyGoneShowsVictoryAndBReturnsToTheMenu()
        {
            using var game = CustomGame(new GameRunner().Started());
            Map map = game.D.getMap();
            // Every cell of a camp above 0 goes to camp 0, so one update ends in victory.
            foreach (Point p in Owned(map, game.mapSize, c => c > 0)) map.setCamp(p, 0);
            game.D.update();
            Assert.True(game.D.finish && game.D.victory);
            game.Frame();
            game.Press(0, Buttons.B);
            Assert.True(game.inMenu);
            Assert.Equal(0, game.getMenu().getPage());
        }

        [Fact]
        public void AMissionLostToASingleEnemyTeamIsADefeatAndIsNotSaved()
        {
            using (var game = new GameRunner().Started())
            {
                // Campaign slot 3.
                game.Press(0, Buttons.A);
                Move(game, Buttons.DPadRight, 3);
                game.Press(0, Buttons.A);
                Map map = game.D.getMap();
                // Every owned cell goes to camp 7, the single enemy camp, so the update ends the
                // mission without victory.
                foreach (Point p in Owned(map, game.mapSize, c => c != -1 && c != 7)) map.setCamp(p, 7);
                game.D.update();
                Assert.True(game.D.finish);
                Assert.False(game.D.victory);
                CampaignTests.PassDialogues(game);
                game.Press(0, Buttons.B);
                Assert.True(game.inMenu);
            }
            // After the restart, mission 3 is not recorded as won and the campaign stays at 3.
            using (var game = new GameRunner(freshSave: false).Started())
            {
                Assert.False(game.getSaveManager().getVictory(3));
                Assert.Equal(3, game.getSaveManager().getCampaign());
            }
        }

        [Fact]
        public void WithEveryMissionWonTheCampaignPageStillOpens()
        {
            using var game = new GameRunner().Started();
            // With missions 3 to 10 marked won before the page opens, getCampaign reports 10.
            for (int mission = 3; mission <= 10; mission++) game.getSaveManager().setVictory(mission);
            game.Press(0, Buttons.A);
            Assert.Equal(9, game.getMenu().getPage());
            game.Frame();
            Assert.Equal(10, game.getSaveManager().getCampaign());
        }

        [Fact]
        public void TheEditorPaintsAndBackSavesAMapThatSlotElevenReloadsOnlyOnceBought()
        {
            Point cell = new Point(2, 2);
            using (var game = new GameRunner().Started())
            {
                // Y on the campaign page opens the editor on page 7; 12 presses down and 20 right
                // bring the cursor to (2,2).
                game.Press(0, Buttons.A);
                game.Press(0, Buttons.Y);
                Assert.Equal(7, game.getMenu().getPage());
                Move(game, Buttons.DPadDown, 12);
                Move(game, Buttons.DPadRight, 20);
                Data D = game.D;
                Map map = D.getMap();
                Assert.Equal(cell, D.getCase(D.getCursor(0)));

                // Shoulders set the ground, held triggers the deco, X twice sets deco 9 and Y sets
                // camp 0 on the cell under the cursor.
                game.Press(0, Buttons.RightShoulder);
                Assert.Equal(2, map.getGround(cell));
                game.Press(0, Buttons.LeftShoulder);
                Assert.Equal(0, map.getGround(cell));
                game.Hold(0, 0, 1);
                Assert.Equal(2, map.getDeco(cell));
                game.Hold(0, 1, 0);
                Assert.Equal(3, map.getDeco(cell));
                game.Press(0, Buttons.X);
                game.Press(0, Buttons.X);
                Assert.Equal(9, map.getDeco(cell));
                game.Press(0, Buttons.Y);
                Assert.Equal(0, map.getCamp(cell));
                game.Frame();
                // Back saves the edited map, then Start goes on to player setup.
                game.Press(0, Buttons.Back);
                Assert.True(game.getSaveManager().getMapSaved());
                game.Press(0, Buttons.Start);
                Assert.Equal(2, game.getMenu().getPage());
            }
            using (var game = new GameRunner(freshSave: false).Started())
            {
                game.Press(0, Buttons.A);
                // These presses reach the saved-map slot; in trial mode A leaves the menu on page
                // 9.
                Move(game, Buttons.DPadRight, 5);
                game.Press(0, Buttons.DPadDown);
                game.Press(0, Buttons.A);
                Assert.Equal(9, game.getMenu().getPage());
                try
                {
                    // Once bought, and after one Update and Frame, A loads the saved map as
                    // mission -1 with the painted cell kept; finally restores the shared trial
                    // flag.
                    Guide.SimulateTrialMode = false;
                    game.Step();
                    game.Frame();
                    game.Press(0, Buttons.A);
                }
                finally
                {
                    Guide.SimulateTrialMode = true;
                }
                Assert.Equal(2, game.getMenu().getPage());
                Assert.Equal(-1, game.D.mission);
                Assert.Equal(9, game.D.getMap().getDeco(cell));
                Assert.Equal(0, game.D.getMap().getCamp(cell));
            }
        }
    }
}
