/*
 * Gives callers of the "TB_IMMessage" collection create, lookup, search, page, update and remove
 * operations, each delegating to one BaseDAL instance. Reads build a SortByDocument from an
 * optional field-to-direction dictionary, defaulting to _id descending, before passing on the
 * query, limit or page and field list. UpdateDocs turns a TB_IMMessage into an UpdateBuilder. Most
 * fields are written only when non-null, while Status and Time are written on every call. The
 * single-argument UpdateDocs targets the document whose Id equals the model's.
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
    public class TB_IMMessageDAL
    {
        /// <summary>
        /// Shared by all methods; the string selects the collection.
        /// </summary>
        BaseDAL<TB_IMMessage> dal = new BaseDAL<TB_IMMessage>("TB_IMMessage");
        


        public TB_IMMessage Create(TB_IMMessage model)
        {
            //加入数据库
            model = dal.Insert(model);
            // Returns Insert's result rather than the model that was passed in.
            return model;
        }
       
        public TB_IMMessage GetByID(string Id)
        {
            // Id must be text that ObjectId.Parse accepts. Because _id is unique, at most one
            // message comes back, or null when there is no match.
            SortByDocument sort = new SortByDocument().Add("_id", -1);
            var list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sort);
            if (list != null && list.Count > 0)
                return list[0];
            return null;
        }

        //搜索IMMessage表，根据指定的条件，返回最多limit条数据
        public IList<TB_IMMessage> FindAsByWhere(Expression<Func<TB_IMMessage, bool>> queryExpression, int limit, Dictionary<string, int> orderby=null, string[] fields = null)
        {
            // Caller entries, each a field name mapped to 1 or -1, replace the default _id
            // descending sort and are added in dictionary enumeration order, which sets their
            // priority. For example, no orderby with limit 20 returns the 20 matching messages
            // with the highest _id.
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
        public IList<TB_IMMessage> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same sort rules, applied to a prebuilt IMongoQuery.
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
        public IList<TB_IMMessage> FindAsPage(Expression<Func<TB_IMMessage, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Caller keys replace the default _id -1 sort; without them paging runs highest _id
            // first.
            SortByDocument sort = new SortByDocument().Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                sort.Remove("_id");
                foreach (var v in orderby)
                {
                    sort.Add(v.Key, v.Value);
                }
            }
            IList<TB_IMMessage> list = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount, fields);
            return list;
        }
        public IList<TB_IMMessage> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby , int page = 0, int itemCount = 0, string[] fields=null)
        {
            // With orderby {"Time": -1}, the _id key is removed first, leaving Time descending as
            // the only key. recordCountcount, page and itemCount are handled by BaseDAL.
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
        public long Update(Expression<Func<TB_IMMessage, bool>> queryExpression, List<object> vList, params Expression<Func<TB_IMMessage, object>>[] updateExpression)
        {
            // Passes the query, values and field expressions to BaseDAL unchanged and returns its
            // count.
            var count = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return count;
        }

        public long  UpdateDocs(Expression<Func<TB_IMMessage, bool>> queryExpression, TB_IMMessage model)
        {
            var update = new UpdateBuilder();

                        // Matrix goes through SetWrapped, so the object is written whole as the
                        // field value. The other reference fields use Set and are skipped when
                        // null, which keeps their stored values.
                        if (model.Matrix != null) update.SetWrapped("Matrix", model.Matrix);
                        if (model.RecipientsId != null) update.Set("RecipientsId", model.RecipientsId);
                        if (model.Recipients != null) update.Set("Recipients", model.Recipients);
                        if (model.SenderId != null) update.Set("SenderId", model.SenderId);
                        if (model.Sender != null) update.Set("Sender", model.Sender);
                        if (model.SrcLangCode != null) update.Set("SrcLangCode", model.SrcLangCode);
                        if (model.SrcLangTxt != null) update.Set("SrcLangTxt", model.SrcLangTxt);
                        // Status and Time have no null check and are written on every call. A
                        // model meant to change only Sender, for instance, still overwrites both
                        // with whatever values it holds.
                        update.Set("Status", model.Status);
                        if (model.TgtLangCode != null) update.Set("TgtLangCode", model.TgtLangCode);
                        update.Set("Time", model.Time);
                        if (model.Group != null) update.Set("Group", model.Group);
            

            var count = dal.UpdateDocs(queryExpression, update);
            return count;
        }

        public long UpdateDocs(TB_IMMessage model)
        {
            // Matches on model.Id; if that Id matches no document, nothing is updated and
            // BaseDAL's count is returned.
            return UpdateDocs(p=>p.Id==model.Id,  model);
        }

        //修改符合条件的任何一项
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // Raw variant that applies any caller-built UpdateBuilder to the documents matching
            // query.
            var count = dal.UpdateDocs(query, update);
            return count;
        }

        public long RemoveDocs(Expression<Func<TB_IMMessage, bool>> queryExpression)
        {
            // Deletes the messages matching the expression and returns BaseDAL's count.
            var count = dal.RemoveDocs(queryExpression);
            return count;
        }

    }
 }
