using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Driver;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;
using System.Linq.Expressions;

namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// Visitor records, one document per visitor, also looked up by the browser cookie id.
    /// </summary>
    public class TB_CustomerDAL
    {
        BaseDAL<TB_Customer> dal = new BaseDAL<TB_Customer>("TB_Customer");
        /// <summary>
        /// Insert returns the stored model, while addNew returns only the success flag from Create.
        /// </summary>
        public TB_Customer Create(TB_Customer model)
        {
            model = dal.Insert(model);
            return model;
        }

        public bool addNew(TB_Customer model)
        {
            var result = dal.Create(model);
            return result;
        }

        /// <summary>
        /// Throws if Id is not a valid ObjectId string. Returns null when nothing matches.
        /// </summary>
        public TB_Customer GetByID(string Id)
        {
            var orderby = new SortByDocument { { "_id", -1 } };

            var listItem=dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id),1,orderby);

            if (listItem!=null && listItem.Count>0)
                return listItem[0];

            return null;
        }

        /// <summary>
        /// If several records share a cookie id, only the one with the highest _id, the newest, is
        /// returned. A null CookiesId matches records where that field is null or missing.
        /// </summary>
        public TB_Customer GetByCookiesID(string CookiesId)
        {
            var orderby = new SortByDocument { { "_id", -1 } };

            var listItem = dal.FindAsByWhere(p => p.CookiesId == CookiesId, 1, orderby);

            if (listItem != null && listItem.Count > 0)
                return listItem[0];

            return null;
        }

        /// <summary>
        /// Without a caller sort, results are newest first by _id. A given sort replaces that
        /// default.
        /// </summary>
        public IList<TB_Customer> FindAsByWhere(Expression<Func<TB_Customer, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var orderbynew = new SortByDocument();
            if (orderby!=null&&orderby.Count>0)
            {
                foreach (var kp in orderby)
                {
                    orderbynew.Add(kp.Key,kp.Value);
                }
            }
            else
            {
                orderbynew.Add("_id", -1);
            }
            return dal.FindAsByWhere(queryExpression, limit, orderbynew, fields);
        }

        public IList<TB_Customer> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var orderbynew = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var kp in orderby)
                {
                    orderbynew.Add(kp.Key, kp.Value);
                }
            }
            else
            {
                orderbynew.Add("_id", -1);
            }
            return dal.FindAsByWhere(query, limit, orderbynew, fields);
        }

        /// <summary>
        /// Caller keys replace the default _id descending sort.
        /// </summary>
        public IList<TB_Customer> FindAsPage(Expression<Func<TB_Customer, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var orderbynew = new SortByDocument { { "_id", -1 } };
            if (orderby!=null&&orderby.Count>0)
            {
                orderbynew.Remove("_id");
                foreach (var kp in orderby)
                {
                    orderbynew.Add(kp.Key, kp.Value);
                }
            }
            return dal.FindAsPage(queryExpression, out recordCountcount, orderbynew, page, itemCount, fields);
        }

        /// <summary>
        /// The sort is built the same way as in the expression overload above.
        /// </summary>
        public IList<TB_Customer> FindAsPage(MongoDB.Driver.IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var orderbynew = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                orderbynew.Remove("_id");
                foreach (var kp in orderby)
                {
                    orderbynew.Add(kp.Key, kp.Value);
                }
            }
            return dal.FindAsPage(query, out recordCountcount, orderbynew, page, itemCount, fields);
        }

        /// <summary>
        /// 更新字段，根据条件，更新指定字段对应的指定值
        /// </summary>
        /// <param name="queryExpression">更新条件</param>
        /// <param name="vList">更新字段对应的值</param>
        /// <param name="updateExpression">更新字段</param>
        /// <returns></returns>
        public long Update(Expression<Func<TB_Customer, bool>> queryExpression, List<object> vList, params Expression<Func<TB_Customer, object>>[] updateExpression)
        {
            var count = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return count;
        }

        /// <summary>
        /// 更新（根据条件更新实体类不为空的字段）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_Customer, bool>> queryExpression, TB_Customer model)
        {
            // Only non-null properties are written, except Source.
            var update = new UpdateBuilder();
            
            // Source is set on every call, even when the model leaves it at its default, so a
            // partial update always overwrites it.
            update.Set("Source", model.Source);
                
            if (model.Location!=null)
                update.Set("Location", model.Location);
                
            if (model.Company!=null)
                update.Set("Company", model.Company);
                
            if (model.IndustryId!=null)
                update.Set("IndustryId", model.IndustryId);
                
            // The Remark property is stored under the field name "RemarkName". Queries must use
            // that name.
            if (model.Remark!=null)
                update.Set("RemarkName", model.Remark);
                
            // VisitLogs are appended with $push/$each. Pass only new entries, or earlier ones are
            // stored twice.
            if (model.VisitLogs!=null)
                update.PushEachWrapped("VisitLogs", model.VisitLogs.ToArray());
                
            if (model.CreatedOn!=null)
                update.Set("CreatedOn", model.CreatedOn);
                
            if (model.CreatedBy!=null)
                update.Set("CreatedBy", model.CreatedBy);
                
            // ContactInfo replaces the whole stored value.
            if (model.ContactInfo!=null)
                update.SetWrapped("ContactInfo", model.ContactInfo);
                
            if (model.CookiesId!=null)
                update.Set("CookiesId", model.CookiesId);
                
            var count = dal.UpdateDocs(queryExpression, update);
            return count;
        }

        /// <summary>
        /// Updates by the model's Id, using the same null-skipping rules as the overload above.
        /// </summary>
        public long UpdateDocs(TB_Customer model)
        {
            Expression<Func<TB_Customer, bool>> queryExpression = p => p.Id == model.Id;
            var count = UpdateDocs(queryExpression,model);
            return count;
        }

        /// <summary>
        /// 更新（自定义条件）
        /// </summary>
        /// <param name="query"></param>
        /// <param name="update"></param>
        /// <returns></returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            var count = dal.UpdateDocs(query, update);
            return count;
        }

        /// <summary>
        /// 删除表达式，满足条件的数据
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_Customer, bool>> queryExpression)
        {
            var count = dal.RemoveDocs(queryExpression);
            return count;
        }
    }
}
