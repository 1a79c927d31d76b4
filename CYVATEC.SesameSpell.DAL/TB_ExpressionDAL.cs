/*
 * Gives TB_Expression records create, lookup, filtered and paged search, update, delete and
 * distinct-value calls over the "TB_Expression" collection. Each method turns caller-friendly
 * arguments, such as an order dictionary or a partial model, into driver sort or update builders
 * and hands them to the one shared dal field, returning its result unchanged. Searches fall back
 * to newest-first order on _id when the caller gives no ordering. Filters can be LINQ expressions
 * or prebuilt IMongoQuery objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_ExpressionDAL
    {
        /// <summary>
        /// Single base-layer instance that every method here reads and writes through.
        /// </summary>
        BaseDAL<TB_Expression> dal = new BaseDAL<TB_Expression>("TB_Expression");
        #region CRUD
        public TB_Expression Create(TB_Expression model)
        {
            model = dal.Insert(model);
            return model;
        }
        public TB_Expression GetByID(string Id)
        {
            // Id is unique, so the limit of 1 just stops the search early; ObjectId.Parse throws
            // on a string that is not a valid ObjectId, before any query runs.
            SortByDocument sort = new SortByDocument {{"_id", -1}};
            IList<TB_Expression> list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1,sort);
            // A null or empty list means no match, which is returned as null rather than thrown.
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
        public IList<TB_Expression> FindAsByWhere(Expression<Func<TB_Expression, bool>> queryExpression, int limit,
            Dictionary<string, int> orderby = null)
        {
            var sort = new SortByDocument();
            // Caller keys are added in the dictionary's enumeration order, which sets their
            // precedence, with 1 meaning ascending and -1 descending; e.g. {"Count": -1} sorts by
            // Count alone, while null or an empty dictionary sorts by _id descending.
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
            IList<TB_Expression> list = dal.FindAsByWhere(queryExpression, limit, sort);
            return list;
        }

        /// <summary>
        /// 按条件查找
        /// </summary>
        public IList<TB_Expression> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null,
            string[] fields = null, string comparer = null)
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
            // Unlike the expression overload, this one also passes the field projection and
            // comparer through as given.
            IList<TB_Expression> list = dal.FindAsByWhere(query, limit, sort, fields, comparer);
            return list;
        }

        /// <summary>
        /// 分页获取记录
        /// </summary>
        public IList<TB_Expression> FindAsPage(Expression<Func<TB_Expression, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby,
            int page = 0, int itemCount = 0)
        {
            //默认按ID倒排
            SortByDocument sort = new SortByDocument {{"_id", -1}};
            // Caller keys replace the default _id descending sort.
            if (orderby != null && orderby.Count > 0)
            {
                // Dropping the default key lets the caller's ordering replace _id entirely; if
                // orderby names _id itself, it is added back at the caller's position.
                sort.Remove("_id");
                foreach (var d in orderby)
                {
                    sort.Add(d.Key, d.Value);
                }
            }
            // recordCountcount is filled by the base layer, and page and itemCount go through
            // unchanged.
            IList<TB_Expression> list = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount);
            return list;
        }
        /// <summary>
        /// 分页获取记录
        /// </summary>
        public IList<TB_Expression> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby,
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
            IList<TB_Expression> list = dal.FindAsPage(query, out recordCountcount, sort, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 动态更新字段
        /// </summary>
        public long Update(Expression<Func<TB_Expression, bool>> queryExpression, List<object> vList, params Expression<Func<TB_Expression, object>>[] updateExpression)
        {
            long result = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return result;
        }

        public long UpdateDocs(Expression<Func<TB_Expression, bool>> queryExpression, TB_Expression model)
        {
            var updateBuilder = new UpdateBuilder();

            // Only non-null properties are set, so a partial model changes just what it carries;
            // Matrix and Type use SetWrapped so their objects are serialized as nested BSON.
            if (null != model.Matrix) updateBuilder.SetWrapped("Matrix", model.Matrix);
            if (model.AccountId != null) updateBuilder.Set("AccountId", model.AccountId);
            if (model.AppKey != null) updateBuilder.Set("AppKey", model.AppKey);
            if (model.IsInner != null) updateBuilder.Set("IsInner", model.IsInner);
            if (model.Type != null) updateBuilder.SetWrapped("Type", model.Type);
            // Count is written unconditionally; e.g. a model with only AppKey "k" filled in still
            // overwrites the stored Count with its own value.
            updateBuilder.Set("Count", model.Count);

            var result = dal.UpdateDocs(queryExpression, updateBuilder);
            return result;
        }
        public long UpdateDocs(TB_Expression model)
        {
            // Matches on the model's own Id, so Id must be filled in; the field rules are those of
            // the overload above.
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
        public long RemoveDocs(Expression<Func<TB_Expression, bool>> queryExpression)
        {
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }

        public long RemoveDocs(IMongoQuery query)
        {
            long result = dal.RemoveDocs(query);
            return result;
        }

        public List<string> getDistinct(string key, IMongoQuery query = null)
        {
            return dal.getDistinct(key, query);
        }
        #endregion
        
    }
}
