/*
 * MongoDB document pairing an ObjectId with a string-keyed map of timestamped cached text entries.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.Entity
{
    public class Eng_mtcache
    {
        public ObjectId Id{get;set;}
        public Dictionary<String, cacheinfo> Matrix{get;set;}
    }
}
