/*
 * Keeps each colour's economy: tower counts by level, wood and stone tiles, gold, and the
 * headquarters position in pixels. reset sizes every array from D.playerMax and then calls init,
 * so it must run before any getter or adder. addLand turns a map decoration code into one of these
 * counters. gather then pays each colour gold from the counters once per turn, and getLand and
 * getTower sum them for other code.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace LittleKingdom
{
    class City
    {
        Game1 G;
        Data D;
        int[] team;
        Point[] pos, HQPos;
        /// <summary>
        /// Indexed [colour, level], where level 0 to 2 matches decoration codes 8 to 10 in addLand.
        /// </summary>
        int[,] towerNb;
        int[] woodNb, stoneNb;
        int[] gold;

        public City(Game1 G, Data D)
        {
            this.G = G;
            this.D = D;
        }

        internal void reset()
        {
            // The arrays are rebuilt here because D.playerMax can be 4 or 8, depending on the map
            // size chosen before reset.
            HQPos = new Point[D.playerMax];
            pos = new Point[D.playerMax];
            team = new int[D.playerMax];
            towerNb = new int[D.playerMax, 3];
            woodNb = new int[D.playerMax];
            stoneNb = new int[D.playerMax];
            gold = new int[D.playerMax];
            init();
        }

        public void init()
        {
            // Every colour starts a game with 10 gold. pos is set to (-1,-1), which marks it as
            // unplaced.
            for (int i = 0; i < D.playerMax; i++) gold[i] = 10;
            for (int i = 0; i < D.playerMax; i++) pos[i] = new Point(-1, -1);
        }

        internal Point getPos(int num)
        {
            return pos[num];
        }

        internal int getTowerNb(int num,int level)
        {
            return towerNb[num,level];
        }

        internal void addTower(int num, int level, int quantity)
        {
            towerNb[num, level] += quantity;
        }

        internal void addWood(int num, int quantity)
        {
            woodNb[num] += quantity;
        }

        internal void addStone(int num, int quantity)
        {
            stoneNb[num] += quantity;
        }

        internal void addGold(int num, int val)
        {
            gold[num] += val;
        }

        internal int getGold(int num)
        {
            return gold[num];
        }

        /// <summary>
        /// Any other decoration code is ignored, so the quantity can be negative to take land away.
        /// </summary>
        internal void addLand(int camp,int deco, int quantity)
        {
            if (deco == 2) addWood(camp, quantity);
            if (deco == 3) addStone(camp, quantity);
            if (deco == 8) addTower(camp, 0, quantity);
            if (deco == 9) addTower(camp, 1, quantity);
            if (deco == 10) addTower(camp, 2, quantity);
        }

        internal int getLand(int num)
        {
            return towerNb[num, 0] + towerNb[num, 1] + towerNb[num, 2] + woodNb[num] + stoneNb[num];
        }

        internal int getTower(int num)
        {
            return towerNb[num, 0] + towerNb[num, 1] + towerNb[num, 2];
        }

        /// <summary>
        /// Each tower of any level pays 1 gold, each wood tile pays 1 and each stone tile pays 2.
        /// For example, towers 2,1,0 with wood 3 and stone 1 give 2+1+0+3+2 = 8 gold.
        /// </summary>
        internal void gather()
        {
            for (int i = 0; i < D.playerMax; i++)
            {
                addGold(i, towerNb[i, 0]);addGold(i, towerNb[i, 1]);addGold(i, towerNb[i, 2]);
                addGold(i, woodNb[i]);addGold(i, stoneNb[i] * 2);
            }
        }

        /// <summary>
        /// Converts a cell to the pixel centre of that cell. With a case size of 40×30, cell (3,2)
        /// becomes (3·40+20, 2·30+15) = (140, 75).
        /// </summary>
        internal void setHQ(Point pos, int num)
        {
            HQPos[num] = new Point(pos.X * G.caseSize.X + G.caseSize.X/2, pos.Y * G.caseSize.Y+G.caseSize.Y/2);
        }

        internal Point getHQPos(int num)
        {
            return HQPos[num];
        }
    }
}
