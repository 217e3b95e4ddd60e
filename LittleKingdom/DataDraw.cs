/*
 * Builds every screen of the game out of calls on DS, and the map screens out of calls on map. The
 * constructor creates DS first and hands it to map, so both draw through the same DS object.
 * DrawBase, Draw and drawDialogue render in-game frames for one seat number SN. DrawMenu picks one
 * page from menu.getPage(). DrawLogo picks a splash stage from G.secondes. Text comes from
 * D.getTexte() by numeric index, except for a few literal English strings. Most sprite draws first
 * call DS.setRectangle or DS.setDecoRectangle and then DS.draw, so the two calls stay paired.
 */
using Microsoft.Xna.Framework; using Microsoft.Xna.Framework.Graphics;

namespace LittleKingdom
{
    class DataDraw
    {

        /// <summary>
        /// Set once in the constructor and never reassigned; WM is read only by drawInterface.
        /// </summary>
        Game1 G; Data D; WindowManager WM;
        DrawSlave DS; MapDraw map;

        /// <summary>
        /// DS must exist before map is built, because MapDraw receives the same DS instance.
        /// </summary>
        public DataDraw(Game1 G, Data D)
        {
            this.G = G; this.D = D;
            WM = D.getWindowManager();
            DS = new DrawSlave(G, D);
            map = new MapDraw(G, D, DS);
        }

        /// <summary>
        /// Passes the content manager straight to DS.Load; this class loads nothing itself.
        /// </summary>
        public void Load(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            DS.Load(content);
        }

        /// <summary>
        /// The background is drawn before map.highDraw, so the map appears on top of the HUD image.
        /// </summary>
        internal void DrawBase(SpriteBatch batch)
        {
            // Draw HUD.
            DS.setRectangle(DS.IOther[3]);
            DS.draw(batch, DS.IOther[3], Vector2.Zero);

            // Draw Map.
            map.highDraw(batch);
        }

        /// <summary>
        /// SN selects the seat whose cursor and HUD are drawn. When G.pause is set, only the pause
        /// overlay is drawn and the cursor and interface are skipped.
        /// </summary>
        internal void Draw(SpriteBatch batch, int SN)
        {

            if (!G.pause) // during game
            {
                // cursor drawing
                drawCursor(batch, SN);

                // draw all the in-game interface
                drawInterface(batch, SN);

                // A finished game with victory shows text 24 centred at (305,260) at scale 2, plus
                // the ABXY frame 1 icon and text 23 at the lower right. These are the same
                // position and strings that DrawMenu uses for its return prompt.
                if (D.finish && D.victory) { string texte = D.getTexte().getTexte(24); DS.DrawTexte(batch, texte, new Vector2(305, 260), Color.Black, 2); DS.setRectangle(DS.ABXY, 1, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(615, 518), Color.White, 0.75f, 0); texte = D.getTexte().getTexte(23); DS.DrawTexte(batch, texte, new Vector2(650, 520), Color.Black, 0.75f); }
                // The defeat case matches the victory line except that it uses text 25 for the
                // headline.
                if (D.finish && (!D.victory)) { string texte = D.getTexte().getTexte(25); DS.DrawTexte(batch, texte, new Vector2(305, 260), Color.Black, 2); DS.setRectangle(DS.ABXY, 1, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(615, 518), Color.White, 0.75f, 0); texte = D.getTexte().getTexte(23); DS.DrawTexte(batch, texte, new Vector2(650, 520), Color.Black, 0.75f); }
            }
            else
            {
                // The pause overlay stacks a headline, an ABXY frame 0 icon with text 27, and an
                // IBut sprite with text 2. The icons sit about 45 pixels left of their labels.
                DS.setRectangle(DS.IOther[0]);
                DS.draw(batch,DS.IOther[3], new Vector2(0,0), Color.White, 1, 0);
                
                // Game Paused
                Vector2 renderCoor = new Vector2(300, 390);
                string texte = D.getTexte().getTexte(26); DS.DrawTexte(batch, texte, renderCoor, Color.Black, 2); //  Game Paused

                DS.setRectangle(DS.ABXY, 0, 0, 4, 1); renderCoor = new Vector2(280, 498);
                DS.draw(batch, DS.ABXY, renderCoor, Color.White, 0.75f, 0);
                renderCoor = new Vector2(325, 500);
                texte = D.getTexte().getTexte(27); DS.DrawTexte(batch, texte, renderCoor, Color.Black, .75f); //  CONTINUE

                DS.setRectangle(DS.IBut, 0, 2, 2, 3); renderCoor = new Vector2(430, 500);
                DS.draw(batch, DS.IBut, renderCoor, Color.White, 1.5f, 0); // (B)
                renderCoor = new Vector2(475, 500);
                texte = D.getTexte().getTexte(2); DS.DrawTexte(batch, texte, renderCoor, Color.Black, .75f); //  RETURN               

            }
        }

