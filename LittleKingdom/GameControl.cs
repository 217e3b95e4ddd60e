/*
 * Reads the four XNA gamepads every frame and turns their input into menu navigation, in-match
 * commands and map-editor edits. checkButton polls each pad into padNew and routes it to
 * checkMenuPress while G.inMenu is set, or otherwise to checkGamePress for pads that D reports as
 * playing. It then copies padNew into padOld. The string-keyed helpers checkNewPress and
 * checkPress tell whether a named button or left-stick direction was just pressed or is being
 * held. Just-pressed is an edge measured against padOld, so every handler has to run before that
 * copy. Menu handling branches on the page number and on the cursor grid position that come from
 * G.getMenu().
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LittleKingdom
{
    class GameControl
    {
        Game1 G;
        Data D;

        /// <summary>
        /// padOld holds the previous frame's state and padNew the current frame's state, both
        /// indexed 0 to 3 by pad. Edge detection compares the two arrays at the same index.
        /// </summary>
        public GamePadState[] padOld;
        public GamePadState[] padNew;
        /// <summary>
        /// Maps a pad index 0 to 3 to the XNA PlayerIndex that GamePad.GetState needs.
        /// </summary>
        public PlayerIndex[] playerNum;

        public GameControl(Game1 G, Data D)
        {
            this.G = G;
            this.D = D;

            playerNum = new PlayerIndex[4];
            playerNum[0] = PlayerIndex.One;
            playerNum[1] = PlayerIndex.Two;
            playerNum[2] = PlayerIndex.Three;
            playerNum[3] = PlayerIndex.Four;

            padOld = new GamePadState[4];
            padNew = new GamePadState[4];

            // Both arrays start from the same reading. As a result, a button that is already held
            // when the object is built is not reported as a new press on the first frame.
            for (int i = 0; i < 4; i++)
            { padOld[i] = GamePad.GetState(playerNum[i]); padNew[i] = GamePad.GetState(playerNum[i]); }
        }

        /// <summary>
        /// Runs once per frame. The same pad index selects the state slots, the menu or game
        /// handler, and D's per-player data.
        /// </summary>
        internal void checkButton()
        {
            for (int i = 0; i < 4; i++)
            {
                padNew[i] = GamePad.GetState(playerNum[i]);

                // Inside the menu every pad is handled, including pads not yet joined, which is
                // how a new player can press start or A to join.
                if (G.inMenu)
                    checkMenuPress(i);
                else
                {
                    if (D.isPlaying(i))
                    {
                        checkGamePress(i);
   
                        // When a pad that is in the match reports disconnected, the game pauses.
                        // This check runs after checkGamePress, so the pause takes effect from the
                        // next frame's input.
                        if (!padNew[i].IsConnected)
                           G.pause = true;
                    }
                }

                // This must come last. If it ran before the handlers, padOld would equal padNew
                // and every checkNewPress call would return false.
                padOld[i] = padNew[i];
            }
        }

        /// <summary>
        /// Reports a press that began this frame. For a face or shoulder button the edge runs from
        /// Released to Pressed. For a direction it is the D-pad edge or the left stick leaving the
        /// dead zone. The name match is exact and case-sensitive, so "start" and "Left" must be
        /// written as shown. Unknown names, including "LT" and "RT", leave both flags false and
        /// return false. The method changes no state, so several calls in one frame for the same
        /// press all return true.
        /// </summary>
        private bool checkNewPress(int player, string s)
        {
            GamePadState stateOld = padOld[player];
            GamePadState stateNew = padNew[player];

            bool stick = false, button = false;
            // Computed for every name even when no direction was asked for. Only the direction
            // branches read these values.
            int stickY = checkNewStick(stateNew.ThumbSticks.Left.Y, stateOld.ThumbSticks.Left.Y);
            int stickX = checkNewStick(stateNew.ThumbSticks.Left.X, stateOld.ThumbSticks.Left.X);

            if (s.CompareTo("start") == 0)
                button = checkNewPress(stateNew.Buttons.Start, stateOld.Buttons.Start);

            if (s.CompareTo("back") == 0)
                button = checkNewPress(stateNew.Buttons.Back, stateOld.Buttons.Back);

            if (s.CompareTo("Left") == 0)
            {
                // checkNewStick returns 1 for a negative axis value, so "Left" pairs with X below
                // -0.2.
                if (stickX == 1) stick = true;
                button = checkNewPress(stateNew.DPad.Left, stateOld.DPad.Left);
            }

            if (s.CompareTo("Right") == 0)
            {
                if (stickX == -1) stick = true;
                button = checkNewPress(stateNew.DPad.Right, stateOld.DPad.Right);
            }

            if (s.CompareTo("Up") == 0)
            {
                // A positive Y, meaning stick pushed up, maps to -1. "Up" therefore matches -1 and
                // "Down" matches 1, which fits the screen-space Point(0, -1) used for Up.
                if (stickY == -1) stick = true;       
                button = checkNewPress(stateNew.DPad.Up, stateOld.DPad.Up);
            }

            if (s.CompareTo("Down") == 0)
            {
                if (stickY == 1) stick = true;
                button = checkNewPress(stateNew.DPad.Down, stateOld.DPad.Down);
            }

            if (s.CompareTo("A") == 0)
                button = checkNewPress(stateNew.Buttons.A, stateOld.Buttons.A);

            if (s.CompareTo("B") == 0)
                button = checkNewPress(stateNew.Buttons.B, stateOld.Buttons.B);

            if (s.CompareTo("X") == 0)
                button = checkNewPress(stateNew.Buttons.X, stateOld.Buttons.X);

            if (s.CompareTo("Y") == 0)
                button = checkNewPress(stateNew.Buttons.Y, stateOld.Buttons.Y);

            if (s.CompareTo("LB") == 0)
                button = checkNewPress(stateNew.Buttons.LeftShoulder, stateOld.Buttons.LeftShoulder);

            if (s.CompareTo("RB") == 0)
                button = checkNewPress(stateNew.Buttons.RightShoulder, stateOld.Buttons.RightShoulder);

            // The D-pad and the stick are combined with OR. Either source alone is enough to count
            // as the direction.
            if (button) return true;
            return stick;
        }

        /// <summary>
        /// Level version of checkNewPress. It reads only padNew and returns true on every frame the
        /// input is held, which makes callers repeat their action each frame. Unlike the edge
        /// version it also knows "LT" and "RT".
        /// </summary>
        private bool checkPress(int player, string s)
        {
            GamePadState stateNew = padNew[player];

            bool stick = false, button = false;
            int stickY = checkStick(stateNew.ThumbSticks.Left.Y);
            int stickX = checkStick(stateNew.ThumbSticks.Left.X);

            if (s.CompareTo("start") == 0)
                button = checkPress(stateNew.Buttons.Start);

            if (s.CompareTo("back") == 0)
                button = checkPress(stateNew.Buttons.Back);

            if (s.CompareTo("Left") == 0)
            {
                if (stickX == 1) stick = true;
                button = checkPress(stateNew.DPad.Left);
            }

            if (s.CompareTo("Right") == 0)
            {
                if (stickX == -1) stick = true;
                button = checkPress(stateNew.DPad.Right);
            }

            if (s.CompareTo("Up") == 0)
            {
                if (stickY == -1) stick = true;
                button = checkPress(stateNew.DPad.Up);
            }

            if (s.CompareTo("Down") == 0)
            {
                if (stickY == 1) stick = true;
                button = checkPress(stateNew.DPad.Down);
            }

            if (s.CompareTo("A") == 0)
                button = checkPress(stateNew.Buttons.A);

            if (s.CompareTo("B") == 0)
                button = checkPress(stateNew.Buttons.B);

            if (s.CompareTo("X") == 0)
                button = checkPress(stateNew.Buttons.X);

            if (s.CompareTo("Y") == 0)
                button = checkPress(stateNew.Buttons.Y);

            if (s.CompareTo("LB") == 0)
                button = checkPress(stateNew.Buttons.LeftShoulder);

            if (s.CompareTo("RB") == 0)
                button = checkPress(stateNew.Buttons.RightShoulder);

            // Any nonzero trigger value counts as pressed. There is no dead zone like the one used
            // for the stick.
            if (s.CompareTo("LT") == 0)
                button = stateNew.Triggers.Left != 0 ;

            if (s.CompareTo("RT") == 0)
                button = stateNew.Triggers.Right != 0 ;

            if (button) return true;
            return stick;
        }

        /// <summary>
        /// Maps one stick axis to -1 when it is above 0.2, to 1 when it is below -0.2, and to 0
        /// inside the closed band from -0.2 to 0.2. For example 0.5 gives -1, -0.3 gives 1, and
        /// exactly 0.2 gives 0.
        /// </summary>
        private int checkStick(float stateNew)
        {
            if (stateNew < -0.2 || stateNew > 0.2)
            {
                if (stateNew > 0) return -1;
                else if (stateNew < 0) return 1;
            }

            return 0;
        }

        /// <summary>
        /// Same sign mapping as checkStick, but nonzero only on the frame the axis leaves the dead
        /// zone. The old value must lie strictly inside -0.2 to 0.2. New 0.6 with old 0.1 gives -1,
        /// while new 0.6 with old 0.5 gives 0, so a held stick fires once.
        /// </summary>
        private int checkNewStick(float stateNew, float stateOld)
        { 
            if (stateNew < -0.2 || stateNew > 0.2)
            {
                if (stateOld < 0.2 && stateOld > -0.2)
                {
                    if (stateNew > 0) return -1;
                    else if (stateNew < 0) return 1;
                }
            }

            return 0;
        }

        private bool checkNewPress(ButtonState stateNew, ButtonState stateOld)
        {
            if (stateNew == ButtonState.Pressed && stateOld == ButtonState.Released)
               return true;

            return false;
        }

        private bool checkPress(ButtonState stateNew)
        {
            if (stateNew == ButtonState.Pressed)
                return true;

            return false;
        }

        /// <summary>
        /// Per-frame match input for one joined player. D.select[player] holds the tile chosen for
        /// ordering. An X value of -1 means nothing is selected.
        /// </summary>
        private void checkGamePress(int player)
        {
            // When getBeingRead does not return -1, a B press only advances the text. The early
            // return stops that same B from also clearing a selection or terraforming.
            int i = D.getTexte().getBeingRead();

            if (i != -1 && checkNewPress(player, "B"))
            {
                D.getTexte().passDialogue();
                return;
            }

            if (!G.pause)
            {
                if (checkNewPress(player, "start")) G.pause = true;

                // checkPress is used here, so a held direction moves the cursor on every frame it
                // is held. Diagonals come from two of these calls in the same frame.
                if (checkPress(player, "Up")) D.moveCursor(player, new Point(0, -1));
                if (checkPress(player, "Left")) D.moveCursor(player, new Point(-1, 0));
                if (checkPress(player, "Right")) D.moveCursor(player, new Point(1, 0));
                if (checkPress(player, "Down")) D.moveCursor(player, new Point(0, 1));

                // The cursor position is converted by D.getCase into the tile that all map and
                // order calls below use.
                Point curseur = D.getCase(D.getCursor(player));
                int color = D.getPlayerColor(player);

                if (D.select[player].X != -1)
                {
                    // While a tile is selected, a path from it to the cursor is set on each frame,
                    // so the preview follows the cursor.
                    D.getIA().setPath(color, D.select[player], curseur);

                    // Confirming sets the selected tile's objective to the cursor tile and starts
                    // the move. It then clears the selection, so the same A press cannot also
                    // reach the selection branch below.
                    if (checkNewPress(player, "A"))
                    {
                        D.getMap().setObjectif(D.select[player], curseur);
                        D.getIA().movePos(D.select[player]);
                        D.select[player] = new Point(-1, -1);
                        D.getTexte().setDialogue(4);
                    }

                    // This same B press also reaches the terraform call further down, because
                    // checkNewPress does not consume input.
                    if (checkNewPress(player, "B")) D.select[player] = new Point(-1, -1);
                }
                else
                {
                    Point curseurCase = D.getCase(D.getCursor(player));
                    Point objectif = D.getMap().getObjectif(curseurCase);
                    int campCurseur = D.getMap().getCamp(curseurCase);

                    // With nothing selected, hovering a tile of the player's own camp that already
                    // has an objective shows its existing path.
                    if (objectif.X != -1 && D.getPlayerColor(player) == campCurseur)
                        D.getIA().setPath(color, curseurCase, objectif);

                    if (checkNewPress(player, "A"))
                    {
                        int camp = D.getMap().getCamp(curseur);
                        Point troup = D.getMap().getTroup(curseur);

                        // A tile can only be selected when it belongs to the player's camp and
                        // getTroup returns a point with X other than -1. Selection sets a path of
                        // zero length, from the tile to itself.
                        if (camp == color && troup.X != -1)
                        {
                            D.select[player] = curseur;
                            D.getIA().setPath(color, D.select[player], curseur);
                        }
                    }
                }

                // Dialogue 7 and dialogue 8 are requested in that order after createTroup.
                if (checkNewPress(player, "X"))
                {
                    D.createTroup(curseur, color);
                    D.getTexte().setDialogue(7);
                    D.getTexte().setDialogue(8);
                }

                if (checkNewPress(player, "B")) D.getMap().terraform(curseur, color);

                // Y ends the turn only when D.turnBase is set. The turn number is read before
                // endTurn runs, so the extra dialogues appear when the turn being ended is number
                // 5.
                if (checkNewPress(player, "Y") && D.turnBase)
                {
                    D.getTexte().setDialogue(5);
                    D.getTexte().setDialogue(6);

                    if (D.getTurnNum() == 5)
                    {
                        D.getTexte().setDialogue(14);
                        D.getTexte().setDialogue(15);
                        D.getTexte().setDialogue(21);
                    }

                    D.endTurn(player);
                    // Clearing the selection keeps an order begun in this turn from carrying into
                    // the next one.
                    D.select[player] = new Point(-1, -1);
                }

                // Once D.finish is set, B makes this player the single player and ends the game.
                // The same press also reaches the terraform call above on this frame.
                if (D.finish && checkNewPress(player, "B"))
                {
                    G.setSinglePlayer(player);
                    D.endGame();
                }
            }
            else
            {
                if (checkNewPress(player, "A")) G.pause = false;
                if (checkNewPress(player, "back") && D.isPlaying(player)) G.deletePlayer(player);
            }
        }

        /// <summary>
        /// Dispatches on the current page number. Before G.isStarted() returns true, only the
        /// title-screen A press is handled.
        /// </summary>
        internal void checkMenuPress(int player)
        {
            Menu M = G.getMenu();

            if (G.isStarted())
            {
                // The cursor moves use edge presses, so menu cursors step once per push instead of
                // once per frame.
                if (checkNewPress(player, "Down")) M.moveCurseurY(1);
                if (checkNewPress(player, "Up")) M.moveCurseurY(-1);

                if (checkNewPress(player, "Right")) M.moveCurseurX(1);
                if (checkNewPress(player, "Left")) M.moveCurseurX(-1);

                if (M.getPage() == 0)
                {
                    if (checkNewPress(player, "Y"))
                    {
                        if (G.trial)
                            G.launchMarket(player);
                        else G.composeToAll(player);
                    }

                    if (checkNewPress(player, "X"))
                        G.compose(player);

                    if (checkNewPress(player, "A"))
                    {
                        // Main-page buttons sit on a grid of columns X 0 to 1 and rows Y 0 to 2.
                        // Column 0 with row 0 opens page 9 and sets every player's color to 0.
                        // Column 0 with row 1 opens page 3 and gives player i color i.
                        if (M.getCurseur().X == 0 && M.getCurseur().Y == 0) 
                        { 
                            M.setPage(9);

                            for (int i = 0; i < 4; i++)
                            D.setPlayerColor(i, 0);
                        }

                        if (M.getCurseur().X == 0 && M.getCurseur().Y == 1) 
                        {
                            M.setPage(3);

                            for (int i = 0; i < 4; i++)
                                D.setPlayerColor(i, i);
                        }

                        if (M.getCurseur().X == 0 && M.getCurseur().Y == 2) G.Exit();
                        if (M.getCurseur().X == 1 && M.getCurseur().Y == 0) M.setPage(1);
                        if (M.getCurseur().X == 1 && M.getCurseur().Y == 1) M.setPage(4);
                        if (M.getCurseur().X == 1 && M.getCurseur().Y == 2) M.setPage(5);
                    }

                    if (checkNewPress(player, "back")) G.Exit();
                }
                else
                  if (M.getPage() == 1)
                  {
                      // The else belongs to the inner if. Each A moves the cursor one column to
                      // the right until the last column, and the next A goes back to page 0. With
                      // getButtonNb().X equal to 3, A moves the cursor from 0 to 1 to 2, and then
                      // returns to page 0.
                      if (checkNewPress(player, "A"))
                      if (M.getCurseur().X < M.getButtonNb().X - 1) M.moveCurseurX(1);
                      else M.setPage(0);
                  }
                  else
                    if (M.getPage() == 2)
                    {
                        if (checkNewPress(player, "start"))
                        {
                            // On page 2, the first start press from a pad that has not joined adds
                            // its player. A start press from a pad that has already joined calls
                            // D.init and leaves the menu.
                            if (!D.isPlaying(player))
                            {
                                G.playerNb++;
                                D.setPlaying(player, !D.isPlaying(player));
                            }
                            else {
                            D.init();
                            G.inMenu = false; 
                                }
                        }

                        if (checkNewPress(player, "back") && D.isPlaying(player))
                        {
                            G.playerNb--;
                            D.setPlaying(player, !D.isPlaying(player));
                        }

                        if (checkNewPress(player, "A") && D.isPlaying(player))
                        {
                            // On page 2, column 0 uses the cursor row as this player's color.
                            // Column 1 passes the row to D.changeTeam.
                            if (M.getCurseur().X == 0)  D.setPlayerColor(player, M.getCurseur().Y);
                            if (M.getCurseur().X == 1)  D.changeTeam(M.getCurseur().Y);
                        }
                    }
                    else
                        if (M.getPage() == 3)
                        {

                            if (checkNewPress(player, "X")) D.loadMap(-1);

                            // Y opens page 7. The pressing pad is counted as joined, and playerNb
                            // grows only when the pad was not already playing.
                            if (checkNewPress(player, "Y"))
                            {
                                M.setPage(7);
                                if (!D.isPlaying(player)) G.playerNb++;
                                D.setPlaying(player, true);
                            }

                            if (checkNewPress(player, "A"))
                            {
                                if (M.getCurseur().Y == 0) { D.challenge = false; M.setPage(2);  }
                                // Each setting wraps with a modulus. land cycles 0 to 3, so 3
                                // becomes 0. resources cycles 0 to 2, fog cycles 0 to 2, and size
                                // alternates between 0 and 1. Changes to land, resources and size
                                // reload the map with -1.
                                if (M.getCurseur().Y == 1) { D.land++; D.land %= 4; D.loadMap(-1); }
                                if (M.getCurseur().Y == 2) { D.resources++; D.resources %= 3; D.loadMap(-1); }
                                if (M.getCurseur().Y == 3) { D.size = 1 - D.size; D.loadMap(-1); }
                                if (M.getCurseur().Y == 4) { D.fog++; D.fog %= 3; }
                                if (M.getCurseur().Y == 5) { D.turnBase = !D.turnBase; }                              
                            }
                        }
                        else
                            if (M.getPage() == 4)
                            {
                                if (checkNewPress(player, "A"))
                                {
                                    if (M.getCurseur().Y == 0)
                                    {
                                        // The music flag is flipped first and then read back, so
                                        // the music starts or stops to match its new value.
                                        G.getSaveManager().inverseMusic();
                                        if (G.getSaveManager().getMusic())
                                            D.getSoundManager().chooseMusic();
                                        else D.getSoundManager().stopMusic();
                                    }

                                    if (M.getCurseur().Y == 1) G.getSaveManager().inverseSound();
                                }

                                // This B press also satisfies the check at the end of this method,
                                // so saving is followed by a return to page 0 on the same frame.
                                if (checkNewPress(player, "B")) G.getSaveManager().sauver(false);
                            }
                            else
                                if (M.getPage() == 5)
                                {
                                    if (checkNewPress(player, "A"))
                                    if (M.getCurseur().X < M.getButtonNb().X - 1) M.moveCurseurX(1);
                                    else M.setPage(0);
                                }

                                else
                                    if (M.getPage() == 7)
                                    {
                                        // Page 7 uses level checks for the cursor and for four of
                                        // the terrain brushes. Holding a bumper or trigger while
                                        // moving paints every tile the cursor passes over. The X
                                        // and Y toggles use edges, so one press changes a tile
                                        // once.
                                        if (checkPress(player, "Up")) D.moveCursor(player, new Point(0, -1));
                                        if (checkPress(player, "Left")) D.moveCursor(player, new Point(-1, 0));
                                        if (checkPress(player, "Right")) D.moveCursor(player, new Point(1, 0));
                                        if (checkPress(player, "Down")) D.moveCursor(player, new Point(0, 1));

                                        Point curseur = D.getCase(D.getCursor(player));

                                        if (checkPress(player, "RB")) D.getMap().setWater(curseur);
                                        if (checkPress(player, "LB")) D.getMap().setClean(curseur);
                                        if (checkPress(player, "RT")) D.getMap().setForest(curseur);
                                        if (checkPress(player, "LT")) D.getMap().setQuarry(curseur);
                                        if (checkNewPress(player, "X")) D.getMap().setChangeFort(curseur);
                                        if (checkNewPress(player, "Y")) D.getMap().setChangeCamp(curseur);

                                        if (checkNewPress(player, "back")) G.getSaveManager().sauver(true);
                                        if (checkNewPress(player, "start")) M.setPage(2);
                                    }
                                    else
                                        if (M.getPage() == 9)
                                        {
                                            // Campaign slots form a grid six columns wide. For
                                            // example, the cursor at X 5 and row Y 1 gives page 5
                                            // + 1 × 6 = 11.
                                            int page = M.getCurseur().X + M.getCurseur().Y * 6;

                                            // A slot can be played when getCampaign() is greater
                                            // than its index. Slot 11 can also be played when a
                                            // map is saved and G.trial is false. For the saved
                                            // map, mission is set to -1 and fog to 1 before
                                            // charger(true) loads it.
                                            if (G.getSaveManager().getCampaign() > page ||
                                                page == 11 && G.getSaveManager().getMapSaved() && !G.trial)
                                            {
                                                if (checkNewPress(player, "A") ||
                                                    checkNewPress(player, "X") ||
                                                    checkNewPress(player, "Y")) 
                                                {
                                                    if (page == 11 && G.getSaveManager().getMapSaved())
                                                    {
                                                        
                                                        D.mission = -1;
                                                        D.fog = 1;
                                                        G.getSaveManager().charger(true);
                                                    }

                                                    else D.loadMap(page);
                                                }

                                                // The A, X and Y checks below see the same edge as
                                                // the load check above them. The map is therefore
                                                // loaded before turn mode and page are set. A gives
                                                // turn-based play, X gives play without turns, and Y
                                                // opens the editor.
                                                if (checkNewPress(player, "A"))
                                                {
                                                    D.turnBase = true;
                                                    G.inMenu = true; M.setPage(2); D.setParam();
                                                }

                                                if (checkNewPress(player, "X")) 
                                                {
                                                    D.turnBase = false;
                                                    G.inMenu = true; M.setPage(2); D.setParam();
                                                }

                                                if (checkNewPress(player, "Y")) { D.turnBase = true; M.setPage(7); }
                                            }
                                            else
                                                if (G.getSaveManager().getCampaign() == page
                                                    && checkNewPress(player, "A")) loadCampaign(player, page);
                                        }

                // Runs after the page handler, so any B press on a page other than 0 returns to
                // the main page, even when that page also acts on B.
                if (checkNewPress(player, "B") && M.getPage() != 0)
                    M.setPage(0);
            }
            else
            {
                // On the title screen, A is accepted only once G.secondes reaches 6. That press
                // also joins the pressing pad and calls chooseMusic.
                if (checkNewPress(player, "A") && G.secondes >= 6f)
                {
                    G.setStarted(true);
                    G.playerNb++;
                    D.setPlaying(player, !D.isPlaying(player));
                    D.getSoundManager().chooseMusic();
                }
            }
        }

        /// <summary>
        /// Marks the match as a challenge, then loads the map, applies parameters and runs D.init
        /// in that order, and finally leaves the menu so gameplay input takes over on the next
        /// frame.
        /// </summary>
        private void loadCampaign(int player, int map)
        {
            D.challenge = true;
            D.loadMap(map);
            D.setParam();
            D.init();
            G.inMenu = false;
        }
    }
}
