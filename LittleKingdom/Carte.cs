namespace LittleKingdom
{
    using Microsoft.Xna.Framework;

    public class Carte
    {

        /// <summary>
        /// Map dimensions, held in the X and Y of an XNA Point.
        /// </summary>
        public Point mapSize;
        /// <summary>
        /// Both arrays stay null until assigned; nothing here allocates them.
        /// </summary>
        public int[] ground;
        public int[] deco;

    }
}
