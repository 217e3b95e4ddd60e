using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LittleKingdom
{
    /// <summary>
    /// Hex map state kept in parallel grids indexed [x, y]. A value of -1 marks "none": no owner in
    /// camp, no troop or objective in troup and objectif, no neighbour in voisin. Every grid is
    /// sized from G.mapSize at reset, so mapSize must be set before reset.
    /// </summary>
    class Map
    {
        Game1 G;
        Data D;
        System.Random R;
        //Ground terrain
        //Deco arbre ou mine
        int[,] ground, deco, camp, fog;
        bool[,] moved;
        //Tableau des voisin
        Point[,,] voisin;
        /// <summary>
        /// A troup cell holds X = troop type and Y = quantity, and (-1, -1) means empty. An
        /// objectif cell holds the target cell of the troop standing there.
        /// </summary>
        Point[,] troup, objectif;
        public Map(Game1 G, Data D)
        {
            this.G = G;
            this.D = D;
            R = new System.Random();
            // The constructor builds all grids at once, so G.mapSize must already hold the wanted
            // size.
            reset();
        }
        /// <summary>
        /// Reset la carte
        /// </summary>
        internal void reset()
        {
            // All grids are reallocated here, which drops every troop, owner and fog value. init
            // then fills the defaults and precomputes the neighbours.
            ground = new int[G.mapSize.X, G.mapSize.Y];
            deco = new int[G.mapSize.X, G.mapSize.Y];
            camp = new int[G.mapSize.X, G.mapSize.Y];
            fog = new int[G.mapSize.X, G.mapSize.Y];
            moved = new bool[G.mapSize.X, G.mapSize.Y];
            troup = new Point[G.mapSize.X, G.mapSize.Y];
            objectif = new Point[G.mapSize.X, G.mapSize.Y];
            voisin = new Point[G.mapSize.X, G.mapSize.Y, D.dirNb];
            init();
        }
        /// <summary>
        /// Initialise chaque case
        /// </summary>
        void init()
        {
            for (int i = 0; i < G.mapSize.X; i++)
            {
                for (int j = 0; j < G.mapSize.Y; j++)
                {
                    // Deco starts at 0 here, not -1. setCamp and freeForCity read 0 as a real deco
                    // value until a map overwrites it.
                    deco[i, j] = 0;
                    camp[i, j] = -1;
                    moved[i, j] = false; 
                    troup[i, j] = new Point(-1, -1);
                    objectif[i, j] = new Point(-1, -1);
                    // Fog starts at the global fog setting D.fog, whose values follow getFog: 0
                    // clear, 1 shadow, 2 black.
                    fog[i, j] = D.fog;
                    setVoisin(i, j);
                }
            }
        }
        /// <summary>
        /// Renvoi la position des voisin dans voisin
        /// 0 Haut
        /// 1 Haut Droite
        /// 2 Haut Gauche
        /// 3 Bas Droite
        /// 4 Bas Gauche
        /// 5 Bas
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        void setVoisin(int i, int j)
        {
            // Odd rows are shifted relative to even rows. Even rows reach up and down to (i, j±1)
            // and (i+1, j±1); odd rows reach (i-1, j±1) and (i, j±1). Example: for (3,2) up is
            // (3,1) and up-right is (4,1); for (3,3) up is (2,2) and up-right is (3,2). Off-map
            // neighbours stay (-1, -1), so callers must test X != -1 first.
            voisin[i, j, 0] = new Point(-1, -1);
            voisin[i, j, 1] = new Point(-1, -1);
            voisin[i, j, 2] = new Point(-1, -1);
            voisin[i, j, 3] = new Point(-1, -1);
            voisin[i, j, 4] = new Point(-1, -1);
            voisin[i, j, 5] = new Point(-1, -1);
            //Assignation du voisin
            for (int a = 0; a < D.dirNb; a++)
            {
                voisin[i, j, a] = new Point(-1, -1);
                //0 Haut
                if (a == 0 && j > 0)
                {
                    // Row parity decides the column of the up neighbour. On an odd row at column 0
                    // the else branch is skipped, so that neighbour stays -1.
                    if (j % 2 == 0)
                        voisin[i, j, a] = new Point(i, j - 1);
                    else if (j % 2 == 1 && i > 0)
                        voisin[i, j, a] = new Point(i - 1, j - 1);
                }
                //1 Haut Droite
                if (a == 1 && j > 0)
                {
                    if (j % 2 == 0 && i < G.mapSize.X - 1)
                        voisin[i, j, a] = new Point(i + 1, j - 1);
                    else if (j % 2 == 1)
                        voisin[i, j, a] = new Point(i, j - 1);
                }
                //2 Haut Gauche
                if (a == 2 && i > 0)
                    voisin[i, j, a] = new Point(i - 1, j);
                //3 Bas Droite
                if (a == 3 && i < G.mapSize.X - 1)
                    voisin[i, j, a] = new Point(i + 1, j);
                //4 Bas Gauche
                if (a == 4 && j < G.mapSize.Y - 1)
                {
                    if (j % 2 == 0)
                        voisin[i, j, a] = new Point(i, j + 1);
                    else if (j % 2 == 1 && i > 0)
                        voisin[i, j, a] = new Point(i - 1, j + 1);
                }
                //5 Bas
                if (a == 5 && j < G.mapSize.Y - 1)
                {
                    if (j % 2 == 0 && i < G.mapSize.X - 1)
                        voisin[i, j, a] = new Point(i + 1, j + 1);
                    else if (j % 2 == 1)
                        voisin[i, j, a] = new Point(i, j + 1);
                }
            }
        }
        /// <summary>
        /// Change le brouillard
        /// Retire une ombre
        /// </summary>
        internal void newTurn()
        {
            // Tiles seen last turn (fog 0) become shadow (1) until setFog clears them again. With
            // D.fog == 0 the map stays fully visible. Moved flags are cleared so every troop can
            // act again this turn.
            for (int i = 0; i < G.mapSize.X; i++)
            {
                for (int j = 0; j < G.mapSize.Y; j++)
                {
                    moved[i, j] = false;
                    if(fog[i, j] == 0 && D.fog != 0)
                        fog[i, j] = 1;
                }
            }
            // This must run after the shadowing pass, or owned tiles would be darkened again.
            setFog();
        }
        /// <summary>
        /// Retire la fog of war de chaque campement
        /// </summary>
        void setFog()
        {
            for (int i = 0; i < G.mapSize.X; i++)
            {
                for (int j = 0; j < G.mapSize.Y; j++)
                {
                    Point pos = new Point(i, j);
                    int val = getCamp(pos);
                    if (val != -1)
                        clearFog(pos, val);
                }
            }
        }
        /// <summary>
        /// Change le brouillard de la carte globalement
        /// </summary>
        /// <param name="val"></param>
        public void setFog(int val)
        {
            for (int i = 0; i < G.mapSize.X; i++)
            {
                for (int j = 0; j < G.mapSize.Y; j++)
                {
                    fog[i, j] = val;
                }
            }
        }
        /// <summary>
        /// Retire le brouillard
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="val"></param>
        void clearFog(Point pos, int val)
        {
            // Only the playing colour and its allies reveal fog, covering the tile and its ring of
            // up to D.dirNb neighbours. Edge neighbours (-1) are skipped.
            if(D.isColorPlaying(val) || D.isPlayingAllied(val))
            {
                fog[pos.X, pos.Y] = 0;
                Point voisin;
                for (int i = 0; i < D.dirNb; i++)
                {
                    voisin = getVoisin(pos, i);
                    if (voisin.X != -1)
                    {
                        fog[voisin.X, voisin.Y] = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Renvoi le ground a la position pos
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        internal int getGround(Point pos)
        {
            return ground[pos.X, pos.Y];
        }
        /// <summary>
        /// Renvoi le voisin a la position pos avec la direction dir
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        internal Point getVoisin(Point pos, int dir)
        {
            return voisin[pos.X, pos.Y, dir];
        }
        /// <summary>
        /// Retourne deco a la position pos
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        internal int getDeco(Point pos)
        {
            return deco[pos.X, pos.Y];
        }
        /// <summary>
        /// Renvoi ground
        /// </summary>
        /// <returns></returns>
        internal int[,] getGround()
        {
            return ground;
        }
        /// <summary>
        /// Renvoi deco
        /// </summary>
        /// <returns></returns>
        internal int[,] getDeco()
        {
            return deco;
        }
        /// <summary>
        /// Renvoi la couleur du joueur a la position pos
        /// Si est pas le cas retourne -1
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        internal int getCamp(Point pos)
        {
            return camp[pos.X, pos.Y];
        }
        /// <summary>
        /// Défini le camp du joueur a la position pos
        /// Verifie si pour changer de camp il faut changer la possesion de la case ou l'enlever
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="val"></param>
        internal void setCamp(Point pos, int val)
        {
            //Changement de possession d'un fort
            if (deco[pos.X, pos.Y] != -1)
            {
                if (camp[pos.X, pos.Y] != -1 && camp[pos.X, pos.Y] != val)
                    D.getCity().addLand(camp[pos.X, pos.Y], deco[pos.X, pos.Y], -1);
                if(val != -1)
                    D.getCity().addLand(val, deco[pos.X, pos.Y], 1);
            }
            camp[pos.X, pos.Y] = val;
            // Capturing also reveals fog around the tile when the new owner is the playing side or
            // its ally.
            clearFog(pos, val);
        }
        /// <summary>
        /// Défini le camp du joueur a la position pos
        /// Sans effet de région
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="val"></param>
        internal void setCampShort(Point pos, int val)
        {
            // Raw write that skips the land bookkeeping and the fog reveal.
            camp[pos.X, pos.Y] = val;
        }
        /// <summary>
        /// Si la case est bien dans la map
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        internal bool inBorder(Point pos)
        {
            return (pos.X >= 0 && pos.Y >= 0 && pos.X <= G.mapSize.X - 1 && pos.Y <= G.mapSize.Y - 1); 
        }
        //Recupre une liste de case valide pour spawn une habitation
        public bool freeForCity(Point pos, int val, int dist)
        {
            bool ok = true;
            // Recursive test that no cell within dist steps holds deco 8 or more, which loadMap
            // and initTroup treat as a fort. Shared cells are visited many times, so the cost
            // grows with about 6^dist. dist 0 tests only pos itself.
            if (dist > 0)
            {
                if (deco[pos.X, pos.Y] < 8)
                {
                    for (int i = 0; i < D.dirNb; i++)
                    {
                        Point neighbor = getVoisin(pos, i);
                        //Si c'est pas un bord
                        if (neighbor.X != -1)
                            ok = ok && freeForCity(neighbor, val, dist - 1);

                    }
                    return ok;
                }
                else
                    return false;
            }
            else
            {
                if (deco[pos.X, pos.Y] < 8)
                    return true; 
                else
                    return false;
            }
        }
        
        /// <summary>
        /// Defini le ground a la position pos
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="val"></param>
        internal void setGround(Point pos, int val)
        {
            ground[pos.X, pos.Y] = val;
        }
        /// <summary>
        /// Defini le deco a la position pos
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="d"></param>
        internal void setDeco(Point pos, int d)
        {
            deco[pos.X, pos.Y] = d;
        }
        /// <summary>
        /// Change le sol en water a la pos
        /// </summary>
        /// <param name="pos"></param>
        internal void setWater(Point pos)
        {
            // Decos 4 and above are never overwritten by terraform helpers. Water is ground 2 and
            // clears the deco to -1.
            if (deco[pos.X, pos.Y] < 4)
            {
                ground[pos.X, pos.Y] = 2;
                deco[pos.X, pos.Y] = -1;
            }
        }
        /// <summary>
        /// Change le sol en forest a la pos
        /// </summary>
        /// <param name="pos"></param>
        internal void setForest(Point pos)
        {
            // Forest and quarry decos are only placed on ground 0.
            if (deco[pos.X, pos.Y] < 4 && ground[pos.X, pos.Y] == 0)
                deco[pos.X, pos.Y] = 2;
        }
        /// <summary>
        /// Change le sol en mine de charbon a la pos
        /// </summary>
        /// <param name="pos"></param>
        internal void setQuarry(Point pos)
        {
            if (deco[pos.X, pos.Y] < 4 && ground[pos.X, pos.Y] == 0)
                deco[pos.X, pos.Y] = 3;
        }
        /// <summary>
        /// Met le sol comme vide a la pos
        /// </summary>
        /// <param name="pos"></param>
        internal void setClean(Point pos)
        {
            if (deco[pos.X, pos.Y] < 4)
            {
                ground[pos.X, pos.Y] = 0;
                deco[pos.X, pos.Y] = -1;
            }
        }
        /// <summary>
        /// Change le troup a position pos avec type et quantity
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="type"></param>
        /// <param name="quantity"></param>
        internal void addTroup(Point pos, int type, int quantity)
        {
            // A quantity of -1 marks an empty cell, so the first add replaces the type. Later adds
            // keep the passed type and sum the counts.
            if(troup[pos.X,pos.Y].Y == -1)
                troup[pos.X, pos.Y] = new Point(type, quantity);
            else
                troup[pos.X, pos.Y] = new Point(type, troup[pos.X, pos.Y].Y + quantity);
            // When the count reaches exactly 0 the cell is emptied and its objective dropped. A
            // negative result is left as it is.
            if(troup[pos.X,pos.Y].Y == 0)
            {
                troup[pos.X, pos.Y] = new Point(-1, -1);
                objectif[pos.X, pos.Y] = new Point(-1, -1);
            }
        }
        /// <summary>
        /// Change le troup en position pos
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="troup"></param>
        internal void setTroup(Point pos, Point troup)
        {
            this.troup[pos.X, pos.Y] = troup;
        }
        /// <summary>
        /// Renvoi le troup en position pos
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        internal Point getTroup(Point pos)
        {
            return troup[pos.X, pos.Y];
        }
        /// <summary>
        /// Déplace la troup du joueur dans la case to si prosible
        /// Si il y a un enemy la case est attaqué
        /// Si il y a un ami alors rejoint sa troup
        /// Seulement voisin
        /// </summary>
        /// <param name="camp"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        internal void moveTroup(int camp, Point from, Point to)
        {
            // Only an unmoved troop of the mover's own colour may step to an adjacent ground-0
            // cell.
            if(getCamp(from) == camp && getTroup(from).X != -1 && hasMoved(from) == false && 
                isNeighbor(from, to) && getGround(to) == 0)
            {
                //Attack enemy
                if(D.isAlliedLand(camp, to) == false && getTroup(to).X != -1)
                {
                    attack(from, to);
                    moveTroup(camp, from, to);
                }
                //Move in my land without enemy or add in my troup
                else if (
                    getCamp(to) == camp ||
                    (getDeco(to) < 1 && getTroup(to).X == -1 || 
                    D.isAlliedLand(camp, to) == false))
                {
                    if (getTroup(from).X == getTroup(to).X || getTroup(to).X == -1)
                    {
                        // Cell capacity is 9 units. mod is the free room, capped by what the
                        // source holds. Example: 4 units onto 7 same-type units gives mod 2,
                        // leaving 2 behind.
                        int mod = 9;
                        if (getTroup(to).X != -1)
                            mod = 9 - getTroup(to).Y;
                        if (mod >= getTroup(from).Y)
                            mod = getTroup(from).Y;
                        if (mod != 0)
                        {
                            // For the playing colour, a standing objective travels with the troop,
                            // unless the troop just reached that objective.
                            if (D.isColorPlaying(camp))
                            {
                                Point lastObj = objectif[from.X, from.Y];
                                setObjectif(from, new Point(-1, -1));
                                if (to != lastObj)
                                {
                                    setObjectif(to, lastObj);
                                }
                            }
                            // The destination is added before the source is subtracted. Reading
                            // getTroup(from).X after a full drain would give -1.
                            addTroup(to, getTroup(from).X, mod);
                            addTroup(from, getTroup(from).X, -mod);
                            if (getCamp(to) != camp)
                                setCamp(to, camp);
                            // Only the destination is flagged as moved, so troops left at the
                            // source can still move this turn.
                            setMove(to, true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Changer le movement
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="val"></param>
        void setMove(Point pos, bool val)
        {
            moved[pos.X, pos.Y] = val;
        }
        /// <summary>
        /// Renvoi true si la case a bougré ce tour ci
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool hasMoved(Point pos)
        {
            return moved[pos.X, pos.Y];
        }
        /// <summary>
        /// Si une case et le voisin de l'autre
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        bool isNeighbor(Point from, Point to)
        {
            for (int i = 0; i < D.dirNb; i++)
            {
                Point neighbor = getVoisin(from, i);
                if (neighbor.X != -1 && neighbor == to)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Calcul d'attack
        /// Reduction de troup
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        void attack(Point from, Point to)
        {
            // Strength is quantity × (type + 1). Both sides lose the weaker strength, converted
            // back to units by integer division. Example: 3 of type 1 (6) against 4 of type 0 (4)
            // leaves the attacker 3 - 4/2 = 1 and the defender 0.
            int fromVal = getTroup(from).Y * (getTroup(from).X + 1);
            int toVal = getTroup(to).Y * (getTroup(to).X + 1);
            int val = fromVal;
            if (toVal < val)
                val = toVal;
            addTroup(from, getTroup(from).X, -val/(getTroup(from).X + 1));
            addTroup(to, getTroup(to).X, -val/(getTroup(to).X+1));

        }
        /// <summary>
        /// Si une case voisine appartient a camp
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="camp"></param>
        /// <returns></returns>
        internal bool isNearAlly(Point pos, int camp)
        {
            for (int i = 0; i < D.dirNb; i++)
            {
                Point neighbor = getVoisin(pos, i);
                if (neighbor.X != -1 && getCamp(neighbor) == camp)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Si position lui apartient et verifie si il n'y a pas de montagne
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="player"></param>
        /// <returns></returns>
        internal bool canSpawnATroup(Point pos, int player)
        {
            // An allied tile counts as own land for spawning. Ground other than 0 blocks spawning.
            bool ownLand = getCamp(pos) == player || D.isAllied(getCamp(pos), player);
            if (ownLand && getGround(pos) == 0)
                return true;
            return false;
        }
        /// <summary>
        /// Terraform une case de l'eau vers une etendue 
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="camp"></param>
        internal void terraform(Point pos, int camp)
        {
            int bourse = D.getCity().getGold(camp);
            // Turns water (ground 2) into ground 0 owned by camp for D.terraformPrice gold.
            // Nothing happens when funds are short. The owner is written raw, without land or fog
            // updates.
            if (bourse >= D.terraformPrice && ground[pos.X, pos.Y] == 2)
            {
                ground[pos.X, pos.Y] = 0;
                this.camp[pos.X, pos.Y] = camp;
                D.getCity().addGold(camp, -D.terraformPrice);
            }
        }
        /// <summary>
        /// Renvoi fog a la position pos
        /// 0 Rien
        /// 1 Ombre
        /// 2 Noir
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        internal int getFog(Point pos)
        {
            // Menu page 7 shows the whole map unfogged.
            if (G.getMenu().getPage() == 7) // = dans le panel de capture
                return 0;
            return fog[pos.X, pos.Y];
        }
        /// <summary>
        /// Change l'objectif de pos a to
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="to"></param>
        internal void setObjectif(Point pos, Point to)
        {
            objectif[pos.X, pos.Y] = to;
        }
        /// <summary>
        /// Renvoi l'objectif de pos
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        internal Point getObjectif(Point pos)
        {
            return objectif[pos.X, pos.Y];
        }
        /// <summary>
        /// Charge la carte du niveau mission
        /// </summary>
        internal void loadMap()
        {
            // The content asset is named after the mission number. Size class 0 is used only for
            // 14 columns, any other width gives 1.
            OMap map = G.Content.Load<OMap>("map/" + D.mission);
            G.mapSize.X = map.x;
            G.mapSize.Y = map.y;
            //Change le size;
            //14x14 6 max ia 2 per 4 possible color
            if (map.x == 14)
                D.size = 0;
            //21x21 12 max ia 6 per 8 possible color
            else
                D.size = 1;
            // D.reset runs after D.size is set, then the game is paused.
            D.reset();
            G.pause = true;
            

            for(int i = 0; i < G.mapSize.X; i++)
            {
                // The inner bound also uses mapSize.X, so the map is assumed square. Data is
                // stored row-major by i with stride mapSize.Y.
                for(int j = 0; j < G.mapSize.X; j++)
                {
                    int val = i * G.mapSize.Y + j;
                    Point pos = new Point(i, j);
                    setGround(pos, map.ground[val]);
                    setDeco(pos, map.deco[val]);
                    //Trouble with structure, boats and forts sharing the same array need to set it to neutral
                    if (map.camp[val] != -1 && map.deco[val] > 0)
                    {
                        camp[pos.X, pos.Y] = map.camp[val];
                    }
                    //Si c'est un fort on l'ajoute parmi eux
                    if (getDeco(pos) >= 8 && getCamp(pos) != -1)
                        D.setHQ(pos, getCamp(pos));
                }
            }
        }
        /// <summary>
        /// Change le deco et teste si il s'agit d'un gway ou choisi un deco
        /// </summary>
        /// <param name="pos"></param>
        internal void setChangeFort(Point pos)
        {
            // Cycles forts on non-water tiles: any deco below 8 becomes 8, then 9, 10, and after
            // 10 it becomes -1.
            if(ground[pos.X, pos.Y] != 2)
            {
                if (deco[pos.X, pos.Y] < 8)
                    deco[pos.X, pos.Y] = 8;
                else
                    deco[pos.X, pos.Y]++;
                if (deco[pos.X, pos.Y] == 11)
                    deco[pos.X, pos.Y] = -1;
            }
        }
        /// <summary>
        /// Change le camps de la cellule
        /// </summary>
        /// <param name="pos"></param>
        internal void setChangeCamp(Point pos)
        {
            // Cycles owner -1..3 on 14-wide maps and -1..7 on 21-wide maps, wrapping back to -1.
            camp[pos.X, pos.Y]++;
            if (G.mapSize.X == 14 && camp[pos.X, pos.Y] > 3)
                camp[pos.X, pos.Y] = -1;
            if (G.mapSize.X == 21 && camp[pos.X, pos.Y] > 7)
                camp[pos.X, pos.Y] = -1;
        }
        /// <summary>
        /// Init les troup sur la carte
        /// </summary>
        internal void initTroup()
        {
            for(int i = 0; i < G.mapSize.X; i++)
            {
                for(int j = 0; j < G.mapSize.Y; j++)
                {
                    Point pos = new Point(i, j);
                    int val = getDeco(pos);
                    if (val >= 8)
                    {
                        int c = getCamp(pos);
                        if (c == -1)
                            setTroup(pos, new Point(val - 8, 5));
                        else
                            setTroup(pos, new Point(val - 8, 1));
                    }
                }
            }
        }
        /// <summary>
        /// Resets fog, garrisons forts like initTroup, and re-applies each owner through setCamp so
        /// land counts and fog update. setFog then reveals around all owners.
        /// </summary>
        internal void initGame()
        {
            for (int i = 0; i < G.mapSize.X; i++)
            {
                for (int j = 0; j < G.mapSize.Y; j++)
                {
                    fog[i, j] = D.fog;
                    Point pos = new Point(i, j);
                    int val = getDeco(pos);
                    if (val >= 8)
                    {
                        int c = getCamp(pos);
                        if (c == -1)
                            setTroup(pos, new Point(val - 8, 5));
                        else
                            setTroup(pos, new Point(val - 8, 1));
                    }
                    if(getCamp(pos) != -1)
                        setCamp(pos, getCamp(pos));
                }
            }
            setFog();
        }
        /// <summary>
        /// Change le camp first a position pos
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="camp"></param>
        internal void setHQ(Point pos, int camp)
        {
            this.camp[pos.X, pos.Y] = camp;
        }
        /// <summary>
        /// Counts occupied cells owned by num, not units.
        /// </summary>
        internal int getTroup(int num)
        {
            int val = 0;
            for (int i = 0; i < G.mapSize.X; i++)
            {
                for (int j = 0; j < G.mapSize.Y; j++)
                {
                    if ( troup[i, j].X != -1 && camp[i,j] == num)
                        val++;
                }
            }
            return val;
        }
    }
}