        /// <summary>
        /// Draws the seat's cursor sprite in its camp colour, then outlines up to two map cells
        /// with IBorder. The hovered cell is outlined in black, and the selected cell in white when
        /// D.select[SN] is not (-1,-1). All positions are scaled by G.masterScale.
        /// </summary>
        private void drawCursor(SpriteBatch batch, int SN)
        {
            // dec = the top-left value of the current map.
            Point dec = D.getDec();

            // current case of the SN cursor.
            Point iCursor = D.getCursor(SN);

            // pixel localisation of the SN cursor
            Vector2 tmpVect = new Vector2((iCursor.X - dec.X - 5) * G.masterScale, (iCursor.Y - dec.Y - 5) * G.masterScale);

            // draw SN cursor.
            DS.setRectangle(DS.ICursor);
            // The same color variable is reused below for the cell outlines, so it is overwritten
            // after this draw.
            Color color = DS.getCampColor(SN);
            DS.draw(batch, DS.ICursor, tmpVect, color, G.masterScale, 0);

            // iCase = 0 if the cursor, 1 if the cursor select a characters.
            for (int iCase = 0; iCase < 2; iCase++)
            {
                // The loop runs twice: pass 0 always draws the hovered cell, and pass 1 draws only
                // when a selection exists.
                Vector2 pixel;
                Vector2 shift = new Vector2(0, 0);
                Point cell = new Point();

                // if iCase = 0.
                if (iCase == 0)
                {
                    color = Color.Black; // color
                    // D.getCursor returns a pixel-like point, and D.getCase converts it to a cell
                    // index. D.select already holds a cell index, so pass 1 uses it directly.
                    cell = D.getCase(D.getCursor(SN)); // case
                }
                // if iCase = 1, we check if a character is selected.
                if (iCase == 1 && D.select[SN] != new Point(-1, -1))
                {
                    color = Color.White; // color
                    cell = D.select[SN]; // case
                }

                // We draw the case selected.
                if (iCase == 0 || (iCase == 1 && D.select[SN] != new Point(-1, -1)))
                {
                    // We shift the x position is the case is odd.
                    if (cell.Y % 2 == 0) { shift = new Vector2(G.caseSize.X / 2, 0); }

                    // We move the case to the pixel position.
                    pixel = new Vector2(cell.X * G.caseSize.X - dec.X + shift.X, cell.Y * G.caseSize.Y - dec.Y);
                    // Rows with an even Y are pushed right by half a cell width, which gives
                    // staggered rows. For example, with caseSize (40,32), dec (0,0) and
                    // masterScale 1, cell (3,2) is an even row: X = 3*40 - 0 + 20 = 140 and Y =
                    // 2*32 - 0 = 64.
                    pixel = new Vector2(pixel.X * G.masterScale, pixel.Y * G.masterScale);

                    // We draw the case the right color.
                    DS.setRectangle(DS.IBorder);
                    // The outline colour is the only thing that tells the hovered cell (black)
                    // from the selected cell (white).
                    DS.draw(batch, DS.IBorder, pixel, color, G.masterScale, 0);
                }
            }
        }

        /// <summary>
        /// The HUD is placed at the cursor position minus WM.getStart(SN). Each offset is added in
        /// unscaled units and then multiplied by G.masterScale, so the layout keeps its proportions
        /// at any scale.
        /// </summary>
        private void drawInterface(SpriteBatch batch, int SN)
        {
            // The value from getPlayerColor, not SN itself, indexes the gold total, so the gold
            // shown belongs to the colour assigned to this seat.
            int color = D.getPlayerColor(SN);
            Point start = WM.getStart(SN);
            Point hud = D.getCursor(SN);

            // The interface follows the cursor, relative to its start frame.
            Vector2 tmpVect = new Vector2(hud.X - start.X, hud.Y - start.Y);

            // Draw gold symbol
            DS.setDecoRectangle(1, 0);
            // With masterScale 1 and tmpVect (100,50), the gold icon lands at (165,90) and its
            // amount at (180,85). Both items stay five pixels apart at any scale.
            DS.draw(batch, DS.IDeco, new Vector2((tmpVect.X + 65) * G.masterScale, (tmpVect.Y + 40) * G.masterScale), Color.White, 0.5f * G.masterScale, 0);
            DS.DrawTexte(batch, D.getCity().getGold(color) + "", new Vector2((tmpVect.X + 80) * G.masterScale, (tmpVect.Y + 35) * G.masterScale), Color.Black, .65f * G.masterScale);

            // Draw (Y) if hasn't moved yet.
            if ((G.playerNb > 1) && (!D.hasMoved[SN]) && D.turnBase)
            {
                // The Y hint appears only with more than one player, in turn-based play, while
                // this seat has not moved. It is an ABXY frame 3 icon followed by a deco sprite 15
                // units to its right.
                Vector2 shift = new Vector2((tmpVect.X + 80 + 5) * G.masterScale, (tmpVect.Y + 10 + 5) * G.masterScale);
                DS.setRectangle(DS.ABXY, 3, 0, 4, 1); DS.draw(batch, DS.ABXY, shift, Color.White, 0.4f * G.masterScale, 0);
                shift = new Vector2((tmpVect.X + 80 + 20) * G.masterScale, (tmpVect.Y + 10 + 5) * G.masterScale);
                DS.setDecoRectangle(3, 2); DS.draw(batch, DS.IDeco, shift, Color.White, 0.6f * G.masterScale, 0);
            }
        }

