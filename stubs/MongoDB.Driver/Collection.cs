// Stand-in for MongoDB's legacy C# driver (1.x API) and a MongoDB server, in process: not the real driver.
// Collections and cursors: the server-side work (match, sort, update, remove) runs on the shared store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Driver.Builders;

namespace MongoDB.Driver
{
    public class MongoCollection
    {
        private readonly StoredCollection store;

        internal MongoCollection(MongoDatabase database, string name)
        {
            Database = database;
            Name = name;
            store = Store.Get(database.Server.ServerKey, database.Name, name);
        }

        public MongoDatabase Database { get; private set; }
        public string Name { get; private set; }

        public WriteConcernResult Insert<TNominalType>(TNominalType document, WriteConcern writeConcern)
        {
            if (document == null) throw new ArgumentNullException("document");
            var stored = ToStoredDocument(document);
            lock (store.Sync)
            {
                AddDocument(stored);
            }
            return new WriteConcernResult(0);
        }

        // Inserted in order; a refused document stops the batch, the earlier ones stay.
        public IEnumerable<WriteConcernResult> InsertBatch<TNominalType>(IEnumerable<TNominalType> documents, WriteConcern writeConcern)
        {
            if (documents == null) throw new ArgumentNullException("documents");
            foreach (var document in documents) Insert(document, writeConcern);
            return new[] { new WriteConcernResult(0) };
        }

        public MongoCursor<TDocument> FindAs<TDocument>(IMongoQuery query)
        {
            return new MongoCursor<TDocument>(this, query);
        }

        public WriteConcernResult Update(IMongoQuery query, IMongoUpdate update, UpdateFlags flags, WriteConcern writeConcern)
        {
            var updateDocument = Evaluator.UpdateDocument(update);
            long count = 0;
            lock (store.Sync)
            {
                var docs = store.Documents;
                for (int i = 0; i < docs.Count; i++)
                {
                    if (!Evaluator.Matches(docs[i], query)) continue;
                    docs[i] = Evaluator.ApplyUpdate(docs[i], updateDocument, query);
                    count++;
                    if ((flags & UpdateFlags.Multi) == 0) break;
                }
            }
            return new WriteConcernResult(count);
        }

        // Legacy argument order: (query, sortBy, update, returnNew, upsert); no caller reads the document, so returnNew changes nothing here.
        public FindAndModifyResult FindAndModify(IMongoQuery query, IMongoSortBy sortBy, IMongoUpdate update, bool returnNew, bool upsert)
        {
            var updateDocument = Evaluator.UpdateDocument(update);
            lock (store.Sync)
            {
                var docs = store.Documents;
                var first = Evaluator.Sort(docs.Where(d => Evaluator.Matches(d, query)), sortBy).FirstOrDefault();
                if (first != null)
                {
                    var updated = Evaluator.ApplyUpdate(first, updateDocument, query);
                    docs[docs.FindIndex(d => ReferenceEquals(d, first))] = updated;
                }
                else if (upsert)
                    AddDocument(Evaluator.BuildUpsert(query, updateDocument));
                return new FindAndModifyResult();
            }
        }

        // Removes every match; a null query removes everything.
        public WriteConcernResult Remove(IMongoQuery query, WriteConcern writeConcern)
        {
            lock (store.Sync)
            {
                return new WriteConcernResult(store.Documents.RemoveAll(d => Evaluator.Matches(d, query)));
            }
        }

        // The distinct values of a (dotted) field over the matches; array values are unwound.
        public IEnumerable<TValue> Distinct<TValue>(string key, IMongoQuery query)
        {
            var values = new List<BsonValue>();
            foreach (var doc in Select(query, null, 0, 0))
            {
                foreach (var value in Evaluator.Resolve(doc, key))
                {
                    var items = value.IsBsonArray ? (IEnumerable<BsonValue>)value.AsBsonArray : new[] { value };
                    foreach (var item in items)
                        if (!values.Any(v => Evaluator.Compare(v, item) == 0)) values.Add(item);
                }
            }
            return values.Select(Evaluator.FromValue<TValue>).ToList();
        }

