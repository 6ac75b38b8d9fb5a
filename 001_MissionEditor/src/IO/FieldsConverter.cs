/*
 * Serializes an object of type T as a JSON object that holds only the listed properties, which it
 * finds by name through reflection. Reading fills those properties on an existing or newly made
 * object, and writing emits them in list order.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Component.Mission.IO
{
    /// <summary>
    /// Reads and writes only the named properties of T, so a mission file holds the values it is
    /// about and not the rest of the object.
    /// </summary>
    internal class FieldsConverter<T> : JsonConverter<T> where T : class
    {
        private readonly Func<T> _mCreate;
        private readonly string[] _mNames;

        public FieldsConverter(Func<T> create, params string[] names)
        {
            _mCreate = create;
            _mNames = names;
        }

        public override T ReadJson(JsonReader reader, Type objectType, T existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            // A value the serializer passes in is filled in place; the factory is called only when
            // there is none.
            var obj = existingValue ?? _mCreate();
            var jo = JObject.Load(reader);
            foreach (var name in _mNames)
            {
                // A name that is missing from the JSON leaves that property as it was, so the
                // factory's default stays.
                if (!jo.TryGetValue(name, out var token)) continue;
                var prop = typeof(T).GetProperty(name);
                prop.SetValue(obj, token.ToObject(prop.PropertyType, serializer));
            }
            return obj;
        }

        public override void WriteJson(JsonWriter writer, T value, JsonSerializer serializer)
        {
            var jo = new JObject();
            foreach (var name in _mNames)
            {
                var v = typeof(T).GetProperty(name).GetValue(value);
                // A null property is written as an explicit JSON null, so every listed name
                // appears in the output.
                jo.Add(name, v == null ? JValue.CreateNull() : JToken.FromObject(v, serializer));
            }
            jo.WriteTo(writer);
        }
    }
}
