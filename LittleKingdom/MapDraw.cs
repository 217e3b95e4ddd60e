/*
 * Draws the staggered hex map for the main view and for the minimap. highDraw advances the shared
 * animation frame from G.secondes, then makes three full passes over the map through drawCases,
 * which calls drawDeco, drawArrow and drawTroup for each tile. Each draw goes through DrawSlave
 * after a setRectangle or setDecoRectangle call for its texture. Ground, owner camp, fog,
 * decoration, troops and path values are read from Data and its Map on every frame, so nothing is
 * cached between frames. drawMiniMap and drawMiniInfluence use the same stagger at D.miniScale but
 * ignore fog.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LittleKingdom
{
    class MapDraw
    {
        private Game1 G;
        private Data D;

        private WindowManager WM;
        private Map map;

        private DrawSlave DS;

        /// <summary>
        /// Current animation frame, 0 to 3. It is recomputed at the start of each highDraw and read
        /// by getPas, so all troops drawn in one frame share one step.
        /// </summary>
        private int pas = 0;

        
        public MapDraw(Game1 G, Data D, DrawSlave DS)
        {
            this.G = G;
            this.D = D;
            this.DS = DS;
            WM = D.getWindowManager();
            map = D.getMap();
        }

        internal void highDraw(SpriteBatch batch)
        {
            // Animation frame cycles 0 to 3 six times a second; getPas maps 3 back to 1 for a
            // back-and-forth 0,1,2,1 walk.
            pas = (int) ((G.secondes*6)%4);
            // Three passes in order: ground and territory, small decorations, then buildings,
            // arrows and troops, so later layers draw over earlier ones.
            for (int i = 0; i < 3; i++)
            {
                drawCases(batch, i);
            }
        }

        private void drawCases(SpriteBatch batch, int num)
        {


            // Passes 0 and 2 start by setting the rectangle from the first ground texture; pass 1
            // relies on drawDeco setting its own rectangle for each tile.
            if (num == 0 || num == 2)
            {
                DS.setRectangle(DS.IGround[0]);
            }


            // Every tile of the map is visited in every pass, not only the visible ones; only the
            // offset from D.getDec() moves the view, so tiles outside the viewport are still
            // submitted.
            Point start = new Point();
            Point end = new Point(G.mapSize.X, G.mapSize.Y);

            Point dec = D.getDec();

            Point pos;
            Vector2 screenPos = new Vector2();

            for(int y =start.Y;y < end.Y; y++)
            {
                for (int x = start.X; x < end.X; x++)
                {
                    Point mapPos = new Point();
                    // Even rows are shifted half a tile right to give the staggered hex layout.
                    if (y % 2 == 0)
                    {
                        mapPos = new Point(G.caseSize.X / 2, 0);
                    }

                    pos = new Point(x, y);
                    // The position is map pixels minus the scroll offset, and is scaled
                    // afterwards, so dec is in unscaled pixels. With 32x24 tiles, dec (0,0) and
                    // masterScale 1, tile (2,3) lands at (64,72), and tile (2,2), an even row, at
                    // (80,48).
                    screenPos = new Vector2(x * G.caseSize.X - dec.X + mapPos.X, y * G.caseSize.Y - dec.Y);
                    screenPos = new Vector2(screenPos.X * G.masterScale, screenPos.Y * G.masterScale);

                    // Positions that Map.inBorder rejects are skipped in all three passes.
                    if (D.getMap().inBorder(pos))
                    {
                        if (num == 0)
                        {

                            // sol indexes DS.IGround directly. IGround[1] also serves as the
                            // territory overlay texture, and ground type 2 never receives an
                            // overlay.
                            int sol = map.getGround(pos);
                            Color color = Color.White;

                            // Fog 2 darkens the tile and hides everything on it; fog 1 greys it
                            // but still shows decorations, arrows and buildings; troops show only
                            // at fog 0.
                            if (map.getFog(pos) == 2)
                            {
                                color = new Color(64, 64, 64);
                            }
                            if (map.getFog(pos) == 1)
                            {
                                color = Color.LightGray;
                            }
                            DS.draw(batch, DS.IGround[sol], screenPos, color, G.masterScale, 0);

                            

                            // Camp -1 means the tile is unowned; the overlay is tinted with the
                            // owner's colour and drawn only on tiles not under full fog.
                            int camp = map.getCamp(pos);
                            if(camp != -1 && sol != 2)
                            {
                                if (map.getFog(pos) < 2)
                                {
                                    color = DS.getCampColor(camp);
                                    DS.draw(batch, DS.IGround[1], screenPos, color, G.masterScale, 0);
                                    // Camp 7 gets its overlay drawn twice, which makes its tint
                                    // stronger.
                                    if (camp == 7)
                                    {
                                        DS.draw(batch, DS.IGround[1], screenPos, color, G.masterScale, 0);
                                    }
                                }
                            }
                        }
                        else if (num == 1 && map.getFog(pos) < 2)
                        {

                            int deco = map.getDeco(pos);

                            // Values below 8 are small decorations for this pass; 8 and above are
                            // buildings, which wait for pass 2 so they draw after all ground
                            // details.
                            if (deco != -1 && deco < 8)
                            {
                                drawDeco(batch, screenPos, deco);
                            }
                        }
                        else if(num == 2)
                        {
                            if (map.getFog(pos) < 2)
                            {
                                int deco = map.getDeco(pos);
                                if (deco >= 8)
                                {
                                    drawDeco(batch, screenPos, deco);
                                }


                                drawArrow(batch, screenPos, pos);
                            }
                            if (map.getFog(pos) == 0)
                            {
                                drawTroup(batch, screenPos, pos);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// getTroup gives the troop kind in X, used as the ITroup index with -1 for none, and the
        /// count in Y, which is printed as a number. The sprite, a camp-coloured ITroup[3] layer
        /// and the count are all drawn at half scale.
        /// </summary>
        private void drawTroup(SpriteBatch batch, Vector2 screenPos ,Point pos)
        {
            
            Point troup = D.getMap().getTroup(pos);

            int camp = D.getMap().getCamp(pos);

            // Nudges the troop 2 and 5 unscaled pixels into the tile; the count sits a further 16
            // and 12 in from there.
            screenPos = new Vector2(screenPos.X + 2*G.masterScale, screenPos.Y + 5*G.masterScale);

            if (troup.X != -1)
            {
                // Troops for which hasMoved is false animate through getPas; moved troops stay on
                // frame 1 and are drawn grey.
                if(!D.getMap().hasMoved(pos))
                {
                    DS.setRectangle(DS.ITroup[troup.X], getPas(), 0, 3, 1);
                    DS.draw(batch, DS.ITroup[troup.X], screenPos, Color.White, 0.5f * G.masterScale, 0);
                }
                else
                {
                    DS.setRectangle(DS.ITroup[troup.X], 1, 0, 3, 1);
                    DS.draw(batch, DS.ITroup[troup.X], screenPos, Color.Gray, 0.5f * G.masterScale, 0);
                }
                
                Color color = DS.getCampColor(camp);

                DS.draw(batch, DS.ITroup[3], screenPos, color, 0.5f * G.masterScale, 0);

                DS.DrawTexte(batch, "" + troup.Y, new Vector2(screenPos.X + 16 * G.masterScale, screenPos.Y + 12 * G.masterScale), Color.Black, 0.5f * G.masterScale);

            }
        }

        private int getPas()
        {
            if(pas == 3)
            {
                return 1;
            }
            return pas;
        }

        /// <summary>
        /// Runs on every tile, once for each of the four player slots. A slot shows arrows while it
        /// has a selection, or while its cursor rests on a tile of its own colour that has a goal.
        /// Path values come from D.getIA().getPath for that slot's colour, so each slot draws its
        /// own route.
        /// </summary>
        private void drawArrow(SpriteBatch batch, Vector2 screenPos, Point pos)
        {
            for (int i = 0; i < 4; i++)
            {
                Point position = D.getCase(D.getCursor(i));
                Point objectif = D.getMap().getObjectif(position);
                int color = D.getPlayerColor(i);
                int camp = D.getMap().getCamp(position);
                // An arrow step is drawn where the path value falls by exactly one towards a
                // neighbour, so arrows trace the route downhill to the goal.
                if (D.select[i].X != -1 || (objectif.X != -1 && color == camp))
                {
                    int val = D.getIA().getPath(color, pos);

                    // A value of 0 or less draws nothing, so the goal tile itself gets no arrow.
                    // Example: with val 3 here and a neighbour at direction 2 holding 2, IArrow[2]
                    // is drawn on this tile; if several neighbours hold val - 1, several arrows
                    // are drawn.
                    if (val > 0)
                    {
                        for (int dir = 0; dir < D.dirNb; dir++)
                        {

                            Point voisin = D.getMap().getVoisin(pos, dir);
                            // getVoisin returns X -1 when there is no neighbour in that direction.
                            if (voisin.X != -1)
                            {

                                int nextVal = D.getIA().getPath(color, voisin);
                                if (nextVal == val - 1)
                                {
                                    DS.setRectangle(DS.IArrow[dir]);
                                    DS.draw(batch, DS.IArrow[dir], new Vector2(screenPos.X, screenPos.Y), Color.White, G.masterScale, 0);
                                }
                            }
                        }

                    }
                }
            }
        }

        private void drawDeco(SpriteBatch batch, Vector2 screenPos, int deco)
        {
            // Both kinds start one eighth of a tile in from the tile's corner, for example 4 and 3
            // pixels with 32x24 tiles at masterScale 1.
            Vector2 decoPos = new Vector2(screenPos.X + G.caseSize.X * G.masterScale / 8, screenPos.Y + G.caseSize.Y * G.masterScale / 8);

            if (deco < 8)
            {
                // Since deco is below 8 here, deco / 8 is 0 and deco alone picks the column.
                DS.setDecoRectangle(deco % 8, deco / 8);
                DS.draw(batch, DS.IDeco, decoPos, Color.White, 0.75f * G.masterScale, 0);
            }
            else
            {
                // Buildings are shifted up one whole tile so they rise above their base tile.
                decoPos = new Vector2(screenPos.X + G.caseSize.X * G.masterScale / 8, screenPos.Y + G.caseSize.Y * G.masterScale / 8 - G.caseSize.Y * G.masterScale);
                // Buildings use row deco - 8 of IBuilding, so deco 10 uses row 2. They are drawn
                // at 0.375 scale, against 0.75 for decorations.
                DS.setRectangle(DS.IBuilding, 0, deco - 8, 3, 4);
                DS.draw(batch, DS.IBuilding, decoPos, Color.White, 0.375f * G.masterScale, 0);
            }
        }

        /// <summary>
        /// Unlike drawCases, dec is added rather than subtracted, and positions scale by
        /// D.miniScale instead of masterScale; fog is ignored, so the whole map shows. Ground and
        /// territory are drawn for all tiles in a first loop and decorations in a second, so no
        /// ground tile covers a decoration.
        /// </summary>
        public void drawMiniMap(SpriteBatch batch, Point dec)
        {
            DS.setRectangle(DS.IGround[0]);

            Point pos;
            Vector2 screenPos = new Vector2();

            for (int y = 0; y < G.mapSize.Y; y++)
            {
                for (int x = 0; x < G.mapSize.X; x++)
                {
                    Vector2 mapPos = new Vector2();
                    if (y % 2 == 0)
                    {
                        mapPos = new Vector2(G.caseSize.X * D.miniScale / 2, 0);
                    }

                    pos = new Point(x, y);
                    screenPos = new Vector2(x * G.caseSize.X * D.miniScale + dec.X + mapPos.X, y * G.caseSize.Y * D.miniScale + dec.Y);

                    if (D.getMap().inBorder(pos))
                    {


                        int sol = map.getGround(pos);

                        DS.draw(batch, DS.IGround[sol], screenPos, Color.White, D.miniScale, 0);

                        int camp = map.getCamp(pos);
                        if (camp != -1 && sol != 2)
                        {
                            Color color = DS.getCampColor(camp);
                            DS.draw(batch, DS.IGround[1], screenPos, color, D.miniScale, 0);
                            if(camp == 7)
                            {
                                DS.draw(batch, DS.IGround[1], screenPos, color, D.miniScale, 0);
                            }
                        }
                        
                    }
                }
            }

            for (int y = 0; y < G.mapSize.Y; y++)
            {
                for (int x = 0; x < G.mapSize.X; x++)
                {
                    Point mapPos = new Point();
                    if (y % 2 == 0)
                    {
                        // Here the half-tile shift is cut to an int, while the ground loop keeps
                        // it as a float. If miniScale is 0.25 with 32-pixel tiles, both give 4.
                        mapPos = new Point((int) (G.caseSize.X * D.miniScale / 2), 0);
                    }

                    pos = new Point(x, y);
                    screenPos = new Vector2(x * G.caseSize.X * D.miniScale + dec.X + mapPos.X, y * G.caseSize.Y * D.miniScale + dec.Y);

                    if (D.getMap().inBorder(pos))
                    {
                        

                        int deco = map.getDeco(pos);

                        // Every decoration, buildings included, comes from the IDeco sheet here,
                        // with column deco % 8 and row deco / 8; deco 10 uses column 2, row 1.
                        if (deco != -1)
                        {
                            DS.setDecoRectangle(deco % 8, deco / 8);
                            // This offset is not multiplied by miniScale, unlike the rest of the
                            // minimap position.
                            screenPos = new Vector2(screenPos.X + G.caseSize.X / 8, screenPos.Y + G.caseSize.Y / 8);
                            DS.draw(batch, DS.IDeco, screenPos, Color.White, D.miniScale * 0.66f, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws only the territory overlay of the given camp, with no ground under it and no fog
        /// test. Camp 7 gets a single overlay here, unlike in the other views, and tiles of ground
        /// type 2 are skipped.
        /// </summary>
        internal void drawMiniInfluence(SpriteBatch batch, int camp, Point dec)
        {
            DS.setRectangle(DS.IGround[0]);

            Point pos;
            Vector2 screenPos = new Vector2();

            for (int y = 0; y < G.mapSize.Y; y++)
            {
                for (int x = 0; x < G.mapSize.X; x++)
                {
                    Point mapPos = new Point();
                    if (y % 2 == 0)
                    {
                        mapPos = new Point((int)(G.caseSize.X * D.miniScale / 2), 0);
                    }

                    pos = new Point(x, y);
                    screenPos = new Vector2(x * G.caseSize.X * D.miniScale + dec.X + mapPos.X, y * G.caseSize.Y * D.miniScale + dec.Y);

                    if (D.getMap().inBorder(pos))
                    {


                        int sol = map.getGround(pos);

                        
                        

                        int owner = map.getCamp(pos);
                        if (owner == camp && sol != 2)
                        {
                            Color color = DS.getCampColor(camp);
                            DS.draw(batch, DS.IGround[1], screenPos, color, D.miniScale, 0);
                        }
                    }
                }
            }
        }
    }
}
