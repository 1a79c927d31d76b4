/*
 * Json.NET converter that writes a MongoDB ObjectId as its string form and rebuilds one on read,
 * either from that string or from JSON text carrying the id's component fields.
 */
using System;
using Newtonsoft.Json;
using MongoDB.Bson;
using Newtonsoft.Json.Linq;

namespace CYVATEC.SesameSpell.Entity
{
    public class ObjectIdConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
                serializer.Serialize(writer, value.ToString());
        }
        public override object ReadJson(JsonReader reader, Type objectType,
            object existingValue, JsonSerializer serializer)
        {
             if(CanConvert(objectType))
             {
                // WriteJson's plain string reads back directly; other text holds the id's parts.
                ObjectId id;
                if (ObjectId.TryParse(reader.Value.ToString(), out id)) return id;
                JObject jobj = JsonConvert.DeserializeObject<JObject>(reader.Value.ToString());
                // Each part is parsed with int.Parse or short.Parse, so a missing or non-numeric
                // part throws instead of returning a value.
                return new ObjectId(int.Parse(jobj["_timestamp"].ToString()), int.Parse(jobj["_machine"].ToString()), short.Parse(jobj["_pid"].ToString()), int.Parse(jobj["_increment"].ToString()));
             }else
                return reader.Value;
        }
        /// <summary>
        /// Matching is by simple type name only, so a type called ObjectId from any namespace is
        /// accepted.
        /// </summary>
        public override bool CanConvert(Type objectType)
        { 
            if (objectType.Name == "ObjectId") return true;
            return false;
        }
    }
}
