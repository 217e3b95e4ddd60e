/*
 * Plain data holders for a text list and a tile map, with XNA content readers that rebuild each
 * one by reading its fields in a fixed order.
 */
using Microsoft.Xna.Framework.Content;

namespace Diplomatie
{
    public class OText
    {
        public int nb;
        public string[] text;
    }

    public class OMap
    {
        public int x, y;
        public int[] ground, deco;
    }

    public class OMapReader : ContentTypeReader<OMap>
    {
        protected override OMap Read(ContentReader input, OMap O)
        {
            // Any existing instance passed in is discarded, and a new map is always built.
            O = new OMap();
            O.x = input.ReadObject<int>();
            O.y = input.ReadObject<int>();
            O.ground = input.ReadObject<int[]>();
            O.deco = input.ReadObject<int[]>();
            return (O);
        }
    }

    public class OTextReader : ContentTypeReader<OText>
    {
        protected override OText Read(ContentReader input, OText O)
        {
            O = new OText();
            // The count is read before the strings, matching the order in which they were written.
            O.nb = input.ReadObject<int>();
            O.text = input.ReadObject<string[]>();
            return (O);
        }
    }
}
