// Stand-in for MongoDB's legacy C# driver (1.x API) and a MongoDB server, in process: not the real driver.
// Client, server and database handles, the shared in-memory store, result and marker types.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using MongoDB.Bson;

namespace MongoDB.Driver
{
    public interface IMongoQuery { }
    public interface IMongoUpdate { }
    public interface IMongoSortBy { }
    public interface IMongoFields { }

    [Flags]
    public enum UpdateFlags { None = 0, Multi = 2 }

    public sealed class WriteConcern
    {
        private WriteConcern() { }
        public static WriteConcern Acknowledged { get; } = new WriteConcern();
    }

    // Refused writes are thrown, so a result that comes back is always Ok.
    public class WriteConcernResult
    {
        internal WriteConcernResult(long documentsAffected) { DocumentsAffected = documentsAffected; }
        public bool Ok { get { return true; } }
        public bool HasLastErrorMessage { get { return false; } }
        public long DocumentsAffected { get; private set; }
    }

    public class FindAndModifyResult
    {
        public bool Ok { get { return true; } }
    }

    public class MongoException : Exception
    {
        public MongoException(string message) : base(message) { }
    }

    public class MongoWriteConcernException : MongoException
    {
        public MongoWriteConcernException(string message) : base(message) { }
    }

    // A sort specification: element name -> 1 (ascending) or -1 (descending), in priority order.
    public class SortByDocument : BsonDocument, IMongoSortBy
    {
        public SortByDocument() { }
        public SortByDocument(BsonElement element) { base.Add(element); }
        public new SortByDocument Add(string name, BsonValue value)
        {
            base.Add(name, value);
            return this;
        }
    }

    // A query document as the legacy driver builds it ({name: value}, {name: {$op: value}}, {$and: [...]}).
    public class QueryDocument : BsonDocument, IMongoQuery
    {
        public QueryDocument() { }
        public QueryDocument(string name, BsonValue value) : base(name, value ?? BsonNull.Value) { }
    }

    public class MongoClient
    {
        private readonly string connectionString;
        public MongoClient(string connectionString)
        {
            if (connectionString == null) throw new ArgumentNullException("connectionString");
            this.connectionString = connectionString;
        }
        public MongoServer GetServer() { return new MongoServer(Store.ServerKey(connectionString)); }
    }

    public class MongoServer
    {
        internal MongoServer(string serverKey) { ServerKey = serverKey; }
        internal string ServerKey { get; private set; }
        public MongoDatabase GetDatabase(string databaseName)
        {
            if (string.IsNullOrEmpty(databaseName)) throw new ArgumentException("databaseName");
            return new MongoDatabase(this, databaseName);
        }
    }

    public class MongoDatabase
    {
        internal MongoDatabase(MongoServer server, string name) { Server = server; Name = name; }
        public MongoServer Server { get; private set; }
        public string Name { get; private set; }
        public MongoCollection<TDefaultDocument> GetCollection<TDefaultDocument>(string collectionName)
        {
            if (string.IsNullOrEmpty(collectionName)) throw new ArgumentException("collectionName");
            return new MongoCollection<TDefaultDocument>(this, collectionName);
        }
    }

    // The "server": one list of documents per server + database + collection, shared by the whole process.
    // Stored documents are never changed in place (an update stores a new document), so readers may
    // keep a snapshot of the list outside the lock.
    internal sealed class StoredCollection
    {
        public readonly object Sync = new object();
        public readonly List<BsonDocument> Documents = new List<BsonDocument>();
    }

    internal static class Store
    {
        private static readonly ConcurrentDictionary<string, StoredCollection> collections =
            new ConcurrentDictionary<string, StoredCollection>();

        public static StoredCollection Get(string serverKey, string database, string collection)
        {
            return collections.GetOrAdd(serverKey + "\n" + database + "\n" + collection, k => new StoredCollection());
        }

        // "mongodb://user:pw@host:27017/db?opts" and "host:27017/db" both name server "host:27017".
        public static string ServerKey(string connectionString)
        {
            string s = connectionString.Trim();
            if (s.StartsWith("mongodb://", StringComparison.OrdinalIgnoreCase)) s = s.Substring("mongodb://".Length);
            int at = s.LastIndexOf('@');
            if (at >= 0) s = s.Substring(at + 1);
            int end = s.IndexOfAny(new[] { '/', '?' });
            if (end >= 0) s = s.Substring(0, end);
            return s.ToLowerInvariant();
        }
    }
}

namespace MongoDB.Driver.Linq
{
    // The callers import this namespace without using anything from it.
    internal static class NamespacePlaceholder { }
}

namespace MongoDB.Driver.GridFS
{
    // The callers import this namespace without using anything from it.
    internal static class NamespacePlaceholder { }
}
