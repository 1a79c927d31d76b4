// Stand-in for MongoDB's legacy C# driver (1.x API) and a MongoDB server, in process: not the real driver.
// The server's work on BsonDocuments: query matching, ordering, projection and update operators.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Driver.Builders;

namespace MongoDB.Driver
{
    internal static class Evaluator
    {
        // ---- values ----

        public static BsonValue ToValue<T>(T value) { return ToValue(BsonSerializer.LookupSerializer<T>(), value); }

        public static BsonValue ToValue(IBsonSerializer serializer, object value)
        {
            var wrapper = new BsonDocument();
            using (var writer = new BsonDocumentWriter(wrapper))
            {
                writer.WriteStartDocument();
                writer.WriteName("v");
                serializer.Serialize(BsonSerializationContext.CreateRoot(writer), value);
                writer.WriteEndDocument();
            }
            return wrapper["v"];
        }

        public static T FromValue<T>(BsonValue value)
        {
            using (var reader = new BsonDocumentReader(new BsonDocument("v", value)))
            {
                reader.ReadStartDocument();
                reader.ReadName("v");
                var result = BsonSerializer.LookupSerializer<T>().Deserialize(BsonDeserializationContext.CreateRoot(reader));
                reader.ReadEndDocument();
                return result;
            }
        }

        // The server's order of types: null < numbers < strings < documents < arrays < binary < ObjectId
        // < booleans < dates < timestamps < regular expressions.
        private static int Rank(BsonValue v)
        {
            switch (v.BsonType)
            {
                case BsonType.MinKey: return 0;
                case BsonType.Null: case BsonType.Undefined: return 1;
                case BsonType.Int32: case BsonType.Int64: case BsonType.Double: case BsonType.Decimal128: return 2;
                case BsonType.String: case BsonType.Symbol: return 3;
                case BsonType.Document: return 4;
                case BsonType.Array: return 5;
                case BsonType.Binary: return 6;
                case BsonType.ObjectId: return 7;
                case BsonType.Boolean: return 8;
                case BsonType.DateTime: return 9;
                case BsonType.Timestamp: return 10;
                case BsonType.RegularExpression: return 11;
                case BsonType.MaxKey: return 13;
                default: return 12;
            }
        }

        public static int Compare(BsonValue a, BsonValue b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb) return ra.CompareTo(rb);
            switch (ra)
            {
                case 1: return 0;
                case 2:
                    if ((a.IsInt32 || a.IsInt64) && (b.IsInt32 || b.IsInt64)) return a.ToInt64().CompareTo(b.ToInt64());
                    return a.ToDouble().CompareTo(b.ToDouble());
                case 3: return string.CompareOrdinal(a.ToString(), b.ToString());
                case 4:
                    var da = a.AsBsonDocument; var db = b.AsBsonDocument;
                    for (int i = 0; i < Math.Min(da.ElementCount, db.ElementCount); i++)
                    {
                        // When two documents are compared field by field, each pair's values are
                        // weighed before their names. The server compares each pair's type first,
                        // then the field name, then the value, so documents whose field names
                        // differ can order differently here.
                        int c = Compare(da.GetElement(i).Value, db.GetElement(i).Value);
                        if (c == 0) c = string.CompareOrdinal(da.GetElement(i).Name, db.GetElement(i).Name);
                        if (c != 0) return c;
                    }
                    return da.ElementCount.CompareTo(db.ElementCount);
                case 5:
                    var aa = a.AsBsonArray; var ab = b.AsBsonArray;
                    for (int i = 0; i < Math.Min(aa.Count, ab.Count); i++)
                    {
                        int c = Compare(aa[i], ab[i]);
                        if (c != 0) return c;
                    }
                    return aa.Count.CompareTo(ab.Count);
                default: return a.CompareTo(b);
            }
        }

        // ---- paths ----

        // The values a dotted path reaches; through an array, a numeric part picks an element and a
        // name goes into each sub-document.
        public static List<BsonValue> Resolve(BsonValue root, string path)
        {
            var found = new List<BsonValue>();
            Resolve(root, path.Split('.'), 0, found);
            return found;
        }

