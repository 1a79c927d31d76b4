/*
 * Passes chat-group reads and writes from callers to a data-layer object created per instance,
 * without adding checks or transformations. Besides lookup by id, it returns the list of groups
 * the data layer finds for a user id. It offers filtered and paged queries in both
 * typed-expression and raw MongoDB query forms. Updates come in three shapes: by expression and
 * model, by model alone, or by a raw query with a prebuilt update. Deleting from a comma-separated
 * id string is the one method that does its own work, parsing each id before a single _id $in
 * removal.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MongoDB.Driver.Builders;
using MongoDB.Driver;
using MongoDB.Bson;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;

namespace CYVATEC.SesameSpell.BLL
{
    public class TB_IMChatGroupBLL
    {
        //数据层
        private TB_IMChatGroupDAL dal = new TB_IMChatGroupDAL();

        /// <summary>
        /// 保存数据 
        /// </summary>
        /// <param name="model">Model数据</param>
        /// <returns>TB_IMChatGroup</returns>
        public TB_IMChatGroup Create(TB_IMChatGroup model)
        {

            // The data layer's returned object replaces the caller's reference, so use the return
            // value afterwards.
            model = dal.Create(model);

            return model;
        }
        /// <summary>
        /// 根据ID获取相关信息
        /// </summary>
        /// <param name="Id">ID</param>
        public TB_IMChatGroup GetByID(string Id)
        {
            TB_IMChatGroup model = dal.GetByID(Id);

            return model;
        }
        /// <summary>
        /// 根据用户Id获取聊天群组
        /// </summary>
        /// <param name="userid">用户Id</param>
        public IList<TB_IMChatGroup> GetByUserId(string userid)
        {
            // Returns a list rather than one group. Whether a user with no groups gets an empty
            // list or null is decided by the data layer, so callers should allow for both.
            IList<TB_IMChatGroup> model = dal.GetByUserId(userid);

            return model;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="queryExpression">查询语句</param>
        /// <param name="limit">返回记录数量</param>
        /// <returns>TB_IMChatGroup集合</returns>
        public IList<TB_IMChatGroup> FindAsByWhere(Expression<Func<TB_IMChatGroup, bool>> queryExpression, int limit , Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // The limit has no default here, so every caller must say how many records to return;
            // orderby and fields may be left null.
            IList<TB_IMChatGroup> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);

            return list;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="limit">返回记录数量</param>
        public IList<TB_IMChatGroup> FindAsByWhere(IMongoQuery query, int limit , Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_IMChatGroup> list = dal.FindAsByWhere(query, limit, orderby, fields);

            return list;
        }

        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="queryExpression">查询语句</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">第几页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns>TB_IMChatGroup集合</returns>
        public IList<TB_IMChatGroup> FindAsPage(Expression<Func<TB_IMChatGroup, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // The two FindAsPage overloads differ only in how the filter is written. The total
            // match count comes back through recordCountcount.
            IList<TB_IMChatGroup> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);

            return list;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">第几页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns>TB_IMChatGroup集合</returns>
        public IList<TB_IMChatGroup> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_IMChatGroup> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount,fields);
            
            return list;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">更新后的值</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(Expression<Func<TB_IMChatGroup, bool>> queryExpression, TB_IMChatGroup model)
        {
            // Updates only the documents that match queryExpression, using the values in model,
            // and returns the count the data layer reports.
            long iCount = dal.UpdateDocs(queryExpression, model);

            return iCount;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="model">更新后的值</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(TB_IMChatGroup model)
        {
            long iCount = dal.UpdateDocs(model);

            return iCount;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="query">更新条件</param>
        /// <param name="update">更新语句</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            // Goes to the data layer's Update, not UpdateDocs, because the change is already
            // expressed as a MongoDB update.
            long iCount = dal.Update(query, update);

            return iCount;
        }
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <returns>受影响的记录数</returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_IMChatGroup, bool>> queryExpression)
        {

            long iCount = dal.RemoveDocs(queryExpression);
            return iCount;
        }
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <returns>受影响的记录数</returns>
        public long RemoveDocs(string Ids)
        {

            // Each entry must be a bare ObjectId string. A space, a blank entry from a stray
            // comma, or a bad id makes ObjectId.Parse throw, and no delete runs.
            string[] IDLIST = Ids.Split(',');
            List<BsonValue> bList = new List<BsonValue>();
            foreach (string i in IDLIST)
            {
                bList.Add(ObjectId.Parse(i));
            }
            // A single $in on _id removes every listed group in one call, and a repeated id does
            // no extra harm.
            IMongoQuery query = Query.In("_id", bList);

            long iCount = dal.RemoveDocs(query);

            return iCount;
        }
    }
}
