/*
 * Checks the core rules on live games built by GameRunner: combat between adjacent troops, gold
 * income and recruiting, fog of war, and path lengths. Each test changes map squares directly,
 * calls one rule method, then reads the result back through the same Map, City or IA getters.
 * Three of the tests start from PlayTests.Tutorial; the fog test loads map 2 itself.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace LittleKingdom.Tests
{
    /// <summary>
    /// The rules play rests on, on the first tutorial's map (14 x 14, camp 0's fort at (3, 3)).
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Puts a troop of the given camp on a square. The camp is set with setCampShort rather
        /// than setCamp.
        /// </summary>
        static void Put(Map map, Point pos, int camp, Point troup)
        {
            map.setCampShort(pos, camp);
            map.setTroup(pos, troup);
        }

        [Fact]
        public void AnAttackCostsBothSidesTheWeakerStrengthAndTheWinnerMovesIn()
        {
            // Each test builds and disposes its own game, so changes to the map stay in that test.
            using var game = PlayTests.Tutorial(new GameRunner().Started());
            Map map = game.D.getMap();
            Point from = new Point(5, 5), to = new Point(6, 5);
            Put(map, from, 0, new Point(1, 3));
            Put(map, to, 1, new Point(0, 4));
            // In the first case the attacker is expected to take the square, leaving its old
            // square empty as (-1, -1) and the troop marked as moved.
            map.moveTroup(0, from, to);
            Assert.Equal(new Point(-1, -1), map.getTroup(from));
            Assert.Equal(new Point(1, 1), map.getTroup(to));
            Assert.Equal(0, map.getCamp(to));
            Assert.True(map.hasMoved(to));

            from = new Point(5, 7); to = new Point(6, 7);
            Put(map, from, 0, new Point(0, 2));
            Put(map, to, 1, new Point(1, 3));
            // In the second case the defender is expected to keep its square and camp, with only
            // its troop changed.
            map.moveTroup(0, from, to);
            Assert.Equal(new Point(-1, -1), map.getTroup(from));
            Assert.Equal(new Point(1, 2), map.getTroup(to));
            Assert.Equal(1, map.getCamp(to));
        }

        [Fact]
        public void IncomePaysOneGoldAFortOrForestAndTwoAQuarryAndRecruitingCostsByFortLevel()
        {
            using var game = PlayTests.Tutorial(new GameRunner().Started());
            Data D = game.D;
            Map map = D.getMap();
            Point forest = Point.Zero, quarry = Point.Zero;
            // Scans the inner squares for a deco of 2 and a deco of 3, keeping the last match of
            // each; if none is found the point stays at Point.Zero.
            for (int x = 1; x < 13; x++)
                for (int y = 1; y < 13; y++)
                {
                    if (map.getDeco(new Point(x, y)) == 2) forest = new Point(x, y);
                    if (map.getDeco(new Point(x, y)) == 3) quarry = new Point(x, y);
                }
            map.setCamp(forest, 0);
            map.setCamp(quarry, 0);
            // The expected 14 counts the forest and quarry that camp 0 now owns.
            D.getCity().gather();
            Assert.Equal(14, D.getCity().getGold(0));

            Point fort = new Point(3, 3);
            // Clears the fort's troop so the square is free for a new recruit.
            map.setDeco(fort, 10);
            map.setTroup(fort, new Point(-1, -1));
            D.getCity().addGold(0, 15);
            // After income, 14 plus 15 leaves 29 gold, which is not enough to recruit here.
            Assert.False(D.canCreateTroup(fort, 0));
            D.getCity().addGold(0, 1);
            // With 30 gold recruiting succeeds, and the final check expects the whole 30 to be
            // spent.
            D.createTroup(fort, 0);
            Assert.Equal(new Point(2, 1), map.getTroup(fort));
            Assert.Equal(0, D.getCity().getGold(0));
        }

        [Fact]
        public void FogClearsAroundOwnAndAlliedLandsAndSeenLandTurnsToShadow()
        {
            using var game = new GameRunner().Started();
            Data D = game.D;
            D.loadMap(2);
            // Map 2 is loaded and set up by hand here, without the tutorial setup.
            D.setParam();
            D.init();
            Map map = D.getMap();
            Assert.Equal(0, map.getFog(new Point(4, 3)));
            Assert.Equal(0, map.getFog(new Point(10, 3)));
            Assert.Equal(2, map.getFog(new Point(10, 10)));

            Point land = new Point(7, 9);
            map.setCamp(land, 0);
            Assert.Equal(0, map.getFog(new Point(7, 10)));
            map.setCampShort(land, 2);
            // setCampShort hands the land to camp 2, and newTurn recomputes fog, so the square
            // camp 0 has already seen reads 1 instead of 0.
            map.newTurn();
            Assert.Equal(1, map.getFog(land));
            Assert.Equal(0, map.getFog(new Point(3, 3)));
            Assert.Equal(2, map.getFog(new Point(10, 10)));
        }

        [Fact]
        public void PathsRunOverLandAroundWaterAndNotAtAllToAnIslandOfWater()
        {
            using var game = PlayTests.Tutorial(new GameRunner().Started());
            Data D = game.D;
            Map map = D.getMap();
            IA ia = D.getIA();
            Point from = new Point(3, 7), to = new Point(6, 7);
            // setPath fills path values from the start square to the target, and getPath reads the
            // value stored at a square; here the straight route gives 3.
            ia.setPath(0, from, to);
            Assert.Equal(3, ia.getPath(0, from));

            // Turns a column of squares into ground 2, so the route has to go around it and those
            // squares get -1.
            for (int y = 5; y < 10; y++) map.setGround(new Point(5, y), 2);
            ia.setPath(0, from, to);
            Assert.True(ia.getPath(0, from) > 3);
            for (int y = 5; y < 10; y++) Assert.Equal(-1, ia.getPath(0, new Point(5, y)));

            // Setting all six neighbours of the target to ground 2 leaves it unreachable, so the
            // start square gets -1.
            for (int dir = 0; dir < 6; dir++) map.setGround(map.getVoisin(to, dir), 2);
            ia.setPath(0, from, to);
            Assert.Equal(-1, ia.getPath(0, from));
        }
    }
}
