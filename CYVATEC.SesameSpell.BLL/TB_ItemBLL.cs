/*
 * Gives callers create, read, update and delete operations on TB_Item records by handing each call
 * straight to one TB_ItemDAL and returning whatever it returns. No method here validates,
 * transforms or caches anything, so null ids, empty filters, zero limits and failures all behave
 * exactly as the DAL makes them. Reads, paged reads and deletes each take either a LINQ predicate
 * over TB_Item or a driver IMongoQuery built with the Query builders. Updates add a third form
 * that takes a raw UpdateBuilder.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;
using MongoDB.Driver;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// 应用栏目业务逻辑类
    /// </summary>
    public class TB_ItemBLL
    {
        /// <summary>
        /// Created with each TB_ItemBLL instance, so every BLL object has its own DAL object;
        /// nothing here is static or shared between instances.
        /// </summary>
        private TB_ItemDAL dal = new TB_ItemDAL();

        /// <summary>
        /// 添加记录
        /// </summary>
        public TB_Item Create(TB_Item model)
        {
            // The model is replaced by the object the DAL returns, so callers should read the
            // returned value, not their argument, for anything set during the insert.
            model = dal.Create(model);
            return model;
        }

        /// <summary>
        /// 获取单个实体
        /// </summary>
        /// <param name="Id">主键</param>
        /// <returns></returns>
        public TB_Item GetByID(string Id)
        {
            TB_Item model = dal.GetByID(Id);
            return model;
        }

        /// <summary>
        /// 补集查询 默认不查询fields字段
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="limit">前N条</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="fields">是否查询的字段</param>
        /// <returns></returns>
        public IList<TB_Item> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_Item, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Item> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }
        /// <summary>
        /// For callers who already hold a query built with MongoDB.Driver.Builders.Query; limit,
        /// orderby and fields are passed on exactly as in the predicate overload.
        /// </summary>
        public IList<TB_Item> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Item> list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }

        /// <summary>
        /// 分页查询，query条件
        /// page和itemCount为0 则不分页
        /// </summary>
        /// <param name="queryExpression">Lambda表达式</param>
        /// <param name="recordCount">out分页总数</param>
        /// <param name="page">页码</param>
        /// <param name="itemCount">数量</param>
        /// <param name="orderby"></param>
        /// <returns></returns>
        public IList<TB_Item> FindAsPage(System.Linq.Expressions.Expression<Func<TB_Item, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // C# requires recordCountcount to be assigned before return, and here only the DAL
            // call assigns it.
            IList<TB_Item> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);           
            return list;
        }
        public IList<TB_Item> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Item> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        ///更新实体
        /// </summary>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_Item, bool>> queryExpression, TB_Item model)
        {
            long n = dal.UpdateDocs(queryExpression, model);
            return n;
        }
        /// <summary>
        /// 更新实体
        /// </summary>
        public long UpdateDocs(TB_Item model)
        {
            long n = dal.UpdateDocs(model);
            return n;
        }
        /// <summary>
        /// 按自写语句进行更新
        /// </summary>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            // Unlike the other update overloads, this one calls the DAL's Update method, passing
            // the caller's UpdateBuilder through unchanged instead of a whole model.
            long n = dal.Update(query,update);
            return n;
        }
        /// <summary>
        /// 按条件删除
        /// </summary>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_Item, bool>> queryExpression)
        {
            long n = dal.RemoveDocs(queryExpression);
            return n;
        }
        /// <summary>
        /// 按自写Query语句删除
        /// </summary>
        public long RemoveDocs(IMongoQuery query)
        {
            // The long from the DAL is returned with no check on its value, so a query that
            // matches nothing is not treated as an error here.
            long n = dal.RemoveDocs(query);
            return n;
        }
    }
}