        private static void Resolve(BsonValue current, string[] parts, int i, List<BsonValue> found)
        {
            if (i == parts.Length) { found.Add(current); return; }
            if (current.IsBsonDocument)
            {
                BsonValue next;
                if (current.AsBsonDocument.TryGetValue(parts[i], out next)) Resolve(next, parts, i + 1, found);
            }
            else if (current.IsBsonArray)
            {
                var array = current.AsBsonArray;
                int index;
                if (int.TryParse(parts[i], out index) && index >= 0 && index < array.Count) Resolve(array[index], parts, i + 1, found);
                foreach (var item in array)
                    if (item.IsBsonDocument) Resolve(item, parts, i, found);
            }
        }

        // ---- queries ----

        public static bool Matches(BsonDocument document, IMongoQuery query)
        {
            return query == null || MatchQuery(document, (BsonDocument)query);
        }

        private static bool MatchQuery(BsonDocument document, BsonDocument query)
        {
            var predicate = query as PredicateQuery;
            if (predicate != null) return predicate.Test(document);
            foreach (var element in query)
            {
                bool ok;
                // Only $and and $or are treated as top-level operators. Any other top-level name
                // beginning with $, such as $nor, which the server evaluates as a logical
                // operator, is resolved here as an ordinary field path.
                if (element.Name == "$and") ok = element.Value.AsBsonArray.All(q => MatchQuery(document, q.AsBsonDocument));
                else if (element.Name == "$or") ok = element.Value.AsBsonArray.Any(q => MatchQuery(document, q.AsBsonDocument));
                else ok = MatchField(Resolve(document, element.Name), element.Value);
                if (!ok) return false;
            }
            return true;
        }

        private static bool IsOperatorDocument(BsonValue value)
        {
            return value.IsBsonDocument && value.AsBsonDocument.ElementCount > 0
                && value.AsBsonDocument.GetElement(0).Name.StartsWith("$");
        }

        // found: the values the field's path reached (empty when the field is missing).
        private static bool MatchField(List<BsonValue> found, BsonValue condition)
        {
            if (!IsOperatorDocument(condition)) return Equal(found, condition);
            foreach (var op in condition.AsBsonDocument)
            {
                var x = op.Value;
                bool ok;
                switch (op.Name)
                {
                    case "$eq": ok = Equal(found, x); break;
                    case "$ne": ok = !Equal(found, x); break;
                    case "$gt": ok = Any(found, v => Rank(v) == Rank(x) && Compare(v, x) > 0); break;
                    case "$gte": ok = Any(found, v => Rank(v) == Rank(x) && Compare(v, x) >= 0); break;
                    case "$lt": ok = Any(found, v => Rank(v) == Rank(x) && Compare(v, x) < 0); break;
                    case "$lte": ok = Any(found, v => Rank(v) == Rank(x) && Compare(v, x) <= 0); break;
                    case "$in": ok = x.AsBsonArray.Any(item => Equal(found, item)); break;
                    case "$nin": ok = !x.AsBsonArray.Any(item => Equal(found, item)); break;
                    case "$exists": ok = (found.Count > 0) == x.ToBoolean(); break;
                    case "$size": ok = found.Any(v => v.IsBsonArray && v.AsBsonArray.Count == x.ToInt32()); break;
                    // Field operators the server accepts but that have no case above, such as
                    // $not, $regex, $all, $elemMatch, $type and $mod, end here and throw as
                    // unknown.
                    default: throw new MongoException("unknown operator: " + op.Name);
                }
                if (!ok) return false;
            }
            return true;
        }

        // Equality as the server sees it: the value itself or, for an array, any of its elements;
        // null also matches a missing field; a regular expression matches strings.
        private static bool Equal(List<BsonValue> found, BsonValue x)
        {
            if (x.IsBsonNull && found.Count == 0) return true;
            if (x.IsBsonRegularExpression)
            {
                var regex = x.AsBsonRegularExpression.ToRegex();
                return Any(found, v => v.IsString && regex.IsMatch(v.AsString));
            }
            return Any(found, v => Rank(v) == Rank(x) && Compare(v, x) == 0);
        }

