/*
 * Reads and writes TB_Language documents through one BaseDAL bound to the "TB_Language"
 * collection, and keeps no other state. Lookups by id, code or region ask for at most one document
 * sorted by _id descending and return null when nothing matches. The list and paged queries turn a
 * caller's field-to-direction dictionary into a SortByDocument, falling back to _id descending,
 * and then delegate to dal. UpdateDocs builds a partial update from the model's non-null fields,
 * and the single-argument overload routes through it with a filter on the model's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
namespace CYVATEC.SesameSpell.DAL
{
    ///<summary>
    /// 数据访问:TB_Language表
    ///</summary>
    public class TB_LanguageDAL
    {       
        /// <summary>
        /// Every method goes through this single instance, so the collection name given here
        /// applies to every query and write below.
        /// </summary>
        BaseDAL<TB_Language> dal = new BaseDAL<TB_Language>("TB_Language");  
        
		#region CURD Create Read Update Delete

		/// <summary>
		/// 添加对象
		/// </summary>
		public TB_Language Create(TB_Language model) 
		{
			// Returns whatever dal.Insert hands back, which need not be the same reference that
			// was passed in.
			model = dal.Insert(model);
			return model;
		}

		/// <summary>
		/// 添加对象集合
		/// </summary>
        public IList<TB_Language> Create(IList<TB_Language> list) 
		{
			list = dal.Insert(list);
			return list;
		}

		/// <summary>
		/// 获取单个对象
		/// </summary>
        public TB_Language GetByID(string Id)
        {
			// With a limit of 1, sorting by _id descending means that if several documents
			// matched, the one with the highest _id is returned.
			var orderby = new SortByDocument 
		    {
		        {"_id" , -1}
		    };

			// Id must be a valid ObjectId string (24 hex digits), because ObjectId.Parse throws on
			// anything else instead of yielding null.
			var list = dal.FindAsByWhere(p => p.Id == MongoDB.Bson.ObjectId.Parse(Id), 1, orderby);

            // An empty or null result becomes null, so callers must check before use.
            if (null != list && list.Count > 0)
                return list[0];
            else
                return null;
        }

        /// <summary>
        /// 根据编码获取
        /// </summary> 
        public TB_Language GetByCode(string Code)
        { 
            var orderby = new SortByDocument 
		    {
		        {"_id" , -1}
		    };
            // Code is compared exactly as given, with no lower-casing, unlike the match in
            // GetByRegional.
            var list = dal.FindAsByWhere(p => p.Code == Code, 1, orderby);
            if (null != list && list.Count > 0)
                return list[0];
            else
                return null;
        }

        /// <summary>
        /// 根据地区或编码获取
        /// </summary> 
        public TB_Language GetByRegional(string Language)
        {
            var orderby = new SortByDocument 
		    {
		        {"_id" , -1}
		    };
            // The input is lower-cased once and matched against both fields. "EN" therefore finds
            // a stored "en" in Regional or Code but never a stored "EN", and a null Language
            // throws before any query runs. Regional is written as a list, and EQ on an array
            // field matches when any element equals the value.
            var query = Query.Or
            (
                    Query.EQ("Regional", Language.ToLower()) , Query.EQ("Code", Language.ToLower())
            );
            var list = dal.FindAsByWhere(query, 1, orderby);
            if (null != list && list.Count > 0)
                return list[0];
            else
                return null;
        }

		/// <summary>
		/// 根据条件获取集合
		/// </summary>
		public IList<TB_Language> FindAsByWhere(Expression<Func<TB_Language, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			// A null or empty orderby falls back to _id descending; otherwise only the caller's
			// keys are used. Their precedence follows the dictionary's enumeration order, and
			// values pass through unchanged (1 ascending, -1 descending).
			var orderby1 = new SortByDocument();
			if (null != orderby && orderby.Count > 0)
			{
				foreach (var item in orderby)
				{
					orderby1.Add(item.Key, item.Value);
				}
			}
			else
			{
				orderby1.Add("_id", -1);
			}

			var list = dal.FindAsByWhere(queryExpression, limit, orderby1, fields);
			return list;
		}

        
        /// <summary>
        /// 根据条件获取集合
        /// </summary>
        public IList<TB_Language> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
			var orderby1 = new SortByDocument();
			if (null != orderby && orderby.Count > 0)
			{
				foreach (var item in orderby)
				{
					orderby1.Add(item.Key, item.Value);
				}
			}
			else
			{
				orderby1.Add("_id", -1);
			}

			var list = dal.FindAsByWhere(query, limit, orderby1 , fields);
			return list;
        }
        

		/// <summary>
		/// 根据条件获取集合（可分页）
		/// </summary>
		public IList<TB_Language> FindAsPage(Expression<Func<TB_Language, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page =0, int itemCount = 0, string[] fields = null)
		{
			// Caller sort keys replace the default _id descending sort.
			var orderby1 = new SortByDocument 
		    {
		        {"_id" , -1}
		    };
			if (null != orderby && orderby.Count > 0)
			{
				// Without this removal, _id would stay the primary sort key and the caller's keys
				// would only break ties; a caller may still add _id among its own keys.
				orderby1.Remove("_id");
				foreach (var item in orderby)
				{
					orderby1.Add(item.Key, item.Value);
				}
			}
			
			// recordCountcount is filled by the dal call, and page and itemCount are forwarded
			// unchanged, including their 0 defaults.
			var list = dal.FindAsPage(queryExpression, out recordCountcount, orderby1, page, itemCount, fields);
			return list;
		}

        /// <summary>
        /// 根据条件获取集合（可分页）
        /// </summary>
        public IList<TB_Language> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
			var orderby1 = new SortByDocument 
		    {
		        {"_id" , -1}
		    };
			if (null != orderby && orderby.Count > 0)
			{
				orderby1.Remove("_id");
				foreach (var item in orderby)
				{
					orderby1.Add(item.Key, item.Value);
				}
			}
			
			var list = dal.FindAsPage(query, out recordCountcount, orderby1, page, itemCount, fields);
			return list;
        }
		#endregion
 
        #region update
		/// <summary>
		/// 修改记录
		/// 例:方法中的queryExpression对应sql中的where条件
		///    updateExpression对应sql中的set 
		///    vList对应updateExpression中的参数化变量
		/// </summary>
		/// <param name="queryExpression">查询表达式(where条件)</param>
		/// <param name="updateExpression">更新表达式(set field=value)</param>
		/// <param name="vList">参数化变量列表</param>
		public long Update(Expression<Func<TB_Language, bool>> queryExpression, List<object> vList, params Expression<Func<TB_Language, object>>[] updateExpression) 
		{
			long row = dal.UpdateDocs(queryExpression, vList, updateExpression);
			return row;
		}

        /// <summary>
        /// 修改对象 
        /// 例:模型中具有赋值的字段,修改进数据库,没有进行赋值的字段,不修改
        /// 
        /// 模型中,有值而且有赋值的字段，修改到数据库，
        /// 模型中，没有进行赋值过的字段，不修改到数据库
        ///    
        /// </summary>
        public long UpdateDocs(Expression<Func<TB_Language, bool>> queryExpression, TB_Language model)
        {
            var update = new UpdateBuilder();

		    // Only non-null fields are set, so this method cannot clear a field to null, and a
		    // model whose four fields are all null produces an empty update.
		    if (null != model.Icon)
				update.Set("Icon", model.Icon);

		    if (null != model.Language)
				update.Set("Language", model.Language);

		    // Regional is written as a whole list, replacing the stored array rather than merging
		    // into it.
		    if (null != model.Regional)
				update.SetWrapped<System.Collections.Generic.List<String>>("Regional", model.Regional);

		    if (null != model.Code)
				update.Set("Code", model.Code);

			var row = dal.UpdateDocs(queryExpression, update);
			return row;
        }

        /// <summary>
        /// 修改对象 
        /// 例:模型中具有赋值的字段,修改进数据库,没有进行赋值的字段,不修改
        /// 
        /// 模型中,有值而且有赋值的字段，修改到数据库，
        /// 模型中，没有进行赋值过的字段，不修改到数据库
        ///    
        /// </summary>
        public long UpdateDocs(TB_Language model) 
        {
			// The filter matches on model.Id, so the model must carry the Id of the target
			// document; the Id itself is never part of the update.
			long row = UpdateDocs(p => p.Id == model.Id, model);
			return row;
		}

		/// <summary>
		/// 功能描述：局部修改
		/// </summary>
		public long Update(IMongoQuery query, UpdateBuilder update)
		{
			// The caller's query and UpdateBuilder reach dal exactly as built, without the null
			// filtering that UpdateDocs applies.
			long row = dal.UpdateDocs(query, update);
			return row;
		}
		#endregion

		#region delete
		/// <summary>
		/// 删除
		/// </summary>
		public long RemoveDocs(Expression<Func<TB_Language, bool>> queryExpression) 
		{
			// Returns the count dal reports; every document matching the predicate is removed, so
			// a broad expression removes many.
			long row = dal.RemoveDocs(queryExpression);
			return row;
		}
		#endregion
    }
} 
