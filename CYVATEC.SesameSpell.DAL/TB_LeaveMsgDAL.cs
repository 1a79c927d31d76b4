/*
 * Gives the leave-message records in the "TB_LeaveMsg" MongoDB collection create, fetch, query,
 * page, update and delete operations, all delegated to one BaseDAL instance. Read methods turn an
 * optional field-to-direction dictionary into a SortByDocument with a newest-first _id default.
 * The model-based update builds a $set only from fields the caller filled in. Both filter styles,
 * LINQ expressions and driver IMongoQuery objects, are accepted for queries, paging and removal.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;

using MongoDB.Driver.Builders;
using MongoDB.Bson;
using MongoDB.Driver;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_LeaveMsgDAL
    {
         /// <summary>
         /// Single gateway to the "TB_LeaveMsg" collection for every method below.
         /// </summary>
         private BaseDAL<TB_LeaveMsg> dal = new BaseDAL<TB_LeaveMsg>("TB_LeaveMsg");


         public TB_LeaveMsg Create(TB_LeaveMsg model)
         {
             model = dal.Insert(model);
             return model;
         }

         /// <summary>
         /// Fetches with a limit of one; no match returns null, while an Id string that is not a
         /// valid ObjectId makes ObjectId.Parse throw.
         /// </summary>
         public TB_LeaveMsg GetByID(string Id)
         {
             SortByDocument sort = new SortByDocument();
             sort.Add("_id", -1);
             var list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sort);
             if (list != null && list.Count > 0)
                 return list[0];
             else
                 return null;
         }

        

         /// <summary>
         /// Caller entries are added in the order the dictionary enumerates them, and _id -1
         /// applies only when orderby is null or empty; for example, {"Name": 1} sorts A before B
         /// with no _id tie-break.
         /// </summary>
         public IList<TB_LeaveMsg> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_LeaveMsg, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
         {
             SortByDocument sort = new SortByDocument();
             //默认是按降序排列
             if (orderby != null && orderby.Count > 0)
             {
                 foreach (var item in orderby)
                 {
                     sort.Add(item.Key, item.Value);
                 }
             }
             else
                 sort.Add("_id", -1);

             var list = dal.FindAsByWhere(queryExpression, limit, sort, fields);

             return list;

         }


         public IList<TB_LeaveMsg> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
         {
             SortByDocument sort = new SortByDocument();
             //默认是按降序排列
             if (orderby != null && orderby.Count > 0)
             {
                 foreach (var item in orderby)
                     sort.Add(item.Key, item.Value);
             }
             else
                 sort.Add("_id", -1);

             var list = dal.FindAsByWhere(query, limit, sort, fields);

             return list;

         }

         /// <summary>
         /// The _id default goes in first and is removed as soon as a custom order exists, so a
         /// supplied order fully replaces it; recordCountcount receives the total from BaseDAL, and
         /// the paging values pass through unchanged.
         /// </summary>
         public IList<TB_LeaveMsg> FindAsPage(System.Linq.Expressions.Expression<Func<TB_LeaveMsg, bool>> queryExpression,
             out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
         {
             SortByDocument sort = new SortByDocument();
             //默认是按降序排列
             sort.Add("_id", -1);
             if (orderby != null && orderby.Count > 0)
             {
                 sort.Remove("_id");
                 foreach (var item in orderby)
                     sort.Add(item.Key, item.Value);
             }

             var list = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount, fields);

             return list;
         }


         public IList<TB_LeaveMsg> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
         {
             SortByDocument sort = new SortByDocument();
             //默认是按降序排列
             sort.Add("_id", -1);
             if (orderby != null && orderby.Count > 0)
             {
                 sort.Remove("_id");
                 foreach (var item in orderby)
                     sort.Add(item.Key, item.Value);
             }

             var list = dal.FindAsPage(query, out recordCountcount, sort, page, itemCount, fields);

             return list;
         }
         /// <summary>
         /// No checking happens here; vList and the selector expressions reach BaseDAL exactly as
         /// given.
         /// </summary>
         public long Update(System.Linq.Expressions.Expression<Func<TB_LeaveMsg, bool>> queryExpression, List<object> vList, params System.Linq.Expressions.Expression<Func<TB_LeaveMsg, object>>[] updateExpression)
         {

             var cnt = dal.UpdateDocs(queryExpression, vList, updateExpression);


             return cnt;
         }

         public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_LeaveMsg, bool>> queryExpression
             , TB_LeaveMsg model)
         {
             // Only non-null fields are $set, so null means "keep the stored value" and this
             // method cannot clear a field: a model with just Tel filled rewrites Tel and leaves
             // Name, Email and the rest as they were.
             var update = new UpdateBuilder();
             if (model.Visitor != null)
                 update.Set("Visitor", model.Visitor);
             if (model.Name != null)
                 update.Set("Name", model.Name);
             if (model.Tel != null)
                 update.Set("Tel", model.Tel);
             // SetWrapped lets the driver serialize IMs from its own type instead of requiring a
             // ready BsonValue.
             if (model.IMs != null)
                 update.SetWrapped("IMs", model.IMs);
             if (model.Email != null)
                 update.Set("Email", model.Email);
             if (model.Msg != null)
                 update.Set("Msg", model.Msg);
             if (model.AppKey != null)
                 update.Set("AppKey", model.AppKey);
             if (model.Language != null)
                 update.Set("Language", model.Language);
             
            
             var cnt = dal.UpdateDocs(queryExpression, update);
             return cnt;
         }

         public long UpdateDocs(TB_LeaveMsg model)
         {
             // Filters on model.Id only; the remaining fields supply the partial $set built above.
             return UpdateDocs(p => p.Id == model.Id, model);
         }
         public long Update(IMongoQuery query, UpdateBuilder update)
         {
             var cnt = dal.UpdateDocs(query, update);
             return cnt;
         }
         public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_LeaveMsg, bool>> queryExpression)
        {
            var cnt = dal.RemoveDocs(queryExpression);

            return cnt;
        }
        /// <summary>
        /// Counterpart of the expression overload for builder queries; the filter goes straight to
        /// BaseDAL, and its count is returned.
        /// </summary>
        public long RemoveDocs(IMongoQuery query)
        {
            var cnt = dal.RemoveDocs(query);

            return cnt;
        }
    }
}
