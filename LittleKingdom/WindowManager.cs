/*
 * Tracks a separate scrolling camera for each of four player slots, in unscaled map pixels. setPos
 * centres a slot on a point; checkBorder clamps it to the map and derives the top-left tile;
 * update turns that into the range of tiles to draw and the far corner. The getters return these
 * stored values, so they are current only after setPos or update. The view is fixed at 800 by 600,
 * and maxSize holds whatever reset last computed from G.mapSize and G.caseSize.
 */
using Microsoft.Xna.Framework;

namespace LittleKingdom
{
    class WindowManager
    {
        Game1 G;
        Data D;

        /// <summary>
        /// View size in screen pixels; dividing it by masterScale gives how much of the map fits on
        /// screen.
        /// </summary>
        Point size;

        Point[] casePos;

        Point[] pos;

        Point[] caseStart;
        Point[] caseEnd;
        Point[] end;
        
        Point maxSize;

        public WindowManager(Game1 G, Data D)
        {
            this.G = G;
            this.D = D;
            size = new Point(800, 600);
            casePos = new Point[4];
            pos = new Point[4];

            caseStart = new Point[4];
            caseEnd = new Point[4];
            end = new Point[4];
            // reset reads G.mapSize and G.caseSize, so these must be set before construction. At
            // 21x21 tiles of 32x24, maxSize is (672,504).
            reset();

            for (int i = 0; i < 4;i++)
            {
                casePos[i] = new Point();
                pos[i] = new Point();
                caseStart[i] = new Point();
                caseEnd[i] = new Point();
                end[i] = new Point();
            }
        }

        public void reset()
        {
            maxSize = new Point(G.mapSize.X * G.caseSize.X, G.mapSize.Y * G.caseSize.Y);
        }

        internal void setPos(int i, Point pos)
        {
            // Centres the view on the given point; at masterScale 1, a point at (400,300) gives
            // pos (0,0).
            this.pos[i].X = (int)(pos.X - size.X / G.masterScale / 2.0f);
            this.pos[i].Y = (int)(pos.Y - size.Y / G.masterScale / 2.0f);
            checkBorder(i);
            update(i);
        }

        private void checkBorder(int i)
        {
            if (pos[i].X < 0)
            {
                pos[i].X = 0;
            }
            if (pos[i].Y < 0)
            {
                pos[i].Y = 0;
            }
            // Clamps so the view stops just past the map edge, with half a tile of slack
            // horizontally and a third vertically.
            if (pos[i].X > maxSize.X - size.X/G.masterScale + G.caseSize.X / 2)
            {
                pos[i].X = (int)(maxSize.X - size.X/G.masterScale + G.caseSize.X/2);
            }
            if (pos[i].Y > maxSize.Y - size.Y/G.masterScale + G.caseSize.Y / 3)
            {
                pos[i].Y = (int)(maxSize.Y - size.Y/G.masterScale + G.caseSize.Y/3);
            }

            // Integer division truncates toward zero, so a pos of -112 gives tile -3; update then
            // clamps the start tile to 0.
            casePos[i].X = pos[i].X / G.caseSize.X;
            casePos[i].Y = pos[i].Y / G.caseSize.Y;
        }

        public void update(int i)
        {
            // One extra tile is included on each side so partly visible tiles get drawn, limited
            // to the map bounds.
            caseStart[i].X = casePos[i].X - 1;
            caseStart[i].Y = casePos[i].Y - 1;
            if (caseStart[i].X < 0)
            {
                caseStart[i].X = 0;
            }
            if(caseStart[i].Y <0)
            {
                caseStart[i].Y = 0;
            }

            // Example: pos (0,0) at masterScale 1 gives 800/32 + 1 = 26 columns and 600/24 + 1 =
            // 26 rows, both cut to the 21-tile map.
            caseEnd[i].X = (int)((pos[i].X + size.X/G.masterScale) / G.caseSize.X) + 1;
            caseEnd[i].Y = (int)((pos[i].Y + size.Y / G.masterScale) / G.caseSize.Y) + 1;


            if(caseEnd[i].X > G.mapSize.X)
            {
                caseEnd[i].X = G.mapSize.X;
            }
            if (caseEnd[i].Y > G.mapSize.Y)
            {
                caseEnd[i].Y = G.mapSize.Y;
            }

            // end adds the screen size without dividing it by masterScale, unlike caseEnd.
            end[i].X = pos[i].X + size.X;
            end[i].Y = pos[i].Y + size.Y;
        }

        internal Point getStartCase(int i)
        {
            return caseStart[i];
        }

        internal Point getEndCase(int i)
        {
            return caseEnd[i];
        }

        internal Point getPosCase(int i)
        {
            return casePos[i];
        }

        internal Point getStart(int i)
        {
            return pos[i];
        }
        internal Point getEnd(int i)
        {
            return end[i];
        }
        internal Point getPos(int i)
        {
            return pos[i];
        }
    }
}
