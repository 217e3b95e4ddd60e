using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace LittleKingdom
{
    /// <summary>
    /// Writes an OText asset (read from XML by the XmlImporter) in the order OTextReader reads it.
    /// </summary>
    [ContentTypeWriter]
    public class OTextWriter : ContentTypeWriter<OText>
    {
        protected override void Write(ContentWriter output, OText value)
        {
            output.WriteObject(value.nb);
            output.WriteObject(value.text);
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "LittleKingdom.OText, LittleKingdom";
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "LittleKingdom.OTextReader, LittleKingdom";
        }
    }

    /// <summary>
    /// Writes an OMap asset in the order MapReader reads it: x, y, then ground, deco, camp.
    /// </summary>
    [ContentTypeWriter]
    public class OMapWriter : ContentTypeWriter<OMap>
    {
        protected override void Write(ContentWriter output, OMap value)
        {
            output.WriteObject(value.x);
            output.WriteObject(value.y);
            output.WriteObject(value.ground);
            output.WriteObject(value.deco);
            output.WriteObject(value.camp);
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "LittleKingdom.OMap, LittleKingdom";
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "LittleKingdom.MapReader, LittleKingdom";
        }
    }
}
