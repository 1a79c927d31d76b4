/*
 * Wraps a BaseDAL<TB_IMChatGroup> bound to the "TB_IMChatGroup" collection and passes create,
 * read, paged read, update and delete calls on to it. Read methods turn an optional
 * field-to-direction dictionary into a SortByDocument, using _id descending when none is given,
 * before calling the matching BaseDAL overload. GetByUserId finds the groups whose GroupUser array
 * holds a given user. The model-based UpdateDocs writes only the fields set on the model, and its
 * single-argument overload targets the stored group by the model's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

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
    public class TB_IMChatGroupDAL
    {
        /// <summary>
        /// 获取数据库操作
        /// </summary>
        //两个泛型参数的含义是指定集合中每行数据的数据类型是哪种，由于初次运行时该方法一定会执行，所以该值为集合内每行数据类型的集合name初始值有效  
        private BaseDAL<TB_IMChatGroup> dal = new BaseDAL<TB_IMChatGroup>("TB_IMChatGroup");
        #region CURD
        /// <summary>
        /// 添加Bpo数据
        /// </summary>
        /// <param name="model">Bpo数据对象</param>
        public TB_IMChatGroup Create(TB_IMChatGroup model)
        {
            //调用BaseDAL中的Insert方法完成数据的插入  
            model = dal.Insert(model);
            // model is reassigned to what dal.Insert returns, so callers should use the returned
            // reference rather than the argument.
            return model;
        }

        /// <summary>
        /// 根据条件查询指定Bpo数据
        /// </summary>
        /// <param name="Id">Bpo数据ID</param>
        /// <returns>返回Bpo数据对象</returns>
        public TB_IMChatGroup GetByID(string Id)
        {
            //下面是单个条件，实际项目中可能需要多个条件检索   
            SortByDocument sort = new SortByDocument { { "_id", -1 } }; //降序  IMongoSortBy

            // ObjectId.Parse throws when Id is not a valid ObjectId string, so a malformed Id
            // gives an exception, not null. Because _id is unique, limit 1 fetches the single
            // match.
            IList<TB_IMChatGroup> list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sort);
            // A null list and an empty list both become null, so one null check covers "not
            // found".
            if (list != null && list.Count > 0) return list[0];
            else return null;
        }

        /// <summary>
        /// Returns the groups that list userId as a member, greatest _id first. Unlike GetByID, the
        /// list from dal is returned as is, with no null check.
        /// </summary>
        public IList<TB_IMChatGroup> GetByUserId(string userId)
        {
            //下面是单个条件，实际项目中可能需要多个条件检索   
            SortByDocument sort = new SortByDocument { { "_id", -1 } }; //降序  IMongoSortBy

            // GroupUser is a string array, so Contains matches a group when any element equals
            // userId. The limit here is 0 rather than the 1 used by GetByID.
            IList<TB_IMChatGroup> list = dal.FindAsByWhere(p => p.GroupUser.Contains(userId),0, sort);
            return list;
        }

        /// <summary>
        /// Expression-based read with a caller-chosen order; limit and fields are passed on
        /// unchanged, with fields naming the fields to return.
        /// </summary>
        public IList<TB_IMChatGroup> FindAsByWhere(Expression<Func<TB_IMChatGroup, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            //判断是否有排序条件  
            SortByDocument sort = new SortByDocument();
            // A null or empty dictionary falls back to _id descending. A non-empty one replaces it
            // fully, with no _id tiebreak added.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    // Keys are field names and values are directions, 1 ascending or -1
                    // descending, added in dictionary enumeration order. For example,
                    // {"CreateDate": -1, "GroupName": 1} sorts by CreateDate descending, then
                    // GroupName ascending.
                    sort.Add(item.Key, item.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }
            IList<TB_IMChatGroup> list = dal.FindAsByWhere(queryExpression, limit, sort, fields);
            return list;
        }

        /// <summary>
        /// Same as the expression overload, with a prebuilt IMongoQuery as the filter so that
        /// conditions from the Query builder can be used.
        /// </summary>
        public IList<TB_IMChatGroup> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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
            IList<TB_IMChatGroup> list = dal.FindAsByWhere(query, limit, sort, fields);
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
        public IList<TB_IMChatGroup> FindAsPage(Expression<Func<TB_IMChatGroup, bool>> queryExpression, out long recordCountcount,
           Dictionary<string, int> orderby,
            int page = 0, int itemCount = 0,
              string[] fields = null)
        {
            //判断是否有排序条件  
            SortByDocument sort = new SortByDocument();
            // Same sort rule as above. page and itemCount default to 0 and are passed on without
            // any range check here.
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
            IList<TB_IMChatGroup> list = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount, fields);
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
        public IList<TB_IMChatGroup> FindAsPage(IMongoQuery query, out long recordCountcount,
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
            // The total match count is returned through the out parameter set by dal.FindAsPage,
            // along with the page of items.
            IList<TB_IMChatGroup> list = dal.FindAsPage(query, out recordCountcount, sort, page, itemCount, fields);
            return list;

        }


        /// <summary>
        /// 更新部分数据
        /// </summary>
        /// <param name="queryExpression">筛选条件lambda表达式</param>
        /// <param name="vList">参数集合</param>
        /// <param name="updateExpression">要更新的字段lambda表达式集合</param>
        /// <returns>返回受影响的记录条数</returns>
        public long Update(Expression<Func<TB_IMChatGroup, bool>> queryExpression,
             List<object> vList,
             params Expression<Func<TB_IMChatGroup, object>>[] updateExpression)
        {
            // vList values and updateExpression selectors are passed on unchanged and unchecked.
            // The count returned is the one dal.UpdateDocs reports.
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
            Expression<Func<TB_IMChatGroup, bool>> queryExpression,
            TB_IMChatGroup model)
        {

            //建立更新的Expression表达式  list中记录的是all语句要更改的属性值  
            UpdateBuilder list = new UpdateBuilder();
            // Each field is written only when set on the model. A model holding only GroupName
            // changes just the stored name and leaves every other field as it is.
            if (model.GroupName != null)
                list.Set("GroupName", model.GroupName);
            // A null CreateUser keeps the stored creator, so this method cannot clear it.
            if (model.CreateUser != null)
                list.Set("CreateUser", model.CreateUser);
            // GroupUser is written as a whole array, replacing the stored member list rather than
            // adding to it. If the stored list is [a, b] and the model holds [c], the result is
            // [c]. An empty array still overwrites, and only null leaves the list alone.
            if (model.GroupUser != null)
                list.SetWrapped<string[]>("GroupUser", model.GroupUser);
            // CreateDate is written only when set; a model left at the DateTime default keeps the
            // stored date.
            if (model.CreateDate != default(DateTime))
                list.Set("CreateDate", model.CreateDate);
            //更新所有的文档  
            long q = dal.UpdateDocs(queryExpression, list);
            return q;
        }

        /// <summary>
        /// 更新所有字段
        /// </summary>
        /// <param name="model">model，自动映射为BsonDocument</param>
        /// <returns></returns>
        public long UpdateDocs(TB_IMChatGroup model)
        {
            // Targets the group whose _id equals model.Id, so the model must carry a stored
            // group's Id. It then follows the set-only-when-present rules above.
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
            // The caller builds the UpdateBuilder directly, so the null and default checks of the
            // model-based UpdateDocs don't apply.
            return list;
        }

        /// <summary>
        /// 删除指定对象
        /// 删除单个或多个对象 如果使用Linq表达式在查出单个实体对象后使用Delete可以优化为fmdb.Delete(item)方式删除
        /// </summary>
        /// <param name="queryExpression">筛选条件lambda表达式</param>
        /// <returns>返回受影响的记录条数</returns>
        public long RemoveDocs(Expression<Func<TB_IMChatGroup, bool>> queryExpression)
        {
            // The expression is the only filter, so every group it matches is affected. The count
            // comes from dal.RemoveDocs.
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
