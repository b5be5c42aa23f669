// Stands in for JsonFx.Json.JsonReader (JsonFx), handing on to Newtonsoft.Json. As JsonFx does, a JSON object
// read into object or Hashtable gives a Hashtable at the top and Dictionary<string, object> below it, an
// array gives object[], and a whole number gives int (long when it does not fit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
    public class JsonReader
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            FloatParseHandling = FloatParseHandling.Double,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Converters = new List<JsonConverter> { new StringEnumConverter(), new PlainValueConverter() }
        };

        public static object Deserialize(string value, Type type)
        {
            if (value == null || value.Trim().Length == 0)
            {
                return null;
            }
            if (type == null || type == typeof(object) || type == typeof(Hashtable))
            {
                JsonTextReader reader = new JsonTextReader(new StringReader(value));
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                object plain = ToPlain(JToken.ReadFrom(reader), type == typeof(Hashtable));
                if (type == typeof(Hashtable) && !(plain is Hashtable))
                {
                    return null;
                }
                return plain;
            }
            return JsonConvert.DeserializeObject(value, type, Settings);
        }

        internal static object ToPlain(JToken token, bool hashtable)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    IDictionary map = hashtable ? (IDictionary)new Hashtable() : new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties())
                    {
                        map[p.Name] = ToPlain(p.Value, false);
                    }
                    return map;
                case JTokenType.Array:
                    JArray array = (JArray)token;
                    object[] items = new object[array.Count];
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = ToPlain(array[i], false);
                    }
                    return items;
                case JTokenType.Integer:
                    object number = ((JValue)token).Value;
                    if (number is long && (long)number >= int.MinValue && (long)number <= int.MaxValue)
                    {
                        return (int)(long)number;
                    }
                    return number;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }

        // Reads members declared as object or Hashtable the same plain way.
        class PlainValueConverter : JsonConverter
        {
            public override bool CanWrite
            {
                get { return false; }
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(object) || objectType == typeof(Hashtable);
            }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                object plain = ToPlain(JToken.ReadFrom(reader), objectType == typeof(Hashtable));
                return objectType == typeof(Hashtable) && !(plain is Hashtable) ? null : plain;
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
