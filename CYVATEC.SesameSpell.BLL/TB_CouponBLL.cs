/*
 * Wraps coupon data access for the layers above and adds one rule of its own, the coupon
 * eligibility check. Most methods hand their arguments to a data-layer object that each instance
 * creates for itself, and return its result unchanged. Filters, sort maps, paging values and field
 * lists therefore mean whatever that layer makes of them. Deleting by a comma-separated id string
 * first turns the text into ObjectIds and an _id $in query. CouponCheck loads a coupon by its code
 * and runs it through a fixed series of checks, returning a numeric status instead of throwing.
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
    /// <summary>
    /// Holds no state besides its data-layer field, which is built per instance, so separate
    /// instances do not share it.
    /// </summary>
    public class TB_CouponBLL
    {
        //数据层
        private TB_CouponDAL dal = new TB_CouponDAL();

        /// <summary>
        /// 保存数据 
        /// </summary>
        /// <param name="model">Model数据</param>
        /// <returns>TB_Coupon</returns>
        public TB_Coupon Create(TB_Coupon model)
        {

            // The object returned by the data layer replaces the caller's reference, so callers
            // should use the return value rather than the argument they passed.
            model = dal.Create(model);

            return model;
        }
        /// <summary>
        /// 根据ID获取相关信息
        /// </summary>
        /// <param name="Id">ID</param>
        public TB_Coupon GetByID(string Id)
        {
            TB_Coupon model = dal.GetByID(Id);

            return model;
        }
        /// <summary>
        /// 根据优惠券编号获取相关信息
        /// </summary>
        /// <param name="Code">优惠券编号</param>
        public TB_Coupon GetByCode(string Code)
        {
            // Coupons can be found by code as well as by id; CouponCheck calls the same data-layer
            // lookup.
            TB_Coupon model = dal.GetByCode(Code);

            return model;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="queryExpression">查询语句</param>
        /// <param name="limit">返回记录数量</param>
        /// <returns>TB_Coupon集合</returns>
        public IList<TB_Coupon> FindAsByWhere(Expression<Func<TB_Coupon, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Coupon> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);

            return list;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="limit">返回记录数量</param>
        public IList<TB_Coupon> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Coupon> list = dal.FindAsByWhere(query, limit, orderby,fields);

            return list;
        }

        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="queryExpression">查询语句</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">第几页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns>TB_Coupon集合</returns>
        public IList<TB_Coupon> FindAsPage(Expression<Func<TB_Coupon, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // The data layer fills recordCountcount. Page and itemCount default to 0 and are
            // passed through, so what 0 means is decided there.
            IList<TB_Coupon> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            
            return list;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">第几页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns>TB_Coupon集合</returns>
        public IList<TB_Coupon> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Coupon> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount,fields);

            return list;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">更新后的值</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(Expression<Func<TB_Coupon, bool>> queryExpression, TB_Coupon model)
        {
            long iCount = dal.UpdateDocs(queryExpression, model);

            return iCount;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="model">更新后的值</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(TB_Coupon model)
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
            // Unlike the model-based overloads, this forwards to the data layer's Update with a
            // prebuilt MongoDB update.
            long iCount = dal.Update(query, update);

            return iCount;
        }
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <returns>受影响的记录数</returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_Coupon, bool>> queryExpression)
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

            // Entries are not trimmed. With "a, b" the second id keeps its space, so
            // ObjectId.Parse throws and no delete is sent; a blank or trailing entry fails the
            // same way.
            string[] IDLIST = Ids.Split(',');
            List<BsonValue> bList = new List<BsonValue>();
            foreach (string i in IDLIST)
            {
                bList.Add(ObjectId.Parse(i));
            }
            // One $in query on _id removes all listed documents in a single call, and a repeated
            // id matches its document only once.
            IMongoQuery query = Query.In("_id", bList);

            long iCount = dal.RemoveDocs(query);

            return iCount;
        }
        /// <summary>
        /// 检查优惠券是否符合条件
        /// </summary>
        public int CouponCheck(string CouponCode, double OrderPrice, int BuySeatNum, int BuyDuration)
        {
            // Starts at 100, the pass value, and only the qualification switch lowers it to 4; the
            // earlier checks return their own codes directly.
            int ischeck = 100;

            TB_Coupon model = dal.GetByCode(CouponCode);
            // Checks run in a fixed order and the first failure wins: 0 means no such code, 1 no
            // uses left, 2 not yet started, 3 expired, 4 below the threshold, and 100 means the
            // coupon passes.
            if (model == null)
            {
                //查无此优惠券
                return 0;
            }
            //剩余使用次数不大于0
            if (model.UseTimes <= 0)
            {
                // This method only reads UseTimes and never lowers it, so checking a coupon does
                // not use it up.
                return 1;
            }
            //优惠券生效时间晚于当前
            if (model.Since.Date.CompareTo(DateTime.Now.Date) > 0)
            {
                // Only the date parts are compared, so a Since that falls later today still counts
                // as started; 2 is returned only when Since is on a later day.
                return 2;
            }
            //过期时间早于当前
            if (model.Expiry.Date.CompareTo(DateTime.Now.Date) < 0)
            {
                // Likewise by date: a coupon expiring today stays usable all day, and 3 comes back
                // only once the expiry day has passed.
                return 3;
            }
            //达不到使用条件则不能使用
            switch (model.QualificationType)
            {
                // Each case compares the coupon's single Qualification threshold with one input,
                // and a value equal to the threshold passes. For example, Qualification 100 with
                // OrderPrice 99.5 gives 4, while OrderPrice 100 keeps 100.
                case 0: //按下单金额
                    if (model.Qualification > OrderPrice)
                        ischeck = 4;
                    break;
                // Duration type: only BuyDuration is compared, and OrderPrice and BuySeatNum are
                // ignored.
                case 1: //按时长
                    if (model.Qualification > BuyDuration)
                        ischeck = 4;
                    break;
                // Seat type: Qualification 3 with BuySeatNum 2 gives 4, while 3 or more passes.
                case 2: //按买座位数
                    if (model.Qualification > BuySeatNum)
                        ischeck = 4;
                    break;
            }
            // A QualificationType outside 0 to 2 matches no case, so such a coupon passes with 100
            // once its count and dates are valid.
            return ischeck;
        }
    }
}
