/*
 * Holds saved settings and progress in public fields, with a parameterless constructor as
 * XmlSerializer needs.
 */
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

namespace LittleKingdom
{
    public class SaveInfo
    {
        public bool noMusic;
        public bool noSound;
        public int campaign;
        public int x;
        public int y;

        public int[] ground;
        public int[] deco;
        public int[] camp;
        public bool[] victory;

        public SaveInfo()
        { }

    }
}