        private static bool Any(List<BsonValue> found, Func<BsonValue, bool> test)
        {
            return found.Any(v => test(v) || (v.IsBsonArray && v.AsBsonArray.Any(test)));
        }

        // ---- sort and projection ----

        public static IEnumerable<BsonDocument> Sort(IEnumerable<BsonDocument> documents, IMongoSortBy sortBy)
        {
            var keys = sortBy as BsonDocument;
            if (keys == null || keys.ElementCount == 0) return documents;
            return documents.OrderBy(d => d, Comparer<BsonDocument>.Create((a, b) =>
            {
                foreach (var key in keys)
                {
                    int c = Compare(SortValue(a, key.Name), SortValue(b, key.Name));
                    if (c != 0) return key.Value.ToDouble() < 0 ? -c : c;
                }
                return 0;
            }));
        }

        private static BsonValue SortValue(BsonDocument document, string path)
        {
            // A field holding an array sorts here as the whole array, compared element by element.
            // The server instead sorts by the array's smallest element in an ascending sort and
            // its largest in a descending one.
            return Resolve(document, path).FirstOrDefault() ?? BsonNull.Value;
        }

        public static BsonDocument Project(BsonDocument document, IEnumerable<string> paths)
        {
            var result = new BsonDocument();
            if (document.Contains("_id")) result.Add("_id", document["_id"]);
            foreach (var path in paths) Include(document, result, path.Split('.'), 0);
            return result;
        }

        private static void Include(BsonDocument source, BsonDocument target, string[] parts, int i)
        {
            BsonValue value;
            if (!source.TryGetValue(parts[i], out value)) return;
            if (i == parts.Length - 1) { target[parts[i]] = value; return; }
            BsonValue existing;
            target.TryGetValue(parts[i], out existing);
            if (value.IsBsonDocument)
            {
                var sub = existing != null && existing.IsBsonDocument ? existing.AsBsonDocument : new BsonDocument();
                target[parts[i]] = sub;
                Include(value.AsBsonDocument, sub, parts, i + 1);
            }
            else if (value.IsBsonArray)
            {
                var items = value.AsBsonArray.Where(v => v.IsBsonDocument).ToList();
                var subs = existing != null && existing.IsBsonArray ? existing.AsBsonArray
                    : new BsonArray(items.Select(v => new BsonDocument()));
                target[parts[i]] = subs;
                for (int k = 0; k < items.Count; k++) Include(items[k].AsBsonDocument, subs[k].AsBsonDocument, parts, i + 1);
            }
        }

        // ---- updates ----

        public static BsonDocument UpdateDocument(IMongoUpdate update)
        {
            if (update == null) throw new ArgumentNullException("update");
            var builder = update as UpdateBuilder;
            if (builder != null) return builder.Document;
            var document = update as BsonDocument;
            if (document != null) return document;
            throw new NotSupportedException("Unknown update type " + update.GetType());
        }

        private static MongoWriteConcernException Refused(string message) { return new MongoWriteConcernException(message); }

        // Returns the updated copy; the original is left as it was. An update without operators
        // replaces the document (keeping its _id).
        public static BsonDocument ApplyUpdate(BsonDocument original, BsonDocument update, IMongoQuery query)
        {
            BsonDocument result;
            if (update.ElementCount == 0 || !update.GetElement(0).Name.StartsWith("$"))
            {
                result = update.DeepClone().AsBsonDocument;
                if (original.Contains("_id"))
                {
                    if (result.Contains("_id") && Compare(result["_id"], original["_id"]) != 0)
                        throw Refused("The _id field cannot be changed");
                    result.Remove("_id");
                    result.InsertAt(0, new BsonElement("_id", original["_id"]));
                }
                return result;
            }
            result = original.DeepClone().AsBsonDocument;
            foreach (var op in update)
                foreach (var field in op.Value.AsBsonDocument)
                    ApplyOperator(result, op.Name, Positional(result, field.Name, query), field.Value.DeepClone());
            if (original.Contains("_id") && (!result.Contains("_id") || Compare(result["_id"], original["_id"]) != 0))
                throw Refused("Performing an update on the path '_id' would modify the immutable field '_id'");
            return result;
        }

