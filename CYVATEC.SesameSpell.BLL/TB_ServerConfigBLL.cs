/*
 * Exposes create, read, filtered query, paged query, update and delete for TB_ServerConfig records
 * by forwarding every call to one TB_ServerConfigDAL instance and returning its result untouched,
 * so all query building, paging and persistence happen in that DAL.
 */
using System;

using System.Collections.Generic;
using MongoDB.Bson;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;
using MongoDB.Driver;
using System.Linq.Expressions;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.BLL
{
    public class TB_ServerConfigBLL
	{
	    /// <summary>
	    /// One DAL instance per BLL object; every method below shares it and adds no logic of its
	    /// own.
	    /// </summary>
	    TB_ServerConfigDAL dal = new TB_ServerConfigDAL();

        ///<summary>
        /// 增加一条数据
        ///</summary>
        public TB_ServerConfig Create(TB_ServerConfig model)
        {
            // The model is reassigned from the DAL's return value, so callers should use the
            // returned object rather than assume their argument was updated.
            model = dal.Create(model);
            return model;
        }


        ///<summary>
        /// 获取一条数据
        ///</summary>
        public TB_ServerConfig GetByID(string Id)
        {
            var reData = dal.GetByID(Id);
            return reData;
        }

        ///<summary>
        /// 获取部分数据
        ///</summary>
        public IList<TB_ServerConfig> FindAsByWhere(Expression<Func<TB_ServerConfig, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var reData = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return reData;
        }

        /// <summary>
        /// Takes a prebuilt IMongoQuery instead of a lambda; limit, orderby and fields go to the
        /// DAL as given.
        /// </summary>
        public IList<TB_ServerConfig> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var reData = dal.FindAsByWhere(query, limit, orderby, fields);
            return reData;
        }
        ///<summary>
        /// 分页获取一组数据
        ///</summary>
        public IList<TB_ServerConfig> FindAsPage(Expression<Func<TB_ServerConfig, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // recordCountcount is filled by the DAL and comes back through out; page and itemCount
            // default to 0 and are passed on as given.
            var reData = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return reData;
        }

        ///<summary>
        /// 分页获取一组数据
        ///</summary>
        public IList<TB_ServerConfig> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var reData = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return reData;
        }

        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs( IMongoQuery query, UpdateBuilder update)
        {
            // Returns the DAL's long result unchanged; the change is described by the
            // UpdateBuilder, not by an entity.
            var flag = dal.Update(query, update);
            return flag;
        }

        ///<summary>
        /// 删除文档数据
        ///</summary>
        public long RemoveDocs(Expression<Func<TB_ServerConfig, bool>> queryExpression)
        {
            var flag = dal.RemoveDocs(queryExpression);
            return flag;
        }

    }
}
