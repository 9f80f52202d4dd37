// Stand-in for JsonFx (JSON reader/writer): the writer's settings.

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonWriterSettings
    {
        /// <summary>
        /// Indented output when true, one line when false.
        /// </summary>
        public bool PrettyPrint { get; set; }
    }
}
