/*
 * Rebuilds a map (two integers plus three integer arrays) and a text block (a count plus strings)
 * from compiled XNA content, with each reader filling its plain data class field by field in a
 * fixed order.
 */
using Microsoft.Xna.Framework.Content;

namespace LittleKingdom
{
    public class OTextReader : ContentTypeReader<OText>
    {
        protected override OText Read(ContentReader input, OText O)
        {
            // Any existing instance passed in is discarded and a fresh object is always returned.
            O = new OText();
            O.nb = input.ReadObject<int>();
            O.text = input.ReadObject<string[]>();
			 
            return O;
        }
    }//end .class

    public class OMap
    {
        public int x;
        public int y;
        public int[] ground;
        public int[] deco;
        public int[] camp;
    }
	
	public class OText
    {
        public int nb;
		public string[] text;
    }

    public class MapReader : ContentTypeReader<OMap>
    {
        protected override OMap Read(ContentReader input, OMap c)
        {
            c = new OMap();
            // Reads must stay in this order because the content stream carries no field names.
            c.x = input.ReadObject<int>();
            c.y = input.ReadObject<int>();
            c.ground= input.ReadObject<int[]>();
            c.deco = input.ReadObject<int[]>();
            c.camp= input.ReadObject<int[]>();

            return c;
        }
    }//end .class
}
