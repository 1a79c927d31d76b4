/*
 * Gives TB_Industry records single and batch create, lookup, filtered and paged search, update,
 * delete and distinct-value calls over the "TB_Industry" collection. Each method builds driver
 * sort or update objects from its arguments and delegates to the one shared dal field, returning
 * whatever it returns. Without a caller ordering, searches sort newest first by _id. Filters can
 * be LINQ expressions or IMongoQuery objects, and every search overload forwards an optional field
 * projection.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_IndustryDAL
    {
        /// <summary>
        /// Single base-layer instance that every method here reads and writes through.
        /// </summary>
        BaseDAL<TB_Industry> dal = new BaseDAL<TB_Industry>("TB_Industry");
        #region CRUD
        public TB_Industry Create(TB_Industry model)
        {
            model = dal.Insert(model);
            return model;
        }
        public IList<TB_Industry> Create(IList<TB_Industry> list)
        {
            // The list returned by the base layer replaces the caller's reference, so callers
            // should use the return value rather than their argument.
            list = dal.Insert(list);
            return list;
        }
        public TB_Industry GetByID(string Id)
        {
            SortByDocument sort = new SortByDocument {{"_id", -1}};
            // The limit of 1 suits a unique Id; ObjectId.Parse throws on an invalid Id string
            // before the query is sent.
            IList<TB_Industry> list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sort);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 按条件查找
        /// </summary>
        public IList<TB_Industry> FindAsByWhere(Expression<Func<TB_Industry, bool>> queryExpression, int limit,
            Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var sort = new SortByDocument();
            // Caller keys are added in dictionary enumeration order, which fixes their precedence;
            // e.g. {"Field1": 1} sorts ascending by Field1 alone, while null or empty orderby
            // gives _id descending.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var d in orderby)
                {
                    sort.Add(d.Key, d.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }
            IList<TB_Industry> list = dal.FindAsByWhere(queryExpression, limit, sort, fields);
            return list;
        }

        /// <summary>
        /// 按条件查找
        /// </summary>
        public IList<TB_Industry> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null,
            string[] fields = null)
        {
            var sort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var d in orderby)
                {
                    sort.Add(d.Key, d.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }
            IList<TB_Industry> list = dal.FindAsByWhere(query, limit, sort, fields);
            return list;
        }

        /// <summary>
        /// 分页获取记录
        /// </summary>
        public IList<TB_Industry> FindAsPage(Expression<Func<TB_Industry, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby,
            int page = 0, int itemCount = 0, string[] fields = null)
        {
            //默认按ID倒排
            SortByDocument sort = new SortByDocument {{"_id", -1}};
            // Caller keys replace the default _id descending sort.
            if (orderby != null && orderby.Count > 0)
            {
                // Removing the default key means the caller's keys fully replace _id; an _id entry
                // in orderby is re-added at the caller's position.
                sort.Remove("_id");
                foreach (var d in orderby)
                {
                    sort.Add(d.Key, d.Value);
                }
            }
            // recordCountcount is set by the base layer; page, itemCount and fields pass through
            // unchanged.
            IList<TB_Industry> list = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// 分页获取记录
        /// </summary>
        public IList<TB_Industry> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby,
            int page = 0, int itemCount = 0, string[] fields = null)
        {
            //默认按ID倒排
            SortByDocument sort = new SortByDocument {{"_id", -1}};
            if (orderby != null && orderby.Count > 0)
            {
                sort.Remove("_id");
                foreach (var d in orderby)
                {
                    sort.Add(d.Key, d.Value);
                }
            }
            IList<TB_Industry> list = dal.FindAsPage(query, out recordCountcount, sort, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 动态更新字段
        /// </summary>
        public long Update(Expression<Func<TB_Industry, bool>> queryExpression, List<object> vList, params Expression<Func<TB_Industry, object>>[] updateExpression)
        {
            long result = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return result;
        }

        public long UpdateDocs(Expression<Func<TB_Industry, bool>> queryExpression, TB_Industry model)
        {
            var updateBuilder = new UpdateBuilder();

            // Only non-null fields are set, so a model with just Field2 = "x" changes only Field2;
            // if all three are null, the builder stays empty.
            if (model.Field1 != null) updateBuilder.Set("Field1", model.Field1);
            if (model.Field2 != null) updateBuilder.Set("Field2", model.Field2);
            if (model.Field3 != null) updateBuilder.Set("Field3", model.Field3);

            var result = dal.UpdateDocs(queryExpression, updateBuilder);
            return result;
        }
        public long UpdateDocs(TB_Industry model)
        {
            // Matches on the model's own Id, so Id must be filled in before calling.
            var result = UpdateDocs(p => p.Id == model.Id, model);
            return result;
        }
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            long result = dal.UpdateDocs(query, update);
            return result;
        }
        /// <summary>
        /// 删除
        /// </summary>
        public long RemoveDocs(Expression<Func<TB_Industry, bool>> queryExpression)
        {
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }

        public List<string> getDistinct(string key, IMongoQuery query = null)
        {
            return dal.getDistinct(key, query);
        }
        #endregion
        
    }
}
