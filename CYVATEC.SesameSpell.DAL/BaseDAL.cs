/*
 * Wraps one MongoDB collection per document type behind insert, find, paged find, update, upsert,
 * remove and distinct calls, using the legacy driver's server and database objects. The
 * non-generic base reads two comma-separated connection strings and the IsCache setting once per
 * application domain. Each generic instance opens clients for both databases and picks its
 * collection by name. Reads build a cursor, apply sort, skip, limit and field projection, then
 * copy it into a list, optionally dropping items that share one property value through the nested
 * comparer. The insert and paging methods turn thrown exceptions into false or null, while the
 * expression finder, updates and removes let them propagate; FindOne sends its errors to the daily
 * Logger file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MongoDB.Driver;
using MongoDB.Bson.Serialization;
using System.Reflection;
using MongoDB.Driver.Builders;
using System.Configuration;
using System.Linq.Expressions;
using MongoDB.Bson.Serialization.Conventions;
using MongoDB.Bson.Serialization.Attributes;

namespace CYVATEC.SesameSpell.DAL
{
    public class BaseDAL
    {
        /// <summary>
        /// Static initializers run in declaration order, so this split must stay above ConnString
        /// and DatabaseName, which index into it. The setting is expected as two comma-separated
        /// parts: "A,B" gives ConnString "A/B" and DatabaseName "B". A missing entry or a value
        /// without a comma throws while the type initializes, and every later use of BaseDAL then
        /// fails.
        /// </summary>
        private static string[] connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["Mongodb"].ConnectionString.Split(',');
        /// <summary>
        /// 连接字符串
        /// </summary>
        public static string ConnString = connectionString[0] + "/" + connectionString[1];
        /// <summary>
        /// 数据库名
        /// </summary>
        public static string DatabaseName = connectionString[1];


        /// <summary>
        /// Same format and ordering rule as the first setting; this database serves every
        /// collection whose name contains "Eng_".
        /// </summary>
        private static string[] connectionString2 = System.Configuration.ConfigurationManager.ConnectionStrings["Enginedb"].ConnectionString.Split(',');
        /// <summary>
        /// 引擎连接字符串
        /// </summary>
        public static string ConnString2 = connectionString2[0] + "/" + connectionString2[1];
        /// <summary>
        /// 引擎数据库名
        /// </summary>
        public static string DatabaseName2 = connectionString2[1];
        /// <summary>
        /// 数据Key统一前缀
        /// </summary>
        public static string RedisPerfix = "SesameSpell_";

        /// <summary>
        /// Null until IsCache is first read; afterwards it holds the parsed setting, so the
        /// configuration is read only once.
        /// </summary>
        private static bool? IsCache_ = null;
        protected static bool IsCache
        {
            get
            {
                if (IsCache_ == null)
                {
                    // Convert.ToBoolean accepts "true" or "false" in any letter case and throws
                    // FormatException for other text; a missing IsCache setting makes ToString
                    // throw instead.
                    IsCache_ = Convert.ToBoolean(ConfigurationManager.AppSettings["IsCache"].ToString());
                }
                return IsCache_.Value;
            }
        }
    }

    /// <summary>
    /// Each instance is bound to one collection, and T is the class the driver maps documents to
    /// and from.
    /// </summary>
    public sealed class BaseDAL<T> : BaseDAL where T : class
    {
        private MongoDB.Driver.MongoClient mClient = null;
        private MongoDB.Driver.MongoServer mServer = null;
        private MongoDB.Driver.MongoDatabase mDatabase = null;
        private MongoDB.Driver.MongoClient mClient2 = null;
        private MongoDB.Driver.MongoServer mServer2 = null;
        private MongoDB.Driver.MongoDatabase mDatabase2 = null;
        private MongoDB.Driver.MongoCollection<T> mCollection = null;
        public BaseDAL(string collectionName)
        {
            // Clients for both databases are created on every construction, even though only one
            // of them supplies the collection.
            mClient = new MongoClient(ConnString);
            mServer = mClient.GetServer();
            mDatabase = mServer.GetDatabase(DatabaseName);

            mClient2 = new MongoClient(ConnString2);
            mServer2 = mClient2.GetServer();
            mDatabase2 = mServer2.GetDatabase(DatabaseName2);
            // A name containing "Eng_" anywhere, for example "Eng_Task", is taken from the second
            // database; any other name, such as "Role_Lower", comes from the first.
            if (collectionName.Contains("Eng_"))
                mCollection = mDatabase2.GetCollection<T>(collectionName);
            else
                mCollection = mDatabase.GetCollection<T>(collectionName);
        }

        #region 插入
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool Create(T t)
        {
            bool b = false;
            try
            {
                // Acknowledged write concern makes the server report the outcome, so the result
                // can be checked; an exception leaves b false.
                var result = mCollection.Insert<T>(t, WriteConcern.Acknowledged);
                if (result.Ok && !result.HasLastErrorMessage)
                {
                    b = true;
                }
            }
            catch (Exception ex)
            {
            }
            return b;
        }
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public T Insert(T t)
        {
            T t1 = null;
            try
            {
                // On success the caller's own instance is returned; a failed result or an
                // exception gives null.
                var result = mCollection.Insert<T>(t, WriteConcern.Acknowledged);
                if (result.Ok && !result.HasLastErrorMessage)
                {
                    t1 = t;
                }
            }
            catch (Exception ex)
            {
            }
            return t1;
        }
        /// <summary>
        /// 批量新增
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public IList<T> Insert(IList<T> t)
        {
            IList<T> result = null;
            try
            {
                // The batch result is not inspected: only an exception, which yields null, signals
                // failure, and otherwise the input list is returned unchanged.
                var inserts = mCollection.InsertBatch<T>(t, WriteConcern.Acknowledged);
                result = t;
            }
            catch (Exception ex)
            {
                result = null;
            }
            return result;
        }

        #endregion

        #region 查找

        /// <summary>
        /// 查询一个
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public T FindOne(IMongoQuery query)
        {
            try
            {
                // A null query or Query.Null returns default(T), which is null because T is a
                // class, without touching the database; an exception from the find is logged and
                // also yields null.
                if (query != null && query != Query.Null)
                {
                    var t = mCollection.FindOne(query);
                    return t;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("InsertBatch: 时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + " 错误信息：" + ex.Message + "\r\n" + ex.Source + "\r\n" + ex.TargetSite + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
            }
            return default(T);
        }
        /// <summary>
        /// 查询多个
        /// </summary>
        /// <param name="query"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public IList<T> FindAsByWhere(Expression<Func<T, bool>> queryExpression, int limit, IMongoSortBy sort = null, string[] fields = null)
        {
            IMongoQuery query = Query.Null;
            if (queryExpression != null) query = Query<T>.Where(queryExpression);
            // Without a sort, results come by _id descending, which for ObjectId keys puts the
            // most recently created documents first.
            if (sort == null)
            {
                sort = new SortByDocument();
                ((SortByDocument)sort).Add("_id", -1);
            }
            MongoCursor<T> mCursor = mCollection.FindAs<T>(query).SetSortOrder(sort);
            // The limit must be set before enumeration starts; in MongoDB a limit of 0 means no
            // limit.
            mCursor.SetLimit(limit);
            if (fields != null && fields.Length > 0)
                mCursor.Fields = Fields.Include(fields);
            List<T> list = new List<T>();
            // Enumerating the cursor runs the query; nothing here catches driver errors, so they
            // reach the caller.
            foreach (T t in mCursor)
            {
                list.Add(t);
            }
            return list;
        }
        /// <summary>
        /// 查询多个
        /// </summary>
        /// <param name="query"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public IList<T> FindAsByWhere(IMongoQuery query, int limit, IMongoSortBy sort = null, string[] fields = null, string comparer = null)
        {
            MongoCursor<T> cursor = null;
            if (sort == null)
            {
                sort = new SortByDocument();
                ((SortByDocument)sort).Add("_id", -1);
            }
            // A null query reads the whole collection through FindAll.
            if (query != null)
                cursor = mCollection.FindAs<T>(query).SetSortOrder(sort);
            else
                cursor = mCollection.FindAll().SetSortOrder(sort);
            cursor.SetLimit(limit);
            if (fields != null && fields.Length > 0)
                cursor.Fields = Fields.Include(fields);

            List<T> resultlist = new List<T>();

            if (string.IsNullOrEmpty(comparer))
            {
                foreach (T t in cursor)
                {
                    resultlist.Add(t);
                }
            }
            else
            {
                // With a property name, the already limited cursor is de-duplicated in memory:
                // Distinct keeps the first document for each value in sort order, so fewer than
                // limit items can come back. An unknown property name throws ArgumentException
                // from the comparer constructor.
                resultlist = cursor.Distinct(new FastPropertyComparer<T>(comparer)).ToList();
            }
            return resultlist;
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="query"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>new int[] { page, count }
        /// <returns></returns>
        public IList<T> FindAsPage(Expression<Func<T, bool>> queryExpression, out long recordCount, IMongoSortBy sort = null, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // An empty sort document leaves the order to the server.
            sort = sort ?? new SortByDocument();
            // A page size of 0 is treated as 1, so page 2 with itemCount 0 skips one document and
            // returns one.
            itemCount = itemCount == 0 ? 1 : itemCount;
            IMongoQuery query = Query.Null;
            if (queryExpression != null) query = Query<T>.Where(queryExpression);
            recordCount = 0;
            MongoCursor<T> mCursor = null;
            try
            {
                // A page below 1 returns every match with no skip or limit; otherwise pages are
                // 1-based, so page 3 with itemCount 10 skips 20 and takes 10.
                if (page < 1)
                    mCursor = (query == null ? mCollection.FindAll() : mCollection.Find(query)).SetSortOrder(sort);
                else
                    mCursor = (query == null ? mCollection.FindAll() : mCollection.Find(query)).SetSortOrder(sort).SetSkip((page - 1) * itemCount).SetLimit(itemCount);
                // The total comes from a separate query without skip or limit, so it counts all
                // matches rather than this page; if an exception is thrown, null is returned and
                // the count stays at the value already set.
                recordCount = (query == null ? mCollection.FindAll() : mCollection.Find(query)).Count();//总条数

                if (fields != null && fields.Length > 0)
                    mCursor.Fields = Fields.Include(fields);
                List<T> list = new List<T>();
                foreach (T t in mCursor)
                {
                    list.Add(t);
                }
                return list;
            }
            catch (Exception ex)
            { return null; }
        }

        /// <summary>
        /// Same paging rules as the expression overload, but takes a built query; a null query
        /// pages over the whole collection.
        /// </summary>
        public IList<T> FindAsPage(IMongoQuery query, out long recordCountcount, IMongoSortBy sort = null, int page = 0, int itemCount = 0, string[] fields = null)
        {
            sort = sort ?? new SortByDocument();
            itemCount = itemCount == 0 ? 1 : itemCount;
            recordCountcount = 0;
            MongoCursor<T> mCursor = null;
            try
            {
                if (page < 1)
                    mCursor = (query == null ? mCollection.FindAll() : mCollection.Find(query)).SetSortOrder(sort);
                else
                    mCursor = (query == null ? mCollection.FindAll() : mCollection.Find(query)).SetSortOrder(sort).SetSkip((page - 1) * itemCount).SetLimit(itemCount);
                recordCountcount = (query == null ? mCollection.FindAll() : mCollection.Find(query)).Count();//总条数

                if (fields != null && fields.Length > 0)
                    mCursor.Fields = Fields.Include(fields);
                List<T> list = new List<T>();
                foreach (T t in mCursor)
                {
                    list.Add(t);
                }
                return list;
            }
            catch (Exception ex)
            { return null; }
        }

        #endregion

        #region 更新
        /// <summary>
        /// 更新【一个或多个】
        /// </summary>
        /// <param name="match"></param>
        /// <param name="file"></param>
        /// <param name="vList"></param>
        /// <param name="updateExpression"></param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<T, bool>> queryExpression, List<Object> vList, params Expression<Func<T, Object>>[] updateExpression)
        {
            IMongoQuery query = Query.Null;
            if (queryExpression != null) query = Query<T>.Where(queryExpression);

            List<Expression<Func<T, Object>>> upList = updateExpression.ToList();
            // Expressions and values are paired by position, so the counts must match, or -1 is
            // returned and nothing is written. Example: (p => p.Name, p => p.Age) with ["a", 3]
            // sets Name to "a" and Age to 3.
            if (upList.Count != vList.Count)
                return -1;
            List<IMongoUpdate> _lstUpOpt = new List<IMongoUpdate>();
            for (int i = 0; i < upList.Count; i++)
            {
                _lstUpOpt.Add(Update<T>.Set(upList[i], vList[i]));
            }
            // All the sets are combined into one update document, so they are applied in a single
            // operation.
            var up = Update<T>.Combine(_lstUpOpt);
            // UpdateFlags.Multi updates every matching document, not just the first; the return is
            // the count the server reports.
            var result = mCollection.Update(query, up, UpdateFlags.Multi, WriteConcern.Acknowledged);
            return result.DocumentsAffected;
        }
        public long UpdateDocs(IMongoQuery query, IMongoUpdate update)
        {
            var result = mCollection.Update(query, update, UpdateFlags.Multi, WriteConcern.Acknowledged);
            return result.DocumentsAffected;
        }
        public long UpdateDocs(Expression<Func<T, bool>> queryExpression, IMongoUpdate update)
        {
            IMongoQuery query = Query.Null;
            if (queryExpression != null) query = Query<T>.Where(queryExpression);
            var result = mCollection.Update(query, update, UpdateFlags.Multi, WriteConcern.Acknowledged);
            return result.DocumentsAffected;
        }
        public bool FindAndModify(Expression<Func<T, bool>> queryExpression, IMongoUpdate update, IMongoSortBy sort)
        {
            IMongoQuery query = Query.Null;
            if (queryExpression != null) query = Query<T>.Where(queryExpression);
            // Arguments are query, sort, update, returnNew false and upsert true: the first match
            // in sort order is updated, or a new document is inserted when none matches. Ok
            // reflects the command status, not whether a match existed.
            var result = mCollection.FindAndModify(query, sort, update, false, true);
            return result.Ok;
        }
        public bool FindAndModify(IMongoQuery query, IMongoUpdate update, IMongoSortBy sort)
        {
            var result = mCollection.FindAndModify(query, sort, update, false, true);
            return result.Ok;
        }
        #endregion

        #region 删除

        /// <summary>
        /// 删除【一个或多个】
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<T, bool>> queryExpression)
        {
            IMongoQuery query = Query.Null;
            if (queryExpression != null) query = Query<T>.Where(queryExpression);
            // Removes every matching document and returns the number the server reports as
            // removed.
            var result = mCollection.Remove(query, WriteConcern.Acknowledged);
            return result.DocumentsAffected;
        }

        public long RemoveDocs(IMongoQuery query)
        {
            var result = mCollection.Remove(query, WriteConcern.Acknowledged);
            return result.DocumentsAffected;
        }
        #endregion


        /// <summary>
        /// 按照条件去重
        /// </summary>
        /// <param name="key"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public List<string> getDistinct(string key, IMongoQuery query)
        {
            // Returns each value of key once among documents matching query, with the values read
            // as strings.
            return mCollection.Distinct<string>(key, query).ToList<string>();
        }

        /// <summary>
        /// 用于复杂类型去重
        /// </summary>
        /// <typeparam name="T1">继承于偏平类的C#类型</typeparam>
        public class FastPropertyComparer<T1> : IEqualityComparer<T1>
        {
            /// <summary>
            /// Compiled once in the constructor, so each comparison reads the property through a
            /// delegate instead of through reflection.
            /// </summary>
            Func<T1, object> getPropertyValueFunc = null;

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="propertyName">用于项目排重的属性名称</param>
            public FastPropertyComparer(string propertyName)
            {
                // Only public instance properties are found; a missing name throws
                // ArgumentException straight away.
                PropertyInfo propertyInfo = typeof(T1)
                    .GetProperty(propertyName, BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public);

                if (propertyInfo == null)
                {
                    throw new ArgumentException(string.Format("{0} is not a property of type {1}.",
                        propertyName, typeof(T1)));
                }

                // Get an expression "parameter" in form of (T1 x)
                ParameterExpression expParamInst = Expression.Parameter(typeof(T1), "obj");

                // Get an expression for "x.PropertyName"
                var expProp = Expression.Convert(Expression.Property(expParamInst, propertyInfo), typeof(object));

                // Convert it into lambda function (x.PropertyName)
                getPropertyValueFunc = Expression.Lambda<Func<T1, object>>(expProp, new ParameterExpression[] { expParamInst }).Compile();
            }

            /// <summary>
            /// 对象的两个实例是否一样
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns>是否一样</returns>
            public bool Equals(T1 x, T1 y)
            {
                //利用构造函数中得到lambda， 轻松获取项目的某个属性值
                object valueX = getPropertyValueFunc.Invoke(x);
                // Values are boxed to object, so Equals compares value types by value: two
                // separate boxes of the int 5 still match.
                object valueY = getPropertyValueFunc.Invoke(y);

                // Two null values count as equal; a null and a non-null value do not.
                if (valueX == null)
                    return valueY == null;

                return valueX.Equals(valueY);
            }

            /// <summary>
            /// 获取Hash值的方法
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public int GetHashCode(T1 obj)
            {
                object value = getPropertyValueFunc.Invoke(obj);

                // Null hashes to 0, which keeps GetHashCode consistent with Equals treating two
                // nulls as equal.
                if (value == null)
                    return 0;

                return value.GetHashCode();
            }

        }
    }

    public static class Logger
    {
        /// <summary>
        /// Any failure while writing is swallowed, so logging never throws into the caller.
        /// </summary>
        public static void WriteLog(string LogStr, int i = 0)
        {
            try
            {
                LogStr = DateTime.Now.ToString("HH:mm:ss:fff") + "　" + LogStr;
                // Files go to log\Mongodb under the application base directory, one per day, named
                // in yyyy-MM-dd format.
                string filename = AppDomain.CurrentDomain.BaseDirectory + "log";
                filename += "\\Mongodb";
                if (!System.IO.Directory.Exists(filename))
                    System.IO.Directory.CreateDirectory(filename);

                filename += "\\" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
                // The writer appends in UTF-8 and is disposed after each line, so every call opens
                // and closes the file.
                using (System.IO.StreamWriter sr = new System.IO.StreamWriter(filename, true, Encoding.UTF8))
                {
                    sr.WriteLine(LogStr);
                    sr.Flush();
                    sr.Close();
                }
            }
            catch { }
        }
    }
}
