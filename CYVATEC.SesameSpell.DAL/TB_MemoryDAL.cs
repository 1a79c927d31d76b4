/*
 * Wraps a generic BaseDAL bound to the TB_Memory MongoDB collection. It turns the optional
 * Dictionary<string,int> sort specs that callers pass into SortByDocument values and forwards each
 * create, read, update, delete, batch insert, find-and-modify and distinct call to one private
 * instance. Reads sort on _id descending by default, and a non-empty orderby replaces that default
 * rather than extending it. Updates built from a model write only the Matrix field, and updates
 * and removals return the count that BaseDAL reports. No call order is needed beyond construction,
 * which creates the BaseDAL in the field initializer.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MongoDB.Driver;
using MongoDB.Bson;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// 图像矩阵表
    /// </summary>
    public class TB_MemoryDAL
    {
        /// <summary>
        /// Each TB_MemoryDAL instance creates its own BaseDAL for the collection named "TB_Memory",
        /// and every method below goes through this one field.
        /// </summary>
        private BaseDAL<CYVATEC.SesameSpell.Entity.TB_Memory> dal = new BaseDAL<CYVATEC.SesameSpell.Entity.TB_Memory>("TB_Memory");
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public CYVATEC.SesameSpell.Entity.TB_Memory Create(CYVATEC.SesameSpell.Entity.TB_Memory model)
        {
            // The entity handed back is whatever BaseDAL.Insert returns, assigned over the model
            // parameter before it is returned.
            model = dal.Insert(model);
            return model;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public CYVATEC.SesameSpell.Entity.TB_Memory GetByID(string Id)
        {
            // With limit 1 and an equality match on the unique _id, this sort cannot change which
            // document comes back; it only fills BaseDAL's sort argument.
            SortByDocument orderby = new SortByDocument{
                {"_id", -1}
            };
            // The string Id is turned into an ObjectId with ObjectId.Parse inside the filter
            // expression, and limit 1 caps the result at one document.
            var list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, orderby, null);
            // No match gives null rather than an empty list, and the null check covers BaseDAL
            // returning no list at all.
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else return null;
        }

        /// <summary>
        /// 查询一组符合指定表达式的文档
        /// </summary>
        public IList<CYVATEC.SesameSpell.Entity.TB_Memory> FindAsByWhere(Expression<Func<CYVATEC.SesameSpell.Entity.TB_Memory, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Keys are added in dictionary enumeration order, which sets their sort priority:
            // {"Key":1,"_id":-1} sorts by Key ascending, then _id descending. A null or empty
            // orderby gives _id descending alone.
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
            // limit and fields pass through untouched, so BaseDAL decides what a zero limit or a
            // null field list means.
            IList<CYVATEC.SesameSpell.Entity.TB_Memory> list = dal.FindAsByWhere(queryExpression, limit, order, fields);
            return list;
        }

        /// <summary>
        /// 查询一组符合指定表达式的文档
        /// </summary>
        public IList<CYVATEC.SesameSpell.Entity.TB_Memory> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // This applies the same sort rule as the expression overload, for callers holding a
            // raw IMongoQuery such as one built with Query.EQ.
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
            IList<CYVATEC.SesameSpell.Entity.TB_Memory> list = dal.FindAsByWhere(query, limit, order, fields);
            return list;
        }

        /// <summary>
        /// 查询一页数据
        /// </summary>
        public IList<CYVATEC.SesameSpell.Entity.TB_Memory> FindAsPage(Expression<Func<CYVATEC.SesameSpell.Entity.TB_Memory, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Caller keys replace the default _id descending sort. For example, {Key: 1} gives
            // {Key: 1}.
            var order = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // Dropping _id before the caller keys are added means an orderby of {"_id": 1}
                // yields {_id: 1} alone, not a descending _id key followed by an ascending one.
                order.Remove("_id");
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    order.Add(item.Key, item.Value);
                }
            }
            // BaseDAL.FindAsPage assigns recordCountcount. page and itemCount default to 0 and are
            // passed as given, so BaseDAL decides how 0 is treated.
            IList<CYVATEC.SesameSpell.Entity.TB_Memory> list = dal.FindAsPage(queryExpression, out recordCountcount, order, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// 查询一页数据
        /// </summary>
        public IList<CYVATEC.SesameSpell.Entity.TB_Memory> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // As in the expression overload, caller keys replace the default _id descending key.
            var order = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                order.Remove("_id");
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    order.Add(item.Key, item.Value);
                }
            }
            // The count and paging arguments pass through exactly as in the expression overload.
            IList<CYVATEC.SesameSpell.Entity.TB_Memory> list = dal.FindAsPage(query, out recordCountcount, order, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 更新多个文档内容,符合<see>queryExpression</see>查询表达式的文档;结果返回影响文档条数。
        /// </summary>
        public long Update(Expression<Func<CYVATEC.SesameSpell.Entity.TB_Memory, bool>> queryExpression, List<object> vList, params Expression<Func<CYVATEC.SesameSpell.Entity.TB_Memory, object>>[] updateExpression)
        {
            // vList and updateExpression go unchanged to BaseDAL.UpdateDocs, and its long result
            // is returned as is.
            long resID = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return resID;
        }


        /// <summary>
        /// 修改一条数据
        /// </summary>
        public long UpdateDocs(Expression<Func<CYVATEC.SesameSpell.Entity.TB_Memory, bool>> queryExpression, CYVATEC.SesameSpell.Entity.TB_Memory model)
        {
            // Only Matrix is copied from the model, so this method cannot change or clear any
            // other field of the matched documents.
            var builder = new UpdateBuilder();

            // When Matrix is null, the builder stays empty and is still passed to
            // BaseDAL.UpdateDocs.
            if (model.Matrix != null)
                builder.SetWrapped("Matrix", model.Matrix);
          
            long resID = dal.UpdateDocs(queryExpression, builder);
            return resID;
        }

        /// <summary>
        /// 修改一条数据
        /// </summary>
        public long UpdateDocs(CYVATEC.SesameSpell.Entity.TB_Memory model)
        {
            // This matches the document whose _id equals model.Id, then applies the Matrix-only
            // update above.
            return UpdateDocs(p => p.Id == model.Id, model);
        }

        /// <summary>
        /// 更新多个文档内容,符合<see>queryExpression</see>查询表达式的文档;结果返回影响文档条数。
        /// </summary>
        public long Update(Expression<Func<CYVATEC.SesameSpell.Entity.TB_Memory, bool>> queryExpression, IMongoUpdate update)
        {
            // Any prebuilt IMongoUpdate is accepted here, so fields other than Matrix can be set.
            long resID = dal.UpdateDocs(queryExpression, update);
            return resID;
        }

        /// <summary>
        /// 更新多个文档内容,符合<see>queryExpression</see>查询表达式的文档;结果返回影响文档条数。
        /// update.Set("FirstName", "John").Unset("LastName").Set("Details.Age", 28);
        /// </summary>
        public long Update(IMongoQuery query, IMongoUpdate update)
        {
            long resID = dal.UpdateDocs(query, update);
            return resID;
        }

        /// <summary>
        /// 从collection中删除所有的匹配 （文档） <paramref name="queryExpression"/>。如果这个文档是一个成员的分片 collection,这个功能将不支持 （对） justOne 选项。
        /// </summary>
        public long RemoveDocs(Expression<Func<CYVATEC.SesameSpell.Entity.TB_Memory, bool>> queryExpression)
        {
            // BaseDAL's removal count is returned, and an expression that matches everything
            // removes every document in TB_Memory.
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
        /// 插入图像数据
        /// </summary>
        public IList<CYVATEC.SesameSpell.Entity.TB_Memory> InsertBatch(IList<CYVATEC.SesameSpell.Entity.TB_Memory> t)
        {
           // The whole list goes to BaseDAL.Insert in one call, and the list it returns is handed
           // back unchanged.
           return dal.Insert(t);
            
        }
        /// <summary>
        /// 按排序查找并修改一个文档
        /// </summary>
        public bool FindAndModify(IMongoQuery query, IMongoUpdate update, Dictionary<string, int> orderby = null)
        {
            // When several documents match, this sort decides which one is modified; with the
            // default _id descending, that is the document with the highest _id.
            var order = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> item in orderby)
                {
                    order.Add(item.Key, item.Value);
                }
            }
            else
            {
                order.Add("_id", -1);
            }
             // The bool is whatever BaseDAL.FindAndModify reports.
             return dal.FindAndModify(query, update, order);
        }
        /// <summary>
        /// 查找所有key值
        /// </summary>
        public List<string> FindKey()
        {
            // Query.Null applies no filter, so distinct Key values are gathered over the whole
            // collection.
            IMongoQuery query = Query.Null;
            return dal.getDistinct("Key", query);
        }
    }
}
