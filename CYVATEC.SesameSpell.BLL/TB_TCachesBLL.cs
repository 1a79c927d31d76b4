/*
 * Gives business-layer access to translation-cache records in MongoDB. Each record holds a Key, an
 * IsChat flag and a Matrix of texts by language code. Nearly every method forwards unchanged to
 * one TB_TCachesDAL. The class adds its own logic in three places: deleting by a comma-separated
 * id string, a MonifyCachesTrans overload that rewrites records whose text in one language equals
 * an old value, and an overload that searches by source text (and by key when given), then updates
 * the target text of the matches or creates a new record. Unlike memory records, cache records
 * have no approval flag, so every match is eligible for update.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;  //为了可以用表达式树
using MongoDB.Driver.Builders;
using MongoDB.Driver;
using MongoDB.Bson;
using System.Web.Script.Serialization;
using System.Collections;
using CYVATEC.SesameSpell.Library;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;

namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// Apart from the TB_TCachesDAL created with each instance, the class holds no state.
    /// </summary>
    public class TB_TCachesBLL
    {
        /// <summary>
        /// 创建访问接口类的对象
        /// </summary>
        private TB_TCachesDAL dal = new TB_TCachesDAL();

        /// <summary>
        /// 该方法用于创建数据对象
        /// </summary>
        /// <param name="model">TB_TCaches类的对象</param>
        /// <returns></returns>
        public TB_TCaches Create(TB_TCaches model)
        {
            model = dal.Create(model);//调用接口添加数据
            return model;
        }
        /// <summary>
        /// 该方法用于通过实体ID进行查询
        /// </summary>
        /// <param name="Id">实体ID</param>
        /// <returns></returns>
        public TB_TCaches GetByID(string Id)
        {
            TB_TCaches _entity = dal.GetByID(Id);//调用接口通过ID查询数据
            return _entity;
        }

        /// <summary>
        /// 该方法用于通过表达式树进行查询，注意用于其只返回TB_TCaches类型的数据集合
        /// </summary>
        /// <param name="queryExpression">查询表达式</param>
        /// <param name="limit">返回记录数(0:返回所有，3：返回3条)</param>
        /// <param name="orderby">排序记录</param>
        /// <param name="fields">要显示的字段(null或为空:返回所有字段，new string[]{"title,"msg"}：只返回title和msg)</param>
        /// <returns></returns>
        public IList<TB_TCaches> FindAsByWhere(Expression<Func<TB_TCaches, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_TCaches> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }

        /// <summary>
        /// 该方法用于通过Mongo语句进行查询，注意用于其只返回TB_TCaches类型的数据集合
        /// </summary>
        /// <param name="query">Mongo语句例Query.ET("title", "标题2")；Query.And(Query.EQ("title", "标题"),Query.EQ("body", "MongoDB文章创建测试"));</param>
        /// <param name="limit">返回记录数(0:返回所有，3：返回3条)</param>
        /// <param name="orderby">排序</param>
        /// <param name="fields">要显示的字段(null或为空:返回所有字段，new string[]{"title,"msg"}：只返回title和msg)</param>
        /// <returns></returns>
        public IList<TB_TCaches> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_TCaches> list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }

        /// <summary>
        /// 该方法用于通过表达式树分页进行查询，注意用于其只返回TB_TCaches类型的数据集合
        /// </summary>
        /// <param name="queryExpression">查询表达式</param>
        /// <param name="recordCountcount">out:输出的总记录数</param>
        /// <param name="orderby">排序</param>
        /// <param name="page">当前页码</param>
        /// <param name="itemCount">分页大小</param>
        /// <param name="fields">要显示的字段(null或为空:返回所有字段，new string[]{"title,"msg"}：只返回title和msg)</param>
        /// <returns></returns>
        public IList<TB_TCaches> FindAsPage(Expression<Func<TB_TCaches, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_TCaches> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 该方法用于通过Mongo语句分页进行查询，注意用于其只返回TB_TCaches类型的数据集合
        /// </summary>
        /// <param name="query">Mongo语句例Query.ET("title", "标题2")；Query.And(Query.EQ("title", "标题"),Query.EQ("body", "MongoDB文章创建测试"));</param>
        /// <param name="recordCountcount">out:输出的总记录数</param>
        /// <param name="orderby">排序</param>
        /// <param name="page">当前页码</param>
        /// <param name="itemCount">分页大小</param>
        /// <param name="fields">要显示的字段(null或为空:返回所有字段，new string[]{"title,"msg"}：只返回title和msg)</param>
        /// <returns></returns>
        public IList<TB_TCaches> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_TCaches> list = dal.FindAsPage(query, out  recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 该方法用于通过表达式树更新已有记录，如未此记录仅更新，不存在创建新的
        /// </summary>
        /// <param name="queryExpression">查询表达式</param>
        /// <param name="model">要修改的对象(会根据主键ID找到要修改的记录)</param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_TCaches, bool>> queryExpression, TB_TCaches model)
        {
            long result = dal.UpdateDocs(queryExpression, model);
            return result;
        }

        /// <summary>
        /// 该方法用于根据主键ID更新已有记录，如未此记录仅更新，不存在创建新的。
        /// </summary>
        /// <param name="model">要修改的对象</param>
        /// <returns></returns>
        public long UpdateDocs(TB_TCaches model)
        {
            long result = dal.UpdateDocs(model);
            return result;
        }

        /// <summary>
        /// 该方法用于通过Mongo语句更新已有记录，如未此记录仅更新，不存在创建新的
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="update">要更新的语句</param>
        /// <returns></returns>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            // Takes an UpdateBuilder, the same kind the MonifyCachesTrans overloads build, and
            // passes it to dal.Update.
            long result = dal.Update(query, update);
            return result;
        }
        /// <summary>
        /// 通过表达式树删除记录，如不存在不删除
        /// </summary>
        /// <param name="queryExpression">查询表达式</param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_TCaches, bool>> queryExpression)
        {
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }
        /// <summary>
        /// 通过主键ID删除记录，如不存在不删除
        /// </summary>
        /// <param name="Ids">成批的记录</param>
        /// <returns></returns>
        public long RemoveDocs(string Ids)
        {
            // Ids must be ObjectId strings separated by bare commas. A space, an empty piece or
            // any malformed id makes ObjectId.Parse throw before anything is deleted.
            string[] Id = Ids.Split(',');
            List<BsonValue> bvList = new List<BsonValue>();
            foreach (string i in Id)
            {
                bvList.Add(ObjectId.Parse(i));
            }
            // One $in query over all parsed ids, removed through a single DAL call.
            IMongoQuery query = Query.In("_id", bvList);
            long result = dal.RemoveDocs(query);
            return result;
        }


        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="language"></param>
        /// <param name="oldtranstext"></param>
        /// <param name="transtext"></param>
        public long MonifyCachesTrans(string transtext, string language, string oldtranstext)
        {

            // The initial -1 is always overwritten by the DAL's result, and no argument is checked
            // first.
            long result = -1;
            // The match ignores Key and IsChat and depends only on the current text. For example,
            // language "fr", old "Salut" and new "Bonjour" target records whose Matrix.fr is
            // "Salut".
            IMongoQuery query = Query.EQ("Matrix." + language, oldtranstext);
            UpdateBuilder update = new UpdateBuilder();
            update.Set("Matrix." + language, transtext);
            result = dal.Update(query, update);

            return result;

        }

        /// <param name="srcText"></param>
        /// <param name="srcLangCode"></param>
        /// <param name="tgtText"></param>
        /// <param name="tgtLangCode"></param>
        /// <returns></returns>
        public long MonifyCachesTrans(string srcText, string srcLangCode, string tgtText, string tgtLangCode, string key = null, bool IsChat = false)
        {
            // Returns -1 without touching the database when any argument is null or empty, or when
            // source and target texts are identical.
            if (string.IsNullOrEmpty(srcText) || string.IsNullOrEmpty(srcLangCode) || string.IsNullOrEmpty(tgtText) || string.IsNullOrEmpty(tgtLangCode))
                return -1;
            if (srcText == tgtText) return -1;
            IMongoQuery query = null;
            //修改判断条件，key不为空时：key和内存原文为条件
            if (!string.IsNullOrEmpty(key))
            {
                // With a key, only records under that key and with this source text match.
                query = Query.And(Query.EQ("Key", key), Query.EQ("Matrix." + srcLangCode, srcText));
            }
            else //key为空时：内存原文为条件
            {
                // Without a key, records of any key with this source text match.
                query = Query.EQ("Matrix." + srcLangCode, srcText);
            }
            // Limit 0 fetches every match; the list only decides between updating and creating.
            IList<TB_TCaches> list = dal.FindAsByWhere(query, 0);
            if (list.Count > 0)
            {
                UpdateBuilder update = new UpdateBuilder();
                update.Set("Matrix." + tgtLangCode, tgtText);
                // Every matching record gets the new target text, with no approval filter, and the
                // DAL's result is returned.
                return dal.Update(query, update);
            }
            else
            {
                TB_TCaches cache = new TB_TCaches();

                // IsChat and Key are written only when a new record is created; the update branch
                // leaves an existing record's IsChat and Key as they were.
                cache.IsChat = IsChat;
                // An empty key is stored as "" even though the search above ignored it.
                if (key != null)
                    cache.Key = key;
                // Add rejects a duplicate key, so an equal srcLangCode and tgtLangCode throw
                // ArgumentException here.
                cache.Matrix = new Dictionary<string, string>() { { srcLangCode, srcText }, { tgtLangCode, tgtText } };
                dal.Create(cache);
                // Returns 1 after Create without checking what it returned.
                return 1;

            }
        }

        /// <summary>
        /// 获取缓存key值
        /// </summary>
        /// <returns></returns>
        public List<string> FindKey()
        {
            return dal.FindKey();
        }
    }
}
