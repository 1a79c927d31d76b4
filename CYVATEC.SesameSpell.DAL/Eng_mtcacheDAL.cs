/*
 * Wraps a BaseDAL typed to Eng_mtcache, which every method in the class uses. Reads turn the
 * caller's sort dictionary into a SortByDocument and fall back to _id descending when no sort is
 * given. Single lookups return the first row of a limit-1 query, or null. Writes pass straight to
 * BaseDAL, except the model-based update, which copies only a non-null Matrix into an
 * UpdateBuilder and matches by the model's Id. Each method returns what BaseDAL returns: the
 * inserted model, a list, or a count.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;

namespace CYVATEC.SesameSpell.DAL
{
    public class Eng_mtcacheDAL
    {
        /// <summary>
        /// All reads and writes in this class go through this single instance.
        /// </summary>
        private BaseDAL<Eng_mtcache> dal = new BaseDAL<Eng_mtcache>("Eng_mtcache");

        #region 增
        public Eng_mtcache Create(Eng_mtcache model)
        {
            // The model returned by Insert replaces the argument and is what the caller gets back.
            model = dal.Insert(model);
            return model;
        }

        #endregion

        #region 查
        public Eng_mtcache GetByID(String Id)
        {
            // This sort fills BaseDAL's required sort argument; the limit of 1 means only the
            // first match in this order is returned.
            SortByDocument orderby = new SortByDocument { { "_id", -1 } };

            // Id must parse as an ObjectId hex string; malformed input fails while the ObjectId is
            // built instead of producing a null result.
            var list = dal.FindAsByWhere(p => new ObjectId(Id) == p.Id, 1, orderby);
            // A null list and an empty list both end in null, so callers test one value for "not
            // found".
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }


        /// <summary>
        /// Each dictionary entry becomes one sort key, 1 for ascending and -1 for descending, added
        /// in the dictionary's enumeration order, which sets key precedence; {"_id", 1} returns the
        /// smallest _id first.
        /// </summary>
        public IList<Eng_mtcache> FindAsByWhere(Expression<Func<Eng_mtcache, Boolean>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument orderbySort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var p in orderby)
                {
                    orderbySort.Add(p.Key, p.Value);
                }
            }
            else
            {
                // With no caller keys the newest _id comes first, so a limit of 10 gives the ten
                // documents with the greatest _id.
                orderbySort.Add("_id", -1);
            }
            var list = dal.FindAsByWhere(queryExpression, limit, orderbySort, fields);
            return list;
        }

        /// <summary>
        /// Same sort handling as the expression overload, for callers that build IMongoQuery
        /// objects directly.
        /// </summary>
        public IList<Eng_mtcache> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument orderbySort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var p in orderby)
                {
                    orderbySort.Add(p.Key, p.Value);
                }
            }
            else
            {
                orderbySort.Add("_id", -1);
            }
            var list = dal.FindAsByWhere(query, limit, orderbySort, fields);
            return list;
        }

        /// <summary>
        /// Caller keys replace the default _id descending sort.
        /// </summary>
        public IList<Eng_mtcache> FindAsPage(Expression<Func<Eng_mtcache, Boolean>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument orderbySort = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // Dropping the default before adding caller keys lets a caller pass its own "_id"
                // entry, such as {"_id", 1}, without the document holding two _id keys.
                orderbySort.Remove("_id");
                foreach (var p in orderby)
                {
                    orderbySort.Add(p.Key, p.Value);
                }
            }
            // recordCountcount is assigned by BaseDAL.FindAsPage; page and itemCount, including
            // their defaults of 0, are passed through unchanged.
            var list = dal.FindAsPage(queryExpression, out recordCountcount, orderbySort, page, itemCount, fields);
            return list;
        }


        public IList<Eng_mtcache> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument orderbySort = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                orderbySort.Remove("_id");
                foreach (var p in orderby)
                {
                    orderbySort.Add(p.Key, p.Value);
                }
            }
            var list = dal.FindAsPage(query, out recordCountcount, orderbySort, page, itemCount, fields);
            return list;
        }
        #endregion

        #region 改
        /// <summary>
        /// 根据条件更新数据
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="vList">更新参数 类型必须和Expression<Func<Eng_mtcache, object>>[] updateExpression匹配</param>
        /// <param name="updateExpression">更新条件</param>
        /// <returns></returns>
        public long Update(Expression<Func<Eng_mtcache, Boolean>> queryExpression, List<object> vList, params Expression<Func<Eng_mtcache, object>>[] updateExpression)
        {
            long count = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return count;
        }

        /// <summary>
        /// 据条件更新数据
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">更新对象</param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<Eng_mtcache, Boolean>> queryExpression, Eng_mtcache model)
        {
            UpdateBuilder update = new UpdateBuilder();
            // Only Matrix is copied, and only when non-null, so no other field of the model
            // reaches the database through this overload; SetWrapped lets the driver serialize the
            // value instead of requiring a BsonValue.
            if (model.Matrix != null) update.SetWrapped("Matrix", model.Matrix);

            long count = dal.UpdateDocs(queryExpression, update);
            return count;
        }

        public long UpdateDocs(Eng_mtcache model)
        {
            // Targets the document whose Id equals model.Id and applies the same Matrix-only
            // update.
            long count = UpdateDocs(p => p.Id == model.Id, model);
            return count;
        }

        /// <summary>
        /// Pass-through for callers that build their own query and UpdateBuilder, for example to
        /// set fields that UpdateDocs does not copy.
        /// </summary>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            long count = dal.UpdateDocs(query, update);
            return count;
        }

        #endregion

        #region 删

        /// <summary>
        /// 按条件移除文档
        /// </summary>
        /// <param name="queryExpression"> 条件 </param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<Eng_mtcache, Boolean>> queryExpression)
        {
            // The count of removed documents comes from BaseDAL unchanged.
            long count = dal.RemoveDocs(queryExpression);
            return count;
        }

        /// <summary>
        /// 按条件移除文档
        /// </summary>
        /// <param name="query"> 条件 </param>
        /// <returns></returns>
        public long RemoveDocs(IMongoQuery query)
        {
            // Same removal for a caller-built IMongoQuery.
            long count = dal.RemoveDocs(query);
            return count;
        }

        #endregion
    }
}
