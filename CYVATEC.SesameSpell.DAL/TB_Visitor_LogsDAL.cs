/*
 * Stores and queries TB_Visitor_Logs documents through one BaseDAL bound to the "TB_Visitor_Logs"
 * collection. Lookups by id or CookiesId request one result ordered by _id descending and return
 * null when nothing matches. List and paged queries translate a field-to-direction dictionary into
 * a SortByDocument, defaulting to _id descending, before delegating to dal. The model-based
 * UpdateDocs writes CookiesId only when it is non-null but always writes EnterTime and
 * IsFirstVisit. The single-argument overload targets the document whose Id equals the model's.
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
    /// 数据访问:TB_Visitor_Logs表
    ///</summary>
    public class TB_Visitor_LogsDAL
    {       
        /// <summary>
        /// The collection name given here is shared by every method of this class.
        /// </summary>
        BaseDAL<TB_Visitor_Logs> dal = new BaseDAL<TB_Visitor_Logs>("TB_Visitor_Logs");  
        
		#region CURD Create Read Update Delete

		/// <summary>
		/// 添加对象
		/// </summary>
		public TB_Visitor_Logs Create(TB_Visitor_Logs model) 
		{
			model = dal.Insert(model);
			return model;
		}

		/// <summary>
		/// 获取单个对象
		/// </summary>
        public TB_Visitor_Logs GetByID(string Id)
        {
			var orderby = new SortByDocument 
		    {
		        {"_id" , -1}
		    };

			// Id must parse as an ObjectId, because a malformed string makes ObjectId.Parse throw
			// instead of yielding null.
			var list = dal.FindAsByWhere(p => p.Id == MongoDB.Bson.ObjectId.Parse(Id), 1, orderby);

            if (null != list && list.Count > 0)
                return list[0];
            else
                return null;
        }

        /// <summary>
        /// 根据CookiesId获取
        /// </summary> 
        public TB_Visitor_Logs GetByCookiesId(string CookiesId)
        { 
            // If several logs share a CookiesId, the descending _id sort together with the limit
            // of 1 returns the one with the highest _id.
            var orderby = new SortByDocument 
		    {
		        {"_id" , -1}
		    };
            var list = dal.FindAsByWhere(p => p.CookiesId == CookiesId, 1, orderby);
            if (null != list && list.Count > 0)
                return list[0];
            else
                return null;
        }

		/// <summary>
		/// 根据条件获取集合
		/// </summary>
		public IList<TB_Visitor_Logs> FindAsByWhere(Expression<Func<TB_Visitor_Logs, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			// For example, an orderby of {"EnterTime": -1} sorts by largest EnterTime first with
			// no _id tie-breaker, while a null or empty orderby gives _id descending.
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
        public IList<TB_Visitor_Logs> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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
		public IList<TB_Visitor_Logs> FindAsPage(Expression<Func<TB_Visitor_Logs, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page =0, int itemCount = 0, string[] fields = null)
		{
			// Caller keys replace the default _id descending sort.
			var orderby1 = new SortByDocument 
		    {
		        {"_id" , -1}
		    };
			if (null != orderby && orderby.Count > 0)
			{
				// Without this removal, _id would remain the primary sort key and the caller's
				// keys would only break ties.
				orderby1.Remove("_id");
				foreach (var item in orderby)
				{
					orderby1.Add(item.Key, item.Value);
				}
			}
			
			// The total match count comes back from dal through recordCountcount, alongside the
			// requested page.
			var list = dal.FindAsPage(queryExpression, out recordCountcount, orderby1, page, itemCount, fields);
			return list;
		}

        /// <summary>
        /// 根据条件获取集合（可分页）
        /// </summary>
        public IList<TB_Visitor_Logs> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
		public long Update(Expression<Func<TB_Visitor_Logs, bool>> queryExpression, List<object> vList, params Expression<Func<TB_Visitor_Logs, object>>[] updateExpression) 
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
        public long UpdateDocs(Expression<Func<TB_Visitor_Logs, bool>> queryExpression, TB_Visitor_Logs model)
        {
            var update = new UpdateBuilder();

		    // CookiesId is skipped when null, so the stored value survives.
		    if (null != model.CookiesId)
				update.Set("CookiesId", model.CookiesId);

			// EnterTime and IsFirstVisit are set on every call, so whatever the model holds,
			// default values included, overwrites the stored values. Load the document first if
			// only CookiesId should change.
			update.Set("EnterTime", model.EnterTime);

			update.Set("IsFirstVisit", model.IsFirstVisit);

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
        public long UpdateDocs(TB_Visitor_Logs model) 
        {
			// Targets the document whose Id equals model.Id; the Id is not part of the update.
			long row = UpdateDocs(p => p.Id == model.Id, model);
			return row;
		}

		/// <summary>
		/// 功能描述：局部修改
		/// </summary>
		public long Update(IMongoQuery query, UpdateBuilder update)
		{
			// No field filtering happens here: the caller's UpdateBuilder is applied exactly as
			// built.
			long row = dal.UpdateDocs(query, update);
			return row;
		}
		#endregion

		#region delete
		/// <summary>
		/// 删除
		/// </summary>
		public long RemoveDocs(Expression<Func<TB_Visitor_Logs, bool>> queryExpression) 
		{
			// Returns dal's count; every document matching the predicate is affected.
			long row = dal.RemoveDocs(queryExpression);
			return row;
		}
		#endregion
    }
} 
