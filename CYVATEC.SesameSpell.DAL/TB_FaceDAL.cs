/*
 * Wraps a generic BaseDAL bound to the "TB_Face" collection and offers insert, lookup, list and
 * paged queries, updates and deletes by LINQ expression or IMongoQuery. The list and paged queries
 * copy the caller's sort dictionary into a SortByDocument and default to descending "_id" when
 * none is given, before delegating to BaseDAL. The model-based update sets only those of Code,
 * RemarkCode and Url that are non-null, so the other stored fields stay as they are. The methods
 * share only the one BaseDAL handle.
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
	/// 数据访问类:TB_Face
	/// </summary>
	public class TB_FaceDAL
	{
		/// <summary>
		/// Every method below uses this single BaseDAL handle, which is created with the "TB_Face"
		/// collection name.
		/// </summary>
		private BaseDAL<TB_Face> dal = new BaseDAL<TB_Face>("TB_Face");

		public TB_FaceDAL() { }

		#region 插入Insert =================================

		/// <summary>
		/// 添加一个对象实体
		/// </summary>
		public TB_Face Create(TB_Face model)
		{
			// Callers receive whatever BaseDAL.Insert returns in place of the model they passed.
			model = dal.Insert(model);

			return model;
		}


		/// <summary>
		/// 批量添加
		/// </summary>
		public IList<TB_Face> Create(IList<TB_Face> list)
		{
			// The batch form works the same way and returns BaseDAL's list.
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
		public TB_Face GetByID(string Id)
		{
			// The sort on "_id" is only there to fill BaseDAL's parameter, and the limit of 1 caps
			// the result at one face.
			SortByDocument order = new SortByDocument() { { "_id", -1 } };
			// If Id is not a valid ObjectId string, ObjectId.Parse throws instead of the method
			// yielding null.
			IList<TB_Face> list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, order);
			// Returns null when no document has the given id.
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
		public IList<TB_Face> FindAsByWhere(Expression<Func<TB_Face, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			// Each key becomes a sort field whose value sets the direction, 1 for ascending and -1
			// for descending. For example, {"Code":1} sorts by Code in ascending order.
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
				// A null or empty orderby falls back to newest-first by "_id".
				other.Add("_id", -1);
			}
			IList<TB_Face> queryable = dal.FindAsByWhere(queryExpression, limit, other, fields);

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
		public IList<TB_Face> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			// This overload sorts the same way as the expression overload, but the filter is a
			// prebuilt IMongoQuery.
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
			IList<TB_Face> queryable = dal.FindAsByWhere(query, limit, other, fields);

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
		public IList<TB_Face> FindAsPage(Expression<Func<TB_Face, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			// The page and itemCount values, both 0 by default, go straight to BaseDAL, which also
			// sets recordCountcount.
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
			IList<TB_Face> queryable = dal.FindAsPage(queryExpression, out recordCountcount, other, page, itemCount, fields);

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
		public IList<TB_Face> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
			IList<TB_Face> queryable = dal.FindAsPage(query, out recordCountcount, other, page, itemCount, fields);

			return queryable;
		}
		#endregion =======================================

		#region 更新文档 update==========================

		/// <summary>
		/// 更新文档 Lambda
		/// </summary>
		public long Update(Expression<Func<TB_Face, bool>> queryExpression
			, List<object> vList, params Expression<Func<TB_Face, object>>[] updateExpression)
		{
			// The value list and the field selectors are forwarded to BaseDAL unchanged, and
			// BaseDAL pairs them up.
			long result = dal.UpdateDocs(queryExpression, vList, updateExpression);

			return result;
		}

		/// <summary>
		/// 更新文档Lambda
		/// </summary>
		public long UpdateDocs(Expression<Func<TB_Face, bool>> queryExpression, TB_Face model)
		{
			var update = new UpdateBuilder();
			// Because a field is set only when it is non-null, passing null keeps the stored
			// value, and this method cannot clear a field to null. For example, a model with only
			// Url set changes just Url.
			if (model.Code != null) update.Set("Code", model.Code);
			if (model.RemarkCode != null) update.Set("RemarkCode", model.RemarkCode);
			if (model.Url != null) update.Set("Url", model.Url);

			long result = dal.UpdateDocs(queryExpression, update);

			return result;
		}

		/// <summary>
		/// 更新文档
		/// </summary>
		public long UpdateDocs(TB_Face model)
		{
			// Updates the document whose Id equals model.Id, so model.Id has to be set.
			long result = UpdateDocs(p => p.Id == model.Id, model);

			return result;
		}

		/// <summary>
		/// 更新文档
		/// </summary>
		public long Update(IMongoQuery query, UpdateBuilder update)
		{
			// Applies the caller's own UpdateBuilder without the null filtering that the
			// model-based overload uses.
			long result = dal.UpdateDocs(query, update);

			return result;
		}
		#endregion 更新

		#region 删除文档 Remove=============================
		/// <summary>
		/// 删除文档 表达式树
		/// </summary>
		public long RemoveDocs(Expression<Func<TB_Face, bool>> queryExpression)
		{
			// Removes all documents that match the expression and returns BaseDAL's count.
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
