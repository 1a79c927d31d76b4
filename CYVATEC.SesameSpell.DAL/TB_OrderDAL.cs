/*
 * Gives data access for TB_Order documents in the "TB_Order" collection, and every method reaches
 * the store through one BaseDAL<TB_Order> held in a field. Lookups and list queries build a
 * SortByDocument that defaults to _id descending, then pass the filter, limit or paging values and
 * field list through. Single-item getters ask for one result and turn an empty list into null.
 * Updates take caller-built expressions or UpdateBuilder objects as they are, or copy an entity's
 * fields into an UpdateBuilder. Del marks matching orders with IsDel instead of deleting them,
 * while RemoveDocs forwards a removal.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using System.Linq.Expressions;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.DAL
{
   public class TB_OrderDAL
    {


       /// <summary>
       /// One BaseDAL bound to the "TB_Order" collection name, created with the instance; every
       /// method below works through this shared object.
       /// </summary>
       BaseDAL<TB_Order>
           dal = new BaseDAL<TB_Order>("TB_Order");
      /// <summary>
      /// 创建一条记录
      /// </summary>
      /// <param name="model"></param>
      /// <returns></returns>
        public TB_Order Create(TB_Order model)
        {
            // The object returned by dal.Insert replaces the passed-in reference, and that
            // returned object is what the caller receives.
            model =dal.Insert(model);
            return model;

        }
      /// <summary>
      /// 获取指定对象
      /// </summary>
      /// <param name="Id"></param>
      /// <returns></returns>
        public TB_Order GetByID(string Id)
        {
            // Sorting by _id descending with a limit of 1 matters only if the filter matches more
            // than one document, which a unique _id does not.
            SortByDocument orderby = new SortByDocument();
            orderby.Add("_id", -1);
            // ObjectId.Parse throws when Id is not a valid ObjectId string, so a malformed Id ends
            // in an exception rather than a null result.
            var l = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1,orderby);
            // A null list and an empty list both lead to null, so callers need only one check.
            if (l != null && l.Count > 0)
                return l[0];
            else
                return null;

             
        }


        /// <summary>
        /// 获取指定对象
        /// </summary>
        /// <param name="OrderNo"></param>
        /// <returns></returns>
        public TB_Order GetByOrderNo(string OrderNo)
        {
            SortByDocument orderby = new SortByDocument();
            orderby.Add("_id", -1);
            // Nothing here makes OrderNo unique. When several orders share a number, limit 1 with
            // _id descending returns the most recently created one, because driver-generated
            // ObjectIds begin with a timestamp.
            var l = dal.FindAsByWhere(p => p.OrderNo == OrderNo, 1, orderby);
            if (l != null && l.Count > 0)
                return l[0];
            else
                return null;


        }


        /// <summary>
        /// 获取记录列表
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public IList<TB_Order> FindAsByWhere(Expression<Func<TB_Order, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null,string[] fields=null)
        {
            // Each orderby entry becomes one sort key whose value is the MongoDB direction (1
            // ascending, -1 descending), and Dictionary enumeration order sets key priority. For
            // example, {"PayDate": -1, "OrderPrice": 1} sorts newest PayDate first, then by price,
            // with no _id tiebreaker added.
            var sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            else {
                // A null or empty orderby falls back to newest-first by _id.
                sortby.Add("_id", -1);
            }

            // limit and fields are forwarded unchanged, so what 0 or null means for them is
            // decided inside dal.FindAsByWhere.
            var l = dal.FindAsByWhere(queryExpression, limit, sortby,fields);
            return l;

        }

        /// <summary>
        /// 获取记录列表
        /// </summary>
        /// <param name="query"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public IList<TB_Order> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same sorting rules as the expression overload, applied to a query already built as
            // an IMongoQuery.
            var sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            else {
                sortby.Add("_id", -1);
            }

            var l = dal.FindAsByWhere(query, limit, sortby, fields);
            return l;

        }



        /// <summary>
        /// 获取记录列表
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="recordCountcount"></param>
        /// <param name="page"></param>
        /// <param name="itemCount"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public IList<TB_Order> FindAsPage(Expression<Func<TB_Order, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Caller keys replace the default _id descending sort.
            var sortby = new SortByDocument();
            sortby.Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                // Removing _id and then adding the caller's keys means a caller key named "_id"
                // still works: it is re-added at its place in the caller's order, with the
                // caller's direction.
                sortby.Remove("_id");
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            // dal.FindAsPage assigns recordCountcount. page and itemCount default to 0 and pass
            // through unchanged.
            var l = dal.FindAsPage(queryExpression, out recordCountcount, sortby, page, itemCount, fields);
            return l;
        }

        /// <summary>
        /// 获取记录列表
        /// </summary>
        /// <param name="query"></param>
        /// <param name="recordCountcount"></param>
        /// <param name="page"></param>
        /// <param name="itemCount"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public IList<TB_Order> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {

            // Caller keys replace the default _id descending sort, in enumeration order.
            var sortby = new SortByDocument();
            sortby.Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                sortby.Remove("_id");
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            // Same remove-then-add sort construction as the expression overload; only the filter
            // type differs.
            var l = dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields); 
            return l;
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="vList"></param>
        /// <param name="updateExpression"></param>
        /// <returns></returns>
        public long Update(Expression<Func<TB_Order, bool>> queryExpression,List<object> vList, params Expression<Func<TB_Order, object>>[] updateExpression)
        {

            // The filter, value list and field selectors reach dal.UpdateDocs untouched, so how
            // vList lines up with updateExpression is decided there; its long result is returned
            // as is.
            var result = dal.UpdateDocs(queryExpression, vList, updateExpression);
          
            return result;
        }


       


        /// <summary>
        /// 更新多条记录
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_Order, bool>> queryExpression, TB_Order model)
        {
            
            // Builds one update from the model. AccountId, OrderNo and SetId are skipped when
            // null, so their stored values survive. Every other field is written unconditionally,
            // so whatever the model holds for BuyDuration, Status, PayDate and the rest, defaults
            // included, overwrites the stored value.
            var update = new UpdateBuilder();
            if (model.AccountId != null)
                update.Set("AccountId", model.AccountId);
              update.Set("BuyDuration", model.BuyDuration);
              update.Set("BuySeatNum", model.BuySeatNum);
            if (model.OrderNo != null)
                update.Set("OrderNo", model.OrderNo);
              // OrderPrice is cast to double before Set, so the field is stored as a BSON double.
              update.Set("OrderPrice", (double)model.OrderPrice);
              update.Set("OrderSesame", model.OrderSesame);
              update.Set("PayMethod", model.PayMethod);
            if (model.SetId != null)
                update.Set("SetId", model.SetId);
              update.Set("SetName", model.SetName);
              update.Set("Status", model.Status);
              update.Set("PayDate", model.PayDate);
              update.Set("IsDel", model.IsDel);
             
              // Every matched document receives the same values. The model's Id is not in the
              // update, so _id is never changed.
              var result = dal.UpdateDocs(queryExpression, update);
            return result;
        }

        /// <summary>
        /// 更新指定对象
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(TB_Order model)
        {
           
            // Filters on equality with model.Id, so only the document with that Id is targeted.
            var  result = UpdateDocs(p => p.Id == model.Id, model);
            return result;
        }

        /// <summary>
        /// 使用构造器更新对象
        /// </summary>
        /// <param name="query"></param>
        /// <param name="update"></param>
        /// <returns></returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
             
            // The builder is applied as given, with no fields added or skipped.
            var result = dal.UpdateDocs(query, update);
            return result;
        }

        /// <summary>
        /// 删除文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_Order, bool>> queryExpression)
        {


            // Deletes through dal.RemoveDocs, whereas Del below keeps the documents.
            var result= dal.RemoveDocs(queryExpression);
            return result;
        }


        /// <summary>
        /// 删除文档
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public long RemoveDocs(IMongoQuery query)
        {


            var result = dal.RemoveDocs(query);
            return result;
        }



        /// <summary>
        /// Soft delete: matching orders stay in the collection and only IsDel is set to true.
        /// Readers must filter on IsDel themselves, because none of the finders above add that
        /// condition.
        /// </summary>
        public long Del(IMongoQuery query)
        {
             
            var update = new UpdateBuilder();
        
              update.Set("IsDel", true);              
            var result = dal.UpdateDocs(query, update);
            return result;
        }


     
                 


    }
}
