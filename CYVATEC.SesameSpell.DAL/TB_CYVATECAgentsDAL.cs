/*
 * Wraps a generic BaseDAL bound to the "TB_CYVATECAgents" collection and offers insert, lookup,
 * list and paged queries, updates and deletes, each taking either a LINQ expression or a driver
 * IMongoQuery. The list and paged queries turn the caller's field-to-direction dictionary into a
 * SortByDocument, fall back to newest-first on "_id" when it is null or empty, and then hand the
 * query to BaseDAL. The model-based update writes only AccountId, when it is non-null, and IsUsed.
 * The single BaseDAL instance is the only state the methods share.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using System.Linq.Expressions;
using System.Collections;

namespace CYVATEC.SesameSpell.DAL
{
	/// <summary>
	/// 数据访问类:TB_CYVATECAgents
	/// </summary>
	public class TB_CYVATECAgentsDAL
	{
		/// <summary>
		/// Every method below goes through this one handle on the "TB_CYVATECAgents" collection.
		/// </summary>
		private BaseDAL<TB_CYVATECAgents> dal = new BaseDAL<TB_CYVATECAgents>("TB_CYVATECAgents");

		public TB_CYVATECAgentsDAL() { }

		#region 插入Insert =================================

		/// <summary>
		/// 添加一个对象实体
		/// </summary>
		public TB_CYVATECAgents Create(TB_CYVATECAgents model)
		{
			// The value BaseDAL.Insert returns replaces the argument, so callers should use the
			// returned entity rather than assume it is the instance they passed in.
			model = dal.Insert(model);

			return model;
		}


		/// <summary>
		/// 批量添加
		/// </summary>
		public IList<TB_CYVATECAgents> Create(IList<TB_CYVATECAgents> list)
		{
			// The batch insert hands back BaseDAL's returned list in place of the argument, the
			// same way the single-entity Create does.
			list = dal.Insert(list);
			return list;
		}
		#endregion

		#region 查询数据===============================
		/// <summary>
		/// 获取实体
		/// </summary>
		/// <param name="Id">主键</param>
		/// <returns></returns>
		public TB_CYVATECAgents GetByID(string Id)
		{
			// The fixed "_id" descending sort only satisfies BaseDAL's signature, and the limit of
			// 1 means at most one document comes back.
			SortByDocument order = new SortByDocument() { { "_id", -1 } };
			// An Id string that is not a valid ObjectId makes ObjectId.Parse throw, so this method
			// does not return null for that case.
			IList<TB_CYVATECAgents> list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, order);
			// A null or empty result means no document has this id, and the caller gets null
			// instead of an exception.
			if (list != null && list.Count > 0)
				return list[0];
			else
				return null;
		}

		/// <summary>
		/// 按照条件查询返回集合
		/// </summary>
		/// <param name="queryExpression">查询条件表达式</param>
		/// <param name="limit">要取回的文档结果的最大条数；0等效于无限制。</param>
		/// <param name="orderby">排序条件Key:排序字段,value:-1:降序 1:升序</param>
		/// <param name="fields">设置返回字段</param>
		/// <returns></returns>
		public IList<TB_CYVATECAgents> FindAsByWhere(Expression<Func<TB_CYVATECAgents, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			// Each dictionary entry becomes a sort field, and its value is the direction: 1 is
			// ascending and -1 is descending.
			SortByDocument other = new SortByDocument();
			if (orderby != null && orderby.Count > 0)
			{
				foreach (KeyValuePair<string, int> item in orderby)
				{
					other.Add(item.Key, item.Value);
				}
			}
			else
			{
				// With no orderby, results come newest-first on "_id".
				other.Add("_id", -1);
			}
			IList<TB_CYVATECAgents> queryable = dal.FindAsByWhere(queryExpression, limit, other, fields);

			return queryable;
		}

		/// <summary>
		/// 按照条件查询返回集合
		/// </summary>
		/// <param name="query">查询条件</param>
		/// <param name="limit">要取回的文档结果的最大条数；0等效于无限制。</param>
		/// <param name="orderby">排序条件Key:排序字段,value:-1:降序 1:升序</param>
		/// <param name="fields">设置返回字段</param>
		/// <returns></returns>
		public IList<TB_CYVATECAgents> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			// This overload builds the sort exactly like the expression overload and differs only
			// in passing a prebuilt IMongoQuery to BaseDAL.
			SortByDocument other = new SortByDocument();
			if (orderby != null && orderby.Count > 0)
			{
				foreach (KeyValuePair<string, int> item in orderby)
				{
					other.Add(item.Key, item.Value);
				}
			}
			else
			{
				other.Add("_id", -1);
			}
			IList<TB_CYVATECAgents> queryable = dal.FindAsByWhere(query, limit, other, fields);

			return queryable;
		}

		/// <summary>
		/// 按照条件查询返回集合
		/// </summary>
		/// <param name="queryExpression">查询条件表达式</param>
		/// <param name="orderby">排序条件Key:排序字段,value:-1:降序 1:升序</param>
		/// <param name="recordCountcount">记录总数</param>
		/// <param name="page">当前页</param>
		/// <param name="itemCount">每页显示数量</param>
		/// <param name="fields">设置返回字段</param>
		/// <returns></returns>
		public IList<TB_CYVATECAgents> FindAsPage(Expression<Func<TB_CYVATECAgents, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			// The page and itemCount values go to BaseDAL unchanged, with 0 as the default, and
			// BaseDAL fills in recordCountcount.
			SortByDocument other = new SortByDocument();
			if (orderby != null && orderby.Count > 0)
			{
				foreach (KeyValuePair<string, int> item in orderby)
				{
					other.Add(item.Key, item.Value);
				}
			}
			else
			{
				other.Add("_id", -1);
			}
			IList<TB_CYVATECAgents> queryable = dal.FindAsPage(queryExpression, out recordCountcount, other, page, itemCount, fields);

			return queryable;
		}

		/// <summary>
		/// 按照条件查询返回集合
		/// </summary>
		/// <param name="query">查询条件</param>
		/// <param name="orderby">排序条件Key:排序字段,value:-1:降序 1:升序</param>
		/// <param name="recordCountcount">记录总数</param>
		/// <param name="page">当前页</param>
		/// <param name="itemCount">每页显示数量</param>
		/// <param name="fields">设置返回字段</param>
		/// <returns></returns>
		public IList<TB_CYVATECAgents> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			SortByDocument other = new SortByDocument();
			if (orderby != null && orderby.Count > 0)
			{
				foreach (KeyValuePair<string, int> item in orderby)
				{
					other.Add(item.Key, item.Value);
				}

			}
			else
			{
				other.Add("_id", -1);
			}
			IList<TB_CYVATECAgents> queryable = dal.FindAsPage(query, out recordCountcount, other, page, itemCount, fields);

			return queryable;
		}
		#endregion =======================================

		#region 更新文档 update==========================

		/// <summary>
		/// 更新文档 Lambda
		/// </summary>
		public long Update(Expression<Func<TB_CYVATECAgents, bool>> queryExpression
			, List<object> vList, params Expression<Func<TB_CYVATECAgents, object>>[] updateExpression)
		{
			// The values in vList and the field selectors in updateExpression are passed straight
			// to BaseDAL, which decides how they pair up; the returned count also comes from
			// BaseDAL.
			long result = dal.UpdateDocs(queryExpression, vList, updateExpression);

			return result;
		}

		/// <summary>
		/// 更新文档Lambda
		/// </summary>
		public long UpdateDocs(Expression<Func<TB_CYVATECAgents, bool>> queryExpression, TB_CYVATECAgents model)
		{
			// A null AccountId leaves the stored value alone. IsUsed is a plain write, so a model
			// built only to change AccountId still overwrites IsUsed with whatever value it
			// carries.
			var update = new UpdateBuilder();
			if (model.AccountId != null) update.Set("AccountId", model.AccountId);
			update.Set("IsUsed", model.IsUsed);

			long result = dal.UpdateDocs(queryExpression, update);

			return result;
		}

		/// <summary>
		/// 更新文档
		/// </summary>
		public long UpdateDocs(TB_CYVATECAgents model)
		{
			// Matches on model.Id, so the model must carry the Id of an existing document, or
			// nothing is updated.
			long result = UpdateDocs(p => p.Id == model.Id, model);

			return result;
		}

		/// <summary>
		/// 更新文档
		/// </summary>
		public long Update(IMongoQuery query, UpdateBuilder update)
		{
			// Passes a caller-built query and UpdateBuilder through with no field filtering.
			long result = dal.UpdateDocs(query, update);

			return result;
		}
		#endregion 更新

		#region 删除文档 Remove=============================
		/// <summary>
		/// 删除文档 表达式树
		/// </summary>
		public long RemoveDocs(Expression<Func<TB_CYVATECAgents, bool>> queryExpression)
		{
			// Deletes every document that matches the expression, and the count comes from
			// BaseDAL.
			long result = dal.RemoveDocs(queryExpression);

			return result;
		}

		/// <summary>
		///  删除文档
		/// </summary>
		public long RemoveDocs(IMongoQuery query)
		{
			long result = dal.RemoveDocs(query);

			return result;
		}
		#endregion 删除

	}
}
