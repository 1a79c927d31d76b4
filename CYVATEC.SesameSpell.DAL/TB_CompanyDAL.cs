/*
 * Reads and writes documents of the TB_Company MongoDB collection through one BaseDAL<TB_Company>
 * bound to that collection name, which every method delegates to. Queries take either a LINQ
 * predicate or a legacy IMongoQuery. Each query method turns the caller's optional
 * field-to-direction dictionary into a SortByDocument and falls back to _id descending when none
 * is given. Updates either pass the caller's builders straight through or build an UpdateBuilder
 * from a model's fields, and the model-only overload matches on the model's Id. The dal field is
 * the only state, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using MongoDB.Driver;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
using MongoDB.Driver.Builders;
namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// 股份公司权限表 数据交互处理类
    /// </summary>
    public class TB_CompanyDAL
    {
        //MongoDB
        private BaseDAL<TB_Company> dal = new BaseDAL<TB_Company>("TB_Company");

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model">添加的实体</param>
        /// <returns>返回添加后的实体</returns>
        public TB_Company Create(TB_Company model)
        {
            // The model is replaced by whatever Insert returns, so callers should keep using the
            // returned instance rather than the one they passed in.
            model = dal.Insert(model);
            return model;
        }

        /// <summary>
        /// 查询一个数据实体
        /// </summary>
        /// <param name="Id">编号 主键</param>
        /// <returns>数据实体</returns>
        public TB_Company GetByID(string Id)
        {
            SortByDocument sortby = new SortByDocument();
            sortby.Add("_id", -1);
            // Id must be a string that ObjectId.Parse accepts, which is 24 hex digits; anything
            // else, including null, makes Parse throw instead of yielding null. Because _id is
            // unique, the limit of 1 and the sort only pick out the single match.
            var result = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sortby);
            // A null or empty result list becomes null, so callers test for null rather than catch
            // an exception.
            if (result != null && result.Count > 0)
                return result[0];
            return null;
        }

        /// <summary>
        /// 查询一个数据实体
        /// </summary>
        /// <param name="AccountId">AccountId</param>
        /// <returns></returns>
        public TB_Company GetByAccountId(string AccountId)
        {
            SortByDocument sortby = new SortByDocument();
            sortby.Add("_id", -1);
            // Several documents can share an AccountId. Sorting _id descending with a limit of 1
            // returns the one with the highest _id, which for driver-generated ObjectIds is the
            // most recently created.
            var result = dal.FindAsByWhere(p => p.AccountId == AccountId, 1, sortby);
            if (result != null && result.Count > 0)
                return result[0];
            return null;
        }

        /// <summary>
        /// 查询数据集合
        /// </summary>
        /// <param name="queryExpression">条件linq表达式</param>
        /// <param name="limit">读取的记录数，0为全部数据</param>
        /// <param name="orderby">排序对象 key,v 键,排序： 0/-1/1 升/降/正序 </param>
        /// <returns>数据列表</returns>
        public IList<TB_Company> FindAsByWhere(Expression<Func<TB_Company, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                // Keys are added in the dictionary's enumeration order, and that order decides
                // precedence. For example, {"Scale":-1,"Name":1} sorts by Scale descending, then
                // by Name ascending among ties.
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            else
            {
                sortby.Add("_id", -1);
            }
            var result = dal.FindAsByWhere(queryExpression, limit, sortby, fields);
            return result;
        }
        /// <summary>
        /// 查询数据集合
        /// </summary>
        /// <param name="query">条件参数构造器</param>
        /// <param name="limit">读取的记录数，0为全部数据</param>
        /// <param name="orderby">排序对象 key,v 键,排序： 0/-1/1 升/降/正序 </param>
        /// <returns>数据列表</returns>
        public IList<TB_Company> FindAsByWhere(MongoDB.Driver.IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    // Follows the same sort rules as the expression overload; the extra trailing
                    // null argument is handed to BaseDAL as is.
                    sortby.Add(item.Key, item.Value);
                }
            }
            else
            {
                sortby.Add("_id", -1);
            }
            var result = dal.FindAsByWhere(query, limit, sortby, fields, null);
            return result;
        }



        /// <summary>
        /// 以分页方式查询数据集(查询出数据集后分页)
        /// </summary>
        /// <param name="queryExpression">条件linq表达式</param>
        /// <param name="recordCountcount">执行该方法得到的总记录数</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="page">当前页码 如果为0为全部返回</param>
        /// <param name="itemCount">每页显示条数 如果为0为全部返回</param>
        /// <returns>返回查询结果集</returns>
        public IList<TB_Company> FindAsPage(Expression<Func<TB_Company, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument sortby = new SortByDocument();
            // As in FindAsByWhere, caller keys replace the default _id descending sort.
            sortby.Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                // Removing _id before adding the caller's keys matters. Left in place it would be
                // the first sort key, and since _id is unique the caller's keys would never decide
                // any order.
                sortby.Remove("_id");
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }

            var result = dal.FindAsPage(queryExpression, out recordCountcount, sortby, page, itemCount, fields);
            return result;
        }
        /// <summary>
        /// 以分页方式查询数据集(查询出数据集后分页)
        /// </summary>
        /// <param name="query">条件参数构造器</param>
        /// <param name="recordCountcount">执行该方法得到的总记录数</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="page">当前页码 如果为0为全部返回</param>
        /// <param name="itemCount">每页显示条数 如果为0为全部返回</param>
        /// <returns>返回查询结果集</returns>
        public IList<TB_Company> FindAsPage(MongoDB.Driver.IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument sortby = new SortByDocument();
            // The sort is built as in the expression overload.
            sortby.Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                sortby.Remove("_id");
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }

            // BaseDAL fills recordCountcount, and it reaches the caller unchanged.
            var result = dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields);
            return result;
        }

        /// <summary>
        /// 修改一个实体数据（无编号，支持批量）
        /// </summary>
        /// <param name="queryExpression">筛选条件linq表达式</param>
        /// <param name="vList">条件拼接值按照位置强制要求</param>
        /// <param name="updateExpression">原始列表条件值修改，固定格式的替换</param>
        /// <returns>响应行数</returns>
        public long Update(Expression<Func<TB_Company, bool>> queryExpression, List<object> vList, params Expression<Func<TB_Company, object>>[] updateExpression)
        {
            long result = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return result;
        }

        /// <summary>
        /// 修改一个实体数据(编号强制为查询条件，支持批量)
        /// </summary>
        /// <param name="queryExpression">筛选条件，编号谓条件 例如：p => p.UID == model.UID</param>
        /// <param name="model">要修改的实体数据</param>
        /// <returns>响应行数</returns>
        public long UpdateDocs(Expression<Func<TB_Company, bool>> queryExpression, TB_Company model)
        {
            // Reference fields left null on the model are skipped, so a partly filled model
            // changes only what it carries. For example, a model with just Name set updates Name,
            // Scale and IsAllow.
            UpdateBuilder update = new UpdateBuilder();

            if (model.Name != null)
                update.Set("Name", model.Name);
            if (model.IndustryId != null)
                update.Set("IndustryId", model.IndustryId);
            // Scale is written without a null check, so it always overwrites the stored value. The
            // same holds for IsAllow, and these two writes mean the update is never empty.
            update.Set("Scale", model.Scale);
            if (model.LicNum != null)
                update.Set("LicNum", model.LicNum);
            if (model.LicPic != null)
                update.Set("LicPic", model.LicPic);
            update.Set("IsAllow", model.IsAllow);
            if (model.AccountId != null)
                update.Set("AccountId", model.AccountId);
            if (model.ContactInfo != null)
                update.SetWrapped<ContactInfo>("ContactInfo", model.ContactInfo);

            long result = dal.UpdateDocs(queryExpression, update);
            return result;
        }

        /// <summary>
        /// 修改一个实体数据(自动匹配编号，支持批量)
        /// </summary>    
        /// <param name="model">要修改的实体数据</param>
        /// <returns>响应行数</returns>
        public long UpdateDocs(TB_Company model)
        {
            // Matching on Id limits the update to at most one document, since _id is unique.
            var result = UpdateDocs(p => p.Id == model.Id, model);
            return result;
        }

        /// <summary>
        /// 修改一个实体数据(MongoDB专用，必须推荐自定义UpdateBuilder更新器，支持批量)
        /// </summary>
        /// <param name="query">条件推荐query builder条件参数构造器，其中Builders.Query.EQ("_id", ObjectId.Parse(model._id.ToString()))</param>
        /// <param name="update">要修改的实体数据，更新器参数构造器</param>
        /// <returns>响应行数</returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // The caller's builders go straight to BaseDAL, so the null skipping of the
            // model-based UpdateDocs does not apply here.
            long result = dal.UpdateDocs(query, update);
            return result;
        }

        /// <summary>
        /// 根据条件删除指定实体(支持批量)
        /// </summary>
        /// <param name="queryExpression">筛选条件linq表达式</param>
        /// <returns>响应行数</returns>
        public long RemoveDocs(Expression<Func<TB_Company, bool>> queryExpression)
        {
            // Every document the predicate matches is removed; a predicate that is true for all
            // documents empties the collection.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }

    }
}
