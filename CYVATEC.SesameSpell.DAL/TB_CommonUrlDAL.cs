/*
 * Stores and queries common-link records through one BaseDAL instance built with the name
 * TB_CommonUrl, and returns its results unchanged. Reads sort by descending _id unless the caller
 * passes sort keys. The partial update sets only the model's non-null string fields, so a null
 * field keeps its stored value. Id is only matched and never written.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using MongoDB.Driver;
using System.Linq;
using MongoDB.Driver.Builders;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// TB_CommonUrl
    /// 5/14/2016 4:13:08 PM
    /// </summary>
    public class TB_CommonUrlDAL
    {
        #region BaseDAL
        /// <summary>
        /// Every method in the class goes through this instance, which is created with each
        /// TB_CommonUrlDAL object.
        /// </summary>
        private BaseDAL<TB_CommonUrl> dal = new BaseDAL<TB_CommonUrl>("TB_CommonUrl");
        #endregion

        #region 增 删 改

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_CommonUrl Create(TB_CommonUrl model)
        {
            // The caller gets back whatever Insert returns, so use the return value rather than
            // the object passed in.
            model = dal.Insert(model);

            return model;
        }

        #endregion

        #region 查

        /// <summary>
        /// 通过ObjectId查找
        /// </summary>
        /// <returns></returns>
        public TB_CommonUrl GetByID(string Id)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument { { "_id", -1 } };

            // ObjectId.Parse throws on a string that is not a valid ObjectId, so a malformed Id
            // raises an exception instead of returning null. The limit of 1 requests at most one
            // document.
            var result = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sort);

            // A null or empty result maps to null, so a missing record shows up as null rather
            // than as an exception.
            if (result != null && result.Count > 0)
            {
                return result.ElementAt(0);
            }

            return null;

        }


        /// <summary>
        /// 通过AccountId查找
        /// </summary>
        /// <returns></returns>
        public IList<TB_CommonUrl> GetByAccountId(string AccountId)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument { { "_id", -1 } };

            // All of the account's records are requested with a limit of 0, newest _id first, and
            // the list is returned without a null check.
            var result = dal.FindAsByWhere(p => p.AccountId == AccountId, 0, sort);

            return result;

        }

        public IList<TB_CommonUrl> FindAsByWhere(Expression<Func<TB_CommonUrl, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument();

            // Caller keys are added in the dictionary's enumeration order, each value used as the
            // direction; for example {"Name",1} sorts by ascending Name. No _id tiebreaker is
            // added unless the caller includes it.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    sort.Add(item.Key, item.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }
            var result = dal.FindAsByWhere(queryExpression, limit, sort, fields);
            return result;
        }

        /// <summary>
        /// Uses the same sort rules as the expression overload, for callers that already hold a raw
        /// IMongoQuery.
        /// </summary>
        public IList<TB_CommonUrl> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string,int> orderby = null, string[] fields = null)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument();

            if(orderby != null && orderby.Count  > 0 )
            {
                foreach(var item in orderby)
                {
                    sort.Add(item.Key , item.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }

            var result = dal.FindAsByWhere(query, limit, sort, fields);
            return result;

        }

        /// <summary>
        /// Caller keys replace the default _id descending sort.
        /// </summary>
        public IList<TB_CommonUrl> FindAsPage(Expression<Func<TB_CommonUrl, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // The default key is dropped first, so passing {"_id",1} yields a single ascending
                // _id key.
                sort.Remove("_id");
                foreach (var item in orderby)
                {
                    sort.Add(item.Key, item.Value);
                }
            }
            // recordCountcount is assigned only by the dal call. page and itemCount default to 0
            // and are passed on as given.
            var result = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount, fields);
            return result;
        }
        /// <summary>
        /// Same sort as the expression overload.
        /// </summary>
        public IList<TB_CommonUrl> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                sort.Remove("_id");
                foreach (var item in orderby)
                {
                    sort.Add(item.Key, item.Value);
                }
            }
            var result = dal.FindAsPage(query, out recordCountcount, sort, page, itemCount, fields);
            return result;
        }
        #endregion

        #region 更新
        /// <summary>
        /// Linq表达式更新方式  特点： 遍历字段直接赋值，set包含在循环赋值中 不能进行设置赋值为null
        /// </summary>
        /// <param name="queryExpression">更新查询条件</param>
        /// <param name="vList">参数列表</param>
        /// <param name="updateExpression">要更新的字段</param>
        /// <returns>受影响的行数</returns>
        public long Update(Expression<Func<TB_CommonUrl, bool>> queryExpression, List<object> vList, params Expression<Func<TB_CommonUrl, object>>[] updateExpression)
        {
            // vList and updateExpression go to dal.UpdateDocs unchanged, and the count it returns
            // is passed back.
            var result = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return result;
        }
        /// <summary>
        /// MongDB更新方式 set赋值在循环遍历字段之前 可以进行将字段设置为null
        /// </summary>
        /// <param name="queryExpression">更新查询条件</param>
        /// <param name="model">赋值的对象，对象中需要更新的值不为空</param>
        /// <returns>受影响的行数</returns>
        public long UpdateDocs(Expression<Func<TB_CommonUrl, bool>> queryExpression, TB_CommonUrl model)
        {
            // A field is added to the update only when it is non-null, so null means "leave as
            // is". For example, a model with only Url = "u" yields {$set: {Url: "u"}}.
            var update = new UpdateBuilder();
            if(null != model.AccountId)
                update.Set("AccountId", model.AccountId);
            if(null != model.AppKey)
                update.Set("AppKey", model.AppKey);
            if(null != model.Type)
                update.Set("Type", model.Type);
            if(null != model.Url)
                update.Set("Url", model.Url);
            if(null != model.Name)
                update.Set("Name", model.Name);

            // Every document matching queryExpression receives the same update.
            var result = dal.UpdateDocs(queryExpression, update);
            return result;
        }

        /// <summary>
        /// MongDB更新方式 set赋值在循环遍历字段之前 可以进行将字段设置为null
        /// </summary>
        /// <param name="model">赋值的对象，对象中需要更新的值不为空</param>
        /// <returns>受影响的行数</returns>
        public long UpdateDocs(TB_CommonUrl model)
        {
            // Targets the document whose _id equals model.Id, so model.Id must hold the stored id.
            // The same null-skipping rules apply.
            var result = UpdateDocs(p => p.Id == model.Id, model);
            return result;
        }

        /// <summary>
        /// Applies a caller-built query and update as given, with none of the null checks above.
        /// </summary>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            var result = dal.UpdateDocs(query, update);
            return result;
        }

        #endregion

        #region 删除
        /// <summary>
        /// The filter alone decides how many documents are removed, and the count from
        /// dal.RemoveDocs is returned.
        /// </summary>
        public long RemoveDocs(Expression<Func<TB_CommonUrl, bool>> queryExpression)
        {
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }

        #endregion
    }
}
