// Stand-in for MongoDB's legacy C# driver (1.x API) and a MongoDB server, in process: not the real driver.
// The builders: Query, Query<T>, UpdateBuilder, Update<T>, Fields. They build documents the evaluator reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace MongoDB.Driver.Builders
{
    public static class Query
    {
        // As in the legacy driver, the empty query is null (matches every document).
        public static IMongoQuery Null { get { return null; } }

        public static IMongoQuery EQ(string name, BsonValue value) { return new QueryDocument(name, value); }
        public static IMongoQuery NE(string name, BsonValue value) { return Op(name, "$ne", value); }
        public static IMongoQuery GT(string name, BsonValue value) { return Op(name, "$gt", value); }
        public static IMongoQuery GTE(string name, BsonValue value) { return Op(name, "$gte", value); }
        public static IMongoQuery LT(string name, BsonValue value) { return Op(name, "$lt", value); }
        public static IMongoQuery LTE(string name, BsonValue value) { return Op(name, "$lte", value); }
        public static IMongoQuery In(string name, IEnumerable<BsonValue> list) { return Op(name, "$in", Values(list)); }
        public static IMongoQuery NotIn(string name, IEnumerable<BsonValue> list) { return Op(name, "$nin", Values(list)); }
        public static IMongoQuery Exists(string name) { return Op(name, "$exists", true); }
        public static IMongoQuery Size(string name, int size) { return Op(name, "$size", size); }
        public static IMongoQuery Matches(string name, BsonRegularExpression regex)
        {
            if (regex == null) throw new ArgumentNullException("regex");
            return new QueryDocument(name, regex);
        }

        /// <summary>
        /// Always wraps the queries in an $and array, even a single one; the legacy driver's
        /// Query.And merges the clauses into one document where field names do not repeat.
        /// </summary>
        public static IMongoQuery And(params IMongoQuery[] queries) { return Combine("$and", queries); }
        public static IMongoQuery And(IEnumerable<IMongoQuery> queries) { return Combine("$and", queries); }
        public static IMongoQuery Or(params IMongoQuery[] queries) { return Combine("$or", queries); }
        public static IMongoQuery Or(IEnumerable<IMongoQuery> queries) { return Combine("$or", queries); }

        private static IMongoQuery Op(string name, string op, BsonValue value)
        {
            return new QueryDocument(name, new BsonDocument(op, value ?? BsonNull.Value));
        }

        private static BsonArray Values(IEnumerable<BsonValue> list)
        {
            if (list == null) throw new ArgumentNullException("list");
            return new BsonArray(list.Select(v => v ?? BsonNull.Value));
        }

        // Like the legacy driver, refuses an empty list and null members.
        private static IMongoQuery Combine(string op, IEnumerable<IMongoQuery> queries)
        {
            if (queries == null) throw new ArgumentNullException("queries");
            var list = queries.ToList();
            if (list.Count == 0) throw new ArgumentOutOfRangeException("queries", op + " cannot be called with zero queries.");
            if (list.Any(q => q == null)) throw new ArgumentOutOfRangeException("queries", "One of the queries is null.");
            return new QueryDocument(op, new BsonArray(list.Cast<BsonDocument>()));
        }
    }

    public static class Query<TDocument>
    {
        // Runs the predicate on each stored document read back as TDocument; a document that cannot be
        // read as TDocument, or on which the predicate throws, does not match.
        public static IMongoQuery Where(Expression<Func<TDocument, bool>> expression)
        {
            if (expression == null) throw new ArgumentNullException("expression");
            // The legacy driver translates the expression into a query document and refuses
            // expressions it cannot translate; this stub compiles it and runs it in process, so
            // any predicate is accepted and one that throws only fails to match.
            var predicate = expression.Compile();
            return new PredicateQuery(doc =>
            {
                try { return predicate(BsonSerializer.Deserialize<TDocument>(doc)); }
                catch (Exception) { return false; }
            });
        }
    }

    // A query that only the evaluator can run (it has no document form).
    internal sealed class PredicateQuery : QueryDocument
    {
        public PredicateQuery(Func<BsonDocument, bool> test) { Test = test; }
        public Func<BsonDocument, bool> Test { get; private set; }
    }

    // {$set: {...}, $inc: {...}, ...}; each method adds to the document and returns the builder.
    public class UpdateBuilder : IMongoUpdate
    {
        internal readonly BsonDocument Document = new BsonDocument();

        public UpdateBuilder Set(string name, BsonValue value) { return Add("$set", name, value); }
        public UpdateBuilder Unset(string name) { return Add("$unset", name, 1); }
        public UpdateBuilder Inc(string name, int value) { return Add("$inc", name, value); }
        public UpdateBuilder Push(string name, BsonValue value) { return Add("$push", name, value); }
        public UpdateBuilder Pull(string name, BsonValue value) { return Add("$pull", name, value); }

        public UpdateBuilder SetWrapped<T>(string name, T value) { return Add("$set", name, Evaluator.ToValue(value)); }
        public UpdateBuilder PullWrapped<T>(string name, T value) { return Add("$pull", name, Evaluator.ToValue(value)); }
        public UpdateBuilder AddToSetWrapped<T>(string name, T value) { return Add("$addToSet", name, Evaluator.ToValue(value)); }
        // Only the IEnumerable<T> form: with a params T[] overload too, a List<X> argument would bind as one element.
        public UpdateBuilder AddToSetEachWrapped<T>(string name, IEnumerable<T> values)
        {
            return Add("$addToSet", name, new BsonDocument("$each", Array(values)));
        }
        public UpdateBuilder PushEachWrapped<T>(string name, params T[] values) { return PushEachWrapped(name, (IEnumerable<T>)values); }
        public UpdateBuilder PushEachWrapped<T>(string name, IEnumerable<T> values)
        {
            return Add("$push", name, new BsonDocument("$each", Array(values)));
        }
        public UpdateBuilder PushAllWrapped<T>(string name, params T[] values) { return Add("$pushAll", name, Array(values)); }
        public UpdateBuilder PullAllWrapped<T>(string name, params T[] values) { return Add("$pullAll", name, Array(values)); }

        internal UpdateBuilder Add(string op, string name, BsonValue value)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (!Document.Contains(op)) Document.Add(op, new BsonDocument());
            Document[op].AsBsonDocument[name] = value ?? BsonNull.Value;
            return this;
        }

        private static BsonArray Array<T>(IEnumerable<T> values)
        {
            if (values == null) throw new ArgumentNullException("values");
            return new BsonArray(values.Select(v => Evaluator.ToValue(v)));
        }
    }

    public class UpdateBuilder<TDocument> : UpdateBuilder { }

    public static class Update<TDocument>
    {
        // Sets the member (p => p.X, or nested p => p.A.B) under its BSON element name, the value written
        // by the member's own serializer.
        public static UpdateBuilder<TDocument> Set<TMember>(Expression<Func<TDocument, TMember>> memberExpression, TMember value)
        {
            if (memberExpression == null) throw new ArgumentNullException("memberExpression");
            var body = memberExpression.Body;
            while (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
                body = ((UnaryExpression)body).Operand;
            var members = new Stack<MemberInfo>();
            while (body is MemberExpression)
            {
                members.Push(((MemberExpression)body).Member);
                body = ((MemberExpression)body).Expression;
            }
            if (!(body is ParameterExpression) || members.Count == 0)
                throw new NotSupportedException("Update<T>.Set needs a member of the parameter: " + memberExpression);

            var type = typeof(TDocument);
            var names = new List<string>();
            BsonMemberMap memberMap = null;
            foreach (var member in members)
            {
                memberMap = BsonClassMap.LookupClassMap(type).GetMemberMap(member.Name);
                if (memberMap == null) throw new ArgumentException("No serialized member " + member.Name + " in " + type.Name);
                names.Add(memberMap.ElementName);
                type = memberMap.MemberType;
            }
            var update = new UpdateBuilder<TDocument>();
            update.Set(string.Join(".", names), Evaluator.ToValue(memberMap.GetSerializer(), value));
            return update;
        }

        // Merges the operators of several updates into one.
        public static UpdateBuilder<TDocument> Combine(IEnumerable<IMongoUpdate> updates)
        {
            if (updates == null) throw new ArgumentNullException("updates");
            var combined = new UpdateBuilder<TDocument>();
            foreach (var update in updates)
                foreach (var op in Evaluator.UpdateDocument(update))
                    foreach (var field in op.Value.AsBsonDocument)
                        combined.Add(op.Name, field.Name, field.Value);
            return combined;
        }
    }

    public class FieldsBuilder : IMongoFields
    {
        internal readonly List<string> Included = new List<string>();

        public FieldsBuilder Include(params string[] names)
        {
            Included.AddRange(names);
            return this;
        }
    }

    public static class Fields
    {
        // Keeps the listed (dotted) fields and _id.
        public static FieldsBuilder Include(params string[] names) { return new FieldsBuilder().Include(names); }
    }
}
