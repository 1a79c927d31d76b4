/*
 * Wraps a BaseDAL<TB_Coupon> bound to the "TB_Coupon" collection and passes inserts, lookups,
 * paged reads, updates and deletes on to it. Each read method first turns its inputs into a
 * SortByDocument, using _id descending when no order is given. It then hands query, limit, sort
 * and field list to the matching BaseDAL overload. Most operations come in two forms, one taking a
 * LINQ expression over TB_Coupon and one taking a prebuilt IMongoQuery, and both forms build the
 * sort the same way. The model-based UpdateDocs builds a $set update from a TB_Coupon, and its
 * single-argument overload targets the stored document whose _id equals the model's Id.
 */
using System;
using System.Collections.Generic;

using MongoDB.Bson;//添加对MongoDB.Bson.dll的引用  
using MongoDB.Driver;//添加对MongoDB.Driver.dll的引用  
using MongoDB.Driver.Builders;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;

namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// 数据库操作类,对MongonDBC#驱动 的封装及优化
    /// </summary>
    public class TB_CouponDAL
    {
        /// <summary>
        /// 获取数据库操作
        /// </summary>
        //两个泛型参数的含义是指定集合中每行数据的数据类型是哪种，由于初次运行时该方法一定会执行，所以该值为集合内每行数据类型的集合name初始值有效  
        private BaseDAL<TB_Coupon> dal = new BaseDAL<TB_Coupon>("TB_Coupon");
        #region CURD
        /// <summary>
        /// 添加Bpo数据
        /// </summary>
        /// <param name="model">Bpo数据对象</param>
        public TB_Coupon Create(TB_Coupon model)
        {
            //调用BaseDAL中的Insert方法完成数据的插入  
            model = dal.Insert(model);
            // model is reassigned to what dal.Insert returns, so callers should use the returned
            // reference rather than the object they passed in.
            return model;
        }

        /// <summary>
        /// 根据条件查询指定Bpo数据
        /// </summary>
        /// <param name="Id">Bpo数据ID</param>
        /// <returns>返回Bpo数据对象</returns>
        public TB_Coupon GetByID(string Id)
        {
            //下面是单个条件，实际项目中可能需要多个条件检索   
            SortByDocument sort = new SortByDocument { { "_id", -1 } }; //降序  IMongoSortBy

            // ObjectId.Parse throws when Id is not a valid ObjectId string, so a malformed Id ends
            // in an exception, not a null result. Since _id is unique, the limit of 1 and the sort
            // only matter as a formality here.
            IList<TB_Coupon> list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sort);
            // Both a null list and an empty list become null, so callers only have to test the
            // result for null.
            if (list != null && list.Count > 0) return list[0];
            else return null;
        }

        /// <summary>
        /// Looks up a coupon by Code. If several coupons share a Code, the descending _id sort with
        /// limit 1 picks the one with the greatest _id, which for driver-generated ObjectIds is
        /// normally the most recently inserted.
        /// </summary>
        public TB_Coupon GetByCode(string Code)
        {
            //下面是单个条件，实际项目中可能需要多个条件检索   
            SortByDocument sort = new SortByDocument { { "_id", -1 } }; //降序  IMongoSortBy

            IList<TB_Coupon> list = dal.FindAsByWhere(p => p.Code == Code, 1, sort);
            if (list != null && list.Count > 0) return list[0];
            else return null;
        }

        /// <summary>
        /// Expression-based read with a caller-chosen order; limit and fields are passed on
        /// unchanged, with fields naming the fields to return.
        /// </summary>
        public IList<TB_Coupon> FindAsByWhere(Expression<Func<TB_Coupon, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            //判断是否有排序条件  
            SortByDocument sort = new SortByDocument();
            // A null or empty dictionary falls back to _id descending. Any non-empty dictionary
            // replaces that default entirely, so no _id tiebreak is added.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    // Each key is a field name and each value its direction, 1 ascending or -1
                    // descending. Keys are added in the order the dictionary enumerates them, and
                    // that order decides which key sorts first: {"Since": -1, "Rebate": 1} sorts
                    // by Since descending, then Rebate ascending.
                    sort.Add(item.Key, item.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }
            IList<TB_Coupon> list = dal.FindAsByWhere(queryExpression, limit, sort, fields);
            return list;
        }

        /// <summary>
        /// Same as the expression overload, but the filter is a prebuilt IMongoQuery, so conditions
        /// built with the Query builder can be used.
        /// </summary>
        public IList<TB_Coupon> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            //判断是否有排序条件  
            SortByDocument sort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    sort.Add(item.Key, item.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }
            IList<TB_Coupon> list = dal.FindAsByWhere(query, limit, sort, fields);
            return list;
        }

        /// <summary>
        /// 分页获取数据列表
        /// 使用该方法条件Fluent接口，可以通过Linq表达式来编写查询组合条件 不过在linq中不能使用 bool .equer（）方法  
        /// </summary>
        /// <param name="queryExpression">输入boolean 类型的queryexpression</param>
        /// <param name="recordCount">返回记录总条数</param>
        /// <param name="orderby">typeof只支持1:升序，－1：降序，不传默认通过属性Id排序</param>
        /// <param name="page">页索引</param>
        /// <param name="itemCount">每页数</param>
        /// <param name="orderby">排序字段 ，1递增，-1递减</param>
        /// <param name="fields">返回值包含字段， 如("CreateDate","Title")</param>
        /// <returns>返回数据列表</returns>
        public IList<TB_Coupon> FindAsPage(Expression<Func<TB_Coupon, bool>> queryExpression, out long recordCountcount,
           Dictionary<string, int> orderby,
            int page = 0, int itemCount = 0,
              string[] fields = null)
        {
            //判断是否有排序条件  
            SortByDocument sort = new SortByDocument();
            // Same sort rule as above. page and itemCount default to 0 and are passed on as is,
            // with no range check in this method.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    sort.Add(item.Key, item.Value);
                }
            }
            else
            {
                sort.Add("_id", -1); //降序
            }
            //根据Excecption表达式树结果创建查询条件 
            IList<TB_Coupon> list = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount, fields);
            return list;

        }

        /// <summary>
        /// 分页获取数据列表
        /// 这里就不传直接传接口IMongoSortBy为参数，而用Dictionary类型传递参数进来，是因为如果传递参数 IMongoSortBy 类型的进去会返回对应另一个类型出来 需要把String转出Int类型  
        /// </summary>
        /// <param name="query">输入MongoDb.Driver.QueryComplete 类型的query</param>
        /// <param name="recordCount">返回记录总条数</param>
        /// <param name="orderby">排序字段 ，1递增，-1递减,不传默认通过属性Id排序</param>
        /// <param name="page">页索引</param>
        /// <param name="itemCount">每页条数</param>
        /// <param name="orderby">排序字段 ，1递增，-1递减</param>
        /// <param name="fields">返回值包含字段， 如("CreateDate","Title")</param>
        /// <returns>返回数据列表</returns>
        public IList<TB_Coupon> FindAsPage(IMongoQuery query, out long recordCountcount,
           Dictionary<string, int> orderby,
            int page = 0, int itemCount = 0, string[] fields = null)
        {
            //判断是否有排序条件  
            SortByDocument sort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    sort.Add(item.Key, item.Value);
                }
            }
            else
            {
                sort.Add("_id", -1); //降序
            }
            // The total count of matching documents comes back through the out parameter set by
            // dal.FindAsPage, together with the page of items.
            IList<TB_Coupon> list = dal.FindAsPage(query, out recordCountcount, sort, page, itemCount, fields);
            return list;

        }


        /// <summary>
        /// 更新部分数据
        /// </summary>
        /// <param name="queryExpression">筛选条件lambda表达式</param>
        /// <param name="vList">参数集合</param>
        /// <param name="updateExpression">要更新的字段lambda表达式集合</param>
        /// <returns>返回受影响的记录条数</returns>
        public long Update(Expression<Func<TB_Coupon, bool>> queryExpression,
             List<object> vList,
             params Expression<Func<TB_Coupon, object>>[] updateExpression)
        {
            // The values in vList and the field selectors in updateExpression are passed on
            // unchanged and unchecked. The return value is the count from dal.UpdateDocs.
            long list = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return list;
        }

      /// <summary>
        /// 更新所有不为空的字段 部分数据
        /// </summary>
        /// <param name="queryExpression">筛选条件lambda表达式</param>
        /// <param name="model">输入model，自动映射为BsonDocument</param>
        /// <returns>返回受影响的文档个数</returns>
        public long UpdateDocs(
            Expression<Func<TB_Coupon, bool>> queryExpression,
            TB_Coupon model)
        {

            //建立更新的Expression表达式  list中记录的是all语句要更改的属性值  
            UpdateBuilder list = new UpdateBuilder();
            // Code is written only when non-null, so a model with a null Code leaves the stored
            // Code untouched.
            if (model.Code != null)
                list.Set("Code", model.Code);
            // The next seven fields are written unconditionally, even when they hold type
            // defaults. A model filled in with only Code and CouponValue therefore still
            // overwrites Expiry, Qualification, Rebate, UseTimes and the rest with whatever values
            // it carries.
            list.Set("Expiry", model.Expiry);
            list.Set("Qualification", model.Qualification);
            list.Set("QualificationType", model.QualificationType);
            list.Set("Rebate", model.Rebate);
            list.Set("Since", model.Since);
            list.Set("Type", model.Type);
            list.Set("UseTimes", model.UseTimes);
            // CouponValue is skipped when null or empty, so an empty string can't clear the stored
            // value through this method.
            if(!string.IsNullOrEmpty(model.CouponValue))
            list.Set("CouponValue", model.CouponValue);
            //更新所有的文档  
            long q = dal.UpdateDocs(queryExpression, list);
            return q;
        }

        /// <summary>
        /// 更新所有字段
        /// </summary>
        /// <param name="model">model，自动映射为BsonDocument</param>
        /// <returns></returns>
        public long UpdateDocs(TB_Coupon model)
        {
            // Targets the document whose _id equals model.Id, so the model must carry the Id of a
            // stored coupon. It then follows the field rules of the overload above.
            long q = UpdateDocs(p => p.Id == model.Id, model);
            return q;
        }
        /// <summary>
        /// 更新部分数据
        /// </summary>
        /// <param name="query">筛选条件，例如： Query.EQ("_id", ObjectId.Parse("533f1ebdbbef2f187c11b4f8"))</param>
        /// <param name="update">Update更新语法，自动映射为BsonDocument</param>
        /// <returns>返回受影响的文档个数</returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            //同条件查询批量更新  
            long list = dal.UpdateDocs(query, update);
            // The caller builds the UpdateBuilder here, so the null and empty skipping rules of
            // the model-based UpdateDocs don't apply.
            return list;
        }

        /// <summary>
        /// 删除指定对象
        /// 删除单个或多个对象 如果使用Linq表达式在查出单个实体对象后使用Delete可以优化为fmdb.Delete(item)方式删除
        /// </summary>
        /// <param name="queryExpression">筛选条件lambda表达式</param>
        /// <returns>返回受影响的记录条数</returns>
        public long RemoveDocs(Expression<Func<TB_Coupon, bool>> queryExpression)
        {
            // The expression is the only filter, so a broad expression affects every coupon it
            // matches. The count comes from dal.RemoveDocs.
            long rev = dal.RemoveDocs(queryExpression);
            return rev;
        }

        /// <summary>
        /// 删除指定对象
        /// 删除单个或多个对象 如果使用Linq表达式在查出单个实体对象后使用Delete可以优化为fmdb.Delete(item)方式删除
        /// </summary>
        /// <param name="query">筛选条件，例如： Query.EQ("_id", ObjectId.Parse("533f1ebdbbef2f187c11b4f8"))</param>
        /// <returns>返回受影响的记录条数</returns>
        public long RemoveDocs(IMongoQuery query)
        {
            // Same as the expression form, with the filter given as an IMongoQuery such as
            // Query.EQ on _id.
            long rev = dal.RemoveDocs(query);
            return rev;
        }
        #endregion
    }
}
