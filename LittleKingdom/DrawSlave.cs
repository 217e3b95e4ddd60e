using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LittleKingdom
{
    //Pour les images ou il y a une animation
    //ou pour la couleur, la rotation ou la taille
    //Permet de passer les parametre quand on dessine
    class DrawSlave
    {
        Game1 G;
        Data D;
        WindowManager WM;
        private SpriteFont font;
        private Rectangle rect;
        private Color c = Color.White;
        private float rot = 0;
        private float scale = 1;
        public Texture2D ABXY, IBut;
        public Texture2D[] ILogo;
        public Texture2D[] IOther;
        public Texture2D[] IHUD;
        public Texture2D[] IGround;
        public Texture2D[] IArrow;
        public Texture2D[] ITroup;
        public Texture2D[] IHead;
        public Texture2D IDeco, IBuilding, ICursor, IPixel, IBorder;
        public Point decoRect;
        public int groundNb = 3;
        public DrawSlave(Game1 G, Data D)
        {
            this.G = G;
            this.D = D;
            WM = D.getWindowManager();
            ILogo = new Texture2D[2];
            IOther = new Texture2D[5];
            IHUD = new Texture2D[5];
            ITroup = new Texture2D[4];
            IArrow = new Texture2D[7];
            IHead = new Texture2D[8];
            IGround = new Texture2D[groundNb];
        }
        /// <summary>
        /// Charge les images
        /// </summary>
        /// <param name="content"></param>
        public void Load(ContentManager content)
        {
            // The asset names must exist in the content project, or loading throws.
            ILogo[0] = content.Load<Texture2D>("logo/donkey2");
            ILogo[1] = content.Load<Texture2D>("logo/back");
            IOther[0] = content.Load<Texture2D>("logo/pioneer");
            IOther[1] = content.Load<Texture2D>("logo/darkSeal");
            IOther[2] = content.Load<Texture2D>("logo/full");
            IOther[3] = content.Load<Texture2D>("logo/wood");
            IOther[4] = content.Load<Texture2D>("logo/DungeonTales");
            IHUD[0] = content.Load<Texture2D>("HUD/4x1");
            IHUD[1] = content.Load<Texture2D>("HUD/2x1");
            IHUD[2] = content.Load<Texture2D>("HUD/1x1");
            IHUD[3] = content.Load<Texture2D>("HUD/1x2");
            IHUD[4] = content.Load<Texture2D>("HUD/1x4");
            font = content.Load<SpriteFont>("font");
            ABXY = content.Load<Texture2D>("HUD/ABXY");
            IBut = content.Load<Texture2D>("HUD/start");
            IBorder = content.Load<Texture2D>("ground/border");
            for (int i = 0; i < 8; i++)
            {
                IHead[i] = content.Load<Texture2D>("HUD/Head/" + i);
            }
            for (int i = 0; i < 4; i++)
            {
                ITroup[i] = content.Load<Texture2D>("troup/" + i);
            }
            for (int i = 0; i < groundNb; i++)
            {
                IGround[i] = content.Load<Texture2D>("ground/ground" + i);
            }
            for (int i = 0; i < 7; i++)
            {
                IArrow[i] = content.Load<Texture2D>("ground/arrow" + i);
            }
            IDeco = content.Load<Texture2D>("ground/deco");
            IBuilding = content.Load<Texture2D>("ground/building");
            // The deco sheet is an 8×8 grid of cells, sized by setDecoRectangle.
            decoRect = new Point(IDeco.Width / 8, IDeco.Height / 8);
            IPixel = content.Load<Texture2D>("HUD/pixel");
            ICursor = content.Load<Texture2D>("HUD/cursor");
        }
        /// <summary>
        /// Defini un Rectangle sur une image 
        /// Comme si l'image est animée
        /// Si prend toute l'image
        /// </summary>
        /// <param name="image"></param>
        public void setRectangle(Texture2D image)
        {
            rect = new Rectangle(0, 0, image.Width, image.Height);
        }
        /// <summary>
        /// Rectangle avec animation
        /// </summary>
        /// <param name="image"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="maxX"></param>
        /// <param name="maxY"></param>
        public void setRectangle(Texture2D image, int x, int y, int maxX, int maxY)
        {
            // The sheet is cut into maxX × maxY frames, and (x, y) picks one. Example: 256 wide
            // with maxX 4 gives 64-pixel frames, so x = 2 starts at pixel 128.
            int width = image.Width / maxX;
            int height = image.Height / maxY;
            rect = new Rectangle(x * width, y * height, width, height);
        }
        /// <summary>
        /// On le dessine sans animation, mais taille de l'image super flexible
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="image"></param>
        /// <param name="pos"></param>
        public void draw(SpriteBatch batch, Texture2D image, Vector2 pos)
        {
            // Draws with the rect set by the last setRectangle call, so one must be set first.
            batch.Draw(image, pos, rect, c, rot, Vector2.Zero, scale, SpriteEffects.None, 0);
        }
        /// <summary>
        /// Animation et couleur
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="image"></param>
        /// <param name="pos"></param>
        /// <param name="c"></param>
        /// <param name="scale"></param>
        /// <param name="rot"></param>
        public void draw(SpriteBatch batch, Texture2D image, Vector2 pos, Color c, float scale, float rot)
        {
            setParam(c, scale, rot);
            draw(batch, image, pos);
            setParam(Color.White, 1, 0);
        }
        /// <summary>
        /// Animation couleur scale absolue multi
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="image"></param>
        /// <param name="pos"></param>
        /// <param name="c"></param>
        /// <param name="scale"></param>
        /// <param name="rot"></param>
        /// <param name="masterScale"></param>
        internal void draw(SpriteBatch batch, Texture2D image, Vector2 pos, Color c, float scale, float rot, bool masterScale)
        {
            // masterScale is not read, and the scale is applied as given.
            setParam(c, scale, rot);
            batch.Draw(image, pos, rect, c, rot, Vector2.Zero, scale, SpriteEffects.None, 0);
            setParam(Color.White, 1, 0);
        }
        void setParam(Color c, float scale, float rot)
        {
            this.c = c;
            this.scale = scale;
            this.rot = rot;
        }
        /// <summary>
        /// Dessine du texte
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="s"></param>
        /// <param name="pos"></param>
        public void DrawTexte(SpriteBatch batch, string s, Vector2 pos)
        {
            batch.DrawString(font, s, pos, c, rot, Vector2.Zero, scale, SpriteEffects.None, 0);
        }
        /// <summary>
        /// Dessine du texte avec couleur
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="s"></param>
        /// <param name="pos"></param>
        /// <param name="c"></param>
        public void DrawTexte(SpriteBatch batch, string s, Vector2 pos, Color c)
        {
            this.c = c;
            DrawTexte(batch, s, pos);
            this.c = Color.White;
        }
        /// <summary>
        /// Dessine du texte avec couleur et scale
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="s"></param>
        /// <param name="pos"></param>
        /// <param name="c"></param>
        /// <param name="scale"></param>
        public void DrawTexte(SpriteBatch batch, string s, Vector2 pos, Color c, float scale)
        {
            setParam(c, scale, 0);
            DrawTexte(batch, s, pos);
            setParam(Color.White, 1, 0);
        }
        /// <summary>
        /// Defini le rectangle du decore desiré
        /// Avec une animation du coin en haut a gauche
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void setDecoRectangle(int x, int y)
        {
            rect = new Rectangle(x * decoRect.X, y * decoRect.Y, decoRect.X, decoRect.Y);
        }
        /// <summary>
        /// Renvoi la couleur du joueur
        /// </summary>
        /// <param name="camp"></param>
        /// <returns></returns>
        public Color getCampColor(int camp)
        {
            // The camp is shifted so its bits map to B, G and R. Camp 0 is blue, 1 green, 2 cyan,
            // 6 white. Camp -1 (none) becomes grey.
            camp++;
            var R = 0;
            var G = 0;
            var B = 0;

            if (camp % 2 == 1) B = 255;
            if ((camp / 2) % 2 == 1) G = 255;
            if ((camp / 4) % 2 == 1) R = 255;
            if (camp == 0)
                return new Color(96, 96, 96);
            return new Color(R, G, B);
        }
    }
}
