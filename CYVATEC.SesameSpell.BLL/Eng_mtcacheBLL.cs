/*
 * Wraps Eng_mtcacheDAL for machine-translation cache documents, each holding a Matrix dictionary
 * keyed by language code whose entries carry a Text and a Time stamp. Plain create, lookup,
 * paging, update and remove calls go straight to the single DAL field. The two MonifyCachesTrans
 * overloads build field paths such as "Matrix.en.Text" from a language code. They either rewrite
 * one language entry on matching documents or insert a new document that links a source text to
 * its translation.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using System.Linq.Expressions;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.BLL
{

    ///<summary>
    ///系统机器翻译缓存表
    ///</summary>
    public class Eng_mtcacheBLL
	{
        /// <summary>
        /// Created with each BLL object; every method below forwards to this one instance.
        /// </summary>
        Eng_mtcacheDAL dal = new Eng_mtcacheDAL();

        #region 增加

        public Eng_mtcache Create(Eng_mtcache model)
        {
            model = dal.Create(model);
            return model;
        }
        #endregion

        #region 查询
        public Eng_mtcache GetByID(string Id)
        {
            var model = dal.GetByID(Id);
            return model;
        }

        public IList<Eng_mtcache> FindAsByWhere(Expression<Func<Eng_mtcache, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(queryExpression,limit, orderby, fields);
            return list;
        }
        public IList<Eng_mtcache> FindAsByWhere(IMongoQuery query,int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }
        public IList<Eng_mtcache> FindAsPage(Expression<Func<Eng_mtcache, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page=0, int itemCount=0, string[] fields = null)
        {
            var list = dal.FindAsPage(queryExpression,out recordCountcount,orderby,page,itemCount,fields);
            return list;
        }

        public IList<Eng_mtcache> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        #endregion

        #region  改
        public long UpdateDocs(Expression<Func<Eng_mtcache, bool>> queryExpression, Eng_mtcache model)
        {
            var num = dal.UpdateDocs(queryExpression, model);
            return num;
        }
        public long UpdateDocs(Eng_mtcache model)
        {
            var num = dal.UpdateDocs(model);
            return num;
        }
        public long UpdateDocs(IMongoQuery query,UpdateBuilder update)
        {
            var num = dal.Update(query, update);
            return num;
        }
        #endregion

        #region 删

        public long RemoveDocs(Expression<Func<Eng_mtcache, bool>> queryExpression)
        {
            var num = dal.RemoveDocs(queryExpression);
            return num;
        }

        /// <summary>
        /// Ids is a comma-separated ObjectId list, so "a,b" becomes the query _id $in [a, b]. A
        /// null Ids throws on Split, and any piece ObjectId.Parse cannot read throws before
        /// dal.RemoveDocs runs, so nothing is removed.
        /// </summary>
        public long RemoveDocs(string Ids)
        {
            var idsStr = Ids.Split(',');
            var idsList = new List<BsonValue>();
            foreach(var idstr in idsStr)
            {
                idsList.Add(ObjectId.Parse(idstr));
            }
            var query = Query.In("_id", idsList);
            var num = dal.RemoveDocs(query);
            return num;
        }
        #endregion

        #region 修订缓存
        /// <summary>
        /// Matches on the old text in one language and replaces that whole entry with the new text
        /// and the current time. With language "en" the query reads Matrix.en.Text and the update
        /// sets Matrix.en. The value returned is dal.Update's count, not the initial -1.
        /// </summary>
        public long MonifyCachesTrans(string transtext, string language, string oldtranstext)
        {
            long result = -1;
            var query = Query.EQ("Matrix." + language + ".Text", oldtranstext);
            var update = new UpdateBuilder();
            update.SetWrapped<cacheinfo>("Matrix." + language, new cacheinfo() { Text = transtext, Time = DateTime.Now });
            result = dal.Update(query, update);
            return result;
        }

        /// <summary>
        /// 修改缓存
        /// </summary>
        /// <param name="srcText">源文字</param>
        /// <param name="srcLangCode">原文字语系</param>
        /// <param name="tgtText">目标文字</param>
        /// <param name="tgtLangCode">目标文字语系</param>
        /// <returns></returns>
        public long MonifyCachesTrans(string srcText, string srcLangCode, string tgtText, string tgtLangCode)
        {
            if (string.IsNullOrEmpty(srcText) || string.IsNullOrEmpty(srcLangCode) || string.IsNullOrEmpty(tgtText) || string.IsNullOrEmpty(tgtLangCode))
                return -1;
            // Identical source and target text also returns -1, so a no-op translation is never
            // written.
            if (srcText == tgtText)
                return -1;
            IMongoQuery query = null;
            query = Query.EQ("Matrix." + srcLangCode + ".Text", srcText);
            // The result is only tested for being non-empty, which decides between updating
            // existing documents and inserting a new one.
            var existlist = dal.FindAsByWhere(query, 0);
            if (existlist.Count > 0)
            {
                var update = new UpdateBuilder();
                var newcache = new cacheinfo()
                {
                    Text = tgtText,
                    Time = DateTime.Now
                };
                // Sets Matrix.<tgtLangCode> on the documents found by the same source query,
                // replacing any earlier target entry. For example, source "en"/"hello" with target
                // "fr" sets Matrix.fr where Matrix.en.Text is "hello".
                update.SetWrapped<cacheinfo>("Matrix." + tgtLangCode, newcache);
                return dal.Update(query, update);
            }
            else
            {
                // No document holds the source text yet, so a new one is built with both language
                // entries stamped now. This branch returns 1 without looking at what dal.Create
                // returns.
                var model = new Eng_mtcache();
                model.Matrix = new Dictionary<string, cacheinfo>() { { srcLangCode, new cacheinfo() { Text = srcText, Time = DateTime.Now } }, { tgtLangCode, new cacheinfo() { Text = tgtText, Time = DateTime.Now } } };
                dal.Create(model);
                return 1;
            }

        }
        #endregion
    }
}