        // Replaces a "$" part with the index of the first array element that the query's conditions
        // on that array match.
        private static string[] Positional(BsonDocument document, string path, IMongoQuery query)
        {
            var parts = path.Split('.');
            int at = Array.IndexOf(parts, "$");
            if (at < 0) return parts;
            string arrayPath = string.Join(".", parts.Take(at));
            var array = Resolve(document, arrayPath).FirstOrDefault();
            var conditions = Conditions(query as BsonDocument)
                .Where(c => c.Name == arrayPath || c.Name.StartsWith(arrayPath + ".")).ToList();
            if (array != null && array.IsBsonArray && conditions.Count > 0)
            {
                var items = array.AsBsonArray;
                for (int i = 0; i < items.Count; i++)
                {
                    var wrapper = new BsonDocument("v", items[i]);
                    if (conditions.All(c => MatchField(Resolve(wrapper, "v" + c.Name.Substring(arrayPath.Length)), c.Value)))
                    {
                        parts[at] = i.ToString();
                        return parts;
                    }
                }
            }
            throw Refused("The positional operator did not find the match needed from the query.");
        }

        // The field conditions of a query, through $and.
        private static IEnumerable<BsonElement> Conditions(BsonDocument query)
        {
            if (query == null || query is PredicateQuery) yield break;
            foreach (var element in query)
            {
                if (element.Name == "$and")
                {
                    foreach (var sub in element.Value.AsBsonArray)
                        foreach (var c in Conditions(sub.AsBsonDocument)) yield return c;
                }
                else if (!element.Name.StartsWith("$")) yield return element;
            }
        }

        private static void ApplyOperator(BsonDocument document, string op, string[] parts, BsonValue value)
        {
            string path = string.Join(".", parts), last = parts[parts.Length - 1];
            bool creates = op != "$unset" && op != "$pull" && op != "$pullAll";
            var parent = Parent(document, parts, creates);
            if (parent == null) return;
            var current = Child(parent, last);
            if (op == "$set") { SetChild(parent, last, value); return; }
            if (op == "$unset")
            {
                if (parent.IsBsonDocument) parent.AsBsonDocument.Remove(last);
                else if (current != null) SetChild(parent, last, BsonNull.Value);
                return;
            }
            if (op == "$inc")
            {
                if (!value.IsNumeric) throw Refused("Cannot increment with non-numeric argument: {" + path + ": " + value + "}");
                if (current != null && !current.IsNumeric)
                    throw Refused("Cannot apply $inc to a value of non-numeric type. {_id: " + document.GetValue("_id", BsonNull.Value) + "} has the field '" + last + "' of non-numeric type " + current.BsonType);
                SetChild(parent, last, current == null ? value : Add(current, value));
                return;
            }
            if (current == null)
            {
                if (!creates) return;
                current = new BsonArray();
                SetChild(parent, last, current);
            }
            if (!current.IsBsonArray)
                throw Refused("Cannot apply " + op + " to a non-array value: the field '" + path + "' is of type " + current.BsonType);
            var array = current.AsBsonArray;
            switch (op)
            {
                case "$push":
                    // Only $each is read from a modifier document. The server also applies $slice,
                    // $sort and $position given beside $each, but here they are ignored.
                    array.AddRange(value.IsBsonDocument && value.AsBsonDocument.Contains("$each") ? value["$each"].AsBsonArray : new BsonArray { value });
                    break;
                case "$pushAll":
                    array.AddRange(value.AsBsonArray);
                    break;
                case "$addToSet":
                    var items = value.IsBsonDocument && value.AsBsonDocument.Contains("$each") ? value["$each"].AsBsonArray : new BsonArray { value };
                    foreach (var item in items)
                        if (!array.Any(e => Compare(e, item) == 0)) array.Add(item);
                    break;
                case "$pull":
                    RemoveWhere(array, e => PullMatches(e, value));
                    break;
                case "$pullAll":
                    RemoveWhere(array, e => value.AsBsonArray.Any(x => Compare(e, x) == 0));
                    break;
                default:
                    // Update operators the server supports that have no case here, such as $mul,
                    // $min, $max, $rename, $pop and $currentDate, are refused with this error.
                    throw Refused("Unknown modifier: " + op);
            }
        }

