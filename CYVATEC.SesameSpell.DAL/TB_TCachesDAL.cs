/*
 * Gives access to the TB_TCaches MongoDB collection through a private BaseDAL, converting caller
 * sort dictionaries into SortByDocument values and passing queries, updates and removals straight
 * to it. Reads sort on _id descending unless a non-empty orderby is given, which then replaces
 * that default. Model-based updates write only Matrix. Unlike TB_MemoryDAL, they skip the database
 * call and return 0 when Matrix is null. The raw-query Update here takes an UpdateBuilder rather
 * than a general IMongoUpdate, and FindKey lists distinct Key values across the whole collection.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MongoDB.Bson;
using MongoDB.Driver.Builders;
using MongoDB.Driver;
namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// 内容名称字典表
    /// </summary>
    public class TB_TCachesDAL
    {
        /// <summary>
        /// Each TB_TCachesDAL instance creates its own BaseDAL for the collection named
        /// "TB_TCaches", and every method below goes through it.
        /// </summary>
        private BaseDAL<CYVATEC.SesameSpell.Entity.TB_TCaches> dal = new BaseDAL<CYVATEC.SesameSpell.Entity.TB_TCaches>("TB_TCaches");
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public CYVATEC.SesameSpell.Entity.TB_TCaches Create(CYVATEC.SesameSpell.Entity.TB_TCaches model)
        {
            // The caller gets back whatever BaseDAL.Insert returns, assigned over the model
            // parameter first.
            model = dal.Insert(model);
            return model;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public CYVATEC.SesameSpell.Entity.TB_TCaches GetByID(string Id)
        {
            // With limit 1 and an equality match on the unique _id, this sort cannot change the
            // result; it only fills BaseDAL's sort argument.
            SortByDocument orderby = new SortByDocument{
                {"_id", -1}
            };
            var list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, orderby, null);
            // A missing document, or a null list from BaseDAL, gives null rather than an
            // exception.
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else return null;
        }

        /// <summary>
        /// 查询一组符合指定表达式的文档
        /// </summary>
        public IList<CYVATEC.SesameSpell.Entity.TB_TCaches> FindAsByWhere(Expression<Func<CYVATEC.SesameSpell.Entity.TB_TCaches, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Keys keep dictionary enumeration order as their priority, so {"Key":1,"_id":-1}
            // sorts by Key, then _id descending. A null or empty orderby gives _id descending
            // alone.
            var order = new SortByDocument ();
            if (orderby != null && orderby.Count> 0)
            {
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    order.Add (item.Key, item.Value);
                }
            }else{
                order.Add ("_id" , -1);
            }
            // limit and fields are passed untouched, leaving BaseDAL to interpret a zero limit or
            // null field list.
            IList<CYVATEC.SesameSpell.Entity.TB_TCaches> list = dal.FindAsByWhere(queryExpression, limit, order, fields);
            return list;
        }

        /// <summary>
        /// 查询一组符合指定表达式的文档
        /// </summary>
        public IList<CYVATEC.SesameSpell.Entity.TB_TCaches> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // This follows the same sort rule as the expression overload, for a prebuilt
            // IMongoQuery.
            var order = new SortByDocument ();
            if (orderby != null && orderby.Count> 0)
            {
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    order.Add (item.Key, item.Value);
                }
            }else{
                order.Add ("_id" , -1);
            }
            IList<CYVATEC.SesameSpell.Entity.TB_TCaches> list = dal.FindAsByWhere(query, limit, order, fields);
            return list;
        }

        /// <summary>
        /// 查询一页数据
        /// </summary>
        public IList<CYVATEC.SesameSpell.Entity.TB_TCaches> FindAsPage(Expression<Func<CYVATEC.SesameSpell.Entity.TB_TCaches, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // As in FindAsByWhere, caller keys replace the default _id descending sort. For
            // example, orderby {Key: 1} gives {Key: 1}.
            var order = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // Removing _id first means an orderby of {"_id": 1} yields {_id: 1} alone rather
                // than a second, conflicting _id key.
                order.Remove("_id");
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    order.Add(item.Key, item.Value);
                }
            }
            // BaseDAL.FindAsPage sets recordCountcount. page and itemCount, default 0, are passed
            // as given.
            IList<CYVATEC.SesameSpell.Entity.TB_TCaches> list = dal.FindAsPage(queryExpression, out recordCountcount, order, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// 查询一页数据
        /// </summary>
        public IList<CYVATEC.SesameSpell.Entity.TB_TCaches> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // As in the expression overload, orderby replaces the default _id descending sort.
            var order = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                order.Remove("_id");
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    order.Add(item.Key, item.Value);
                }
            }
            IList<CYVATEC.SesameSpell.Entity.TB_TCaches> list = dal.FindAsPage(query, out recordCountcount, order, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 更新多个文档内容,符合<see>queryExpression</see>查询表达式的文档;结果返回影响文档条数。
        /// </summary>
        public long Update(Expression<Func<CYVATEC.SesameSpell.Entity.TB_TCaches, bool>> queryExpression, List<object> vList, params Expression<Func<CYVATEC.SesameSpell.Entity.TB_TCaches, object>>[] updateExpression)
        {
            // vList and updateExpression go unchanged to BaseDAL.UpdateDocs, and its result is
            // returned directly.
            long resID = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return resID;
        }


        /// <summary>
        /// 修改一条数据
        /// </summary>
        public long UpdateDocs(Expression<Func<CYVATEC.SesameSpell.Entity.TB_TCaches, bool>> queryExpression, CYVATEC.SesameSpell.Entity.TB_TCaches model)
        {
            // Matrix is the one property this method writes; other properties on model are never
            // sent.
            var builder = new UpdateBuilder();

            // A null Matrix leaves nothing to write, so nothing is sent and 0 is returned.
            if (model.Matrix != null)
                builder.SetWrapped("Matrix", model.Matrix);
            else
                return 0;
          
            // This is reached only with Matrix set, so the update always carries exactly that one
            // $set.
            long resID = dal.UpdateDocs(queryExpression, builder);
            return resID;
        }

        /// <summary>
        /// 修改一条数据
        /// </summary>
        public long UpdateDocs(CYVATEC.SesameSpell.Entity.TB_TCaches model)
        {
            // This matches the document whose _id equals model.Id and applies the Matrix-only
            // update, returning 0 without a database call when Matrix is null.
            return UpdateDocs(p => p.Id == model.Id, model);
        }

        /// <summary>
        /// 更新多个文档内容,符合<see>queryExpression</see>查询表达式的文档;结果返回影响文档条数。
        /// update.Set("FirstName", "John").Unset("LastName").Set("Details.Age", 28);
        /// </summary>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // A concrete UpdateBuilder is required, such as one produced by chained Update.Set
            // calls, and BaseDAL's affected-document count is returned.
            long resID = dal.UpdateDocs(query, update);
            return resID;
        }

        /// <summary>
        /// 从collection中删除所有的匹配 （文档） <paramref name="queryExpression"/>。如果这个文档是一个成员的分片 collection,这个功能将不支持 （对） justOne 选项。
        /// </summary>
        public long RemoveDocs(Expression<Func<CYVATEC.SesameSpell.Entity.TB_TCaches, bool>> queryExpression)
        {
            // BaseDAL's removal count is returned, and an always-true expression empties
            // TB_TCaches.
            long resID = dal.RemoveDocs(queryExpression);
            return resID;
        }

        /// <summary>
        /// 从collection中删除所有的匹配IMonogQuery条件 （文档）
        /// </summary>
        public long RemoveDocs(IMongoQuery query)
        {
            long resID = dal.RemoveDocs(query);
            return resID;
        }
        /// <summary>
        /// 查找所有的键值
        /// </summary>
        public List<string> FindKey()
        { 
            // Query.Null applies no filter, so distinct Key values come from every document in the
            // collection.
            IMongoQuery query = Query.Null;
            return dal.getDistinct("Key", query);
        }

    }
}
