/*
 * Wraps a BaseDAL typed to TB_ServerConfig for inserts, reads, updates and removals. Reads default
 * to CreateDate descending, so newest-created documents come first when the caller gives no sort,
 * and any caller keys replace that default. GetByID looks up by AccountKey rather than by _id and
 * returns the most recently created match or null. Inserts, updates and removals go straight to
 * BaseDAL and return its result or count. Field changes go through the vList overload or a
 * caller-built UpdateBuilder.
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
    public class TB_ServerConfigDAL
    {
        /// <summary>
        /// Every method below shares this one instance.
        /// </summary>
        private BaseDAL<TB_ServerConfig> dal = new BaseDAL<TB_ServerConfig>("TB_ServerConfig");

        #region 增
        public TB_ServerConfig Create(TB_ServerConfig model)
        {
            model = dal.Insert(model);
            return model;
        }

        #endregion

        #region 查
        public TB_ServerConfig GetByID(String Id)
        {
            // If several documents share an account key, sorting by CreateDate descending with a
            // limit of 1 picks the newest.
            SortByDocument orderby = new SortByDocument { { "CreateDate", -1 } };
            // The Id argument is compared with AccountKey, so callers pass an account key here,
            // not a document _id.
            var list = dal.FindAsByWhere(p => p.AccountKey == Id, 1, orderby);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            // No matching account key yields null.
            return null;
        }

        /// <summary>
        /// Dictionary entries become sort keys in enumeration order, 1 ascending and -1 descending;
        /// {"CreateDate", 1} returns the oldest first.
        /// </summary>
        public IList<TB_ServerConfig> FindAsByWhere(Expression<Func<TB_ServerConfig, Boolean>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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
                // With no caller keys the newest CreateDate comes first, so a limit of 5 gives the
                // five most recently created documents.
                orderbySort.Add("CreateDate", -1);
            }
            var list = dal.FindAsByWhere(queryExpression, limit, orderbySort, fields);
            return list;
        }

        /// <summary>
        /// Same sort handling for callers that build IMongoQuery objects directly.
        /// </summary>
        public IList<TB_ServerConfig> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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
                orderbySort.Add("CreateDate", -1);
            }
            var list = dal.FindAsByWhere(query, limit, orderbySort, fields);
            return list;
        }

        /// <summary>
        /// CreateDate descending is the default sort; caller keys replace it.
        /// </summary>
        public IList<TB_ServerConfig> FindAsPage(Expression<Func<TB_ServerConfig, Boolean>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument orderbySort = new SortByDocument { { "CreateDate", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // Removing the default first lets a caller include CreateDate with its own
                // direction, such as {"CreateDate", 1}, without a second CreateDate key in the
                // sort.
                orderbySort.Remove("CreateDate");
                foreach (var p in orderby)
                {
                    orderbySort.Add(p.Key, p.Value);
                }
            }
            // recordCountcount is assigned by BaseDAL.FindAsPage; page and itemCount are passed
            // through unchanged.
            var list = dal.FindAsPage(queryExpression, out recordCountcount, orderbySort, page, itemCount, fields);
            return list;
        }


        public IList<TB_ServerConfig> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument orderbySort = new SortByDocument { { "CreateDate", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                orderbySort.Remove("CreateDate");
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
        /// <param name="vList">更新参数 类型必须和Expression<Func<TB_ServerConfig, object>>[] updateExpression匹配</param>
        /// <param name="updateExpression">更新条件</param>
        /// <returns></returns>
        public long Update(Expression<Func<TB_ServerConfig, Boolean>> queryExpression, List<object> vList, params Expression<Func<TB_ServerConfig, object>>[] updateExpression)
        {
            // The affected-document count from BaseDAL is returned as is.
            long count = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return count;
        }

        /// <summary>
        /// The path for updates expressed as a caller-built query and UpdateBuilder.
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
        public long RemoveDocs(Expression<Func<TB_ServerConfig, Boolean>> queryExpression)
        {
            // Returns the number of documents BaseDAL reports as removed.
            long count = dal.RemoveDocs(queryExpression);
            return count;
        }

        #endregion
    }
}