        /// <summary>
        /// Draws the background, then the section for the current page number, then a shared return
        /// prompt on every page except 0. Pages 6 and 8 draw nothing beyond the background and that
        /// prompt.
        /// </summary>
        internal void DrawMenu(SpriteBatch batch)
        {
            Menu menu = G.getMenu();
            string texte = "";

            DS.setRectangle(DS.IOther[0]);
            // The rectangle set here comes from IOther[0] while the texture drawn is IOther[3].
            DS.draw(batch, DS.IOther[3], Vector2.Zero, Color.White, 1, 0);

            Color color;
            //We'll start with the menu options.
            if (menu.getPage() == 0)
            {
                // The main menu grid has columns 300 pixels apart and rows 125 pixels apart,
                // starting at (100,50). Only the button under menu.getCurseur() gets
                // CornflowerBlue text.
                DS.setRectangle(DS.IHUD[0]);
                for (int iX = 0; iX < menu.getButtonNb().X; iX++)
                {
                    for (int iY = 0; iY < menu.getButtonNb().Y; iY++)
                    {
                        DS.draw(batch, DS.IHUD[0], new Vector2(iX * 300 + 100, 50 + iY * 125), Color.White, 1, 0);
                        if ((menu.getCurseur().Y == iY) && (menu.getCurseur().X == iX)) { color = Color.CornflowerBlue; }
                        else { color = Color.Black; }
                        // The label index is column*3 + row, so each column is assumed to hold
                        // three entries. Column 1, row 2, for example, reads menu text 5.
                        texte = menu.getTexte(iX * 3 + iY); DS.DrawTexte(batch, texte, new Vector2(100 + iX * 300 + 20, 50 + iY * 125 + 10), color);
                    }
                }
                DS.setRectangle(DS.IBut, 0, 2, 2, 3);
                DS.draw(batch, DS.IBut, new Vector2(300, 320), Color.White, 1, 0);

                if (G.trial)
                {
                    DS.setRectangle(DS.ABXY, 3, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(250, 400), Color.White, 0.75f, 0);
                    DS.DrawTexte(batch, "Buy game", new Vector2(300, 400), Color.Black);
                    DS.setRectangle(DS.ABXY, 2, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(250, 450), Color.White, 0.75f, 0);
                    DS.DrawTexte(batch, "Recommend", new Vector2(300, 450), Color.Black);
                }
                else
                {
                    DS.setRectangle(DS.ABXY, 2, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(250, 400), Color.White, 0.75f, 0);
                    DS.DrawTexte(batch, "Recommend", new Vector2(300, 400), Color.Black);
                    DS.setRectangle(DS.ABXY, 3, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(210, 450), Color.White, 0.75f, 0);
                    DS.DrawTexte(batch, "Recommend to all", new Vector2(260, 450), Color.Black);
                }               
            }

            //Basic Instructions page. First option draws the characters.
            if (menu.getPage() == 1)
            {
                // The instruction pages always show the ABXY frame 0 prompt with text 15. The
                // cursor X value then chooses one of three instruction sheets.
                DS.setRectangle(DS.ABXY, 0, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(489, 518), Color.White, 0.75f, 0);
                texte = D.getTexte().getTexte(15); DS.DrawTexte(batch, texte, new Vector2(525, 520), Color.Black, .75f);//  CONTINUE

                // Sheet 0 stacks rows 80 pixels apart from y=100, each with an icon and its text
                // 60 pixels to the right. The building rows carry two lines, 15 pixels above and
                // below the row's y.
                if (menu.getCurseur().X == 0)
                {
                    Vector2 renderCoor = new Vector2(100, 100);
                    DS.setDecoRectangle(2, 0);
                    DS.draw(batch, DS.IDeco, renderCoor, Color.White, 1, 0);
                    texte = D.getTexte().getTexte(46); DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 60, renderCoor.Y), Color.Black);
                    DS.setDecoRectangle(3, 0);
                    renderCoor = new Vector2(100, 180);
                    DS.draw(batch, DS.IDeco, renderCoor, Color.White, 1, 0);
                    texte = D.getTexte().getTexte(47); DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 60, renderCoor.Y), Color.Black);
                    // IBuilding is cut as a 3-by-4 grid; rows 0, 1 and 2 of column 0 are shown at
                    // half scale.
                    DS.setRectangle(DS.IBuilding, 0, 0, 3, 4);
                    renderCoor = new Vector2(100, 260);
                    DS.draw(batch, DS.IBuilding, renderCoor, Color.White, .5f, 0);
                    texte = D.getTexte().getTexte(46); DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 60, renderCoor.Y - 15), Color.Black);
                    texte = D.getTexte().getTexte(48); DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 60, renderCoor.Y + 15), Color.Black);
                    DS.setRectangle(DS.IBuilding, 0, 1, 3, 4);
                    renderCoor = new Vector2(100, 340);
                    DS.draw(batch, DS.IBuilding, renderCoor, Color.White, .5f, 0);
                    texte = D.getTexte().getTexte(46); DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 60, renderCoor.Y - 15), Color.Black);
                    texte = D.getTexte().getTexte(49); DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 60, renderCoor.Y + 15), Color.Black);
                    DS.setRectangle(DS.IBuilding, 0, 2, 3, 4);
                    renderCoor = new Vector2(100, 420);
                    DS.draw(batch, DS.IBuilding, renderCoor, Color.White, .5f, 0);
                    texte = D.getTexte().getTexte(46); DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 60, renderCoor.Y  -15), Color.Black);
                    texte = D.getTexte().getTexte(50); DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 60, renderCoor.Y + 15), Color.Black);
                }

                if (menu.getCurseur().X == 1)
                {
                    // Sheet 1 lists three troop types, each from its own ITroup texture at frame 1
                    // of 3, 50 pixels apart. Their texts are the consecutive indices 51, 52 and
                    // 53.
                    for (int iYUnit = 0; iYUnit < 3; iYUnit++)
                    {
                        DS.setRectangle(DS.ITroup[iYUnit], 1, 0, 3, 1);
                        DS.draw(batch, DS.ITroup[iYUnit], new Vector2(100, 70 + 50 * iYUnit), Color.White, 1, 0);
                        texte = D.getTexte().getTexte(51 + iYUnit);DS.DrawTexte(batch, texte, new Vector2(170, 80 + 50 * iYUnit), Color.Black);

                    }
                    texte = D.getTexte().getTexte(54); DS.DrawTexte(batch, texte, new Vector2(100, 360), Color.Black);
                    texte = D.getTexte().getTexte(55); DS.DrawTexte(batch, texte, new Vector2(100, 390), Color.Black);
                }

                // Sheet 2 lays out rows at BY = 70, 120, 170 and 220, each as "+" then a button
                // icon, a sprite at BX and text at BX+100. Three footer lines sit at y 360, 390
                // and 420.
                if (menu.getCurseur().X == 2)
                {
                    int BX = 100; int BY = 70;

                    DS.setRectangle(DS.ABXY, 0, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(BX + 60, BY), Color.White, 0.75f, 0);
                    DS.DrawTexte(batch, "+", new Vector2(BX + 40, BY), Color.Black);
                    DS.setRectangle(DS.ITroup[0], 1, 0, 3, 1);
                    DS.draw(batch, DS.ITroup[0], new Vector2(BX, BY - 5), Color.White, 1, 0);
                    texte = D.getTexte().getTexte(61); DS.DrawTexte(batch, texte, new Vector2(BX + 100, BY), Color.Black);

                    BY = 120;
                    DS.setRectangle(DS.ABXY, 0, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(BX + 60, BY), Color.White, 0.75f, 0);
                    DS.DrawTexte(batch, "+", new Vector2(BX + 40, BY), Color.Black);
                    // The ground tile here is drawn with the IBorder rectangle and then outlined
                    // with IBorder at the same spot.
                    DS.setRectangle(DS.IBorder);
                    DS.draw(batch, DS.IGround[1], new Vector2(BX, BY), Color.White, 1, 0);
                    DS.draw(batch, DS.IBorder, new Vector2(BX, BY), Color.White, 1, 0);
                    texte = D.getTexte().getTexte(62); DS.DrawTexte(batch, texte, new Vector2(BX + 100, BY), Color.Black);

                    BY = 170;
                    DS.setRectangle(DS.ABXY, 1, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(BX + 60, BY), Color.White, 0.75f, 0);
                    DS.DrawTexte(batch, "+", new Vector2(BX + 40, BY), Color.Black);
                    DS.setRectangle(DS.IGround[2]);
                    DS.draw(batch, DS.IGround[2], new Vector2(BX, BY), Color.White, 1, 0);
                    texte = D.getTexte().getTexte(64); DS.DrawTexte(batch, texte, new Vector2(BX + 100, BY), Color.Black);

                    BY = 220;
                    DS.setRectangle(DS.ABXY, 2, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(BX + 60, BY), Color.White, 0.75f, 0);
                    DS.DrawTexte(batch, "+", new Vector2(BX + 40, BY), Color.Black);
                    DS.setRectangle(DS.IBuilding, 0, 0, 3, 4);
                    DS.draw(batch, DS.IBuilding, new Vector2(BX, BY - 5), Color.White, .5f, 0);
                    texte = D.getTexte().getTexte(63); DS.DrawTexte(batch, texte, new Vector2(BX + 100, BY), Color.Black);
                    texte = D.getTexte().getTexte(56); DS.DrawTexte(batch, texte, new Vector2(BX, 360), Color.Black);
                    texte = D.getTexte().getTexte(57); DS.DrawTexte(batch, texte, new Vector2(BX, 390), Color.Black);
                    texte = D.getTexte().getTexte(58); DS.DrawTexte(batch, texte, new Vector2(BX, 420), Color.Black);
                }                
            }

            // Player and Team choices.
            if (menu.getPage() == 2)
            {

                // Draw the 4 bottom players status.
                for (int iX = 0; iX < 4; iX++)
                {
                    // The four seat columns sit at x = 150, 300, 450 and 600 on one row at y = 60.
                    Vector2 renderCoor = new Vector2(150, 60);

                    if (iX == 1) renderCoor = new Vector2(300, 60);
                    if (iX == 2) renderCoor = new Vector2(450, 60);
                    if (iX == 3) renderCoor = new Vector2(600, 60);

                    // A seat that is not playing shows text 8 followed by its 1-based seat number,
                    // a button and text 9. A playing seat shows only a different button frame.
                    if (!D.isPlaying(iX))
                    {
                        DS.setRectangle(DS.IBut, 1, 2, 2, 3);
                        texte = D.getTexte().getTexte(8); DS.DrawTexte(batch, texte + (iX + 1), new Vector2(renderCoor.X - 10, renderCoor.Y), Color.Black, 0.5f);
                        DS.draw(batch, DS.IBut, new Vector2(renderCoor.X - 10, renderCoor.Y + 20), Color.White, .75f, 0);
                        texte = D.getTexte().getTexte(9); DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 15, renderCoor.Y + 20), Color.Black, .5f);
                    }
                    else
                    {
                        DS.setRectangle(DS.IBut, 0, 2, 2, 3);
                        DS.draw(batch, DS.IBut, new Vector2(renderCoor.X - 10, renderCoor.Y + 20), Color.White, .75f, 0);
                    }
                }

                // Draw players choices
                for (int iY = 0; iY < D.playerMax; iY++)
                {
                    color = Color.Black;
                    // Each colour row is 50 pixels below the previous one, starting at y=125, and
                    // the loop covers D.playerMax rows.
                    Vector2 renderCoor = new Vector2(80, 125+50*iY);

                    // Boxes.
                    DS.setRectangle(DS.IHUD[0]);
                    // The left box is drawn only while that colour is not taken by a playing seat.
                    // The team box at +135 is always drawn.
                    if (!D.isColorPlaying(iY)) DS.draw(batch, DS.IHUD[0], new Vector2(renderCoor.X, renderCoor.Y - 5), Color.White, 0.5f, 0);
                    DS.draw(batch, DS.IHUD[0], new Vector2(renderCoor.X + 135, renderCoor.Y - 5), Color.White, 0.5f, 0);

                    // Player
                    if (menu.getCurseur().Y == iY && menu.getCurseur().X == 0) { color = Color.CornflowerBlue; }
                    // A player value of -1 shows text 10 in place of a player number. Otherwise
                    // text 8 is followed by the player value.
                    if (D.getPlayer(iY) == -1) { texte = D.getTexte().getTexte(10); DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 40, renderCoor.Y), color, 0.5f); }
                    else { texte = D.getTexte().getTexte(8); DS.DrawTexte(batch, texte + D.getPlayer(iY), new Vector2(renderCoor.X + 40, renderCoor.Y), color, 0.5f); }

                    // Team
                    color = Color.Black;
                    if (menu.getCurseur().Y == iY && menu.getCurseur().X == 1) { color = Color.CornflowerBlue; }
                    texte = D.getTexte().getTexte(11);
                    DS.DrawTexte(batch, texte + D.getTeam(iY), new Vector2(renderCoor.X + 140, renderCoor.Y- 2), color, 0.6f);

                    // Pixel
                    DS.setRectangle(DS.IPixel);
                    // The small pixel swatch at the row's left edge uses the camp colour of that
                    // row index.
                    color = DS.getCampColor(iY);
                    DS.draw(batch, DS.IPixel, new Vector2(renderCoor.X + 3, renderCoor.Y), color, 1.5f, 0);
                }

                // Draw minimap.
                map.drawMiniMap(batch, new Point(350,150));
                // The influence overlay follows the cursor row, so moving up or down changes whose
                // influence the minimap shows.
                map.drawMiniInfluence(batch, menu.getCurseur().Y, new Point(350, 150));

                // Draw the continue button if appropriate.
                for (int iY = 0; iY < 4; iY++)
                {
                    // The continue button is drawn once for each playing seat, at the same spot
                    // and with the same text.
                    if (D.isPlaying(iY))
                    {
                        Vector2 renderCoor = new Vector2(475, 520);
                        DS.setRectangle(DS.IBut, 1, 2, 2, 3);
                        DS.draw(batch, DS.IBut, new Vector2(renderCoor.X, renderCoor.Y), Color.White, 1.5f, 0);
                        texte = D.getTexte().getTexte(12); DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 50, renderCoor.Y + 2), Color.Black, .75f);
                    }
                }

            }

            // Maps selection.
            if (menu.getPage() == 3)
            {
                // Boxes.
                for (int iY = 0; iY < 6; iY++)
                {
                    // Six map slots are listed 60 pixels apart from y=125, named by D.getMapName
                    // with the row index. Only the cursor row is highlighted.
                    Vector2 renderCoor = new Vector2(100, 125 + iY * 60);
                    DS.setRectangle(DS.IHUD[0]);
                    DS.draw(batch, DS.IHUD[0], new Vector2(renderCoor.X, renderCoor.Y), Color.White, 0.7f, 0);
                    color = Color.Black;
                    if (menu.getCurseur().Y == iY) { color = Color.CornflowerBlue; }
                    texte = D.getMapName(iY);
                    DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 5, renderCoor.Y + 10), color, 0.6f);
                }

                //Draw the minimap.
                map.drawMiniMap(batch, new Point(350, 150));

                //Back button
                DS.setRectangle(DS.ABXY, 2, 0, 4, 1);
                DS.draw(batch, DS.ABXY, new Vector2(365, 518), Color.White, 0.75f, 0);
                texte = D.getTexte().getTexte(13); DS.DrawTexte(batch, texte, new Vector2(400, 520), Color.Black, .75f);
                //Continue button
                DS.setRectangle(DS.ABXY, 3, 0, 4, 1);
                DS.draw(batch, DS.ABXY, new Vector2(520, 518), Color.White, 0.75f, 0);
                texte = D.getTexte().getTexte(14); DS.DrawTexte(batch, texte, new Vector2(555, 520), Color.Black, .75f);//  CONTINUE
            }

            // The options list uses rows 75 pixels apart from y=75. The ON/OFF states are printed
            // at x=400 level with the first two rows, music first and then sound.
            if (menu.getPage() == 4)
            {
                DS.setRectangle(DS.IHUD[0]);
                for (int i = 0; i < menu.getButtonNb().Y; i++)
                {
                    Vector2 tmp = new Vector2(250, 75+i*75);
                   DS.draw(batch,  DS.IHUD[0], new Vector2(tmp.X, tmp.Y), Color.White, 1, 0);
                    if (menu.getCurseur().Y == i) { DS.DrawTexte(batch, menu.getTexte(i), new Vector2(tmp.X + 10, tmp.Y + 15), Color.CornflowerBlue, 0.8f); }
                   else { DS.DrawTexte(batch, menu.getTexte(i), new Vector2(tmp.X + 10, tmp.Y + 15) , Color.Black, 0.8f);  } 
                }

                bool music = G.getSaveManager().getMusic();
                bool sound = G.getSaveManager().getSound();
                string output;
                if (music) { output = "ON"; } else { output = "OFF"; }
                DS.DrawTexte(batch, output, new Vector2(400, 85), Color.Black); // ON/OFF
                if (sound) { output = "ON"; } else { output = "OFF"; }
                DS.DrawTexte(batch, output, new Vector2(400, 160), Color.Black); // ON/OFF
            }
            
            // Cursor X 0 shows the credits text. X 3 shows IOther[4] with yellow promotional
            // lines. Any other X draws the image IOther[X-1].
            if (menu.getPage() == 5)
            {
                DS.setRectangle(DS.IOther[0]);
                if (menu.getCurseur().X == 0)
                {
                    DS.DrawTexte(batch, "Game designer, programmer, graphist :",     new Vector2(60, 60), Color.Black, 0.9f);
                    DS.DrawTexte(batch,                             "Alex Example", new Vector2(100,90), Color.Black, 0.9f);
                    DS.DrawTexte(batch, "Music:",     new Vector2(60, 130), Color.Black, 0.9f);
                    DS.DrawTexte(batch,                             "Chris Sample (music.example)", new Vector2(100,160), Color.Black, 0.9f);
                    DS.DrawTexte(batch, "Proofreading :",     new Vector2(60, 200), Color.Black, 0.9f);
                    DS.DrawTexte(batch,                             "Sam Placeholder", new Vector2(100,230), Color.Black, 0.9f);
                    DS.DrawTexte(batch, "Cover art :",     new Vector2(60, 270), Color.Black, 0.9f);
                    DS.DrawTexte(batch,                             "Jordan Demo", new Vector2(100,300), Color.Black, 0.9f);
                    DS.DrawTexte(batch, "Visit Us at :",     new Vector2(60, 410), Color.Black, 0.9f);
                    DS.DrawTexte(batch,                         "www.game-studio.example", new Vector2(100,440), Color.Black, 0.9f);
                    DS.DrawTexte(batch,                         "Twitter : @StudioExample", new Vector2(60,470), Color.Black, 0.9f);
                }
                else
                {
                    if (menu.getCurseur().X == 3) { DS.draw(batch, DS.IOther[4], Vector2.Zero, Color.White, 1, 0);
                        texte = "Pit your might against the Dungeon Defender."; DS.DrawTexte(batch, texte, new Vector2(100,225), Color.Yellow, 0.75f);
                        texte = "Uncover nefarious plots, battle ferocious enemies,"; DS.DrawTexte(batch, texte, new Vector2(100,260), Color.Yellow, 0.75f);
                        texte = "and save the peasants! Only true heroes need apply."; DS.DrawTexte(batch, texte, new Vector2(100,295), Color.Yellow, 0.75f);
                        texte = "24 intense levels."; DS.DrawTexte(batch, texte, new Vector2(280,350), Color.Yellow, 0.75f);
                        texte = "4 player Co-op."; DS.DrawTexte(batch, texte, new Vector2(280,380), Color.Yellow, 0.75f);
                        texte = "Now on XBOX 360."; DS.DrawTexte(batch, texte, new Vector2(280,415), Color.Yellow, 0.75f);
                    } else{ 
                        DS.draw(batch, DS.IOther[menu.getCurseur().X-1], Vector2.Zero, Color.White, 1, 0); }
                }
                         
                //Continue button
                DS.setRectangle(DS.ABXY, 0, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(489, 518), Color.White, 0.75f, 0);
                texte = D.getTexte().getTexte(15); DS.DrawTexte(batch, texte, new Vector2(525, 520), Color.Black, .75f);//  CONTINUE

                
            }

            //End of campaign screen.
            if (menu.getPage() == 7)
            {
                // The end-of-campaign page draws the map and the cursors of all playing seats,
                // then a fixed legend. It pairs IBut and ABXY frames with texts 16 to 20, 43 to 45
                // and 12.
                map.highDraw(batch);

                for (int iX = 0; iX < 4; iX++)
                {
                    if (D.isPlaying(iX))
                    { drawCursor(batch, iX); }
                }

                texte = D.getTexte().getTexte(16); DS.DrawTexte(batch, texte, new Vector2(325, 45), Color.Black, 1f);
                DS.setRectangle(DS.IBut, 0, 0, 2, 3);
                DS.draw(batch, DS.IBut, new Vector2(80, 520), Color.White, 1, 0);
                texte = D.getTexte().getTexte(17); DS.DrawTexte(batch, texte, new Vector2(110, 520), Color.Black, .5f);
                DS.setRectangle(DS.IBut, 1, 0, 2, 3);
                DS.draw(batch, DS.IBut, new Vector2(180, 520), Color.White, 1, 0);
                texte = D.getTexte().getTexte(18); DS.DrawTexte(batch, texte, new Vector2(210, 520), Color.Black, .5f);
                DS.setRectangle(DS.IBut, 0, 1, 2, 3);
                DS.draw(batch, DS.IBut, new Vector2(280, 520), Color.White, 1, 0);
                texte = D.getTexte().getTexte(19); DS.DrawTexte(batch, texte, new Vector2(310, 520), Color.Black, .5f);
                DS.setRectangle(DS.IBut, 1, 1, 2, 3);
                DS.draw(batch, DS.IBut, new Vector2(380, 520), Color.White, 1, 0);
                texte = D.getTexte().getTexte(20); DS.DrawTexte(batch, texte, new Vector2(410, 520), Color.Black, .5f);
                DS.setRectangle(DS.ABXY, 2, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(80, 60), Color.White, 0.5f, 0);
                texte = D.getTexte().getTexte(44); DS.DrawTexte(batch, texte, new Vector2(110, 60), Color.Black, .5f);
                DS.setRectangle(DS.ABXY, 3, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(180, 60), Color.White, 0.5f, 0);
                texte = D.getTexte().getTexte(45); DS.DrawTexte(batch, texte, new Vector2(210, 60), Color.Black, .5f);
                DS.setRectangle(DS.IBut, 0, 2, 2, 3);
                DS.draw(batch, DS.IBut, new Vector2(600, 60), Color.White, 1, 0);
                texte = D.getTexte().getTexte(43); DS.DrawTexte(batch, texte, new Vector2(640, 60), Color.Black, .5f);
                DS.setRectangle(DS.IBut, 1, 2, 2, 3);
                DS.draw(batch, DS.IBut, new Vector2(500, 520), Color.White, 1, 0);
                texte = D.getTexte().getTexte(12); DS.DrawTexte(batch, texte, new Vector2(540, 520), Color.Black, .5f);
            }

            // Campaign selector
            if (menu.getPage() == 9)
            {

                // The outer loop walks columns (iY, 100 pixels apart) and the inner loop walks
                // rows (iX, 60 pixels apart). The slot index is column + row*6, so column 5 of row
                // 1 is slot 11.
                for (int iY = 0; iY < menu.getButtonNb().X; iY++)
                {
                    for (int iX = 0; iX < menu.getButtonNb().Y; iX++)
                    {
                        // Give the color of the max level for the campaign.
                        DS.setRectangle(DS.IHUD[1]);
                        Vector2 renderCoor = new Vector2(iY * 100 + 80, 60 + iX * 60);
                        int index = iY + iX * 6;
                        // A slot is drawn white when its index is at most getCampaign(). Slot 11
                        // is also white when a map is saved and the game is not a trial. Every
                        // other slot is grey.
                        if (index <= G.getSaveManager().getCampaign() || (index == 11 && G.getSaveManager().getMapSaved() && !G.trial))
                        {
                            color = Color.White; DS.draw(batch, DS.IHUD[1], new Vector2(renderCoor.X, renderCoor.Y), color, 0.75f, 0);
                        }
                        else {color = Color.Gray; DS.draw(batch, DS.IHUD[1], new Vector2(renderCoor.X, renderCoor.Y), color, 0.75f, 0); }

                        //Draw the face of the cursor.
                        if (menu.getCurseur().Y == iX && menu.getCurseur().X == iY) { color = Color.CornflowerBlue; }
                        else { color = Color.Black; }

                        // Draw the trophy
                        if ((index != 11) && (G.getSaveManager().getVictory(index)))
                        { DS.setDecoRectangle(4, 0); DS.draw(batch, DS.IDeco, new Vector2(renderCoor.X +67, renderCoor.Y+15), Color.White, 0.75f, 0); }
                        
                        // Draw the texts.
                        int label = index - 3;
                        // Labels are shifted by three, so slots 0 to 2 read "tuto", slot 3 reads "
                        // 0", slot 4 reads " 1", and slot 11 reads "load" instead of " 8".
                        texte = " " + label;
                        if (index < 3) texte = "tuto";
                        if (index == 11) texte = "load";
                        DS.DrawTexte(batch, texte, new Vector2(renderCoor.X + 20, renderCoor.Y + 10), color, .75f);
                    }
                }
                // The cursor X is the column and Y the row, matching the index formula used in the
                // grid above. Here a slot must be strictly below getCampaign() to show the start
                // and second prompts.
                int slot = menu.getCurseur().X + menu.getCurseur().Y * 6;
                if ((slot < G.getSaveManager().getCampaign()) || slot == 11 && G.getSaveManager().getMapSaved() && !G.trial)
                { //Start campaign button
                    DS.setRectangle(DS.ABXY, 3, 0, 4, 1);
                    DS.draw(batch, DS.ABXY, new Vector2(490, 518), Color.White, 0.75f, 0);
                    texte = D.getTexte().getTexte(14); DS.DrawTexte(batch, texte, new Vector2(525, 520), Color.Black, .75f);//  CONTINUE

                    DS.setRectangle(DS.ABXY, 2, 0, 4, 1);
                    DS.draw(batch, DS.ABXY, new Vector2(315, 518), Color.White, 0.75f, 0);
                    texte = D.getTexte().getTexte(41); DS.DrawTexte(batch, texte, new Vector2(350, 520), Color.Black, .75f);
                }
            }

            // Every page except the main menu ends with the ABXY frame 1 icon and text 23 at the
            // lower right. This draws over whatever the page drew there.
            if (menu.getPage() != 0)
            {
                DS.setRectangle(DS.ABXY, 1, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(615, 518), Color.White, 0.75f, 0);
                texte = D.getTexte().getTexte(23); DS.DrawTexte(batch, texte, new Vector2(650, 520), Color.Black, .75f); //  RETURN               
            }

        }

        /// <summary>
        /// Under 3 seconds the first logo is shown. From 3 to under 6 seconds the background and
        /// G.gameName at scale 2 are shown. From 6 seconds on, text 21 and an ABXY frame 0 prompt
        /// are added under the same title.
        /// </summary>
        internal void DrawLogo(SpriteBatch batch)
        {

            //Mitevel logo.
            if (G.secondes < 3) { drawMitevel(batch); }
            else
            {
                //Little Kingdom Logo and name

                if (G.secondes < 6) { DS.setRectangle(DS.IOther[3]); DS.draw(batch, DS.IOther[3], Vector2.Zero); DS.DrawTexte(batch, G.gameName, new Vector2(175, 165), Color.Black, 2); }
                else
                {
                    //Welcome to the Little Kingdom   
                    DS.setRectangle(DS.IOther[3]); DS.draw(batch, DS.IOther[3], Vector2.Zero);
                    // Text 21 sits below the title at (290,270), and the button prompt at
                    // (360,350) uses the default draw overload.
                    string texte = D.getTexte().getTexte(21); DS.DrawTexte(batch, texte, new Vector2(290, 270), Color.Black, 2); // Welcome to the

                    DS.setRectangle(DS.ABXY, 0, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(360, 350));
                    DS.DrawTexte(batch, G.gameName, new Vector2(175, 165), Color.Black, 2); // Title
                   

                }
            }
        }

        /// <summary>
        /// Called by DrawLogo for the first three seconds; it draws ILogo[0] at the origin.
        /// </summary>
        internal void drawMitevel(SpriteBatch batch)
        {
            // Draw the "Mitevel" logo.
            DS.setRectangle(DS.ILogo[0]); DS.draw(batch, DS.ILogo[0], Vector2.Zero);
        }

        /// <summary>
        /// Same pattern as drawMitevel, but with ILogo[1]; nothing in this class calls it.
        /// </summary>
        internal void drawAndreil(SpriteBatch batch)
        {
            // Draw the back picture on a seat no one plays.
            DS.setRectangle(DS.ILogo[1]); DS.draw(batch, DS.ILogo[1], Vector2.Zero);
        }

        /// <summary>
        /// Draws the dialogue entry D.getTexte().getBeingRead() if it is not -1. The entry is drawn
        /// as a stretched box, an optional speaker head and name, six text lines, and a blinking
        /// continue icon.
        /// </summary>
        public void drawDialogue(SpriteBatch batch)
        {

            string texte;

            // This is only a visual thing. 
            // showTmp is the base position of the dialogue window.
            // shift is move the dialogue window to not hide SN cursor.
            Vector2 showTmp = new Vector2(60, 400);
            // If any playing cursor's Y exceeds 300/G.masterScale, the box moves from y=400 to y=0
            // and shift.Y becomes 40. With masterScale 1, a cursor at Y=301 moves the box to the
            // top.
            Point shift = new Point(0, 0);
            for (int iJ = 0; iJ < 4; iJ++)
            {
                // No break is used, so one qualifying seat is enough, and later seats cannot move
                // the box back down.
                if (D.isPlaying(iJ) && D.getCursor(iJ).Y > 300/G.masterScale) { showTmp = new Vector2(60, 0); shift = new Point(0,40);}
            }

            int i;
            // -1 means no entry is being read, and nothing is drawn.
            i = D.getTexte().getBeingRead();
            if (i != -1)
            {
                DS.setRectangle(DS.IHUD[0]);
                DS.draw(batch, DS.IHUD[0], new Vector2(0,showTmp.Y), Color.White, 3.12f, 0);

                // Draw the head.
                int head = (int)D.getTexte().getSpeaker(i).X;
                // The speaker's X component selects the head and name index; -1 skips both,
                // leaving only the text.
                if (head != -1)
                {
                    DS.setRectangle(DS.IHead[head]);
                    // The head sits at y = 450 at the bottom and at y = 30 at the top, because
                    // half of shift.Y is subtracted.
                    DS.draw(batch, DS.IHead[head], new Vector2(650, showTmp.Y-shift.Y/2+50), Color.White, 1.25f, 0);

                    // Draw the name.
                    texte = D.getName(head);
                    Color col = DS.getCampColor(head);
                    // The name y is showTmp.Y + 3.5*shift.Y + 15, which gives 415 at the bottom
                    // and 155 at the top.
                    DS.DrawTexte(batch, texte, new Vector2(690, showTmp.Y + shift.Y * 3.5f + 15), col, 0.6f);
                }

                // Draw the dialogue.
                for (int k = 0; k < 6; k++)
                { texte = D.getTexte().getDialogue(i, k); DS.DrawTexte(batch, texte, new Vector2(showTmp.X, showTmp.Y - 10 + 22 * (k)+ shift.Y+20), Color.Black, 0.7f); }

                // Draw the "continue" sign.
                if ((int)(G.secondes % 2) == 0)
                {
                    // The icon shows only while the whole part of G.secondes is even, so it blinks
                    // on and off each second. Its y follows the same 3.5*shift.Y offset as the
                    // name.
                    DS.setRectangle(DS.ABXY, 1, 0, 4, 1); DS.draw(batch, DS.ABXY, new Vector2(650, showTmp.Y + shift.Y * 3.5f + 10), Color.White, 0.75f, 0);
                }
            }
        }

    }
}
