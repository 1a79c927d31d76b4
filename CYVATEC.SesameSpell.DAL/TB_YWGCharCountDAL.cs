/*
 * Gives data access for TB_YWGCharCount documents in the "TB_YWGCharCount" collection, and every
 * method works through one BaseDAL<TB_YWGCharCount> field. Finders build a SortByDocument that
 * defaults to _id descending and is replaced by caller keys, then forward the filter, limit or
 * paging values and field list. The model-based UpdateDocs writes only the entity's non-null
 * fields, so a partly filled model acts as a patch. Other update and removal methods pass their
 * arguments straight through, and getDistinct forwards a distinct-values request for one field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATEC.SesameSpell.Entity;
using System.Linq.Expressions;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Serializers;

namespace CYVATEC.SesameSpell.DAL
{
   public class TB_YWGCharCountDAL
    {


       /// <summary>
       /// One BaseDAL bound to the "TB_YWGCharCount" collection name, created with the instance and
       /// shared by every method below.
       /// </summary>
       BaseDAL<TB_YWGCharCount>
           dal = new BaseDAL<TB_YWGCharCount>("TB_YWGCharCount");
      /// <summary>
      /// 创建一条记录
      /// </summary>
      /// <param name="model"></param>
      /// <returns></returns>
        public TB_YWGCharCount Create(TB_YWGCharCount model)
        {
            // The caller gets back the object returned by dal.Insert, not necessarily the one
            // passed in.
            model =dal.Insert(model);
            return model;

        }
      /// <summary>
      /// 获取指定对象
      /// </summary>
      /// <param name="Id"></param>
      /// <returns></returns>
        public TB_YWGCharCount GetByID(string Id)
        {
            SortByDocument orderby = new SortByDocument();
            orderby.Add("_id", -1);
            // ObjectId.Parse throws on a string that is not a valid ObjectId, so a bad Id raises
            // an exception instead of returning null.
            var l = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1,orderby);
            // A null list and an empty list both become null.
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
        public IList<TB_YWGCharCount> FindAsByWhere(Expression<Func<TB_YWGCharCount, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null,string[] fields=null)
        {
            // Each orderby entry adds one sort key, using 1 for ascending and -1 for descending,
            // with priority following Dictionary enumeration order. For example, {"Time": -1}
            // sorts newest Time first and adds no _id tiebreaker.
            var sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            else {
                // Used only when orderby is null or empty.
                sortby.Add("_id", -1);
            }

            // limit and fields pass through unchanged; their meaning for 0 or null is settled in
            // dal.FindAsByWhere.
            var l = dal.FindAsByWhere(queryExpression, limit, sortby,fields);
            return l;

        }

        /// <summary>
        /// 获取记录列表
        /// </summary>
        /// <param name="query"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public IList<TB_YWGCharCount> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same sort construction as the expression overload, for an IMongoQuery filter.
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
        /// <param name="recordCount"></param>
        /// <param name="page"></param>
        /// <param name="itemCount"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public IList<TB_YWGCharCount> FindAsPage(Expression<Func<TB_YWGCharCount, bool>> queryExpression, out long recordCount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {

            // As in FindAsByWhere, caller keys replace the default _id descending sort.
            var sortby = new SortByDocument();
            sortby.Add("_id", -1); 
            if (orderby != null && orderby.Count>0) {
                // Dropping _id before adding the caller's keys lets a caller-supplied "_id" key
                // come back in the caller's position and direction.
                sortby.Remove("_id");
                foreach (var item  in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
           // dal.FindAsPage assigns recordCount. page and itemCount are forwarded as given,
           // including their default of 0.
           var l= dal.FindAsPage(queryExpression, out recordCount, sortby, page, itemCount, fields);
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
        public IList<TB_YWGCharCount> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
            // recordCountcount is assigned by dal.FindAsPage, and the paging arguments are passed
            // through as received.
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
        public long Update(Expression<Func<TB_YWGCharCount, bool>> queryExpression,List<object> vList, params Expression<Func<TB_YWGCharCount, object>>[] updateExpression)
        {

            // Arguments are forwarded untouched, so how vList pairs with updateExpression is
            // determined inside dal.UpdateDocs.
            var result = dal.UpdateDocs(queryExpression, vList, updateExpression);
          
            return result;
        }

        /// <summary>
        /// 更新多条记录
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_YWGCharCount, bool>> queryExpression, TB_YWGCharCount model)
        {
            
            // Each field is added to the update only when the model's value is not null, so a
            // model carrying only, say, Count and Time changes those two fields and leaves
            // srcLangCode, tgtLangCode and the rest as stored.
            var update = new UpdateBuilder();
            if (model.Count != null)
                update.Set("Count", model.Count);
            if (model.srcLangCode != null)
                update.Set("srcLangCode", model.srcLangCode);
            if (model.tgtLangCode != null)
                update.Set("tgtLangCode", model.tgtLangCode);
            if (model.Time != null)
                update.Set("Time", model.Time);
            if (model.ChineseCount != null)
                update.Set("ChineseCount", model.ChineseCount);
            if (model.type != null)
                update.Set("type", model.type);
            // Matrix is a Dictionary<string, string>, not a BSON value, so SetWrapped has the
            // driver serialize it as that type when storing it under "Matrix".
            if (model.Matrix != null)
                update.SetWrapped<Dictionary<string, string>>("Matrix", model.Matrix);
        

             
             

         
            // All documents matching queryExpression receive the same set of fields; an empty
            // model yields an update with nothing set.
            var result = dal.UpdateDocs(queryExpression, update);
            return result;
        }

        /// <summary>
        /// 更新指定对象
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(TB_YWGCharCount model)
        {
           
            // Matches on model.Id. Id is never written by the update above, so the document's _id
            // stays the same.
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
             
            // The caller's UpdateBuilder is applied as given.
            var result = dal.UpdateDocs(query, update);
            return result;
        }

        /// <summary>
        /// 删除文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_YWGCharCount, bool>> queryExpression)
        {


            // Removal goes straight to dal.RemoveDocs, and its long result is returned unchanged.
            var result= dal.RemoveDocs(queryExpression);
            return result;
        }


        /// <summary>
        ///获取去除重复字段
        /// </summary>
        /// <param name="key">字段名称</param>
        /// <param name="query">查询条件</param>
        /// <returns></returns>
       public List<string> getDistinct(string key, IMongoQuery query = null)
        {
           
            // key names the field whose distinct values are requested, and query narrows the
            // documents. The null default is passed on as is, so its effect is decided by
            // dal.getDistinct.
            return dal.getDistinct(key, query);
        }
                 


    }
}
