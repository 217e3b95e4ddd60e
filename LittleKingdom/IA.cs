/*
 * Drives the camps that no player controls and, on request, routes a player troop toward its
 * objective, using breadth-first distance maps stored per camp in path. A single FIFO queue (list
 * and listVal, read index listMin, write index listMax) is shared by every search, so reset must
 * run before each search and only one search can run at a time. launch computes a distance map for
 * each non-playing camp, then moves troops toward lower distances. It then recruits on cells with
 * deco above 7 and lets those camps terraform ground-2 cells near their allies. movePos can also
 * rebuild a playing camp's path into a single route before stepping.
 */
using Microsoft.Xna.Framework;
namespace LittleKingdom {
    class IA {
        private Game1 G;
        private Data D;
        /// <summary>
        /// Step distance per camp and cell, -1 when unreached; troops move toward smaller values.
        /// </summary>
        private int [,,] path;
        /// <summary>
        /// One slot per cell is enough, because a cell enters the queue at most once per search:
        /// readList skips cells that already have a distance, and addList skips cells still
        /// pending.
        /// </summary>
        private Point [] list;
        private int [] listVal;
        private int listMin;
        private int listMax;
        public IA(Game1 G, Data D) {
            this.G = G;
            this.D = D;
            list = new Point[G.mapSize.X*G.mapSize.Y];
            listVal = new int[G.mapSize.X*G.mapSize.Y];
            path = new int[D.playerMax, G.mapSize.X, G.mapSize.Y];
            for(int camp=0; camp<D.playerMax; camp++) {
                reset(camp);
            }
        }
        /// <summary>
        /// Empties the shared queue and clears only this camp's distances; the maps of other camps
        /// stay intact.
        /// </summary>
        public void reset(int camp) {
            // reset list
            listMin = 0;
            listMax = 0;
            for(int x=0; x<G.mapSize.X; x++) {
                for(int y=0; y<G.mapSize.Y; y++) {
                    list[x + y*G.mapSize.X] = new Point(-1,-1);
                    path[camp, x, y] = -1;
                }
            }
        }
        /// <summary>
        /// Searches outward from to, which gets distance 0, until from receives a distance or the
        /// queue runs dry. setFinalPath then reduces the map to one route.
        /// </summary>
        public void setPath(int camp, Point from, Point to) {
            reset(camp);
            addList(to, 0);
            while(path[camp, from.X, from.Y] == -1 && listMin != listMax) {
                readList(camp);
            }
            setFinalPath(camp, from, to);
        }
        /// <summary>
        /// Turns the full distance map into a single route: the map is copied, the camp's path is
        /// cleared, and only the cells on one shortest chain from from to to are written back.
        /// </summary>
        private void setFinalPath(int camp, Point from, Point to) {
            int [,] pathTemp = new int [G.mapSize.X, G.mapSize.Y];
            // copy path
            for(int x=0; x<G.mapSize.X; x++) {
                for(int y=0; y<G.mapSize.Y; y++) {
                    pathTemp[x,y] = path[camp, x, y];
                }
            }
            reset(camp);
            // trouve case départ
            Point current = from;
            // from may never be reached, since readList refuses own cells that hold a troop, so
            // its value is taken as one more than its lowest reached neighbor. If no neighbor was
            // reached, 9999 remains, the route is marked impossible and path stays all -1.
            int path0 = 9999;
            for(int dir=0; dir<D.dirNb; dir++) {
                Point temp = D.getMap().getVoisin(current, dir);
                if(temp.X != -1 && pathTemp[temp.X, temp.Y] != -1
                    && pathTemp[temp.X, temp.Y] < path0) {
                    path0 = pathTemp[temp.X, temp.Y];
                }
            }
            pathTemp[current.X, current.Y] = path0+1;
            bool impossible = false;
            if(path0 == 9999) {
                impossible = true;
            }
            // Each step moves to a neighbor exactly one lower, taking the last such direction in
            // order. Example: if the best neighbor holds 4, from gets 5 and the route writes 5, 4,
            // 3, 2, 1 and finally 0 at to.
            while(to != current && !impossible) {
                path[camp, current.X, current.Y] = pathTemp[current.X, current.Y];
                // meilleur value
                int bestDir = -1;
                for(int dir=0; dir<D.dirNb; dir++) {
                    Point temp = D.getMap().getVoisin(current, dir);
                    if(temp.X != -1 && pathTemp[temp.X, temp.Y] == pathTemp[current.X, current.Y]-1) {
                        bestDir = dir;
                    }
                }
                // on va a case suivante
                current = D.getMap().getVoisin(current, bestDir);
            }
            if(!impossible) {
                path[camp, current.X, current.Y] = pathTemp[current.X, current.Y];
            }
        }
        /// <summary>
        /// Multi-source search for a camp no player controls: every candidate target is seeded at
        /// distance 0 and the queue is drained, so path ends up holding each reachable cell's
        /// distance to the nearest target.
        /// </summary>
        public void setPath(int camp) {
            reset(camp);
            // Chemin visant à devenir majoritaire
            for(int x=0; x<G.mapSize.X; x++) {
                for(int y=0; y<G.mapSize.Y; y++) {
                    Point pos = new Point(x,y);
                    // Candidates are non-allied cells with ground 0 and deco above 0. A cell
                    // without a troop always qualifies, and more land lets cells with higher deco
                    // or troop X qualify. Example: with land 20, a cell with deco 9 and a troop
                    // whose X is 1 fails the first two tests but passes deco < 10, so it is
                    // seeded. Repeat addList calls for a pending cell are ignored.
                    if(!D.isAlliedLand(camp, pos)
                        && D.getMap().getGround(pos) == 0
                        && D.getMap().getDeco(pos) > 0
                        ) {
                        int land = D.getCity().getLand(camp);
                        Point troup = D.getMap().getTroup(pos);
                        if(troup.X == -1) {
                            addList(pos, 0);
                        }
                        if(land > 5) {
                            if(D.getMap().getDeco(pos) < 9 || troup.X <= 0) {
                                addList(pos, 0);
                            }
                        }
                        if(land > 15) {
                            if(D.getMap().getDeco(pos) < 10 || troup.X <= 1) {
                                addList(pos, 0);
                            }
                        }
                        if(land > 30) {
                            if(D.getMap().getDeco(pos) < 11 || troup.X <= 2) {
                                addList(pos, 0);
                            }
                        }
                    }
                }
            }
            // lire list
            while(listMin != listMax) {
                readList(camp);
            }
        }
        /// <summary>
        /// Ten random interior samples. At each one, every non-playing camp with an ally near a
        /// ground-2 cell asks the map to terraform it.
        /// </summary>
        private void terraform() {
            for(int counter=0; counter<10; counter++) {
                Point pos = new Point();
                pos.X = D.getRandom().Next(G.mapSize.X-2)+1;
                pos.Y = D.getRandom().Next(G.mapSize.Y-2)+1;
                for(int camp=0; camp<D.playerMax; camp++) {
                    if(!D.isColorPlaying(camp)
                        && D.getMap().getGround(pos) == 2
                        && D.getMap().isNearAlly(pos, camp)
                        ) {
                        D.getMap().terraform(pos, camp);
                    }
                }
            }
        }
        /// <summary>
        /// Dequeues the head, fixes its distance and queues each unassigned ground-0 neighbor the
        /// camp may enter, at one more than the head's distance. Enterable cells are own cells
        /// without a troop, allied cells with deco below 1 and no troop, and non-allied cells with
        /// deco below 8 even if a troop stands there. FIFO order makes the stored values
        /// breadth-first step counts.
        /// </summary>
        private void readList(int camp) {
            // remove first elmt
            Point pos = list[listMin];
            path[camp, pos.X, pos.Y] = listVal[listMin];
            // check its neighboor
            for(int dir=0; dir<D.dirNb; dir++) {
                Point v = D.getMap().getVoisin(pos, dir);
                if(v.X != -1 && D.getMap().getGround(v) == 0 && path[camp, v.X, v.Y] == -1) {
                    bool ok = false;
                    if(D.getMap().getCamp(v) == camp && D.getMap().getTroup(v).X == -1) {
                        ok = true;
                    }
                    if(D.isAlliedLand(camp, v)
                        && D.getMap().getDeco(v) < 1
                        && D.getMap().getTroup(v).X == -1
                        ) {
                        ok = true;
                    }
                    else if(!D.isAlliedLand(camp, v)
                        && D.getMap().getDeco(v) < 8
                        ) {
                        ok = true;
                    }
                    if(ok) {
                        addList(v, listVal[listMin]+1);
                    }
                }
            }
            // increase readPos
            listMin++;
        }
        /// <summary>
        /// Appends pos with val unless pos is already pending between listMin and listMax.
        /// </summary>
        private void addList(Point pos, int val) {
            bool exist = false;
            for(int x=listMin; x<listMax; x++) {
                if(list[x] == pos) {
                    exist = true;
                }
            }
            if(!exist) {
                list[listMax] = pos;
                listVal[listMax] = val;
                listMax++;
            }
        }
        /// <summary>
        /// Order matters: the distance maps are refreshed before move reads them, and recruiting
        /// and terraforming follow the moves.
        /// </summary>
        internal void launch() {
            for(int camp=0; camp<D.playerMax; camp++) {
                if(!D.isColorPlaying(camp)) {
                    setPath(camp);
                }
            }
            move();
            recruit();
            terraform();
        }
        /// <summary>
        /// Visits every cell column by column and tries to move whatever stands there.
        /// </summary>
        private void move() {
            for(int x=0; x<G.mapSize.X; x++) {
                for(int y=0; y<G.mapSize.Y; y++) {
                    Point pos = new Point(x,y);
                    movePos(pos);
                }
            }
        }
        /// <summary>
        /// Moves the troop at pos one step toward a smaller path value for its camp.
        /// </summary>
        public void movePos(Point pos) {
            Point v = new Point(-1,-1);
            int camp = D.getMap().getCamp(pos);
            if(isMoving(camp,pos)) {
                Point troup = D.getMap().getTroup(pos);
                int landCityMultipli = D.getCity().getLand(camp)/5;
                int deco = D.getMap().getDeco(pos);
                int gold = D.getCity().getGold(camp);
                if(troup.X != -1) { // si unité sur la case
                    // peut bouger ?
                    bool move = false;
                    // && binds tighter than ||, so a troop on a cell with deco below 8 always
                    // moves. On deco 8 or more, a troop moves only if it is strong enough ((X+1)*Y
                    // above land/5, or Y above 2) and its camp has more than (deco-7)*10 gold.
                    // Example: deco 9, land 25, troop (1,3): 2*3 = 6 > 5, and gold must exceed 20.
                    if(deco > 7
                        && ((troup.X+1)*troup.Y > landCityMultipli || troup.Y > 2)
                        && gold > (deco-7)*10
                        || deco < 8
                        ) {
                        move = true;
                    }
                    if(D.isColorPlaying(camp)) {
                        move = true;
                    }
                    if(move) {
                        // lance a faire vers le chemin le plus petit
                        int vPath = this.path[camp, pos.X, pos.Y];
                        int bestDir = -1;
                        if(vPath == -1) { vPath = 999;}
                        bool bougerOk = false;
                        for(int dir=0; dir<D.dirNb; dir++) {
                            v = D.getMap().getVoisin(pos, dir);
                            if(v.X != -1 && this.path[camp, v.X, v.Y] != -1 && this.path[camp, v.X, v.Y] < vPath) {
                                bougerOk = true;
                                vPath = this.path[camp, v.X, v.Y];
                                bestDir = dir;
                            }
                        }
                        if(bougerOk) {
                            v = D.getMap().getVoisin(pos, bestDir);
                            D.getMap().moveTroup(camp, pos, v);
                            // When a troop of a non-playing camp leaves a cell with deco above 7,
                            // a new troop is created on the cell it left.
                            if(deco > 7 && !D.isColorPlaying(camp)) {
                                D.createTroup(pos, camp);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Camps no player controls always move. A playing camp moves only when the cell has an
        /// objective, and this check then rebuilds that camp's path into a single route toward the
        /// objective, overwriting the camp's previous map.
        /// </summary>
        private bool isMoving(int camp, Point pos) {
            if(camp != -1) {
                if(!D.isColorPlaying(camp)) {
                    return true;
                }
                else if(D.isColorPlaying(camp)) {
                    Point obj = D.getMap().getObjectif(pos);
                    if(obj.X != -1) {
                        setPath(camp, pos, obj);
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Fifty random interior samples; a non-playing camp that owns a sampled cell with deco
        /// above 7 gets a troop created there.
        /// </summary>
        private void recruit() {
            for(int counter=0; counter<50; counter++) {
                Point pos = new Point();
                pos.X = D.getRandom().Next(G.mapSize.X-2)+1;
                pos.Y = D.getRandom().Next(G.mapSize.Y-2)+1;
                int camp = D.getMap().getCamp(pos);
                if(camp != -1
                    && !D.isColorPlaying(camp)
                    && D.getMap().getDeco(pos) > 7
                    ) {
                    D.createTroup(pos, camp);
                }
            }
        }
        /// <summary>
        /// Raw distance for a camp and cell; -1 means the last search for that camp did not reach
        /// it.
        /// </summary>
        internal int getPath(int camp, Point pos) {
            return path[camp, pos.X, pos.Y];
        }
    }
}
