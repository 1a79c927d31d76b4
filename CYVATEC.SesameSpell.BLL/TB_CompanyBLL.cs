/*
 * Looks up company records by forwarding each call to one TB_CompanyDAL object and returning its
 * results unchanged. Most methods are one-line pass-throughs. GetByKeys is the exception and works
 * in two steps. First it asks TB_AccountBLL for accounts whose SS.Key is among the given keys. It
 * then queries companies whose AccountId is one of those accounts' ids, optionally narrowed by a
 * literal match on Name. The only state kept between calls is the DAL object each instance holds.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;
using System.Linq.Expressions;
using MongoDB.Driver;
using MongoDB.Bson;
using System.Linq;
using MongoDB.Driver.Builders;
namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// Company图
    /// </summary>
    public class TB_CompanyBLL
    {
        /// <summary>
        /// The field initializer creates this once per TB_CompanyBLL instance, and every method
        /// below goes through the same object.
        /// </summary>
        TB_CompanyDAL dal = new TB_CompanyDAL();

        /// <summary>
        /// 创建一个TB_Company对象
        /// </summary>
        /// <param name="model">model参数说明</param>
        /// <returns></returns>
        public TB_Company Create(TB_Company model)
        {
            // The method returns whatever the DAL gives back, which replaces the local reference
            // to the argument.
            model = dal.Create(model);
            return model;
        }
        /// <summary>
        /// 通过主键ID查询出一个对象
        /// </summary>
        /// <param name="Id">Id参数说明</param>
        /// <returns></returns>
       public TB_Company GetByID(string Id)
        {
            var result = dal.GetByID(Id);
            return result;
        }
        /// <summary>
        /// 通过客户Id查询公司信息
        /// </summary>
        /// <param name="AccountId">AccountId参数说明</param>
        /// <returns></returns>
        public TB_Company GetByAccountId(string AccountId)
        {
            var result = dal.GetByAccountId(AccountId);
            return result;
        }
        #region 列表查询
        /// <summary>
        /// 根据条件查询，返回limit条记录
        /// </summary>
        /// <param name="queryExpression">Linq查询条件</param>
        /// <param name="limit">返回的记录条数</param>
        /// <param name="orderby">排序字段名+1正序，-1倒序</param>
        /// <param name="fields">返回字段</param>
        /// <returns>返回一个List对象</returns>
         public IList<TB_Company> FindAsByWhere(Expression<Func<TB_Company, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null,string[] fields = null)
         {
             // Limit, orderby and fields go to the DAL as given; this overload takes a LINQ
             // predicate, the next one a prebuilt IMongoQuery.
             var result = dal.FindAsByWhere(queryExpression, limit,orderby,fields);
             return result;
         }
        /// <summary>
        /// 根据条件查询，返回limit条记录
        /// </summary>
        /// <param name="query">根据条件查询，返回limit条记录</param>
        /// <param name="limit">返回的记录条数</param>
        /// <param name="orderby">排序字段名+1正序，-1倒序</param>
        /// <param name="fields">返回字段</param>
        /// <returns>返回一个List对象</returns>
         public IList<TB_Company> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
         {
             var result = dal.FindAsByWhere(query, limit, orderby, fields);
             return result;
         }
         /// <summary>
         /// 分页查询
         /// </summary>
         /// <param name="queryExpression">Linq查询条件</param>
         /// <param name="orderby">排序字段+1正序，-1倒序</param>
         /// <param name="recordCountcount">返回总记录数</param>
         /// <param name="page">页数</param>
         /// <param name="itemCount">每页记录数</param>
         /// <param name="fields">返回字段，如果为Exclude则不返回该字段</param>
         /// <returns>返回一个List对象</returns>
         public IList<TB_Company> FindAsPage(Expression<Func<TB_Company, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby,int page = 0, int itemCount = 0, string[] fields = null)
         {
             // The DAL fills the recordCountcount out parameter; page and itemCount default to 0
             // and are forwarded untouched.
             var result = dal.FindAsPage(queryExpression, out recordCountcount, orderby,page, itemCount,fields);
             return result;
         }
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <param name="orderby">排序字段+1正序，-1倒序</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">页数</param>
        /// <param name="itemCount">每页记录数</param>
        /// <param name="fields">返回字段</param>
        /// <returns>返回一个List对象</returns>
         public IList<TB_Company> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
         {
             var result = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount,fields);
             return result;
         }
        #endregion

        /// <summary>
        /// 通过linq修改符合条件的所有记录
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">要修改的对象</param>
        public long UpdateDocs(Expression<Func<TB_Company, bool>> queryExpression, TB_Company model)
        {
            var result = dal.UpdateDocs(queryExpression, model);
            return result; 
        }
        /// <summary>
        /// 通过主键修改文档
        /// </summary>
        /// <param name="model">要修改的文档</param>
        /// <returns></returns>
        public long UpdateDocs(TB_Company model)
        {
            var result = dal.UpdateDocs(model);
            return result;

        }
        /// <summary>
        /// 通过built进行修改
        /// </summary>
        /// <param name="query">build条件</param>
        /// <param name="update">要修改的对象</param>
        /// <returns></returns>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            // Unlike the other UpdateDocs overloads, this one calls the DAL's Update with a
            // caller-built query and UpdateBuilder, so the caller chooses the exact update
            // operators.
            var result = dal.Update(query,update);
            return result;
        }

        /// <summary>
        /// 删除符合条件的文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_Company, bool>> queryExpression)
        {
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }
       
        /// <summary>
        /// 通过单据类目查询
        /// </summary>
        /// <param name="Keys">单据类目数组</param>
        /// <param name="keyword">公司名称关键字</param>
        /// <returns></returns>
        public IList<TB_Company> GetByKeys(string[] Keys,string keyword)
        {
            IMongoQuery query = Query.Null;
            // Matches accounts whose SS.Key is one of Keys; for example, Keys {"a","b"} selects an
            // account with SS.Key "b".
            query = Query.In("SS.Key", new BsonArray(Keys));
            // A limit of 0 is passed to TB_AccountBLL unchanged, so how many accounts come back
            // depends on how that layer treats zero. This lookup has to run first because its ids
            // drive the company filter.
            var account = new TB_AccountBLL().FindAsByWhere(query, 0);
            //取出所有符合要求的客户Id
            var accountIds = from p in account where p.Id != null select p.Id.ToString();
            // Conditions are gathered in a list so that the name filter is added only when a
            // keyword is given; all of them are then joined with AND.
            List<IMongoQuery> queryMutil = new List<IMongoQuery>();
            // Account ids are turned into strings, so this matches companies whose AccountId holds
            // the string form of an account id. The deferred LINQ query above is enumerated here.
            // If no account matched, the $in list is empty and MongoDB returns no company,
            // whatever the keyword.
            queryMutil.Add(Query.In("AccountId", new BsonArray(accountIds)));        
            if (!string.IsNullOrEmpty(keyword))
            {
                // Regex.Escape makes the keyword match as a literal, case-sensitive substring. For
                // example, the keyword "A.B" becomes the pattern A\.B, which matches a Name
                // containing "A.B" but not one containing "AxB".
                queryMutil.Add(Query.Matches("Name", new BsonRegularExpression(new System.Text.RegularExpressions.Regex(System.Text.RegularExpressions.Regex.Escape(keyword)))));
            }
            // With no keyword this is an AND over the single AccountId clause; with a keyword,
            // both clauses must hold.
            query = Query.And(queryMutil);
            // The same zero limit is forwarded to the company DAL.
            var result = dal.FindAsByWhere(query, 0);
            return result;
        }

    }
}
