/*
 * Wraps a generic BaseDAL bound to the "TB_Account" collection with account lookups, queries,
 * updates and deletes. Each single-record getter asks the base for at most one document sorted by
 * _id descending, then returns that document or null. The list and page queries turn a caller's
 * field-to-direction dictionary into a SortByDocument, and fall back to _id descending when no
 * order is given. Partial updates build a $set from a model's non-null fields and send it with a
 * filter to the base. Every method works through the one BaseDAL instance created with the class.
 */
using System;
using System.Collections.Generic;
using MongoDB.Driver.Builders;

using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_AccountDAL
    {
        /// <summary>
        /// 数据仓库仓，提供对实体的具体操作方法
        /// </summary>
        private BaseDAL<TB_Account> dal=new BaseDAL<TB_Account>("TB_Account"); //以指定名称的文档为数据集合

        #region 简单操作
        /// <summary>
        /// 创建一个文档
        /// </summary>
        public TB_Account Create(TB_Account model)
        {
            // The caller receives whatever Insert returns in place of the model that was passed
            // in.
            model = dal.Insert(model);
            return model;
        }

       /// <summary>
        /// 按Id获取一个文档
        /// </summary>
        public TB_Account GetByID(string Id)
        {
            // With a limit of 1 and a descending _id sort, the match with the greatest ObjectId
            // wins if several match; because ObjectIds start with a timestamp, this is usually the
            // newest one.
            var sortby = new MongoDB.Driver.SortByDocument(new BsonElement("_id", -1));//排序条件
            // A string that is not a valid ObjectId makes ObjectId.Parse throw rather than return
            // null.
            var result = dal.FindAsByWhere(p => p.Id == MongoDB.Bson.ObjectId.Parse(Id), 1, sortby);//查询的条件
            // Both a null result and an empty list are reported to the caller as null.
            if (result != null && result.Count > 0) return result[0];
            return null;
        }

        public TB_Account GetByEmail(string Email)
        {
            var sortby = new MongoDB.Driver.SortByDocument(new BsonElement("_id", -1));//排序条件
            // This is an exact string equality on Email, and if duplicate emails exist, the one
            // with the newest _id is returned.
            var result = dal.FindAsByWhere(p => p.Email == Email, 1, sortby);//查询的条件
            if (result != null&& result.Count>0) return result[0];

            return null;
        }
        public TB_Account GetByOpenId(string OpenId)
        {
            var sortby = new MongoDB.Driver.SortByDocument(new BsonElement("_id", -1));//排序条件
            // Same single-match pattern as GetByEmail, applied to OpenId.
            var result = dal.FindAsByWhere(p => p.OpenId == OpenId, 1, sortby);//查询的条件
            if (result != null && result.Count > 0) return result[0];

            return null;
        }
        public TB_Account GetByGid(string Gid)
        {
            var sortby = new MongoDB.Driver.SortByDocument(new BsonElement("_id", -1));//排序条件
            // Same single-match pattern, applied to Gid.
            var result = dal.FindAsByWhere(p => p.Gid == Gid, 1, sortby);//查询的条件
            if (result != null && result.Count > 0) return result[0];

            return null;
        }

            public TB_Account GetByKey(string Key)
        {
            var sortby = new MongoDB.Driver.SortByDocument(new BsonElement("_id", -1));//排序条件
            // The lambda is translated into a server query on the nested field SS.Key, not run in
            // memory.
            var result = dal.FindAsByWhere(p => p.SS.Key == Key, 1, sortby);//查询的条件
            if (result != null && result.Count > 0) return result[0];

            return null;
        }


        /// <summary>
        /// 按查询表达式进行查询
        /// </summary>
        public IList<TB_Account> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_Account, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            //设置排序条件，可randby多排序条件
            SortByDocument sortby = new SortByDocument();

            // Entries are added in the dictionary's enumeration order, which sets sort precedence;
            // for example, {Credits:-1, FirstName:1} sorts by Credits descending, then FirstName
            // ascending.
            if (orderby != null && orderby.Count > 0) //如果排序条件中存在排序条件
            {
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            else
            {
                // Without any caller order, the newest _id comes first.
                sortby.Add("_id", -1);//默认按创建时间倒排序
            }

            // The limit passes through unchanged, so it caps how many accounts come back.
            IList<TB_Account> result = dal.FindAsByWhere(queryExpression, limit, sortby, fields);
            return result;
        }

        /// <summary>
        /// 按查询表达式进行查询
        /// </summary>
        public IList<TB_Account> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            //设置排序条件，可randby多排序条件
            SortByDocument sortby = new SortByDocument();

            // The sort is built the same way as in the expression overload.
            if (orderby != null && orderby.Count > 0) //如果排序条件中存在排序条件
            {
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            else
            {
                sortby.Add("_id", -1);//默认按创建时间倒排序
            }

            // The extra trailing null is the one argument this overload adds to the base call.
            IList<TB_Account> result = dal.FindAsByWhere(query, limit, sortby, fields, null);
            return result;
        }

        /// <summary>
        /// 按查询表达式进行查询
        /// </summary>
        public IList<TB_Account> FindAsPage(System.Linq.Expressions.Expression<Func<TB_Account, bool>> queryExpression, out long recordCount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument sortby = new SortByDocument();//设置排序条件
            sortby.Add("_id", -1);//默认按创建时间倒排序

            if (orderby != null && orderby.Count > 0) //如果排序条件中存在排序条件
            {
                // The default _id key must be removed first: _id is unique, so if it stayed ahead
                // of the caller's keys they would never break a tie; {FirstName:1} thus sorts by
                // FirstName alone.
                sortby.Remove("_id");

                foreach (KeyValuePair<string, int> item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            // recordCount is filled by the base call; page and itemCount are passed on unchanged,
            // including their default of 0.
            IList<TB_Account> result = dal.FindAsPage(queryExpression, out recordCount, sortby, page, itemCount, fields);
            return result;
        }

        public IList<TB_Account> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // As in the expression overload, a caller orderby replaces the default "_id" descending sort.
            SortByDocument sortby = new SortByDocument(new BsonElement("_id", -1));//设置排序条件

            if (orderby != null && orderby.Count > 0) //如果排序条件中存在排序条件
            {
                // Removing the default _id key keeps it from outranking the caller's sort keys.
                sortby.Remove("_id");
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            IList<TB_Account> result = dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields);
            return result;
        }
        
        #endregion 简单操作

        #region 更新操作
        /// <summary>
        /// UpdateDocs，更新的是文档（修改一次可修改一个或多个文档），比save稍好
        /// </summary>
        /// <param name="queryExpression">查询表达式（非查询问题）</param>
        /// <param name="vList">更新的值集合</param>
        /// <param name="updateExpression">更新的内容表达式集合</param>
        /// <returns>保存成功的条数</returns>
        public long Update(System.Linq.Expressions.Expression<Func<TB_Account, bool>> queryExpression, List<object> vList, params System.Linq.Expressions.Expression<Func<TB_Account, object>>[] updateExpression)
        {
            // The values and field selectors go straight to the base update, and its count of
            // updated documents is returned.
            long result = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return result;
        }

        /// <summary>
        /// 只更新对象中不为空的属性
        /// </summary>
        /// <param name="queryExpression">查询表达式（非查询问题）</param>
        /// <param name="model">更新对象</param>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_Account, bool>> queryExpression, TB_Account model)
        {
            // Only non-null fields are added to the $set, so a null property leaves the stored
            // value untouched.
            UpdateBuilder update = new UpdateBuilder();

            if (model.Email != null) update.Set("Email", model.Email);
            if (model.DealerId != null) update.Set("DealerId", model.DealerId);
            if (model.Pw != null) update.Set("Pw", model.Pw);
            if (model.FirstName != null) update.Set("FirstName", model.FirstName);
            if (model.Gender != null) update.Set("Gender", model.Gender);
            // Credits is written on every call without a null check; a model with Credits 0 stores
            // 0 and overwrites any existing balance. The value is stored as a BSON double.
            update.Set("Credits", (double)model.Credits);

            // SetWrapped writes the whole SS object, which replaces the embedded SS document
            // instead of merging its individual fields.
            if (model.SS != null) update.SetWrapped<SSInfo>("SS", model.SS);
            if (model.Mobile != null) update.Set("Mobile", model.Mobile);
            if (model.SL != null) update.SetWrapped<SLInfo>("SL", model.SL);
            if (model.SO != null) update.SetWrapped<SOInfo>("SO", model.SO);
            if (model.LastName != null) update.Set("LastName", model.LastName);
            if (model.IDNo != null) update.Set("IDNo", model.IDNo);
            if (model.OpenId != null) update.Set("OpenId", model.OpenId);
            if (model.Gid != null) update.Set("Gid", model.Gid);
            // CreatDate is written only when set; the DateTime default keeps the stored date.
            if (model.CreatDate != default(DateTime)) update.Set("CreatDate", model.CreatDate);

            // Returns the base's count of documents updated by this partial $set.
            long result = dal.UpdateDocs(queryExpression, update);
            return result;
        }
        /// <summary>
        /// 只更新对象中不为空的属性
        /// </summary>
        /// <param name="model">更新对象</param>
        public long UpdateDocs(TB_Account model)
        {
            // The filter targets the document whose _id equals model.Id, so the model has to carry
            // the Id of an existing account.
            long result = UpdateDocs(p => p.Id == model.Id, model);
            return result;
        }

        /// <summary>
        /// 自定义构造函数实现更新,使用官方文档提供的UpdateBuilder的功能
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <param name="update">更新条件</param>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // The caller's UpdateBuilder is applied as given, without the non-null filtering that
            // UpdateDocs does.
            long result = dal.UpdateDocs(query, update);
            return result;
        }
        #endregion 更新操作

        #region 删除方法

        //删除操作
        /// <summary>
        /// 删除所有符合条件的文档
        /// </summary>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_Account, bool>> queryExpression)
        {
            // Every matching document is deleted, not only the first, so a broad expression can
            // remove many accounts.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }

        /// <summary>
        /// 删除所有符合条件的文档
        /// </summary>
        public long RemoveDocs(IMongoQuery query)
        {
            long result = dal.RemoveDocs(query);
            return result;
        }

        #endregion


        #region 统计 分析 其它 操作
        /// <summary>
        /// 获取去重的列表
        /// </summary>
        /// <param name="key"></param>
        public List<string> getDistinct(string key, IMongoQuery query = null)
        {
            // Returns the distinct values of the field named by key, narrowed by query when one is
            // given.
            return dal.getDistinct(key, query);
        }
        #endregion 统计 分析 其它 操作


        #region 辅助方法
        /// <summary>
        /// 辅助方法：将对象的Id转换成字符串
        /// </summary>
        /// <param name="model"></param>
        public string BsonIdToString(TB_Account model)
        {
            // A null model yields null instead of throwing.
            if (model == null) return null;
            // The ObjectId's string form is the same text GetByID parses back.
            return model.Id.ToString();
        }
        #endregion 辅助方法

    }
}
