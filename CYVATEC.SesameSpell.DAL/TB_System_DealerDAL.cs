/*
 * Exposes create, lookup, paged query, update, remove and distinct-name operations for dealer
 * documents, all through one BaseDAL bound to the "TB_System_Dealer" collection. Most methods only
 * build a SortByDocument, query or UpdateBuilder and pass it to the matching BaseDAL call,
 * returning that call's result unchanged. When the caller gives no order, the finders sort by
 * "_id" descending, except the IMongoQuery paging overload, which sends an empty sort. Updates
 * take four shapes: a ready builder, field expressions with values, a list of and/or query
 * descriptors with set descriptors, or a model whose non-null fields become set operations. The
 * dal field is the only state, and no call order is required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Driver;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_System_DealerDAL {
        // baseDAL instance.
        private BaseDAL<TB_System_Dealer> dal = new BaseDAL<TB_System_Dealer>("TB_System_Dealer");

        /// <summary>
        /// Create for normal
        /// </summary>
        /// <param name="model"></param>
        public TB_System_Dealer Create(TB_System_Dealer model) {
            // The model is replaced by whatever Insert returns, so callers should use the returned
            // object rather than the one they passed in.
            model = dal.Insert(model);
            return model;
        }

        /// <summary>
        /// Create for list
        /// </summary>
        /// <param name="list"></param>
        public IList<TB_System_Dealer> Create(IList<TB_System_Dealer> list) {
            list = dal.Insert(list);
            return list;
        }

        /// <summary>
        /// find by id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_System_Dealer GetByID(string Id) {
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };
            // ObjectId.Parse throws a FormatException when Id is not a valid ObjectId string, so
            // an invalid id fails here instead of returning null. Because an _id filter matches at
            // most one document, the limit of 1 and the sort do not change which document comes
            // back.
            IList<TB_System_Dealer> list = dal.FindAsByWhere(f => f.Id == ObjectId.Parse(Id), 1, sortby);
            // A null list and an empty list both produce null, so callers see one "not found"
            // result.
            if (list != null && list.Count > 0)
                return list[0];
            else
                return null;
        }

        /// <summary>
        /// findAs by orderby
        /// </summary>
        /// <param name="query"></param>
        /// <param name="orderby"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public IList<TB_System_Dealer> FindAsByWhere(Expression<Func<TB_System_Dealer, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null) {
            // Entries are added in the order the dictionary enumerates them, and each value is the
            // direction. For example, {"CreateDate", -1} sorts newest first. A null or empty
            // dictionary falls back to "_id" descending.
            SortByDocument sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0) {
                foreach (var d in orderby)
                    sortby.Add(d.Key, d.Value);
            } else {
                sortby.Add("_id", -1);
            }
            IList<TB_System_Dealer> list = dal.FindAsByWhere(queryExpression, limit, sortby, fields);
            return list;
        }

        /// <summary>
        /// findAs by orderby
        /// </summary>
        /// <param name="query"></param>
        /// <param name="orderby"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public IList<TB_System_Dealer> FindAsByWhere(MongoDB.Driver.IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null) {
            // The sort is built the same way as in the expression overload, with the same fallback
            // to "_id" descending.
            SortByDocument sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0) {
                foreach (var d in orderby)
                    sortby.Add(d.Key, d.Value);
            } else {
                sortby.Add("_id", -1);
            }
            // The trailing null fills the extra parameter of the five-argument BaseDAL overload
            // used for IMongoQuery filters.
            IList<TB_System_Dealer> list = dal.FindAsByWhere(query, limit, sortby, fields, null);
            return list;
        }

        /// <summary>
        /// find page as 经销商数据.
        /// </summary>
        /// <param name="queryExpression">expression query.</param>
        /// <param name="recordCountcount">recordCountcount.</param>
        /// <param name="page">page.</param>
        /// <param name="itemCount">itemCount.</param>
        /// <param name="orderby">SortBy: { "createDate", Order.Descending }; .</param>
        /// <returns>IList<TB_System_Dealer></returns>
        public IList<TB_System_Dealer> FindAsPage(Expression<Func<TB_System_Dealer, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null) {
            // Caller keys replace the default "_id" descending sort.
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };

            if (orderby != null && orderby.Count > 0) {
                // The default key is removed before the caller's keys are added. A BsonDocument
                // rejects a duplicate name on Add, so an orderby that itself contains "_id" would
                // otherwise throw. In that case "_id" is re-added with the caller's direction.
                sortby.Remove("_id");
                foreach (var d in orderby) {
                    sortby.Add(d.Key, d.Value);
                }
            }

            // recordCountcount is filled in by BaseDAL. The page and itemCount defaults of 0 are
            // passed through unchanged, so their meaning is set by BaseDAL.
            IList<TB_System_Dealer> list = dal.FindAsPage(queryExpression, out recordCountcount, sortby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// find page as 经销商数据.
        /// </summary>
        /// <param name="query">query.</param>
        /// <param name="recordCountcount">recordCountcount.</param>
        /// <param name="page">page.</param>
        /// <param name="itemCount">itemCount.</param>
        /// <param name="orderby">SortBy: { "createDate", Order.Descending }; .</param>
        /// <returns>IList<TB_System_Dealer></returns>
        public IList<TB_System_Dealer> FindAsPage(MongoDB.Driver.IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null) {
            // This overload adds no default key, so a null or empty orderby sends an empty sort
            // document and leaves the order to BaseDAL and the server.
            SortByDocument sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0) {
                foreach (var d in orderby)
                    sortby.Add(d.Key, d.Value);
            }

            IList<TB_System_Dealer> list = dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 执行修改操作.
        /// </summary>
        /// <param name="query">MongoDB.Driver.IMongoQuery</param>
        /// <param name="update">MongoDB.Driver.IMongoUpdate</param>
        /// <returns>long</returns>
        public long Update(MongoDB.Driver.IMongoQuery query, UpdateBuilder update) {
            long cnt = dal.UpdateDocs(query, update);
            return cnt;
        }

        /// <summary>
        /// 1
        /// 执行修改操作.
        /// </summary>
        /// <param name="queryExpression">Expression<Func<TB_System_Dealer, bool>></param>
        /// <param name="update">MongoDB.Driver.IMongoUpdate</param>
        /// <returns>long</returns>
        public long Update(Expression<Func<TB_System_Dealer, bool>> queryExpression, UpdateBuilder update) {
            long cnt = dal.UpdateDocs(queryExpression, update);
            return cnt;
        }
        /// <summary>
        /// 2
        /// 根据字段修改
        /// </summary>
        /// <param name="queryExpression">Expression<Func<TB_System_Dealer, bool>></param>
        /// <param name="vList">List<object></param>
        /// <param name="updateExpression">params Expression<Func<TB_System_Dealer, object>>[]</param>
        /// <returns>long</returns>
        public long Update(Expression<Func<TB_System_Dealer, bool>> queryExpression, List<object> vList, params Expression<Func<TB_System_Dealer, object>>[] updateExpression) {
            // The value list and the field expressions are forwarded unchanged; how they are
            // matched up is decided by BaseDAL.UpdateDocs.
            long cnt = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return cnt;
        }

        /// <summary>
        /// 3
        /// 执行修改操作
        /// 查询条件支持：and in or , < =< >=
        /// update支持：set
        /// </summary>
        /// <param name="queryStr">List<MongoDBQuery>(不需要设置)</param>
        /// <param name="data">List<MongoDBUpdate></param>
        /// <returns></returns>
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data) {

            // The filter stays Query.Null when queryStr has no items and is passed on as the
            // update filter in that form.
            IMongoQuery query = MongoDB.Driver.Builders.Query.Null;
            List<IMongoQuery> addQueryList = new List<IMongoQuery>();
            List<IMongoQuery> orQueryList = new List<IMongoQuery>();
            foreach (MongoDBQuery item in queryStr) {
                // Only a Requirement equal to "and", ignoring case, joins the and list. Every
                // other value, including "or" or a misspelling, goes to the or list. A null
                // Requirement throws at ToLower.
                if (item.Requirement.ToLower() == "and") {
                    addQueryList.Add(MongoDBQuery.MongoDBQueryData(item));
                } else {
                    orQueryList.Add(MongoDBQuery.MongoDBQueryData(item));
                }
            }
            // The or group is nested inside the outer And, so at least one or clause must also
            // match. For example, and items A and B with or items C and D give A and B and (C or
            // D).
            if (addQueryList.Count > 0 && orQueryList.Count > 0) {
                query = MongoDB.Driver.Builders.Query.And(MongoDB.Driver.Builders.Query.And(addQueryList),
                    MongoDB.Driver.Builders.Query.Or(orQueryList));
            } else if (addQueryList.Count > 0 && orQueryList.Count <= 0) {
                query = MongoDB.Driver.Builders.Query.And(addQueryList);
            } else if (addQueryList.Count <= 0 && orQueryList.Count > 0) {
                query = MongoDB.Driver.Builders.Query.Or(orQueryList);
            }

            // Each descriptor becomes a $set of Fields to Value, applied in list order.
            UpdateBuilder update = new UpdateBuilder();
            foreach (MongoDBUpdate item in data) {
                update.Set(item.Fields, item.Value);
            }

            long cnt = dal.UpdateDocs(query, update);
            return cnt;
        }

        /// <summary>
        /// 5
        /// 保存数据对象，只更新存在的字段.
        /// </summary>
        /// <param name="queryExpression">Expression<Func<TB_System_Dealer, bool>></param>
        /// <param name="model">TB_System_Dealer</param>
        /// <returns>long</returns>
        public long UpdateDocs(Expression<Func<TB_System_Dealer, bool>> queryExpression, TB_System_Dealer model) {
            // Only fields that are not null are added, so this method can never clear a stored
            // field to null; a null on the model means "leave unchanged".
            UpdateBuilder update = new UpdateBuilder();
            if (model.Mobile != null) update.Set("Mobile", model.Mobile);
            if (model.Name != null) update.Set("Name", model.Name);
            if (model.System_AccountId != null) update.Set("System_AccountId", model.System_AccountId);
            if (model.Telphone != null) update.Set("Telphone", model.Telphone);
            if (model.Address != null) update.Set("Address", model.Address);
            if (model.Contacter != null) update.Set("Contacter", model.Contacter);
            if (model.CreateAdmin != null) update.Set("CreateAdmin", model.CreateAdmin);
            // CreateDate is written only when the caller assigned it (not the DateTime default).
            if (model.CreateDate != default(DateTime)) update.Set("CreateDate", model.CreateDate);
            if (model.Email != null) update.Set("Email", model.Email);
            // The dotted paths set subfields inside Prov instead of replacing the whole embedded
            // document. Once Prov is present, all three subfields are written even if null, so a
            // Prov with only City set stores null for Prov.Prov and Prov.Area.
            if (model.Prov != null) {
                update.Set("Prov.Prov", model.Prov.Prov);
                update.Set("Prov.City", model.Prov.City);
                update.Set("Prov.Area", model.Prov.Area);
            }

            long cnt = dal.UpdateDocs(queryExpression, update);
            return cnt;
        }

        /// <summary>
        /// 6
        /// 保存数据对象，只更新存在的字段.
        /// </summary>
        /// <param name="model">TB_System_Dealer</param>
        /// <returns>long</returns>
        public long UpdateDocs(TB_System_Dealer model) {
            // The match is on model.Id, which is not among the fields set above. A model with no
            // other non-null fields therefore yields an empty builder.
            long cnt = UpdateDocs(f => f.Id == model.Id, model);
            return cnt;
        }

        /// <summary>
        /// 7
        /// Remove for documents.
        /// </summary>
        /// <param name="queryExpression">Expression<Func<TB_System_Dealer, bool>>.</param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_System_Dealer, bool>> queryExpression) {
            // Returns the removed-document count reported by BaseDAL. An expression that matches
            // everything removes every dealer.
            long cnt = dal.RemoveDocs(queryExpression);
            return cnt;
        }
        /// <summary>
        /// 8
        /// Remove for documents.
        /// </summary>
        /// <param name="query">IMongoQuery.</param>
        /// <returns></returns>
        public long RemoveDocs(MongoDB.Driver.IMongoQuery query) {
            long cnt = dal.RemoveDocs(query);
            return cnt;
        }

        public List<string> FindAll()
        {
            // Query.Null applies no filter, so the distinct call runs over the whole collection.
            // Despite the method name, only the distinct Name values come back, not whole
            // documents.
            MongoDB.Driver.IMongoQuery query = MongoDB.Driver.Builders.Query.Null;
            return dal.getDistinct("Name", query);
        }
    }
}
