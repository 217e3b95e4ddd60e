/*
 * Builds a random tile map in two grids, ground and deco, and then copies them into the Map taken
 * from Data. generate runs a fixed pipeline: it clears ground to 0, fills the border and a ragged
 * band inside it with 2, stamps lakes with rivers and flips 50 random cells. It then scatters two
 * decoration types, strips decoration from ground-2 cells and pushes every cell to the map. All
 * helpers read and write the same grids and find neighbors through map.getVoisin over D.dirNb
 * directions; generateArea and generateRiver treat an X of -1 as no neighbor.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace LittleKingdom {
    class Generator {
        private Game1 G;
        private Data D;
        private Map map;
        private Random R;
        /// <summary>
        /// Per-cell ground value; this class writes only 0 and 2, and 0 is the value that the lake
        /// step and generateArea test for before writing.
        /// </summary>
        private int [,] ground;
        /// <summary>
        /// Per-cell decoration type, where 0 means none; a cell only receives a new type while it
        /// is still 0.
        /// </summary>
        private int [,] deco;
        private int [,] walkable;
        private int [,] blocked;
        public Generator(Game1 G, Data D) {
            this.G = G;
            this.D = D;
            map = D.getMap();
            R = new Random();
        }
        /// <summary>
        /// The grids are reallocated on each call, so every run starts from zeroed arrays sized to
        /// G.mapSize. Order matters: lakes are placed only on cells still 0 after the sea pass, and
        /// deleteDeco must follow both generateDeco calls so that decoration on ground 2 is removed
        /// before setGround copies the grids.
        /// </summary>
        internal void generate() {
            ground = new int [G.mapSize.X, G.mapSize.Y];
            deco = new int [G.mapSize.X, G.mapSize.Y];
            walkable = new int [G.mapSize.X, G.mapSize.Y];
            blocked = new int [G.mapSize.X, G.mapSize.Y];
            generateEmpty();
            generateSea();
            generateLake();
            inverseGround();
            // Worked counts: with D.resources 1 on a map 40 wide, this places 2*40/4 = 20 type-3
            // cells and the next line places 2*40*2 = 160 type-2 cells. A radius of 0 makes each
            // placement a single cell, and some of them are cleared later by deleteDeco.
            generateDeco(3, (D.resources + 1) * G.mapSize.X / 4, 0);
            generateDeco(2, (D.resources + 1) * G.mapSize.X * 2, 0);
            deleteDeco();
            setGround();
        }
        private void deleteDeco() {
            for(int x=0; x<G.mapSize.X; x++) {
                for(int y=0; y<G.mapSize.Y; y++) {
                    if(ground[x,y] == 2) {
                        deco[x,y] = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Picks 50 random interior cells (coordinates 1 to size-2) and toggles each one: 0 becomes
        /// 2 and any other value becomes 0. The same pass therefore drops lone ground-2 cells into
        /// open ground and opens gaps in lakes and coast. A cell that is picked twice flips back.
        /// </summary>
        private void inverseGround() {
            Point pos;
            for(int x=0; x<50; x++) {
                pos.X = R.Next(G.mapSize.X-2)+1;
                pos.Y = R.Next(G.mapSize.Y-2)+1;
                if(ground[pos.X, pos.Y] == 0) {
                    ground[pos.X, pos.Y] = 2;
                }
                else {
                    ground[pos.X, pos.Y] = 0;
                }
            }
        }
        private void generateEmpty() {
            for(int x=0; x<G.mapSize.X; x++) {
                for(int y=0; y<G.mapSize.Y; y++) {
                    ground[x,y] = 0;
                }
            }
        }
        /// <summary>
        /// Makes up to 100 attempts to place 3*D.land lakes; an attempt counts only if its center
        /// still has ground 0.
        /// </summary>
        private void generateLake() {
            int mult = 3;
            int nbrLake = mult * D.land;
            int current = 0;
            Point pos = new Point();
            for(int x=0; current<nbrLake && x<100; x++) {
                // Keeps the center at least d = 3+2*D.size cells from every edge, because
                // R.Next(X-2d)+d yields d..X-d-1. For example, size 1 gives d = 5, so x runs from
                // 5 to 34 on a 40-wide map.
                int distLake = 3+D.size*2;
                pos.X = R.Next(G.mapSize.X-distLake*2) + distLake;
                pos.Y = R.Next(G.mapSize.Y-distLake*2) + distLake;
                if(ground[pos.X, pos.Y] == 0) {
                    // Sets every cell within D.size+1 neighbor steps that is still 0 to 2, then
                    // launches 10 random river walks from the center.
                    generateArea(pos, 2, -1, D.size+1);
                    for(int t=0;t<10;t++) {
                        generateRiver(pos, t, 15);
                    }
                    current++;
                }
            }
        }
        /// <summary>
        /// Random walk of at most dist steps from pos. It succeeds on reaching a ground-1 cell, or
        /// a ground-2 cell once fewer than 5 steps remain. On success, each cell of the walk is set
        /// to 2 as the recursion unwinds, so only completed walks leave a river. Starting with dist
        /// 15, ground 2 met within the first 10 steps does not end the walk. Running out of steps
        /// or stepping off the map returns false and changes nothing.
        /// </summary>
        private bool generateRiver(Point pos, int dir, int dist) {
            bool success = false;
            if(dist > 0) {
                if(ground[pos.X, pos.Y] == 1) {
                    return true;
                }
                if(dist < 5 && ground[pos.X, pos.Y] == 2) {
                    return true;
                }
                Point neighbor = map.getVoisin(pos, R.Next(D.dirNb));
                if(neighbor.X != -1) {
                    success = generateRiver(neighbor, dir, dist-1);
                    if(success) {
                        ground[pos.X, pos.Y] = 2;
                    }
                    return success;
                }
            }
            return false;
        }
        /// <summary>
        /// Places max decoration seeds on random cells whose deco is 0, each grown by generateArea
        /// with radius dist; a draw that lands on a taken cell is retried without being counted.
        /// </summary>
        private void generateDeco(int type, int max, int dist) {
            int current = 0;
            Point pos = new Point();
            while(current < max) {
                pos.X = R.Next(G.mapSize.X);
                pos.Y = R.Next(G.mapSize.Y);
                if(deco[pos.X, pos.Y] == 0) {
                    generateArea(pos, -1, type, dist);
                    current++;
                }
            }
        }
        /// <summary>
        /// First sets every border cell to 2. Then addProba runs over the two bands just inside
        /// each edge, and each band is swept twice because i starts the sweep at 1 or 2. Cells
        /// beside many ground-2 neighbors are more likely to turn 2, so the edge grows inward
        /// unevenly.
        /// </summary>
        private void generateSea() {
            for(int x=0; x<G.mapSize.X; x++) {
                for(int y=0; y<G.mapSize.Y; y++) {
                    if(x == 0 || y == 0 || x == G.mapSize.X-1 || y == G.mapSize.Y-1) {
                        ground[x,y] = 2;
                    }
                }
            }
            for(int i=1; i<3; i++) {
                for(int j=1; j<3; j++) {
                    for(int x=i; x<G.mapSize.X-1; x++) {
                        addProba(new Point(j, x), 2, -1);
                        addProba(new Point(G.mapSize.X-j-1, x), 2, -1);
                        addProba(new Point(x, j), 2, -1);
                        addProba(new Point(x, G.mapSize.Y-j-1), 2, -1);
                    }
                }
            }
        }
        /// <summary>
        /// Counts the neighbors that match the requested ground or deco value (-1 skips that layer)
        /// and sets the cell only if the count beats a roll from 1 to D.dirNb. With D.dirNb 6 and
        /// three matches, rolls 1 and 2 succeed, a 2 in 6 chance. A cell with one match or none
        /// never changes. Returns whether the cell was set.
        /// </summary>
        private bool addProba(Point pos, int ground, int deco) {
            int nbr = 0;
            // nombre de voisins
            for(int dir=0; dir<D.dirNb; dir++) {
                Point v = map.getVoisin(pos, dir);
                if(ground != -1 && this.ground[v.X, v.Y] == ground) {
                    nbr++;
                }
                if(deco != -1 && this.deco[v.X, v.Y] == deco) {
                    nbr++;
                }
            }
            // proba d'avoir une case
            int alea = R.Next(D.dirNb)+1;
            if(nbr > alea) {
                if(ground != -1) {
                    this.ground[pos.X, pos.Y] = ground;
                }
                if(deco != -1) {
                    this.deco[pos.X, pos.Y] = deco;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Copies both grids cell by cell into the Map; this is the only step that makes the result
        /// visible outside this class.
        /// </summary>
        private void setGround() {
            for(int x=0; x<G.mapSize.X; x++) {
                for(int y=0; y<G.mapSize.Y; y++) {
                    Point pos = new Point(x,y);
                    map.setGround(pos, ground[x,y]);
                    map.setDeco(pos, deco[x,y]);
                }
            }
        }
        /// <summary>
        /// Recursively stamps ground and/or deco (-1 skips a layer) on pos and on every cell
        /// reachable within dist neighbor steps. It only overwrites cells still at 0, so values
        /// written earlier win. A dist of 0 touches only pos.
        /// </summary>
        private void generateArea(Point pos, int ground, int deco, int dist) {
            if(dist >= 0) {
                if(ground != -1 && this.ground[pos.X, pos.Y] == 0) {
                    this.ground[pos.X, pos.Y] = ground;
                }
                if(deco != -1 && this.deco[pos.X, pos.Y] == 0) {
                    this.deco[pos.X, pos.Y] = deco;
                }
                for(int d=0; d<D.dirNb; d++) {
                    Point p = map.getVoisin(pos, d);
                    if(p.X != -1) {
                        generateArea(p, ground, deco, dist-1);
                    }
                }
            }
        }
    }
}
