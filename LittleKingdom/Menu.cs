using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace LittleKingdom
{
    /// <summary>
    /// Menu state: the current page, the cursor, and the button grid size per page, with buttonNb.X
    /// as columns and buttonNb.Y as rows.
    /// </summary>
    class Menu
    {
        Game1 G;
        Point curseur, buttonNb;
        int page;
        /// <summary>
        /// Texts are indexed [page, slot]. Only pages 0 and 4 are filled, and other slots return
        /// null.
        /// </summary>
        string[,] texte;
        Data D;
        public Menu(Game1 G, Data D)
        {
            this.G = G;
            this.D = D;

            curseur = new Point(0, 0);

            //Page with 3 buttons
            texte = new string[8, 8];
            texte[0, 0] = D.getTexte().getTexte(0);
            texte[0, 1] = D.getTexte().getTexte(1);
            texte[0, 2] = D.getTexte().getTexte(2);
            texte[0, 3] = D.getTexte().getTexte(3);
            texte[0, 4] = D.getTexte().getTexte(4);
            texte[0, 5] = D.getTexte().getTexte(5);

            //Page with 2 buttons
            texte[4, 0] = D.getTexte().getTexte(6);
            texte[4, 1] = D.getTexte().getTexte(7);

            setPage(0);
        }
        /// <summary>
        /// Change le numero de page, chaque chiffre a un affichage inverse
        /// </summary>
        /// <param name="page"></param>
        internal void setPage(int page)
        {
            // Every page change sends the cursor home. Pages with no branch keep the previous
            // buttonNb.
            setCurseur(new Point(0, 0));
            this.page = page;
            //0 Back, Play, Options, Credit
            if (page == 0)
            {
                buttonNb.X = 2;
                buttonNb.Y = 3;
            }
            //1 Back, Soon, Soon, 
            if (page == 1)
            {
                buttonNb.X = 3;
                buttonNb.Y = 0;
            }
            //2 Back, Campain, Skirmish
            if (page == 2)
            {
                buttonNb.X = 2;
                buttonNb.Y = D.playerMax;
            }
            //3 Back, Mission 1 - 6
            if (page == 3)
            {
                buttonNb.X = 1;
                buttonNb.Y = 6;
                // Entering page 3 triggers D.loadMap(-1).
                D.loadMap(-1);
            }
            //4 Campain, Play in No fog/Play with fog
            if (page == 4)
            {
                buttonNb.X = 1;
                buttonNb.Y = 2;
            }
            //5 Back, Soon, Soon, Setup
            if (page == 5)
            {
                buttonNb.X = 4;
                buttonNb.Y = 0;
            }
            //7 Setup game -> not use
            if (page == 7)
            {
                buttonNb.X = 0;
                buttonNb.Y = 0;
            }
            //8 In Game
            if (page == 8)
            {
                buttonNb.X = 0;
                buttonNb.Y = 0;
            }
            //9 Back, Fog of War, Race Selection, Size, Number of Bots, Bot Difficulty, Map
            if (page == 9)
            {
                buttonNb.X = 6;
                buttonNb.Y = 2;
            }
            //13 Setup a Carryer
            if (page == 13)
            {
                buttonNb.X = 0;
                buttonNb.Y = 0;
            }
        }
        /// <summary>
        /// Renvoi page
        /// </summary>
        /// <returns></returns>
        internal int getPage()
        {
            return page;
        }
        /// <summary>
        /// Renvoi Le nombre de bouton
        /// </summary>
        /// <returns></returns>
        internal Point getButtonNb()
        {
            return buttonNb;
        }
        /// <summary>
        /// Renvoi le texte numero num de la page courante
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        internal string getTexte(int num)
        {
            return texte[page, num];
        }
        /// <summary>
        /// Renvoi la position du curseur
        /// </summary>
        /// <returns></returns>
        internal Point getCurseur()
        {
            return curseur;
        }
        /// <summary>
        /// Deplace le curseur dans les Y
        /// </summary>
        /// <param name="dec"></param>
        internal void moveCurseurY(int dec)
        {
            // Y wraps around at both ends. With 0 rows it lands on -1.
            curseur.Y += dec;
            if (getCurseur().Y >= getButtonNb().Y)
                curseur.Y = 0;
            if (getCurseur().Y < 0)
                curseur.Y = getButtonNb().Y - 1;
        }
        /// <summary>
        /// Move le curseur dans les X
        /// </summary>
        /// <param name="dec"></param>
        internal void moveCurseurX(int dec)
        {
            curseur.X += dec;
            // X clamps instead of wrapping, to 0..buttonNb.X-1.
            if (getCurseur().X >= getButtonNb().X - 1 )
                curseur.X = getButtonNb().X - 1;
            if (getCurseur().X < 0 )
                curseur.X = 0;

        }
        /// <summary>
        /// Positionne le curseur a pos
        /// </summary>
        /// <param name="pos"></param>
        internal void setCurseur(Point pos)
        {
            curseur = pos;
        }
    }
}
