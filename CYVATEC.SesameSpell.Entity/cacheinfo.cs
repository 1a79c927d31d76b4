/*
 * One cached text value paired with a time that MongoDB returns as local time.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.Entity
{
    public class cacheinfo
    {
        public string Text { get; set; }
        [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
        public DateTime Time { get; set; }
    }

}
