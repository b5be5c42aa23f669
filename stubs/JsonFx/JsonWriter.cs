// Stands in for JsonFx.Json.JsonWriter (JsonFx), handing on to Newtonsoft.Json: public fields and properties,
// enums by name.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, JsonReader.Settings);
        }
    }
}
