// Stand-in for JsonFx (JSON reader/writer): reading hands on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonReader
    {
        /// <summary>
        /// Builds a T from JSON text; public fields and properties are filled.
        /// </summary>
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
    }
}
