/*
 * Forwards every operation for system configuration documents to one TB_System_ConfigDAL instance.
 * Besides the usual create, find, page, update and remove pass-throughs, it has a bulk create and
 * a no-argument Get. It also has an update that stamps a string id onto the model first, and a
 * removal that turns a comma-separated id string into an _id $in query.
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
    ///系统参数配置
    ///</summary>
    public class TB_System_ConfigBLL
	{
        TB_System_ConfigDAL dal = new TB_System_ConfigDAL();

        #region 增加

        public TB_System_Config Create(TB_System_Config model)
        {
            model = dal.Create(model);
            return model;
        }
        /// <summary>
        /// The list is replaced by what dal.Create returns, and that is what the caller receives.
        /// </summary>
        public IList<TB_System_Config> Create(IList<TB_System_Config> list)
        {
            list=dal.Create(list);
            return list;
        }
        #endregion

        #region 查询
        public TB_System_Config GetByID(string Id)
        {
            var model = dal.GetByID(Id);
            return model;
        }

        /// <summary>
        /// Takes no filter; which configuration document comes back is decided by the DAL's Get.
        /// </summary>
        public TB_System_Config Get()
        {
            var model = dal.Get();
            return model;
        }

        public IList<TB_System_Config> FindAsByWhere(Expression<Func<TB_System_Config, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(queryExpression,limit, orderby, fields);
            return list;
        }
        public IList<TB_System_Config> FindAsByWhere(IMongoQuery query,int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }
        public IList<TB_System_Config> FindAsPage(Expression<Func<TB_System_Config, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page=0, int itemCount=0, string[] fields = null)
        {
            var list = dal.FindAsPage(queryExpression,out recordCountcount,orderby,page,itemCount,fields);
            return list;
        }

        public IList<TB_System_Config> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        #endregion

        #region  改
        public long UpdateDocs(Expression<Func<TB_System_Config, bool>> queryExpression, TB_System_Config model)
        {
            var num = dal.UpdateDocs(queryExpression, model);
            return num;
        }
        public long UpdateDocs(TB_System_Config model)
        {
            var num = dal.UpdateDocs(model);
            return num;
        }
        /// <summary>
        /// Sets model.Id from the string before saving, so the caller's object changes:
        /// UpdateDocs(id, cfg) leaves cfg.Id equal to ObjectId.Parse(id). A malformed id throws
        /// before any write.
        /// </summary>
        public long UpdateDocs(string Id, TB_System_Config model)
        {
            model.Id = ObjectId.Parse(Id);
            var num = dal.UpdateDocs(model);
            return num;
        }
        /// <summary>
        /// Uses dal.Update with a caller-built UpdateBuilder, so only the operators placed in the
        /// builder are applied.
        /// </summary>
        public long UpdateDocs(IMongoQuery query,UpdateBuilder update)
        {
            var num = dal.Update(query, update);
            return num;
        }
        #endregion

        #region 删

        public long RemoveDocs(Expression<Func<TB_System_Config, bool>> queryExpression)
        {
            var num = dal.RemoveDocs(queryExpression);
            return num;
        }

        /// <summary>
        /// Splits on commas without trimming, so a valid "a,b" becomes _id $in [a, b]. Any piece
        /// that is not exactly an ObjectId string, including one with a space after the comma,
        /// makes ObjectId.Parse throw and nothing is removed.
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
