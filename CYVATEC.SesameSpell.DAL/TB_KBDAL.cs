/*
 * Wraps one generic BaseDAL bound to the "TB_KB" MongoDB collection and turns caller-friendly
 * arguments into driver builders before each call. Lookups and pages turn an optional
 * field-to-direction dictionary into a SortByDocument, falling back to newest-first by _id.
 * Updates either pass straight through or build an $addToSet from the model's Qs and As lists. The
 * class's only state is that BaseDAL instance.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;

using MongoDB.Driver.Builders;
using MongoDB.Bson;
using MongoDB.Driver;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_KBDAL
    {
         /// <summary>
         /// Every query and write below goes through this one instance; changing the collection
         /// name here moves the whole class to another collection.
         /// </summary>
         private BaseDAL<TB_KB> dal = new BaseDAL<TB_KB>("TB_KB");

         public TB_KB Create(TB_KB model)
         {
             model = dal.Insert(model);
             return model;
         }

         /// <summary>
         /// Asks for at most one match, so an unknown Id returns null, while a string that is not a
         /// valid ObjectId makes ObjectId.Parse throw before any query runs.
         /// </summary>
         public TB_KB GetByID(string Id)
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
         /// Orderby maps field names to MongoDB directions (1 ascending, -1 descending); _id -1 is
         /// used only when it is null or empty, so a one-entry dictionary sorts on that field alone
         /// with no _id tie-break.
         /// </summary>
         public IList<TB_KB> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_KB, bool>> queryExpression
            , int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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


         public IList<TB_KB> FindAsByWhere(IMongoQuery query
            , int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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
         /// The _id default is added first and removed once any caller order exists, so it never
         /// mixes with caller keys; the match total comes back through recordCountcount, and page
         /// and itemCount pass to BaseDAL unchanged.
         /// </summary>
         public IList<TB_KB> FindAsPage(System.Linq.Expressions.Expression<Func<TB_KB, bool>> queryExpression,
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


         public IList<TB_KB> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
         public long Update(System.Linq.Expressions.Expression<Func<TB_KB, bool>> queryExpression, List<object> vList, params System.Linq.Expressions.Expression<Func<TB_KB, object>>[] updateExpression)
         {
             var cnt = dal.UpdateDocs(queryExpression, vList, updateExpression);
             return cnt;
         }

         public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_KB, bool>> queryExpression
             , TB_KB model)
         {
             // Each non-null list becomes an $addToSet with $each, so entries are appended only if
             // missing: stored Qs ["a","b"] plus model.Qs ["b","c"] gives ["a","b","c"]; nothing
             // is ever removed.
             var update = new UpdateBuilder();
            if (model.Qs != null)
                 update.AddToSetEachWrapped("Qs", model.Qs);
            if (model.As != null)
                 update.AddToSetEachWrapped("As", model.As);
            
             var cnt = dal.UpdateDocs(queryExpression, update);
             return cnt;
         }

         public long UpdateDocs(TB_KB model)
         {
             // Filters on model.Id only; the other fields just supply the values to merge.
             return UpdateDocs(p => p.Id == model.Id, model);
         }
         public long Update(IMongoQuery query, UpdateBuilder update)
         {
             var cnt = dal.UpdateDocs(query, update);
             return cnt;
         }

        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_KB, bool>> queryExpression)
        {
            var cnt = dal.RemoveDocs(queryExpression);
            return cnt;
        }
    }
}
