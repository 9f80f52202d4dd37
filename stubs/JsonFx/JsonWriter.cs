// Stand-in for JsonFx (JSON reader/writer): writing hands on to Newtonsoft.Json.
using System;
using System.Text;
using Newtonsoft.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonWriter : IDisposable
    {
        private readonly StringBuilder output;
        private readonly JsonWriterSettings settings;

        public JsonWriter(StringBuilder output, JsonWriterSettings settings)
        {
            this.output = output;
            this.settings = settings ?? new JsonWriterSettings();
        }

        /// <summary>
        /// JSON text of the object on one line; public fields and properties are written.
        /// </summary>
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Appends the JSON text of the object to the StringBuilder given to the constructor.
        /// </summary>
        public void Write(object value)
        {
            Formatting formatting = settings.PrettyPrint ? Formatting.Indented : Formatting.None;
            output.Append(JsonConvert.SerializeObject(value, formatting));
        }

        /// <summary>
        /// Write appends at once, so nothing is left to flush.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
