/*
 * Wraps a generic data layer bound to the "TB_Item" MongoDB collection and offers create, lookup
 * by id, filtered and paged queries, field-wise updates and deletes for TB_Item documents. Every
 * method forwards to the one dal field, and this class only builds sort documents and update
 * builders around those calls. Filters come either as a LINQ expression or as a prebuilt
 * IMongoQuery. When the caller gives no sort keys, results are ordered by _id descending.
 * Model-based updates copy only non-null reference fields plus the IsDisplay flag.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using System.Linq.Expressions;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_ItemDAL
    {
        /// <summary>
        /// Fixed to the collection name "TB_Item"; every read, write and delete in this class goes
        /// through this one instance.
        /// </summary>
        BaseDAL<TB_Item> dal = new BaseDAL<TB_Item>("TB_Item");
        #region 实现自定义查询
        /// <summary>
        /// 添加新文档
        /// </summary>
        public TB_Item Create(TB_Item model)
        {
            // The caller receives the object returned by Insert, which need not be the same
            // reference that was passed in.
            model = dal.Insert(model);
            return model;
        }

        /// <summary>
        /// 通过id获取对象
        /// </summary>
        public TB_Item GetByID(string Id)
        {
            var orderby = new SortByDocument().Add("_id", -1);

            // ObjectId.Parse throws on a string that is not a valid ObjectId, so a malformed Id
            // fails here rather than returning null; the limit of 1 caps the result at one
            // document.
            var categorys = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1
                , orderby);
            // When nothing matches, the method returns null instead of throwing.
            if (categorys != null && categorys.Count > 0)
                return categorys[0];

            return null;
        }

        /// <summary>
        /// 按条件查询
        /// </summary>
        public IList<TB_Item> FindAsByWhere(Expression<Func<TB_Item, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null
            , string[] fields = null)
        {
            var dOrderby = new SortByDocument();
            // A null or empty dictionary falls back to _id descending. A non-empty one is used as
            // given, with no _id tiebreaker added; for example, {"ItemName": 1} sorts by name
            // alone.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    dOrderby.Add(item.Key, item.Value);
                }
            }
            else
            {
                dOrderby.Add("_id", -1);//默认排序
            }
            var list = dal.FindAsByWhere(queryExpression, limit, dOrderby, fields);
            return list;
        }

        /// <summary>
        /// 按条件查询
        /// </summary>
        public IList<TB_Item> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null
            , string[] fields = null)
        {
            // Sort handling is the same as in the expression overload above; only the filter type
            // differs.
            var dOrderby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    dOrderby.Add(item.Key, item.Value);
                }
            }
            else
            {
                dOrderby.Add("_id", -1);//默认排序
            }
            var list = dal.FindAsByWhere(query, limit, dOrderby, fields);

            return list;
        }

        /// <summary>
        /// 按条件查询(带分页)
        /// </summary>
        public IList<TB_Item> FindAsPage(Expression<Func<TB_Item, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby
            , int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Caller keys replace the default _id descending sort.
            var dOrderby = new SortByDocument().Add("_id", -1);

            // The default _id entry is removed before the caller's keys go in. A caller dictionary
            // containing "_id", such as {"_id": 1}, then adds it once with the caller's direction,
            // giving ascending order instead of colliding with the default entry.
            if (orderby != null && orderby.Count > 0)
            {
                dOrderby.Remove("_id");
                foreach (var item in orderby)
                {
                    dOrderby.Add(item.Key, item.Value);
                }
            }

            // page and itemCount default to 0 and are passed on unchanged, as is recordCountcount,
            // which the base layer fills.
            var list = dal.FindAsPage(queryExpression, out recordCountcount, dOrderby, page, itemCount
                , fields);
            return list;
        }

        /// <summary>
        /// 按条件查询(带分页)
        /// </summary>
        public IList<TB_Item> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby
            , int page = 0, int itemCount = 0, string[] fields = null)
        {
            var dOrderby = new SortByDocument().Add("_id", -1);

            // The default-then-replace sort logic is the same as in the expression overload above.
            if (orderby != null && orderby.Count > 0)
            {
                dOrderby.Remove("_id");
                foreach (var item in orderby)
                {
                    dOrderby.Add(item.Key, item.Value);
                }
            }
            var list = dal.FindAsPage(query, out recordCountcount, dOrderby, page, itemCount
                , null);
            return list;
        }
        #endregion

        #region 更新
        /// <summary>
        /// 更新
        /// </summary>
        public long Update(Expression<Func<TB_Item, bool>> queryExpression, List<object> vList, params Expression<Func<TB_Item, object>>[] updateExpression)
        {
            // vList and updateExpression are both forwarded unchanged to the base layer, together
            // with the filter.
            var count = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return count;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public long UpdateDocs(Expression<Func<TB_Item, bool>> queryExpression, TB_Item model)
        {
            var update = new UpdateBuilder();

            // Null reference fields are left out of the update, so their stored values stay; a
            // model with only ItemName set changes just ItemName and IsDisplay.
            if (model.URL != null)
                update.Set("URL", model.URL);
            if (model.ItemName != null)
                update.Set("ItemName", model.ItemName);
            // SetWrapped lets the ItemPermission object be serialized into the update without
            // first converting it to a BsonValue by hand.
            if (model.ItemPermission != null)
                update.SetWrapped("ItemPermission", model.ItemPermission);
            // IsDisplay is set unconditionally, so it is overwritten even when the model left it
            // at its default value.
            update.Set("IsDisplay", model.IsDisplay);

            var count = dal.UpdateDocs(queryExpression, update);

            return count;
        }

        /// <summary>
        /// 更新 排除id字段
        /// </summary>
        public long UpdateDocs(TB_Item model)
        {
            // model.Id is used only in the filter and is never added to the update, so the stored
            // _id is not written.
            var count = UpdateDocs(p => p.Id == model.Id, model);
            return count;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // Takes a caller-built UpdateBuilder for operations beyond the Set calls that the
            // model-based overload produces.
            var count = dal.UpdateDocs(query, update);
            return count;
        }
        #endregion

        /// <summary>
        /// Removes every document the expression matches and returns the base layer's count.
        /// </summary>
        public long RemoveDocs(Expression<Func<TB_Item, bool>> queryExpression)
        {
            return dal.RemoveDocs(queryExpression);
        }

        /// <summary>
        /// Same as the expression overload above, with a prebuilt IMongoQuery as the filter.
        /// </summary>
        public long RemoveDocs(IMongoQuery query)
        {
            return dal.RemoveDocs(query);
        }
    }
}
