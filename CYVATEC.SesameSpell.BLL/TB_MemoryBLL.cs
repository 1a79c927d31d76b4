/*
 * Gives business-layer access to translation-memory records in MongoDB. Each record holds a Key,
 * an Approve flag and a Matrix of texts keyed by language code. Most methods pass their arguments
 * unchanged to one TB_MemoryDAL and return its result. The class adds its own logic in three
 * places. RemoveDocs(string) deletes by a comma-separated id string. GetMemory puts expression
 * hits first, then adds fuzzy memory matches until the list reaches ten. The two MonifyMemoryTrans
 * overloads search for unapproved records with the same source text: if any exist they update the
 * target-language text with that same query, otherwise they create a new unapproved record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Apart from the TB_MemoryDAL created with each instance, the class keeps no state, so every
    /// call depends only on its arguments and the database.
    /// </summary>
    public class TB_MemoryBLL
    {
        /// <summary>
        /// 创建访问接口类的对象
        /// </summary>
        private TB_MemoryDAL dal = new TB_MemoryDAL();

        /// <summary>
        /// 该方法用于创建数据对象
        /// </summary>
        /// <param name="model">TB_Memory类的对象</param>
        /// <returns></returns>
        public TB_Memory Create(TB_Memory model)
        {
            model = dal.Create(model);//调用接口添加数据
            return model;
        }
        /// <summary>
        /// 该方法用于通过实体ID进行查询
        /// </summary>
        /// <param name="Id">实体ID</param>
        /// <returns></returns>
        public TB_Memory GetByID(string Id)
        {
            TB_Memory _entity = dal.GetByID(Id);//调用接口通过ID查询数据
            return _entity;
        }

        /// <summary>
        /// 该方法用于通过表达式树进行查询，注意用于其只返回TB_Memory类型的数据集合
        /// </summary>
        /// <param name="queryExpression">查询表达式</param>
        /// <param name="limit">返回记录数(0:返回所有，3：返回3条)</param>
        /// <param name="orderby">排序记录</param>
        /// <param name="fields">要显示的字段(null或为空:返回所有字段，new string[]{"title,"msg"}：只返回title和msg)</param>
        /// <returns></returns>
        public IList<TB_Memory> FindAsByWhere(Expression<Func<TB_Memory, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Memory> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }

        /// <summary>
        /// 该方法用于通过Mongo语句进行查询，注意用于其只返回TB_Memory类型的数据集合
        /// </summary>
        /// <param name="query">Mongo语句例Query.ET("title", "标题2")；Query.And(Query.EQ("title", "标题"),Query.EQ("body", "MongoDB文章创建测试"));</param>
        /// <param name="limit">返回记录数(0:返回所有，3：返回3条)</param>
        /// <param name="orderby">排序</param>
        /// <param name="fields">要显示的字段(null或为空:返回所有字段，new string[]{"title,"msg"}：只返回title和msg)</param>
        /// <returns></returns>
        public IList<TB_Memory> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Memory> list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }

        /// <summary>
        /// 该方法用于通过表达式树分页进行查询，注意用于其只返回TB_Memory类型的数据集合
        /// </summary>
        /// <param name="queryExpression">查询表达式</param>
        /// <param name="recordCountcount">out:输出的总记录数</param>
        /// <param name="orderby">排序</param>
        /// <param name="page">当前页码</param>
        /// <param name="itemCount">分页大小</param>
        /// <param name="fields">要显示的字段(null或为空:返回所有字段，new string[]{"title,"msg"}：只返回title和msg)</param>
        /// <returns></returns>
        public IList<TB_Memory> FindAsPage(Expression<Func<TB_Memory, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Memory> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 该方法用于通过Mongo语句分页进行查询，注意用于其只返回TB_Memory类型的数据集合
        /// </summary>
        /// <param name="query">Mongo语句例Query.ET("title", "标题2")；Query.And(Query.EQ("title", "标题"),Query.EQ("body", "MongoDB文章创建测试"));</param>
        /// <param name="recordCountcount">out:输出的总记录数</param>
        /// <param name="orderby">排序</param>
        /// <param name="page">当前页码</param>
        /// <param name="itemCount">分页大小</param>
        /// <param name="fields">要显示的字段(null或为空:返回所有字段，new string[]{"title,"msg"}：只返回title和msg)</param>
        /// <returns></returns>
        public IList<TB_Memory> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Memory> list = dal.FindAsPage(query, out  recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 该方法用于通过表达式树更新已有记录，如未此记录仅更新，不存在创建新的
        /// </summary>
        /// <param name="queryExpression">查询表达式</param>
        /// <param name="model">要修改的对象(会根据主键ID找到要修改的记录)</param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_Memory, bool>> queryExpression, TB_Memory model)
        {
            long result = dal.UpdateDocs(queryExpression, model);
            return result;
        }

        /// <summary>
        /// 该方法用于根据主键ID更新已有记录，如未此记录仅更新，不存在创建新的。
        /// </summary>
        /// <param name="model">要修改的对象</param>
        /// <returns></returns>
        public long UpdateDocs(TB_Memory model)
        {
            long result = dal.UpdateDocs(model);
            return result;
        }

        /// <summary>
        /// 该方法用于通过表达式树和Mongo更新语句更新已有记录，如未此记录仅更新，不存在创建新的
        /// </summary>
        /// <param name="queryExpression">查询表达式</param>
        /// <param name="model">要更新的语句</param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_Memory, bool>> queryExpression, IMongoUpdate model)
        {
            // Both IMongoUpdate overloads go to dal.Update, the same call the save methods below
            // make with an UpdateBuilder, instead of the model-based dal.UpdateDocs.
            long result = dal.Update(queryExpression, model);
            return result;
        }

        /// <summary>
        /// 该方法用于通过Mongo语句更新已有记录，如未此记录仅更新，不存在创建新的
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="update">要更新的语句</param>
        /// <returns></returns>
        public long UpdateDocs(IMongoQuery query, IMongoUpdate update)
        {
            long result = dal.Update(query, update);
            return result;
        }
        /// <summary>
        /// 通过表达式树删除记录，如不存在不删除
        /// </summary>
        /// <param name="queryExpression">查询表达式</param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_Memory, bool>> queryExpression)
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
            // Ids must be ObjectId strings separated by bare commas. Each piece is parsed exactly
            // as written, so a space after a comma, or the single empty piece from an empty Ids,
            // makes ObjectId.Parse throw before anything is deleted.
            string[] Id = Ids.Split(',');
            List<BsonValue> bvList = new List<BsonValue>();
            foreach (string i in Id)
            {
                bvList.Add(ObjectId.Parse(i));
            }
            // All ids go into one $in query, so a single DAL call covers the whole batch; ids
            // without a record simply match nothing.
            IMongoQuery query = Query.In("_id", bvList);
            long result = dal.RemoveDocs(query);
            return result;
        }

        /// <summary>
        /// 将list批量插入数据库，并返回插入后该条数据的记录
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public List<TB_Memory> InsertBatch(IList<TB_Memory> t)
        {
            // ToList turns the DAL's returned records into the List type this method promises.
            return dal.InsertBatch(t).ToList();
        }


        /// <summary>
        /// 获取记忆
        /// </summary>
        /// <param name="Problem"></param>
        /// <param name="Identity"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public List<string> GetMemory(string Problem, string Identity, string language, string AnswerLang, bool IsFuzzyQuery, bool IsVisitor, string ServerId, string UserGroup)
        {
            // This empty list is replaced by the expression results on the next call, so
            // expression hits always come before memory hits in the result.
            List<string> data = new List<string>();//最后返回的结果
            // The fuzzy search reads and matches the Matrix entry for the query language;
            // AnswerLang reaches only the expression lookup.
            string TranslatedLang = language;//目标语言

            #region 查询表达式

            TB_ExpressionBLL expBLL = new TB_ExpressionBLL();
            // All eight arguments are passed on as received, and the memory search below can only
            // fill what remains of ten.
            data = expBLL.GetExpression(Problem, Identity, language, AnswerLang, IsFuzzyQuery, IsVisitor, ServerId, UserGroup);

            #endregion


            #region 查询记忆表

            IMongoQuery query = Query.Null;


            // Visitors and non-fuzzy requests get the expression results alone.
            if (IsFuzzyQuery && !IsVisitor)
            {
                // Caps the total at 10 suggestions. For example, 3 expression hits leave 7 memory
                // slots. If expressions already gave 10, no memory is searched (a limit of 0 would
                // mean "return all").
                int count = 10 - data.Count;
                // Matches records whose Key is the user group, an empty string or null, and whose
                // text in the query language contains Problem as a substring. Regex.Escape makes
                // characters in Problem match literally, e.g. "a.b" finds "xa.by" but not "axb".
                query = Query.And(Query.Or(Query.EQ("Key", UserGroup), Query.EQ("Key", ""), Query.EQ("Key", BsonNull.Value)), Query.Matches("Matrix." + TranslatedLang, new BsonRegularExpression(new System.Text.RegularExpressions.Regex(System.Text.RegularExpressions.Regex.Escape(Problem)))));//对表达式无记录就进行模糊匹配
                // With ten or more expression hits, count is zero or negative, no query runs and
                // fuzzyList stays null.
                IList<TB_Memory> fuzzyList = count > 0 ? dal.FindAsByWhere(query, count) : null;
                if (fuzzyList != null && fuzzyList.Count > 0)
                {
                    foreach (var item in fuzzyList)
                    {
                        // Each returned record matched a regex on this Matrix field, so the entry
                        // is present; a text equal to an expression result is still appended a
                        // second time.
                        data.Add(item.Matrix[TranslatedLang]);//查询出多个匹配词   

                    }
                }

            }
            #endregion

            return data;
        }

        /// <summary>
        /// 保存记忆修改结果
        /// </summary>
        /// <param name="language"></param>
        /// <param name="srcLang"></param>
        /// <param name="srcText"></param>
        /// <param name="oldtranstext"></param>
        /// <param name="transtext"></param>
        public bool MonifyMemoryTrans(string transtext, string language, string srcLang, string srcText, string oldtranstext, string key)
        {
            bool result = false;


            // Only unapproved records with this exact key and source text are considered, so an
            // approved record with the same text is left alone and a new unapproved one is created
            // beside it.
            IMongoQuery query = Query.And(Query.EQ("Matrix." + srcLang, srcText), Query.EQ("Key", key), Query.EQ("Approve", false));
            // Limit 0 fetches every match; the list is used only to choose between updating and
            // creating.
            IList<TB_Memory> memoryList = dal.FindAsByWhere(query, 0);
            if (memoryList != null && memoryList.Count > 0)
            {
                UpdateBuilder update = new UpdateBuilder();
                update.Set("Matrix." + language, transtext);
                // Reusing the same query means every matching unapproved record gets the new text
                // under Matrix.<language> ($set adds the entry if it is missing); success requires
                // a positive count from the DAL.
                long count = dal.Update(query, update);
                if (count > 0)
                    result = true;
            }
            else
            {
                // No match found: build a record that holds only the source and target texts.
                TB_Memory memory = new TB_Memory();

                memory.Approve = false;
                memory.Key = key;
                memory.Matrix = new Dictionary<string, string>();
                memory.Matrix.Add(srcLang, srcText);
                // If srcLang equals language, this second Add throws ArgumentException, because
                // Dictionary rejects a duplicate key.
                memory.Matrix.Add(language, transtext);
                memory = dal.Create(memory);
                // On this path success depends only on Create returning a non-null record.
                if (memory != null)
                    result = true;


            }
            return result;


        }

        /// <summary>
        /// 保存记忆修改结果
        /// </summary>
        /// <param name="srcText">原始文本</param>
        /// <param name="srcLangCode">原始文本的语言</param>
        /// <param name="tgtText">翻译后文本</param>
        /// <param name="tgtLangCode">翻译后文本的语言</param>
        /// <param name="key">查询条件（如果有则用key+srcText查询，无则用srcText查询，保存用key）</param>
        public long MonifyMemoryTrans(string srcText, string srcLangCode, string tgtText, string tgtLangCode, string key = null)
        {
            // Returns -1 without touching the database when any of the four arguments is null or
            // empty, or when the texts are identical, e.g. saving "OK" as the translation of "OK".
            if (string.IsNullOrEmpty(srcText) || string.IsNullOrEmpty(srcLangCode) || string.IsNullOrEmpty(tgtText) || string.IsNullOrEmpty(tgtLangCode))
                return -1;
            if (srcText == tgtText) return -1;
            IMongoQuery query = null;
            //修改判断条件，key不为空时：key和内存原文为条件
            if (!string.IsNullOrEmpty(key))
            {
                // With a key, only that key's unapproved records can match.
                query = Query.And(Query.EQ("Key", key), Query.EQ("Approve", false), Query.EQ("Matrix." + srcLangCode, srcText));
            }
            else //key为空时：内存原文为条件
            {
                // Without a key (null or empty), unapproved records under any key with this source
                // text match.
                query = Query.And(Query.EQ("Approve", false), Query.EQ("Matrix." + srcLangCode, srcText));
            }
            IList<TB_Memory> list = dal.FindAsByWhere(query, 0);
            // The found list is used only for this count; the update applies the query again on
            // its own.
            if (list.Count > 0)
            {
                UpdateBuilder update = new UpdateBuilder();
                update.Set("Matrix." + tgtLangCode, tgtText);
                // Returns the DAL's update result, which can exceed 1 when several unapproved
                // records share the source text.
                return dal.Update(query, update);
            }
            else
            {
                TB_Memory memory = new TB_Memory();
                // An empty key is stored as "" even though the search above ignored it; a null key
                // leaves Key null.
                if (key != null)
                    memory.Key = key;
                // The collection initializer calls Add, so an equal srcLangCode and tgtLangCode
                // throw ArgumentException here.
                memory.Matrix = new Dictionary<string, string>() { { srcLangCode, srcText }, { tgtLangCode, tgtText } };
                memory.Approve = false;
                dal.Create(memory);
                // Returns 1 after Create without checking what it returned, unlike the bool
                // overload, which tests for null.
                return 1;

            }
        }

        /// <summary>
        /// 插入记忆库查询次数
        /// </summary>
        public bool FindAndModify(IMongoQuery query, IMongoUpdate update)
        {
            // Hands query and update to the DAL with null as the third argument and returns its
            // bool unchanged.
            return dal.FindAndModify(query, update, null);
        }

        public List<string> FindKey()
        {
            return dal.FindKey();
        }
    }
}
