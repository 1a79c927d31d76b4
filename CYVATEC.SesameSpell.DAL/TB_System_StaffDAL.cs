/*
 * Wraps one BaseDAL bound to the "TB_System_Staff" collection and exposes create, lookup, paged
 * query, update and delete operations for staff records. Lookups by Id or JobNumber fetch one
 * document sorted by _id descending, so the newest match wins. Other queries use the caller's sort
 * keys, or _id descending when none are given. The model-based update writes some fields every
 * time, writes others only when they are present, and turns a null Department_Zu into an empty
 * string. It then sends the whole set of changes to the shared dal in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;


namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// 自动生成DAL层类TB_System_StaffDAL
    /// </summary>
    public class TB_System_StaffDAL
    {
        /// <summary>
        /// The only state in the class; every method reaches the "TB_System_Staff" collection
        /// through this one BaseDAL instance.
        /// </summary>
        private BaseDAL<TB_System_Staff> dal = new BaseDAL<TB_System_Staff>("TB_System_Staff");

        #region 增
        /// <summary>
        /// 增加自动生成 TB_System_Staff
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_System_Staff Create(TB_System_Staff model)
        {
            // The parameter is reassigned to whatever Insert returns, so callers should use the
            // returned object.
            model = dal.Insert(model);
            return model;
        }


        /// <summary>
        /// 批量增加自动生成 TB_System_Staff
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public IList<TB_System_Staff> Create(IList<TB_System_Staff> list)
        {
            // As with the single insert, the result is the list Insert hands back.
            list = dal.Insert(list);
            return list;
        }
        #endregion

        #region 查
        /// <summary>
        /// 根据ID获取数据库 TB_System_Staff
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_System_Staff GetByID(string Id)
        {
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };
            // Id must be a string that ObjectId.Parse accepts; with limit 1 and _id descending, at
            // most one document comes back.
            var list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sortby, null);
            if (list != null && list.Count > 0) return list[0];
            return null;
        }
        /// <summary>
        /// 根据查询JobNumber
        /// </summary>
        /// <param name="JobNumber"></param>
        /// <returns></returns>
        public TB_System_Staff GetByJobNumber(string JobNumber)
        {
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };
            // JobNumber is matched exactly; if two staff share a number, the one with the greater
            // ObjectId is returned.
            var list = dal.FindAsByWhere(p => p.JobNumber == JobNumber, 1, sortby, null);
            // Null when nothing matches.
            if (list != null && list.Count > 0) return list[0];
            return null;
        }
        /// <summary>
        /// 单条查询TB_System_Staff
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <returns></returns>
        public IList<TB_System_Staff> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_System_Staff, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Starts empty so that either the caller's keys or the default _id key fill it, never
            // both.
            var sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                // Keys are added in the dictionary's enumeration order; for example {"EntryTime":
                // -1, "Name": 1} sorts by latest EntryTime, then Name ascending.
                foreach (var s in orderby)
                {
                    sortby.Add(s.Key, s.Value);
                }
            }
            else
            {
                // A null or empty orderby means newest first.
                sortby.Add("_id", -1);
            }
            var list = dal.FindAsByWhere(queryExpression, limit, sortby, fields);
            return list;
        }

        /// <summary>
        /// 单条查询TB_System_Staff
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <returns></returns>
        public IList<TB_System_Staff> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var s in orderby)
                {
                    sortby.Add(s.Key, s.Value);
                }
            }
            else
            {
                sortby.Add("_id", -1);
            }
            // Same sort rules as the expression overload; only the filter type differs.
            var list = dal.FindAsByWhere(query, limit, sortby, fields);
            return list;
        }

        /// <summary>
        /// 分页查询TB_System_Staff
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <returns></returns>
        public IList<TB_System_Staff> FindAsPage(System.Linq.Expressions.Expression<Func<TB_System_Staff, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // As in FindAsByWhere, caller keys replace the default _id descending sort.
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // Removing the default also keeps a caller-supplied "_id" key from being added
                // twice.
                sortby.Remove("_id");
                foreach (var s in orderby)
                {
                    sortby.Add(s.Key, s.Value);
                }
            }
            // Paging values and the out count go through dal.FindAsPage unchanged.
            return dal.FindAsPage(queryExpression, out recordCountcount, sortby, page, itemCount, fields);
        }

        /// <summary>
        /// 分页查询TB_System_Staff
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <returns></returns>
        public IList<TB_System_Staff> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Same order as the expression overload.
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                sortby.Remove("_id");
                foreach (var s in orderby)
                {
                    sortby.Add(s.Key, s.Value);
                }
            }
            return dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields);
        }
        #endregion

        #region 改

        public long Update(System.Linq.Expressions.Expression<Func<TB_System_Staff, bool>> queryExpression, List<object> vList, params System.Linq.Expressions.Expression<Func<TB_System_Staff, object>>[] updateExpression)
        {
            // The values and field expressions go to dal.UpdateDocs together; the result is its
            // reported count.
            long count = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return count;
        }

        /// <summary>
        /// 更新一条数据TB_System_Staff
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_System_Staff, bool>> queryExpression, TB_System_Staff model)
        {
            var updatebuilder = new UpdateBuilder();
            // A null Name leaves the stored name as it is.
            if (model.Name != null)
                updatebuilder.Set("Name", model.Name);
            //gendert不会为null，bool类型不允许为null
            updatebuilder.Set("Gender", model.Gender);
            // EntryTime and DepartureTime are written on every call, so whatever the model holds
            // overwrites the stored values.
            updatebuilder.Set("EntryTime", model.EntryTime);
            updatebuilder.Set("DepartureTime", model.DepartureTime);
            // Unlike Name, a null Department_Zu is not skipped: it is written as an empty string,
            // which clears the stored value.
            if (model.Department_Zu != null)
                updatebuilder.Set("Department_Zu", model.Department_Zu);
            else
                updatebuilder.Set("Department_Zu", "");
            // Department must be non-null because ToArray is called on it unconditionally; the
            // array replaces the stored Department as a whole.
            updatebuilder.SetWrapped("Department", model.Department.ToArray());
            // IsDepManger is always written, like Gender.
            updatebuilder.Set("IsDepManger", model.IsDepManger);
            // Both null and empty JobNumber are skipped, so an empty string cannot clear the
            // stored number.
            if (!string.IsNullOrEmpty(model.JobNumber))
                updatebuilder.Set("JobNumber", model.JobNumber);
            // A null Post leaves the stored post unchanged.
            if (model.Post != null)
                updatebuilder.Set("Post", model.Post);
            // All the collected settings go out in one UpdateDocs call.
            var count = dal.UpdateDocs(queryExpression, updatebuilder);
            return count;
        }

        /// <summary>
        /// 更新一条数据TB_System_Staff
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(TB_System_Staff model)
        {
            // Matches on the model's own Id, so the model must carry the Id of the stored record;
            // the update rules above apply in full.
            long count = UpdateDocs(p => p.Id == model.Id, model);
            return count;
        }

        /// <summary>
        /// 更新数据TB_System_Staff
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <param name="update">the update document</param>
        /// <returns>更新的数量</returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // Passes the caller's raw query and update through with no field filtering.
            long count = dal.UpdateDocs(query, update);
            return count;
        }

        #endregion

        #region 删
        /// <summary>
        /// 删除表TB_System_Staff的数据
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <returns>删除的数量</returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_System_Staff, bool>> queryExpression)
        {
            // Returns the count reported by dal.RemoveDocs for every document the expression
            // matches.
            long count = dal.RemoveDocs(queryExpression);
            return count;
        }

        /// <summary>
        /// 删除表TB_System_Staff的数据
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <returns>删除的数量</returns>
        public long RemoveDocs(IMongoQuery query)
        {
            // Same as the expression overload but with a raw IMongoQuery filter.
            long count = dal.RemoveDocs(query);
            return count;
        }
        #endregion

    }
}
