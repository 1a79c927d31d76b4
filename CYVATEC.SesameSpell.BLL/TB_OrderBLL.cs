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
    /// <summary>
    /// Business layer for orders. It passes calls through to TB_OrderDAL and adds order-number
    /// generation on create.
    /// </summary>
    public class TB_OrderBLL
    {
        //数据层
        private TB_OrderDAL dal = new TB_OrderDAL();
        // Numbering and saving run one order at a time, so two orders never get the same number.
        private static readonly object OrderNoLock = new object();

        /// <summary>
        /// 保存数据 
        /// </summary>
        /// <param name="model">Model数据</param>
        /// <returns>TB_Order</returns>
        public TB_Order Create(TB_Order model)
        {
            // The order number is set here, before the save. Any OrderNo the caller put on the
            // model is overwritten.
            lock (OrderNoLock)
            {
                model.OrderNo = GetOrderID();
                // The model the DAL returns replaces the one passed in, so callers should use the
                // return value.
                model = dal.Create(model);
            }

            return model;
        }
        /// <summary>
        /// 根据ID获取相关信息
        /// </summary>
        /// <param name="Id">ID</param>
        public TB_Order GetByID(string Id)
        {
            TB_Order model = dal.GetByID(Id);

            return model;
        }
        /// <summary>
        /// 根据订单号
        /// </summary>
        public TB_Order GetByOrderNo(string OrderNo)
        {
            TB_Order model = dal.GetByOrderNo(OrderNo);

            return model;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="queryExpression">查询语句</param>
        /// <param name="limit">返回记录数量</param>
        /// <returns>TB_Order集合</returns>
        public IList<TB_Order> FindAsByWhere(Expression<Func<TB_Order, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Order> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);

            return list;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="limit">返回记录数量</param>
        public IList<TB_Order> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Order> list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }
       
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="queryExpression">查询语句</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">第几页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns>TB_Order集合</returns>
        public IList<TB_Order> FindAsPage(Expression<Func<TB_Order, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Order> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);

            return list;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">第几页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns>TB_Order集合</returns>
        public IList<TB_Order> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Order> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);

            return list;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">更新后的值</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(Expression<Func<TB_Order, bool>> queryExpression, TB_Order model)
        {
            long iCount = dal.UpdateDocs(queryExpression, model);

            return iCount;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="model">更新后的值</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(TB_Order model)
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
            long iCount = dal.Update(query, update);

            return iCount;
        }
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <returns>受影响的记录数</returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_Order, bool>> queryExpression)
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

            // Ids is a comma-separated list. Every part must parse as an ObjectId, or
            // ObjectId.Parse throws. An empty string splits into one empty part and so also
            // throws.
            string[] IDLIST = Ids.Split(',');
            List<BsonValue> bList = new List<BsonValue>();
            foreach (string i in IDLIST)
            {
                bList.Add(ObjectId.Parse(i));
            }
            // The whole query is built before the DAL is called. A bad id therefore throws before
            // any document is removed. Duplicate ids only repeat a value inside $in.
            IMongoQuery query = Query.In("_id", bList);

            long iCount = dal.RemoveDocs(query);

            return iCount;
        }
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <returns>受影响的记录数</returns>
        public long Del(string Ids)
        {

            // Same id parsing as RemoveDocs, but the query goes to dal.Del instead of
            // dal.RemoveDocs.
            string[] IDLIST = Ids.Split(',');
            List<BsonValue> bList = new List<BsonValue>();
            foreach (string i in IDLIST)
            {
                bList.Add(ObjectId.Parse(i));
            }
            IMongoQuery query = Query.In("_id", bList);

            long iCount = dal.Del(query);

            return iCount;
        }
        /// <summary>
        /// 根据最后的订单号判断生成下一个订单号
        /// </summary>
        private string GetOrderID()
        {
            // The prefix is 8 characters: yyMMdd plus the 24-hour HH.
            string id = DateTime.Now.ToString("yyMMdd");
            string ch = DateTime.Now.ToString("HH");
            id += ch;
            string strNum = "";

            Dictionary<string, int> orderby = new Dictionary<string, int>();
            orderby.Add("OrderNo", -1);
            IMongoQuery query = Query.Null;
            // The window is today's local midnight (inclusive) to tomorrow's midnight (exclusive).
            // The counter therefore runs across hours and restarts each day.
            query = Query.And(Query.LT("CreateDate", DateTime.Now.Date.AddDays(1)), Query.GTE("CreateDate", DateTime.Now.Date));
            // Sorting by OrderNo descending with a limit of 1 picks today's highest number, even
            // when orders made at the same time were saved out of CreateDate order.
            IList<TB_Order> models = dal.FindAsByWhere(query, 1, orderby);

            if (models != null && models.Count > 0)
            {
                // The newest order's number must be at least 13 characters with digits at
                // positions 8 to 12. Otherwise Substring or ToInt32 throws.
                strNum = models[0].OrderNo;
                //订单号中的编号
                strNum = strNum.Substring(8, 5);
                //转为INT类型后再加1
                strNum = Convert.ToString(Convert.ToInt32(strNum) + 1);
            }
            else
            {
                // The first order of the day gets counter 10001. For example, at hour 09 the
                // number is the yyMMdd prefix, then "09", then "10001". The next order that day,
                // in any hour, gets 10002.
                strNum = "10001";
            }
            //生成的订单前8位是日期加小时，后面是订单编号
            strNum = id + strNum;
            // The counter is appended without padding. Once it passes 99999 the number grows past
            // 13 characters.
            return strNum;
        }
    }
}
