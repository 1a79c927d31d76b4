/*
 * Business logic for TB_Expression phrase records stored in MongoDB. Most methods forward to
 * TB_ExpressionDAL, but several build driver queries on per-language paths: a phrase's category
 * sits at "Type.<lang>" and its text and answers at "Matrix.<lang>". UpdateType, FindByType and
 * DeleteAll select by equality on that category path. FindTypes lists its distinct values, and
 * GetExpressionByType uses that list to group an account's phrase texts by category. GetExpression
 * answers a question by searching built-in phrases plus one account's phrases, either by substring
 * (at most five hits per pass, highest Count first) or by exact text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Driver;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;
using System.Text.RegularExpressions;
using MongoDB.Bson;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Library;

namespace CYVATEC.SesameSpell.BLL
{
    public class TB_ExpressionBLL
    {
        /// <summary>
        /// A single DAL instance is reused by every method; the class holds no other state.
        /// </summary>
        TB_ExpressionDAL dal = new TB_ExpressionDAL();
        /// <summary>
        /// 根据实体保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_Expression Create(TB_Expression model)
        {
            model= dal.Create(model);
            return model;
        }
        /// <summary>
        /// 根据主键Id获取单条
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_Expression GetByID(string Id)
        {
            TB_Expression model= dal.GetByID(Id);
            return model;
        }
        /// <summary>
        /// 根据条件表达式获取结果集
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public IList<TB_Expression> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_Expression, bool>> queryExpression, int limit, Dictionary<string, int> orderby=null)
        {
            IList<TB_Expression> list = dal.FindAsByWhere(queryExpression, limit, orderby);
            return list;
        }
        /// <summary>
        /// Unlike the other BLL classes, this overload also passes a comparer string straight
        /// through to the DAL.
        /// </summary>
        public IList<TB_Expression> FindAsByWhere(MongoDB.Driver.IMongoQuery query, int limit, Dictionary<string, int> orderby = null,string[] fields = null,string comparer=null)
        {
            IList<TB_Expression> list = dal.FindAsByWhere(query, limit, orderby,fields,comparer);
            return list;

        }
        /// <summary>
        /// 根据条件表达式获取返回一个结果集（分页）
        /// </summary>
        /// <param name="queryExpression">条件表达式</param>
        /// <param name="orderby">排序条件</param>
        /// <param name="page">当前页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns></returns>
        public IList<TB_Expression> FindAsPage(System.Linq.Expressions.Expression<Func<TB_Expression, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0)
        {
            IList<TB_Expression> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount);
            return list;
        }
        public IList<TB_Expression> FindAsPage(MongoDB.Driver.IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Expression> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// 根据表达式进行修改文档（含条件表达式）
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_Expression, bool>> queryExpression, TB_Expression model)
        {
            long result = dal.UpdateDocs(queryExpression, model);
            return result;
        }
        /// <summary>
        /// 根据表达式进行修改文档（含条件表达式）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(TB_Expression model)
        {
            long result = dal.UpdateDocs(model);
            return result;
        }
        public long UpdateDocs(MongoDB.Driver.IMongoQuery query, MongoDB.Driver.Builders.UpdateBuilder update)
        {
            long result = dal.Update(query, update);
            return result;
        }
        /// <summary>
        /// 根据条件表达式进行删除文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_Expression, bool>> queryExpression)
        {
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }
        /// <summary>
        /// IMongoQuery form of removal, which DeleteAll below relies on.
        /// </summary>
        public long RemoveDocs(MongoDB.Driver.IMongoQuery query)
        {
            long result = dal.RemoveDocs(query);
            return result;
        }
        /// <summary>
        /// Renames a category in one language. Every document whose Type.&lt;lang&gt; equals
        /// oldtype gets newtype at that same path. Example: lang "en", oldtype "Greeting", newtype
        /// "Hello" matches Type.en == "Greeting" and sets Type.en to "Hello"; other language keys
        /// under Type are not touched.
        /// </summary>
        public long UpdateType(string oldtype,string newtype,string lang)
        {
            var query = MongoDB.Driver.Builders.Query.EQ("Type." + lang,oldtype);
            var up = new MongoDB.Driver.Builders.UpdateBuilder();
            // Only the single dotted field Type.<lang> is set, so the other entries of the Type
            // sub-document stay as they were.
            up.SetWrapped<string>("Type." + lang, newtype);
            return dal.Update(query,up);
        }
        public List<string> FindTypes(string lang)
        {
            // Called with a null query, so no condition is supplied beyond the field name; the
            // categories come from the whole collection, not from one account.
            return dal.getDistinct("Type." + lang, null);
        }
        public List<TB_Expression> FindByType(string type,string lang)
        {
            var query = MongoDB.Driver.Builders.Query.EQ("Type." + lang, type);
            // Uses the same limit 0 that the exact-match search below uses to fetch every match,
            // then copies the DAL's IList into a List.
            return dal.FindAsByWhere(query, 0).ToList();
        }
        public long DeleteAll(string type,string lang)
        {
            // The query tests only Type.<lang>, so this deletes the category's documents for every
            // account and app key.
            var query = MongoDB.Driver.Builders.Query.EQ("Type." + lang, type);
            return dal.RemoveDocs(query);
        }

        /// <summary>
        /// 取表达式
        /// </summary>
        /// <param name="lang"></param>
        /// <param name="Identity"></param>
        /// <returns></returns>
        public List<KeyValueObj> GetExpressionByType(string lang,string Identity,string accountId,string appkey)
        {
            // Returns null when the account has no matching phrases at all, but an empty list when
            // phrases exist and none of them falls into any listed category.
            var list = new List<KeyValueObj>();
            // The category list spans the whole collection, so many categories may find no phrases
            // here; only groups that are not empty are added below.
            var types = FindTypes(lang);
            // Identity.Contains makes Identity a substring match, while AccountId and AppKey must
            // match exactly.
            var expressions = dal.FindAsByWhere(p => p.AccountId==accountId&&p.AppKey==appkey&&p.Identity.Contains(Identity), 0);
            if (expressions != null && expressions.Count > 0)
            {
                var result = expressions.ToList();
                List<TB_Expression> typeList = null;
                List<string> txtList=null;
                foreach (var type in types)
                {
                    // Phrases with no category, or none for this language, are skipped here instead
                    // of throwing on the dictionary lookup.
                    typeList=result.FindAll(p => p.Type != null && p.Type.ContainsKey(lang) && p.Type[lang] == type);
                    if (typeList != null && typeList.Count > 0)
                    {
                        txtList = new List<string>();
                        foreach (var t in typeList)
                        {
                            // A group's values are the phrase texts in the same language lang, in
                            // the order the DAL returned them.
                            txtList.Add(t.Matrix[lang].Txt);
                        }
                        // Example: types ["Greeting","Farewell"] with two Greeting phrases and no
                        // Farewell phrases gives a single KeyValueObj, with Key "Greeting" and a
                        // Value of two texts.
                        list.Add(new KeyValueObj() { Key = type, Value = txtList });
                    }
                }
                return list;
            }
            return null;
        }
        /// <summary>
        /// 完全匹配功能
        /// </summary>
        /// <param name="Problem"></param>
        /// <param name="Identity"></param>
        /// <param name="language"></param>
        /// <param name="AnswerLang"></param>
        /// <param name="IsFuzzyQuery"></param>
        /// <param name="IsVisitor"></param>
        /// <returns></returns>
        public List<string> GetExpression(string Problem,string Identity,string language,string AnswerLang, bool IsFuzzyQuery, bool IsVisitor, string ServerId, string UserGroup)
        {
            // The answers are collected across both fuzzy passes in order: first up to five phrase
            // texts, then up to five answer values.
            var answers = new List<string>();
            var lang=language;
            var isinner = MongoDB.Driver.Builders.Query.EQ("IsInner", true);
            var userexp = MongoDB.Driver.Builders.Query.And(MongoDB.Driver.Builders.Query.EQ("AccountId", ServerId), MongoDB.Driver.Builders.Query.EQ("AppKey", UserGroup));
            // Search scope is built-in phrases (IsInner true) or phrases owned by ServerId as
            // AccountId together with UserGroup as AppKey.
            var query = MongoDB.Driver.Builders.Query.Or(isinner, userexp);
            var txtquery = MongoDB.Driver.Builders.Query.Null;
            var codequery = MongoDB.Driver.Builders.Query.Null;
            var fullquery = MongoDB.Driver.Builders.Query.Null;
            IList<TB_Expression> result = null;
            var sort = new Dictionary<string, int>();
            // Results are sorted by "Count" in descending order, so the highest counts come first.
            sort.Add("Count", -1);
            if (IsFuzzyQuery)
            {
                if (IsVisitor)
                {
                    // Regex.Escape turns the question into a literal substring pattern, so
                    // characters such as '?' or '.' in it are not read as regex syntax.
                    txtquery = MongoDB.Driver.Builders.Query.Matches("Matrix." + lang + ".Txt", new BsonRegularExpression(new Regex(Regex.Escape(Problem))));
                    // Visitors search phrase text only; codequery stays Null so the answer-code pass
                    // below is skipped.
                    codequery = MongoDB.Driver.Builders.Query.Null;
                    // The Identity condition is also an escaped literal substring match, the same
                    // way GetExpressionByType uses Identity.Contains.
                    fullquery = MongoDB.Driver.Builders.Query.And(query, txtquery, MongoDB.Driver.Builders.Query.Matches("Identity", new BsonRegularExpression(new Regex(Regex.Escape(Identity)))));
                }
                else
                {
                    txtquery = MongoDB.Driver.Builders.Query.Matches("Matrix." + lang + ".Txt", new BsonRegularExpression(new Regex(Regex.Escape(Problem))));
                    // Non-visitors also search answer codes. codequery is kept out of fullquery
                    // here and is used only in the second pass below.
                    codequery = MongoDB.Driver.Builders.Query.Matches("Matrix." + lang + ".Answer.Code", new BsonRegularExpression(new Regex(Regex.Escape(Problem))));
                    fullquery = MongoDB.Driver.Builders.Query.And(query, txtquery, MongoDB.Driver.Builders.Query.Matches("Identity", new BsonRegularExpression(new Regex(Regex.Escape(Identity)))));
                }
                // This first pass returns each hit's phrase text in lang, not its answers.
                result = dal.FindAsByWhere(fullquery, 5, sort);
                if (result != null && result.Count > 0)
                {
                    foreach (var p in result)
                    {
                        answers.Add(p.Matrix[lang].Txt);
                    }
                }
                if (codequery != MongoDB.Driver.Builders.Query.Null)
                {
                    fullquery = MongoDB.Driver.Builders.Query.And(query, codequery, MongoDB.Driver.Builders.Query.Matches("Identity", new BsonRegularExpression(new Regex(Regex.Escape(Identity)))));
                    // The second pass swaps the text condition for the code condition and keeps
                    // the same scope, Identity filter, sort and cap of five. Its values are
                    // appended after the text-pass results.
                    result = dal.FindAsByWhere(fullquery, 5, sort);
                    if (result != null && result.Count > 0)
                    {
                        foreach (var p in result)
                        {
                            // Documents are matched on Answer.Code, so the text picked is the
                            // first answer whose Code contains the question.
                            answers.Add(p.Matrix[lang].Answer.Find(pp => pp.Code.Contains(Problem)).Value);
                        }
                    }
                }
            }
            else
            {
                // Exact mode ignores IsVisitor and matches Txt by equality, so a question "hello"
                // does not match the text "Hello there".
                txtquery = MongoDB.Driver.Builders.Query.EQ("Matrix." + lang + ".Txt", Problem);
                fullquery = MongoDB.Driver.Builders.Query.And(query, txtquery, MongoDB.Driver.Builders.Query.Matches("Identity", new BsonRegularExpression(new Regex(Regex.Escape(Identity)))));
                // Limit 0 means no cap in exact mode. Answers are read in AnswerLang, which can
                // differ from the question's language; a phrase with no AnswerLang answers adds none.
                result = dal.FindAsByWhere(fullquery, 0, sort);
                if (result != null && result.Count > 0)
                {
                    foreach (var p in result)
                    {
                        if (p.Matrix.ContainsKey(AnswerLang) && p.Matrix[AnswerLang].Answer != null)
                            foreach (var pp in p.Matrix[AnswerLang].Answer)
                                answers.Add(pp.Value);
                    }
                }
            }
            // Returns an empty list, never null, when nothing matched.
            return answers;
        }
    }
}
