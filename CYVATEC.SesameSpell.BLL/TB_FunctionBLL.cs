/*
 * Business layer for TB_Function records over TB_FunctionDAL. Most methods forward their arguments
 * and return the DAL's result unchanged. Alongside lookup by id, it offers lookup by code and by
 * language through the DAL. RemoveDocs(string) is the one method with its own logic. It turns a
 * comma-separated id list into ObjectIds and deletes them all with a single $in query.
 */
using System;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;
using MongoDB.Bson;
using MongoDB.Driver;
using System.Linq.Expressions;
using System.Collections.Generic;
 

namespace CYVATEC.SesameSpell.BLL
{
    public class TB_FunctionBLL
    {
        /// <summary>
        /// Created with each BLL instance and used by every method.
        /// </summary>
        private TB_FunctionDAL dal = new TB_FunctionDAL();
        
        public TB_Function Create(TB_Function model)
        {
            model = dal.Create(model);
            return model;
        }
        
        /// <summary>
        /// The list returned by the DAL replaces the argument and is what the caller gets back.
        /// </summary>
        public IList<TB_Function> Create(IList<TB_Function> list)
        {
            list = dal.Create(list);
            return list;
        }
        
        public TB_Function GetByID(string Id)
        {
            var model = dal.GetByID(Id);
            return model;
        }

        /// <summary>
        /// Forwards Code to the DAL and returns a single record from it.
        /// </summary>
        public TB_Function GetByCode(string Code)
        {
            var model = dal.GetByCode(Code);
            return model;
        }

        /// <summary>
        /// The Language string is passed to the DAL's regional lookup and one TB_Function is
        /// returned.
        /// </summary>
        public TB_Function GetByRegional(string Language)
        {
            var model = dal.GetByRegional(Language);
            return model;
        }

        public IList<TB_Function> FindAsByWhere(Expression<Func<TB_Function, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }
        public IList<TB_Function> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }
        /// <summary>
        /// recordCountcount is filled by the DAL. page and itemCount default to 0 and are forwarded
        /// as given.
        /// </summary>
        public IList<TB_Function> FindAsPage(Expression<Func<TB_Function, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// MongoDB 分页
        /// </summary>
        /// <param name="query"></param>
        /// <param name="recordCountcount"></param>
        /// <param name="orderby"></param>
        /// <param name="page"></param>
        /// <param name="itemCount"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public IList<TB_Function> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list; 
        }
         
        public long UpdateDocs(Expression<Func<TB_Function, bool>> queryExpression, TB_Function model)
        {
            var result = dal.UpdateDocs(queryExpression, model);
            return result;
        }
         
        public long UpdateDocs(TB_Function model)
        {
            var result = dal.UpdateDocs(model);
            return result;
        }
         
        
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            var result = dal.Update(query, update);
            return result;
        }

       
        
        public long RemoveDocs(Expression<Func<TB_Function, bool>> queryExpression)
        {
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }
        
        /// <summary>
        /// Example: "a,b" yields two ObjectIds and a query {_id: {$in: [a, b]}}. Parts are not
        /// trimmed or skipped, so a space, an empty part or a trailing comma reaches ObjectId.Parse
        /// as is. A null Ids fails at Split.
        /// </summary>
        public long RemoveDocs(string Ids)
        {
            var arrids = Ids.Split(',');
            var arrObjectIds = new List<BsonValue>();
            foreach (string id in arrids)
            {
                // Every id is parsed before the DAL is called. If one part fails to parse, the
                // exception ends the call and nothing is removed.
                arrObjectIds.Add(ObjectId.Parse(id));
            }

            // The parsed ObjectIds are matched against _id, so only documents whose id is in the
            // list are removed.
            var queryin = Query.In("_id", list: arrObjectIds);
            var result = dal.RemoveDocs(queryin);
            return result;
        }
    }
}
