/*
 * Forwards single and bulk create, lookup by id, filtered and paged finds, updates and removal for
 * TB_System_Post documents to one TB_System_PostDAL instance, returning the DAL's results
 * unchanged. Only removal by id string adds logic, turning a comma-separated list into an _id $in
 * query.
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
    ///岗位表
    ///</summary>
    public class TB_System_PostBLL
	{
        /// <summary>
        /// Created with each BLL object; the class keeps no other state.
        /// </summary>
        TB_System_PostDAL dal = new TB_System_PostDAL();

        #region 增加

        public TB_System_Post Create(TB_System_Post model)
        {
            model = dal.Create(model);
            return model;
        }
        /// <summary>
        /// Returns the list the DAL gives back in place of the one passed in.
        /// </summary>
        public IList<TB_System_Post> Create(IList<TB_System_Post> list)
        {
            list=dal.Create(list);
            return list;
        }
        #endregion

        #region 查询
        public TB_System_Post GetByID(string Id)
        {
            var model = dal.GetByID(Id);
            return model;
        }

        public IList<TB_System_Post> FindAsByWhere(Expression<Func<TB_System_Post, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(queryExpression,limit, orderby, fields);
            return list;
        }
        public IList<TB_System_Post> FindAsByWhere(IMongoQuery query,int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }
        /// <summary>
        /// page and itemCount default to 0 and are forwarded unchanged, and the out count comes
        /// straight from the DAL call.
        /// </summary>
        public IList<TB_System_Post> FindAsPage(Expression<Func<TB_System_Post, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page=0, int itemCount=0, string[] fields = null)
        {
            var list = dal.FindAsPage(queryExpression,out recordCountcount,orderby,page,itemCount,fields);
            return list;
        }

        public IList<TB_System_Post> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        #endregion

        #region  改
        public long UpdateDocs(Expression<Func<TB_System_Post, bool>> queryExpression, TB_System_Post model)
        {
            var num = dal.UpdateDocs(queryExpression, model);
            return num;
        }
        public long UpdateDocs(TB_System_Post model)
        {
            var num = dal.UpdateDocs(model);
            return num;
        }
        /// <summary>
        /// Takes a caller-built UpdateBuilder and calls dal.Update instead of dal.UpdateDocs, so
        /// only the operators in the builder are applied to the matched documents.
        /// </summary>
        public long UpdateDocs(IMongoQuery query,UpdateBuilder update)
        {
            var num = dal.Update(query, update);
            return num;
        }
        #endregion

        #region 删

        public long RemoveDocs(Expression<Func<TB_System_Post, bool>> queryExpression)
        {
            var num = dal.RemoveDocs(queryExpression);
            return num;
        }

        /// <summary>
        /// For "a,b" the query is _id $in [a, b]. A null Ids throws on Split, and a piece
        /// ObjectId.Parse cannot read throws before dal.RemoveDocs, so nothing is removed.
        /// </summary>
        public long RemoveDocs(string Ids)
        {
            var idsStr = Ids.Split(',');
            var idsList = new List<BsonValue>();
            foreach(var idstr in idsStr)
            {
                idsList.Add(ObjectId.Parse(idstr));
            }
            var query = Query.In("_id", idsList);
            var num = dal.RemoveDocs(query);
            return num;
        }
        #endregion
    }
}