        internal List<BsonDocument> Select(IMongoQuery query, IMongoSortBy sortBy, int skip, int limit)
        {
            List<BsonDocument> matched;
            lock (store.Sync)
            {
                matched = store.Documents.Where(d => Evaluator.Matches(d, query)).ToList();
            }
            IEnumerable<BsonDocument> result = Evaluator.Sort(matched, sortBy).Skip(skip);
            if (limit != 0) result = result.Take(Math.Abs(limit));
            return result.ToList();
        }

        internal long Count(IMongoQuery query)
        {
            lock (store.Sync)
            {
                return store.Documents.Count(d => Evaluator.Matches(d, query));
            }
        }

        // Gives the object an id through its class map's id generator when it has none, then serializes it.
        private BsonDocument ToStoredDocument<TNominalType>(TNominalType document)
        {
            var provider = BsonSerializer.LookupSerializer<TNominalType>() as IBsonIdProvider;
            object id;
            Type idNominalType;
            IIdGenerator idGenerator;
            if (provider != null && provider.GetDocumentId(document, out id, out idNominalType, out idGenerator)
                && idGenerator != null && idGenerator.IsEmpty(id))
            {
                provider.SetDocumentId(document, idGenerator.GenerateId(this, document));
            }
            var stored = document.ToBsonDocument(typeof(TNominalType)).DeepClone().AsBsonDocument;
            if (!stored.Contains("_id")) stored.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
            return stored;
        }

        // Caller holds the lock.
        private void AddDocument(BsonDocument document)
        {
            var id = document["_id"];
            if (store.Documents.Any(d => Evaluator.Compare(d["_id"], id) == 0))
                throw new MongoWriteConcernException("E11000 duplicate key error collection: " + Database.Name + "." + Name + " index: _id_ dup key: { _id: " + id + " }");
            store.Documents.Add(document);
        }
    }

    public class MongoCollection<TDefaultDocument> : MongoCollection
    {
        internal MongoCollection(MongoDatabase database, string name) : base(database, name) { }

        public TDefaultDocument FindOne(IMongoQuery query)
        {
            return FindAs<TDefaultDocument>(query).SetLimit(1).FirstOrDefault();
        }

        public MongoCursor<TDefaultDocument> Find(IMongoQuery query)
        {
            return FindAs<TDefaultDocument>(query);
        }

        public MongoCursor<TDefaultDocument> FindAll()
        {
            return FindAs<TDefaultDocument>(null);
        }
    }

    // The query runs when the cursor is enumerated (each enumeration runs it again).
    public class MongoCursor<TDocument> : IEnumerable<TDocument>
    {
        private IMongoSortBy sortBy;
        private int skip;
        private int limit;

        private readonly MongoCollection Collection;
        private readonly IMongoQuery Query;

        internal MongoCursor(MongoCollection collection, IMongoQuery query)
        {
            Collection = collection;
            Query = query;
        }

        public IMongoFields Fields { get; set; }

        /// <summary>
        /// These setters keep working after enumeration; the legacy driver freezes a cursor once it
        /// is enumerated and throws on later changes.
        /// </summary>
        public MongoCursor<TDocument> SetSortOrder(IMongoSortBy sortBy) { this.sortBy = sortBy; return this; }
        public MongoCursor<TDocument> SetSkip(int skip) { this.skip = Math.Max(0, skip); return this; }
        public MongoCursor<TDocument> SetLimit(int limit) { this.limit = limit; return this; }

        // Counts every match: skip and limit are ignored.
        public long Count() { return Collection.Count(Query); }

        public IEnumerator<TDocument> GetEnumerator()
        {
            var fields = Fields as FieldsBuilder;
            // The whole result is read, projected and deserialized into a list at once, unlike the
            // legacy cursor, which fetches batches from the server as it is enumerated.
            return Collection.Select(Query, sortBy, skip, limit)
                .Select(d => fields == null ? d : Evaluator.Project(d, fields.Included))
                .Select(d => BsonSerializer.Deserialize<TDocument>(d))
                .ToList()
                .GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
