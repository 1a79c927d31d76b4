/*
 * Business layer for TB_FeedBack records that adds no checks or conversions of its own. Each
 * method passes its arguments to TB_FeedBackDAL and returns the DAL's result unchanged. Records
 * can be created and fetched by id. They can be queried with either a lambda expression or an
 * IMongoQuery, with or without paging. They can be updated in three forms and removed by
 * expression. The only state is the DAL object created with each instance.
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
    public class TB_FeedBackBLL
    {
        /// <summary>
        /// One DAL instance per BLL object, used by every method below.
        /// </summary>
        private TB_FeedBackDAL dal = new TB_FeedBackDAL();
        
        public TB_FeedBack Create(TB_FeedBack model)
        {
            model = dal.Create(model);
            return model;
        }
        public TB_FeedBack GetByID(string Id)
        {
            var model = dal.GetByID(Id);
            return model;
        }
        /// <summary>
        /// limit, orderby and fields are forwarded as given, so null for the optional sort and
        /// field list is handled by the DAL.
        /// </summary>
        public IList<TB_FeedBack> FindAsByWhere(Expression<Func<TB_FeedBack, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }
        public IList<TB_FeedBack> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }
        /// <summary>
        /// The total match count comes back through recordCountcount, set by the DAL. orderby has
        /// no default here and must be supplied.
        /// </summary>
        public IList<TB_FeedBack> FindAsPage(Expression<Func<TB_FeedBack, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
        public IList<TB_FeedBack> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list; 
        }
         
        /// <summary>
        /// Applies the model to the documents matched by the expression. The returned count is the
        /// DAL's own result.
        /// </summary>
        public long UpdateDocs(Expression<Func<TB_FeedBack, bool>> queryExpression, TB_FeedBack model)
        {
            var result = dal.UpdateDocs(queryExpression, model);
            return result;
        }
        
        /// <summary>
        /// Only the model is passed, so the DAL decides which document it targets.
        /// </summary>
        public long UpdateDocs(TB_FeedBack model)
        {
            var result = dal.UpdateDocs(model);
            return result;
        }
        
         
        /// <summary>
        /// The IMongoQuery form goes to dal.Update rather than dal.UpdateDocs, with the
        /// UpdateBuilder's operations applied as built by the caller.
        /// </summary>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            var result = dal.Update(query, update);
            return result;
        }
        
        
        /// <summary>
        /// Removes what the expression matches and returns the DAL's result.
        /// </summary>
        public long RemoveDocs(Expression<Func<TB_FeedBack, bool>> queryExpression)
        {
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }
    }
}