        // $pull: a condition ({$gt: 1}) tests each element; a document tests document elements as a
        // query; any other value removes the equal elements.
        private static bool PullMatches(BsonValue element, BsonValue condition)
        {
            if (IsOperatorDocument(condition)) return MatchField(new List<BsonValue> { element }, condition);
            if (condition.IsBsonDocument) return element.IsBsonDocument && MatchQuery(element.AsBsonDocument, condition.AsBsonDocument);
            if (condition.IsBsonRegularExpression) return Equal(new List<BsonValue> { element }, condition);
            return Rank(element) == Rank(condition) && Compare(element, condition) == 0;
        }

        private static void RemoveWhere(BsonArray array, Func<BsonValue, bool> test)
        {
            for (int i = array.Count - 1; i >= 0; i--)
                if (test(array[i])) array.RemoveAt(i);
        }

        private static BsonValue Add(BsonValue a, BsonValue b)
        {
            // A Decimal128 operand gives a double sum here, losing its decimal precision. The
            // server keeps the result as Decimal128.
            if (a.IsDouble || b.IsDouble || a.IsDecimal128 || b.IsDecimal128) return new BsonDouble(a.ToDouble() + b.ToDouble());
            long sum = a.ToInt64() + b.ToInt64();
            if (a.IsInt64 || b.IsInt64 || sum > int.MaxValue || sum < int.MinValue) return new BsonInt64(sum);
            return new BsonInt32((int)sum);
        }

        // The document or array holding the path's last part; missing sub-documents are created when
        // asked, otherwise null comes back.
        private static BsonValue Parent(BsonDocument document, string[] parts, bool create)
        {
            BsonValue current = document;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                var next = Child(current, parts[i]);
                if (next == null)
                {
                    if (!create) return null;
                    next = new BsonDocument();
                    SetChild(current, parts[i], next);
                }
                else if (!next.IsBsonDocument && !next.IsBsonArray)
                {
                    if (!create) return null;
                    throw Refused("Cannot create field '" + parts[i + 1] + "' in element {" + parts[i] + ": " + next + "}");
                }
                current = next;
            }
            return current;
        }

        private static BsonValue Child(BsonValue container, string name)
        {
            if (container.IsBsonDocument)
            {
                BsonValue value;
                return container.AsBsonDocument.TryGetValue(name, out value) ? value : null;
            }
            int index;
            var array = container.AsBsonArray;
            return int.TryParse(name, out index) && index >= 0 && index < array.Count ? array[index] : null;
        }

        private static void SetChild(BsonValue container, string name, BsonValue value)
        {
            if (container.IsBsonDocument) { container.AsBsonDocument[name] = value; return; }
            int index;
            if (!int.TryParse(name, out index) || index < 0)
                throw Refused("Cannot use the part (" + name + ") to traverse the element " + container);
            var array = container.AsBsonArray;
            while (array.Count <= index) array.Add(BsonNull.Value);
            array[index] = value;
        }

        // The document an upsert inserts: the query's equality fields, then the update.
        public static BsonDocument BuildUpsert(IMongoQuery query, BsonDocument update)
        {
            var seed = new BsonDocument();
            foreach (var c in Conditions(query as BsonDocument))
                if (!IsOperatorDocument(c.Value) && !c.Value.IsBsonRegularExpression)
                    ApplyOperator(seed, "$set", c.Name.Split('.'), c.Value.DeepClone());
            BsonDocument result;
            if (update.ElementCount == 0 || !update.GetElement(0).Name.StartsWith("$"))
            {
                result = update.DeepClone().AsBsonDocument;
                if (!result.Contains("_id") && seed.Contains("_id")) result.InsertAt(0, new BsonElement("_id", seed["_id"]));
            }
            else
            {
                result = seed;
                foreach (var op in update)
                    foreach (var field in op.Value.AsBsonDocument)
                        ApplyOperator(result, op.Name, field.Name.Split('.'), field.Value.DeepClone());
            }
            if (!result.Contains("_id")) result.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
            return result;
        }
    }
}
