/*
 * Wraps a BaseDAL bound to the "TB_Friend" collection so callers can create, read, page, update
 * and remove friend records without building driver sort or update objects themselves. The read
 * methods turn an optional field-to-direction dictionary into a SortByDocument, falling back to
 * _id descending, then hand the query, limit or page and field list to BaseDAL. UpdateDocs maps
 * the non-null fields of a TB_Friend onto an UpdateBuilder, and its single-argument overload
 * targets the document whose Id equals the model's. Results and counts come straight from BaseDAL.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_FriendDAL
    {
        /// <summary>
        /// The single BaseDAL instance that every method delegates to; the string names the
        /// collection it works on.
        /// </summary>
        BaseDAL<TB_Friend> dal = new BaseDAL<TB_Friend>("TB_Friend");
        
        /// <summary>
        /// 创建一个新的对象
        /// </summary>
        public TB_Friend Create(TB_Friend model)
        {
            //加入数据库
            model = dal.Insert(model);
            // Returns the value Insert hands back, not the original argument, so callers get
            // whatever BaseDAL produces.
            return model;
        }

        public IList<TB_Friend> Create(IList<TB_Friend> list)
        {
            //加入数据库
            list = dal.Insert(list);
            return list;
        }
       
        /// <summary>
        /// 获得一条数据
        /// </summary>
        public TB_Friend GetByID(string Id)
        {
            // Id must be text that ObjectId.Parse accepts. Because _id is unique, the limit of 1
            // with a descending sort just returns the one match, or null when there is none.
            SortByDocument sort = new SortByDocument().Add("_id", -1);
            var list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sort);
            if (list != null && list.Count > 0)
                return list[0];
            return null;
        }

        public TB_Friend GetByAccount(string Account)
        {
            // Account is not assumed unique. If two documents share it, sorting _id descending
            // with a limit of 1 returns the one with the larger _id.
            SortByDocument sort = new SortByDocument().Add("_id", -1);
            var list = dal.FindAsByWhere(p => p.Account == Account, 1, sort);
            if (list != null && list.Count > 0)
                return list[0];
            return null;
        }
        //搜索Friend表，根据指定的条件，返回最多limit条数据
        public IList<TB_Friend> FindAsByWhere(Expression<Func<TB_Friend, bool>> queryExpression, int limit, Dictionary<string, int> orderby=null, string[] fields = null)
        {
            // Each orderby entry maps a field name to a direction (1 ascending, -1 descending in
            // MongoDB). Entries are added in the dictionary's enumeration order, which becomes
            // their priority. A null or empty dictionary gives _id descending, so no orderby with
            // limit 10 returns the ten matches with the highest _id.
            SortByDocument sort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var v in orderby) {
                    sort.Add(v.Key, v.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }
            var list = dal.FindAsByWhere(queryExpression, limit, sort, fields);
            return list;
        }
        public IList<TB_Friend> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Builds the sort exactly as the expression overload does, for callers that already
            // hold a driver IMongoQuery.
            SortByDocument sort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var v in orderby)
                {
                    sort.Add(v.Key, v.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }
            var list = dal.FindAsByWhere(query, limit, sort, fields);
            return list;
        }
        
        //搜索表，根据指定的条件, 分页返回指定的字段数据
        public IList<TB_Friend> FindAsPage(Expression<Func<TB_Friend, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // As in FindAsByWhere, caller keys replace the default _id -1 sort.
            SortByDocument sort = new SortByDocument().Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                // The default key is dropped before the caller's keys are added. So orderby
                // {"Account": 1} sorts by Account ascending only, not by _id and then Account.
                sort.Remove("_id");
                foreach (var v in orderby)
                {
                    sort.Add(v.Key, v.Value);
                }
            }
            // recordCountcount is filled by BaseDAL, and BaseDAL also decides how page and
            // itemCount, both 0 by default, select the slice.
            IList<TB_Friend> list = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount, fields);
            return list;
        }
        public IList<TB_Friend> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby , int page = 0, int itemCount = 0, string[] fields=null)
        {
            SortByDocument sort = new SortByDocument().Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                sort.Remove("_id");
                foreach (var v in orderby)
                {
                    sort.Add(v.Key, v.Value);
                }
            }
            var list = dal.FindAsPage(query, out recordCountcount, sort, page, itemCount, fields);
            return list;
        }
        
        //修改指定项
        public long Update(Expression<Func<TB_Friend, bool>> queryExpression, List<object> vList, params Expression<Func<TB_Friend, object>>[] updateExpression)
        {
            // Passes the query, value list and field expressions to BaseDAL unchanged and returns
            // its count.
            var count = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return count;
        }

        public long  UpdateDocs(Expression<Func<TB_Friend, bool>> queryExpression, TB_Friend model)
        {
            var update = new UpdateBuilder();

                    // Each friend is added with AddToSetEachWrapped, so entries already stored are not
                    // duplicated; a null field is left untouched, not cleared.
                    if (model.Friends != null) update.AddToSetEachWrapped("Friends", model.Friends);
                    // When Account is non-null it is overwritten with a plain Set; when it is
                    // null, the stored value is kept.
                    if (model.Account != null) update.Set("Account", model.Account);
            

            var count = dal.UpdateDocs(queryExpression, update);
            return count;
        }

        public long UpdateDocs(TB_Friend model)
        {
            // Matches on model.Id, so the model must carry the Id of a stored document; the other
            // fields follow the null-skipping rules above.
            return UpdateDocs(p=>p.Id==model.Id, model);
        }

        //修改符合条件的任何一项
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // Raw variant that applies any caller-built UpdateBuilder to the documents matching
            // query.
            var count = dal.UpdateDocs(query, update);
            return count;
        }

        public long RemoveDocs(Expression<Func<TB_Friend, bool>> queryExpression)
        {
            // Deletes the documents matching the expression and returns BaseDAL's count.
            var count = dal.RemoveDocs(queryExpression);
            return count;
        }

        public List<string> getDistinct(string key, IMongoQuery query = null)
        {
            // Delegates to BaseDAL for the distinct values of the named field; query is optional
            // and passed through as given.
            return dal.getDistinct(key, query);
        }

    }
 }
