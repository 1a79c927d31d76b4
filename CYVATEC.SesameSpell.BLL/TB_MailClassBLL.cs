/*
 * Forwards create, lookup by id, filtered and paged finds, updates and expression-based removal
 * for TB_MailClass documents to one TB_MailClassDAL instance, passing arguments and results
 * through unchanged. It has no removal by a comma-separated id string.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using System.Linq.Expressions;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.BLL
{

    ///<summary>
    ///信件类型
    ///</summary>
    public class TB_MailClassBLL
	{
        /// <summary>
        /// Created with each BLL object; the class keeps no other state.
        /// </summary>
        TB_MailClassDAL dal = new TB_MailClassDAL();

        #region 增加

        public TB_MailClass Create(TB_MailClass model)
        {
            model = dal.Create(model);
            return model;
        }
        #endregion

        #region 查询
        public TB_MailClass GetByID(string Id)
        {
            var model = dal.GetByID(Id);
            return model;
        }

        public IList<TB_MailClass> FindAsByWhere(Expression<Func<TB_MailClass, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(queryExpression,limit, orderby, fields);
            return list;
        }
        public IList<TB_MailClass> FindAsByWhere(IMongoQuery query,int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }
        /// <summary>
        /// page and itemCount default to 0 and are forwarded as they are, so what 0 means is
        /// decided by the DAL. The out count is passed straight back from the DAL call.
        /// </summary>
        public IList<TB_MailClass> FindAsPage(Expression<Func<TB_MailClass, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page=0, int itemCount=0, string[] fields = null)
        {
            var list = dal.FindAsPage(queryExpression,out recordCountcount,orderby,page,itemCount,fields);
            return list;
        }

        public IList<TB_MailClass> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        #endregion

        #region  改
        public long UpdateDocs(Expression<Func<TB_MailClass, bool>> queryExpression, TB_MailClass model)
        {
            var num = dal.UpdateDocs(queryExpression, model);
            return num;
        }
        public long UpdateDocs(TB_MailClass model)
        {
            var num = dal.UpdateDocs(model);
            return num;
        }
        /// <summary>
        /// Applies a caller-built UpdateBuilder through dal.Update rather than dal.UpdateDocs, so
        /// only the operators in the builder are written, not a whole entity.
        /// </summary>
        public long UpdateDocs(IMongoQuery query,UpdateBuilder update)
        {
            var num = dal.Update(query, update);
            return num;
        }
        #endregion

        #region 删

        /// <summary>
        /// Returns the number the DAL reports for the expression's matches.
        /// </summary>
        public long RemoveDocs(Expression<Func<TB_MailClass, bool>> queryExpression)
        {
            var num = dal.RemoveDocs(queryExpression);
            return num;
        }
        #endregion
    }
}
