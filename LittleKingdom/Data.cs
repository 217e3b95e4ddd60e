/*
 * Holds the central game state and links the other managers, which all receive this instance. Up
 * to four human slots are tracked in arrays of size 4; playerColor maps each slot to a colour,
 * while team and levelIA are indexed by colour. A custom game runs through loadMap(-1): it resets,
 * generates terrain, scatters neutral towers and places every headquarters, then starts over if
 * any placement fails. After that, init puts the cursors on the headquarters. update drives
 * real-time turns and checks for the end of the game. In turn-based mode, endTurn starts a new
 * turn once every playing slot has ended its own.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace LittleKingdom
{
    class Data
    {
        /// <summary>
        /// -1 means a generated custom game. Values 0 to 9 are campaign missions, which setParam
        /// configures.
        /// </summary>
        public int mission=-1;

        Game1 G; WindowManager WM; SoundManager SM; Random R;
        Map map; Generator Gen; City city; Texte T; IA ia;

        public int dirNb=6;
        public int playerMax=8;
        public float miniScale=0.6f;

        /// <summary>
        /// Indexed by human slot 0..3, not by colour.
        /// </summary>
        bool[] playing; int[] playerColor;
        public bool[] hasMoved;
        Point[] cursor;
        public Point[] select;
        /// <summary>
        /// Team numbers start at 1. Colours with the same number are allies.
        /// </summary>
        int[] team;
        public bool finish, victory;
        int[] levelIA;

        /// <summary>
        /// turnTime counts update calls with the game running. A real-time turn fires once it
        /// passes turnWait.
        /// </summary>
        int turnTime, turnWait=60;
        int turnNum;
        public int terraformPrice=50;

        /// <summary>
        /// Menu settings used as indexes into text and generation. size 0 gives a 14×14 map with 4
        /// colours, and any other value gives 21×21 with 8.
        /// </summary>
        public int land=1, resources=1, fog=1, size=1;
        public bool challenge, turnBase = true;

        //constructeur//
        public Data(Game1 G)
        {
            this.G = G;
            WM = new WindowManager(G, this);
            SM=new SoundManager(G,this);
            R = new Random();
            
            city = new City(G, this);
            map = new Map(G, this);
            Gen = new Generator(G, this);
            T = new Texte(G, this);
            ia = new IA(G, this);

            playing=new bool[4];
            playerColor=new int[4];
            hasMoved = new bool[4];
            cursor=new Point[4];
            select=new Point[4];
            // team and levelIA keep the 8 entries they get here even when reset lowers playerMax
            // to 4.
            team = new int[playerMax];
            levelIA = new int[playerMax];
            for(int i=0;i<playerMax;i++)
            {
                team[i] = i+1;
                // Sets the starting AI level by colour pair: colours 0–1 get 0, 2–3 get 1, 4–5 get
                // 2 and 6–7 get 3.
                levelIA[i] = i/2;
            }
        }

        public void reset(){
            turnNum = 0;
            // The map dimensions and the scale must be set before map.reset and city.reset,
            // because both read them.
            if (size == 0)
            {
                G.mapSize = new Point(14, 14);
                G.masterScale = 1.5f;
                playerMax = 4;
                miniScale = 0.82f;
            }
            else
            {
                G.mapSize = new Point(21,21);
                G.masterScale = 1f;
                playerMax = 8;
                miniScale = 0.55f;
            }
            G.pause = false;
            map.reset();
            city.reset();
            WM.reset();
            T.reset();
            finish = false;
            for (int i = 0; i < 4; i++) select[i] = new Point(-1, -1);
        }

        internal void update()
        {
            // Real-time turns only advance outside menus, outside pause, when turnBase is off and
            // while no dialogue is being read.
            if (!G.inMenu && !G.pause && !turnBase && T.getBeingRead()==-1)
            {
                turnTime++;
                if (turnTime > turnWait)
                {
                    newTurn();
                    calculateWaitTime();
                    turnTime = 0;
                }
            }
            if (!finish) checkEndGame();
        }

        /// <summary>
        /// Turns get longer as the playing humans hold more land, and the limit is 300. For
        /// example, two players with 10 and 6 land give (60+16·5)/2 = 70.
        /// </summary>
        void calculateWaitTime()
        {
            int n=0;
            float val = 0;
            for (int i = 0; i < 4; i++)
            {
                if (isPlaying(i))
                {
                    n++;
                    val += city.getLand(playerColor[i]);
                }
            }
            turnWait = (int)((60+val*5) / n);
            if (turnWait > 300) turnWait = 300;
        }


        //dataTransfer//
        internal Map getMap()
        {
            return map;
        }

        internal WindowManager getWindowManager()
        {
            return WM;
        }

        internal SoundManager getSoundManager()
        {
            return SM;
        }

        internal Random getRandom()
        {
            return R;
        }

        internal Generator getGenerator()
        {
            return Gen;
        }

        internal City getCity()
        {
            return city;
        }

        internal Texte getTexte()
        {
            return T;
        }

        internal bool isPlaying(int num)
        {
            // Guards the slot range, so callers can pass -1 or another out-of-range slot and get
            // false.
            return num>-1 &&num<4 && playing[num];
        }

        internal bool isColorPlaying(int num)
        {
            for (int i = 0; i < 4; i++)
            {
                if (playing[i] && playerColor[i] == num) return true;
            }
            return false;
        }

        internal bool isPlayingAllied(int num)
        {
            for (int i = 0; i < 4; i++)
            {
                if (playing[i] && isAllied(playerColor[i], num)) return true;
            }
            return false;
        }
        /// <summary>
        /// Unowned land (-1) is never allied. Otherwise two colours are allied when their team
        /// numbers match, which includes a colour with itself.
        /// </summary>
        internal bool isAllied(int num, int num2)
        {
            if (num != -1 && getTeam(num) == getTeam(num2)) return true;
            return false;
        }

        internal Point getCursor(int player)
        {
            return cursor[player];
        }

		/// <summary>
		/// Converts a pixel position to a cell on the offset-row grid. The row is found first with
		/// a small vertical bias of an eighth of a cell, and even rows shift X by an offset before
		/// dividing.
		/// </summary>
		public Point getCase(Point pos)
        {
            Point case1;
            case1.Y = (pos.Y + G.caseSize.Y / 8) / G.caseSize.Y;
            if (case1.Y % 2 == 0)
            {
                case1.X = (pos.X - G.caseSize.Y / 2) / G.caseSize.X;
            }
            else
            {
                case1.X = (pos.X) / G.caseSize.X;
            }
            return case1;
        }

        internal int getTeam(int i)
        {
            return team[i];
        }

        /// <summary>
        /// Builds one line of the game settings menu, where i picks the setting. For example, i=3
        /// with size 1 gives the text "…: 21*21".
        /// </summary>
        internal string getMapName(int i)
        {
            string txt = "";
            if (i == 0) txt = T.getTexte(27);
            if (i == 1) txt = T.getTexte(28) + ": " + T.getTexte(29+land);
            if (i == 2) txt = T.getTexte(33) + ": " + T.getTexte(34+resources);
            if (i == 3) txt = T.getTexte(42) + ": " + (14+size*7) + "*" +(14+size*7);
            if (i == 4) txt = T.getTexte(37)+": "+T.getTexte(38+fog);
            if (i == 5) txt = T.getTexte(41)+": "+!turnBase;
            return txt;
        }

        internal void setPlaying(int num, bool val)
        {
            if(num<4)playing[num] = val;
        }

        /// <summary>
        /// Cycles the team from 1 to playerMax and back to 1.
        /// </summary>
        internal void changeTeam(int i)
        {
            team[i]+=1;
            if (team[i] > playerMax) team[i] = 1;
        }

        /// <summary>
        /// Cycles the AI level through 0, 1, 2, 3 and back to 0.
        /// </summary>
        internal void changeLevelIA(int num)
        {
            levelIA[num] += 1;
            if (levelIA[num] == 4) levelIA[num] = 0;
        }


        internal void load(ContentManager content)
        {
            SM.load(content);
        }

        //map//
        internal void loadMap(int num)
        {
            mission = num;
            bool ok = true;
            // Generation starts over through recursion until every colour has found a headquarters
            // site. Each attempt calls reset again, which clears the previous map.
            if(num==-1)
            {
                reset();
                Gen.generate();
                addCity();
                for (int i = 0; i < playerMax; i++) ok = ok && searchHQ(i);
                if (!ok) { loadMap(num);  }
            }
            else
            {
                map.loadMap();
            }
        }

        /// <summary>
        /// Every colour is first given its own team (1..8). Each mission then sets its fog level
        /// and merges chosen colours into team 1 or 2, and the menu dialogue is set up last.
        /// </summary>
        internal void setParam()
        {
            for (int i = 0; i < 8; i++)
            {
                team[i] = i+1;
            }
            if (mission == 0)
            {
                fog = 0;
            }
            if (mission == 1)
            {
                fog = 1;
                team[0] = 1; team[4] = 1; team[5] = 1;
            }
            if (mission == 2)
            {
                fog = 2;
                team[0] = 1; team[1] = 1;
            }
            if (mission == 3)
            {
                fog = 0;
            }
            if (mission == 4)
            {
                fog = 1;
                team[0] = 1; team[4] = 1;
            }
            if (mission == 5)
            {
                fog = 1;
                team[0] = 1; team[4] = 1;
            }
            if (mission == 6)
            {
                fog = 0;
            }
            if (mission == 7)
            {
                fog = 1;
                team[0] = 1; team[7] = 1; team[3] = 2; team[5] = 2;
            }
            if (mission == 8)
            {
                fog = 1;
                team[0] = 1;team[1] = 1;team[4] = 1;team[7] = 1;
            }
            if (mission == 9)
            {
                fog = 2;
                for (int i = 0; i < 8; i++) team[i] = 1;
                team[6] = 2;
            }
            T.setMenuDialogue();
        }

        /// <summary>
        /// Tries up to 1000 random cells. A site must be an unowned level-0 tower (decoration 8)
        /// with enough neighbours of ground 0 among the dirNb directions. That need is 3 - land/2,
        /// so land 1 needs 3 such neighbours and land 2 needs 2.
        /// </summary>
        bool searchHQ(int camp)
        {
            bool found = false;
            Point pos = new Point(-1,-1);
            for (int i = 0; !found && i < 1000; i++)
            {
                pos = new Point(R.Next(G.mapSize.X), R.Next(G.mapSize.Y));
                if (map.getDeco(pos) == 8 && map.getCamp(pos) == -1)
                {
                    int n = 0;
                    for (int j = 0; j < dirNb; j++)
                    {
                        Point neighbor = map.getVoisin(pos, j);
                        if (map.getGround(neighbor) == 0) n++;
                    }
                    if (n >= 3-land/2) found = true;
                }
            }
            if (found)
            {
                setHQ(pos, camp);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both the map ownership and the pixel position kept by City are updated, so they stay in
        /// agreement.
        /// </summary>
        public void setHQ(Point pos, int camp)
        {
            map.setHQ(pos,camp);
            city.setHQ(pos,camp);
        }

        /// <summary>
        /// Makes 500 random tries to place neutral towers. The first 10 tries place level-2 towers
        /// (three buildTower calls), tries up to 100 place level 1 and later tries place level 0.
        /// freeForCity is asked for an area of n+1, so larger towers need more room.
        /// </summary>
        void addCity()
        {
            Point pos = new Point(R.Next(G.mapSize.X), R.Next(G.mapSize.Y));
            for (int i = 0; i < 500; i++)
            {
                pos = new Point(R.Next(G.mapSize.X), R.Next(G.mapSize.Y));
                int n = 0;
                if (i < 10) n = 3;
                else if (i < 100) n = 2;
                else n = 1;
                if (map.freeForCity(pos, -1, n + 1) && map.getGround(pos)!=2 && map.getDeco(pos)<1)
                {
                    for (int j = 0; j < n; j++) buildTower(pos);
                }
            }
        }

        /// <summary>
        /// nb counts distinct surviving teams. The first surviving colour sets num, and only
        /// survivors on another team add to nb, so nb == 1 means one team alone remains. humanLeft
        /// checks only the colours of the human slots.
        /// </summary>
        void checkEndGame()
        {
            int nb = 0; int num = -1;
            bool humanLeft = false;
            for (int i = 0; i < playerMax; i++)
            {
                if (!hasLost(i) && getTeam(i) != num)
                {
                    nb++;
                    if (nb == 1) num = getTeam(i);
                }
                if (i < 4)
                {
                    int color = getPlayerColor(i);
                    // humanLeft stays true while at least one human-controlled color still holds
                    // towers or troops.
                    if (isColorPlaying(color) && !hasLost(color))
                    {
                        humanLeft = true;
                    }
                }
            }
            if (nb == 1)
            {
                finish = true;
                victory = true;
                if(humanLeft)T.setEndDialogue();
                // Only a campaign mission won by a human colour is saved; a custom game is
                // mission -1.
                if (humanLeft && mission != -1) G.getSaveManager().setVictory(mission);
            }
            // If one team remains but no human colour survives, this step overwrites victory with
            // false. Either way, ending the game clears the fog.
            if (!humanLeft)
            {
                finish = true;
                victory = false;
            }
            if (finish) map.setFog(0);
        }

        /// <summary>
        /// A colour is out when it has no tower of any level and no troop on the map.
        /// </summary>
        bool hasLost(int player)
        {
            return city.getTower(player) == 0 && map.getTroup(player) == 0;
        }

        public void endGame()
        {
            G.inMenu = true;
            G.getSaveManager().sauver(false);
            G.setViewPortSize();
            G.getMenu().setPage(0);
            finish = false;
        }

        //inputAction//
        internal void moveCursor(int player, Point dec)
        {
            // Each unit of input moves the cursor 4 pixels. The cursor is clamped to the map's
            // pixel area, and the X limit adds half a cell for the shifted rows.
            Point pos = new Point(cursor[player].X + dec.X * 4, cursor[player].Y + dec.Y * 4);
            if (pos.X < 0) pos.X = 0;
            if (pos.Y < 0) pos.Y = 0;
            if (pos.X > (G.mapSize.X-1) * G.caseSize.X + G.caseSize.X/2) pos.X = (G.mapSize.X-1) * G.caseSize.X + G.caseSize.X / 2;
            if (pos.Y > (G.mapSize.Y - 1) * G.caseSize.Y) pos.Y = (G.mapSize.Y - 1) * G.caseSize.Y;

            cursor[player] = pos;
        }

        /// <summary>
        /// Ground type 2 never takes a tower. A decoration below 4 becomes a level-0 tower (8), 8
        /// rises to 9 and 9 to 10. A level-10 tower and decorations 4 to 7 stay unchanged.
        /// </summary>
        public void buildTower(Point pos)
        {
            if (map.getGround(pos) !=2)
            {
                if (map.getDeco(pos) < 4)
                {
                    map.setDeco(pos, 8);
                }
                else
                {
                    if (map.getDeco(pos) == 8)
                    {
                        map.setDeco(pos, 9);
                    }
                    else
                    {
                        if (map.getDeco(pos) == 9)
                        {
                            map.setDeco(pos, 10);
                        }
                    }
                }
            }
        }

        //endGame//
        internal void endTurn(int player)
        {
            // The turn only advances once every playing slot has ended its turn. Slots that are
            // not playing are ignored.
            hasMoved[player] = true;
            bool ok = true;
            for(int i=0;i<4;i++)
            {
                if (isPlaying(i) && !hasMoved[i]) ok = false;
            }
            if (ok) newTurn();
        }

        internal void newTurn()
        {
            turnNum++;
            // Income is collected before map.newTurn and before the AI acts, so both see the new
            // gold totals.
            for (int i = 0; i < 4; i++) hasMoved[i] = false;
            city.gather();
            map.newTurn();
            ia.launch();
        }

        /// <summary>
        /// The cell must belong to the player or an ally and must hold a tower (decoration 8..10),
        /// whose level gives the troop kind. The cell's troop must be empty (X == -1) or of the
        /// same kind with fewer than 9 units. The cost is (level+1)·10, so 10 gold for a level-0
        /// tower and 30 for level 2.
        /// </summary>
        public bool canCreateTroup(Point pos, int player)
        {
            if (map.getCamp(pos) == player || isAllied(map.getCamp(pos),player))
            {
                if (map.getDeco(pos) > 7)
                {
                    int num = map.getDeco(pos) - 8;
                    Point troup = map.getTroup(pos);
                    if (troup.X == -1 || (troup.X == num && troup.Y < 9 && map.canSpawnATroup(pos,player)))
                    {
                        int price = 10;
                        if (city.getGold(player) >= (num + 1) * price) return true;
                    }
                }
            }
            return false;
        }

        internal void createTroup(Point pos, int player)
        {
            if (canCreateTroup(pos, player))
            {
                int num = map.getDeco(pos) - 8;
                int price = 10;
                map.addTroup(pos, num, 1);
                // The check repeats inside canCreateTroup, so gold is only taken after a troop has
                // been added.
                city.addGold(player, -(num + 1) * price);
            }

        }

        internal IA getIA()
        {
            return ia;
        }

        internal void init()
        {
            for (int i = 0; i < 4; i++)
            {
                // Each human slot's cursor starts on the headquarters of its colour. This needs
                // setHQ to have run during map loading.
                cursor[i] = city.getHQPos(playerColor[i]);
            }
            map.initGame();
            city.init();
        }

        internal bool isAlliedLand(int player, Point pos)
        {
            int num = getTeam(player);

            for (int i = 0; i < playerMax; i++)
            {
                if (map.getCamp(pos) == i && getTeam(i) == num) return true;
            }
            
            return false;
        }

        /// <summary>
        /// A colour already held by a playing slot is refused, so two active humans never share a
        /// colour.
        /// </summary>
        internal void setPlayerColor(int player, int val)
        {
            bool ok = true;
            for (int i = 0; i < 4; i++)
            {
                if (playerColor[i] == val && playing[i]) ok = false;
            }
            if (ok) playerColor[player] = val;
        }

        /// <summary>
        /// Returns a 1-based slot number for a colour, or -1 when no playing slot uses that colour.
        /// </summary>
        internal int getPlayer(int num)
        {
            for (int i = 0; i < 4; i++)
            {
                if (playerColor[i] == num && playing[i]) return i + 1;
            }
            return -1;
        }

        internal int getPlayerColor(int player)
        {
            return playerColor[player];
        }

        public Point getDec()
        {
            return new Point((int)(-65+G.caseSize.X*G.masterScale/2), (int)(-55+G.caseSize.Y*G.masterScale/2));
        }

        /// <summary>
        /// Speaker indexes 0 to 7 have names, and any other value gives the fallback text.
        /// </summary>
        internal string getName(int speaker)
        {
            string name = "Bug!";
            if (speaker == 0) name = "Strategy";
            if (speaker == 1) name = "Wise";
            if (speaker == 2) name = "Brave";
            if (speaker == 3) name = "Bandit";
            if (speaker == 4) name = "Might";
            if (speaker == 5) name = "Wealth";
            if (speaker == 6) name = "Beauty";
            if (speaker == 7) name = "Smart";
            return name;
        }

        internal int getTurnNum()
        {
            return turnNum;
        }
    }
}
