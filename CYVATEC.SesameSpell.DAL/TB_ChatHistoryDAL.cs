/*
 * Provides data access for chat-history documents on top of a generic BaseDAL bound to the
 * "TB_ChatHistory" collection, and every method delegates to that one helper. Callers pass sort
 * orders as a field-to-direction dictionary, and the class turns it into a SortByDocument that
 * falls back to "_id" descending when none is given. Updates come in several forms: an expression
 * with a value list, a list of condition and field objects, a raw query with a builder, or a
 * partial entity whose non-null properties become the update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Driver;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;
using System.Linq.Expressions;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_ChatHistoryDAL
    {
        /// <summary>
        /// Each instance of this class gets its own helper bound to the "TB_ChatHistory" collection
        /// name, and every query, update and delete below goes through it.
        /// </summary>
        BaseDAL<TB_ChatHistory> dal = new BaseDAL<TB_ChatHistory>("TB_ChatHistory");
        public TB_ChatHistory Create(TB_ChatHistory model)
        {
            model = dal.Insert(model);
            return model;
        }


        public TB_ChatHistory GetByID(string Id)
        {
            // Sorting by "_id" descending with a limit of 1 just picks a single match for the id.
            var orderby = new SortByDocument { { "_id", -1 } };

            // ObjectId.Parse runs when the predicate is built, so an Id that is not a valid
            // ObjectId string throws a FormatException instead of returning null.
            var listItem=dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id),1,orderby);

            // An empty or null result gives null, so callers must check for null rather than catch
            // an exception.
            if (listItem!=null && listItem.Count>0)
                return listItem[0];

            // Sorting by "_id" descending with a limit of 1 means that if several documents share
            // a cookie id, the one with the highest ObjectId is returned. Null is returned when
            // none match.
            return null;
        }

        public IList<TB_ChatHistory> FindAsByWhere(Expression<Func<TB_ChatHistory, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // The sort is built from scratch, so caller keys are used in dictionary order. If
            // there are none, the default "_id" descending sort is used, which lists
            // ObjectId-keyed documents newest first.
            var orderbynew = new SortByDocument();
            if (orderby!=null&&orderby.Count>0)
            {
                foreach (var kp in orderby)
                {
                    orderbynew.Add(kp.Key,kp.Value);
                }
            }
            else
            {
                orderbynew.Add("_id", -1);
            }
            return dal.FindAsByWhere(queryExpression, limit, orderbynew, fields);
        }

        /// <summary>
        /// Same sort rules as the expression overload, but the filter is an already built
        /// IMongoQuery.
        /// </summary>
        public IList<TB_ChatHistory> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var orderbynew = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var kp in orderby)
                {
                    orderbynew.Add(kp.Key, kp.Value);
                }
            }
            else
            {
                orderbynew.Add("_id", -1);
            }
            return dal.FindAsByWhere(query, limit, orderbynew, fields);
        }

        /// <summary>
        /// Caller keys replace the default _id descending sort.
        /// </summary>
        public IList<TB_ChatHistory> FindAsPage(Expression<Func<TB_ChatHistory, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // The default key is added first and removed when the caller supplies keys. This way
            // the caller's own "_id" entry is not added twice, and its direction replaces the
            // default.
            var orderbynew = new SortByDocument { { "_id", -1 } };
            if (orderby!=null&&orderby.Count>0)
            {
                orderbynew.Remove("_id");
                foreach (var kp in orderby)
                {
                    orderbynew.Add(kp.Key, kp.Value);
                }
            }
            return dal.FindAsPage(queryExpression, out recordCountcount, orderbynew, page, itemCount, fields);
        }

        /// <summary>
        /// Sort is built as in the expression overload.
        /// </summary>
        public IList<TB_ChatHistory> FindAsPage(MongoDB.Driver.IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var orderbynew = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                orderbynew.Remove("_id");
                foreach (var kp in orderby)
                {
                    orderbynew.Add(kp.Key, kp.Value);
                }
            }
            return dal.FindAsPage(query, out recordCountcount, orderbynew, page, itemCount, fields);
        }

        /// <summary>
        /// 更新字段，根据条件，更新指定字段对应的指定值
        /// </summary>
        /// <param name="queryExpression">更新条件</param>
        /// <param name="vList">更新字段对应的值</param>
        /// <param name="updateExpression">更新字段</param>
        /// <returns></returns>
        public long Update(Expression<Func<TB_ChatHistory, bool>> queryExpression, List<object> vList, params Expression<Func<TB_ChatHistory, object>>[] updateExpression)
        {
            var count = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return count;
        }

        /// <summary>
        /// 按条件列表更新指定字段
        /// </summary>
        /// <param name="queryStr">更新条件</param>
        /// <param name="data">更新字段及对应的值</param>
        /// <returns></returns>
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
            // Query.Null is left unchanged when the condition list is empty, and that value is
            // what gets passed to UpdateDocs.
            IMongoQuery query = Query.Null;
            var andQS = new List<IMongoQuery>();
            var orQS = new List<IMongoQuery>();
            // Requirement is lower-cased before the check, so "AND" and "And" count as
            // and-conditions. Any other value, such as "or" or a typo, puts the condition in the
            // or-group.
            foreach (var item in queryStr)
            {
                //1.根据需求封装查询语句
                if (item.Requirement.ToLower() == "and")
                    andQS.Add(MongoDBQuery.MongoDBQueryData(item));
                else
                    orQS.Add(MongoDBQuery.MongoDBQueryData(item));
            }

            // Example: conditions A and B with "and" and C with "or" give And(And(A,B), Or(C)). So
            // a document must match both A and B, and also at least one or-condition.
            if (andQS.Count > 0 && orQS.Count > 0)
            {
                query = Query.And(new IMongoQuery[] { Query.And(andQS), Query.Or(orQS) });
            }
            else if (andQS.Count > 0 && orQS.Count <= 0)
            {
                query = Query.And(andQS);
            }
            else if (andQS.Count <= 0 && orQS.Count > 0)
            {
                query = Query.Or(orQS);
            }
            // Each MongoDBUpdate becomes a $set of its field to its value, so a field name that
            // appears twice is set twice in one builder.
            UpdateBuilder update = new UpdateBuilder();
            foreach (var item in data)
            {
                update.Set(item.Fields, item.Value);
            }
            var count = dal.UpdateDocs(query, update);
            return count;
        }

        /// <summary>
        /// 更新（根据条件更新实体类不为空的字段）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_ChatHistory, bool>> queryExpression, TB_ChatHistory model)
        {
            // Only non-null properties go into the update, so a null property leaves the stored
            // field unchanged. Msgs is appended with $push/$each rather than replaced, while
            // Agents and AccountIds are overwritten as whole values.
            var update = new UpdateBuilder();
            if (model.Visitor!=null)
                update.Set("Visitor", model.Visitor);
                
            if (model.Agents!=null)
                update.SetWrapped("Agents", model.Agents);
                
            if (model.Msgs!=null)
                update.PushEachWrapped("Msgs", model.Msgs.ToArray());
                
            if (model.Since!=null)
                update.Set("Since", model.Since);
                
            if (model.AccountIds!=null)
                update.SetWrapped("AccountIds", model.AccountIds);
                
            if (model.GroupId!=null)
                update.Set("GroupId", model.GroupId);
                
            var count = dal.UpdateDocs(queryExpression, update);
            return count;
        }

        public long UpdateDocs(TB_ChatHistory model)
        {
            // The document is matched by the model's own Id. The lambda captures the model, so its
            // Id is read when the query is translated.
            Expression<Func<TB_ChatHistory, bool>> queryExpression = p => p.Id == model.Id;
            var count = UpdateDocs(queryExpression,model);
            return count;
        }

        /// <summary>
        /// 更新（自定义条件）
        /// </summary>
        /// <param name="query"></param>
        /// <param name="update"></param>
        /// <returns></returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            var count = dal.UpdateDocs(query, update);
            return count;
        }

        /// <summary>
        /// 删除表达式，满足条件的数据
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_ChatHistory, bool>> queryExpression)
        {
            var count = dal.RemoveDocs(queryExpression);
            return count;
        }
    }
}
