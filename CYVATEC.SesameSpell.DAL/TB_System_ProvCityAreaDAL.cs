/*
 * Gives province, city and area records the same typed data-access layer as the menu DAL, over a
 * BaseDAL bound to the TB_System_ProvCityArea collection. Queries and updates become MongoDB sort,
 * filter and $set documents before they reach that wrapper. Every read except the IMongoQuery
 * paging overload sorts by descending _id when no order is given. Model updates copy only the
 * non-null Area, City and Prov fields and pick their target by Id or by Area name. FindAll reads
 * the Prov field through getDistinct under a filter the caller supplies.
 */
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using System;
using System.Linq.Expressions;

namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// 省市县表
    /// </summary>
    public partial class TB_System_ProvCityAreaDAL
    {
		/// <summary>
		/// The only data path for this class; each method below uses this wrapper for the
		/// TB_System_ProvCityArea collection.
		/// </summary>
		private BaseDAL<TB_System_ProvCityArea> dal = new BaseDAL<TB_System_ProvCityArea>("TB_System_ProvCityArea");
		/// <summary>
		/// 插入
		/// </summary>
		/// <param name="model">省市县数据</param>
		public TB_System_ProvCityArea Create(TB_System_ProvCityArea model)
		{
			// Hands back whatever the wrapper returns in place of the argument.
			model = dal.Insert(model);
			return model;
		}
		/// <summary>
		/// 批量插入
		/// </summary>
		/// <param name="list">省市县数据</param>
		public IList<TB_System_ProvCityArea> Create(IList<TB_System_ProvCityArea> list)
		{
			list = dal.Insert(list);
			return list;
		}

		/// <summary>
		/// 查询指定编号的数据
		/// </summary>
		/// <param name="Id">编号</param>
		/// <returns></returns>
		public TB_System_ProvCityArea GetByID(string Id)
		{
			var orderby = new SortByDocument { { "_id", -1 } };
			// An Id that is not a valid 24-hex ObjectId string makes ObjectId.Parse throw before
			// the wrapper is called; otherwise a miss returns null.
			var list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, orderby);
			if (list != null && list.Count > 0) return list[0];
			return null;
		}

		/// <summary>
		/// 根据查询条件返回数据
		/// </summary>
		/// <param name="queryExpression"></param>
		/// <returns></returns>
		public IList<TB_System_ProvCityArea> FindAsByWhere(Expression<Func<TB_System_ProvCityArea, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			SortByDocument sort = new SortByDocument();
			// Keys are added in dictionary order, so {"Prov": 1, "City": 1} sorts by Prov and then
			// by City within each province; with no entries the order falls back to {_id: -1}.
			if (orderby != null && orderby.Count > 0)
			{
				foreach (var order in orderby)
				{
					sort.Add(order.Key, order.Value);
				}
			}
			else {
				sort.Add("_id", -1);
			}
			var o = dal.FindAsByWhere(queryExpression, limit, sort, fields);
			return o;
		}
		/// <summary>
		/// 根据查询条件返回数据
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		public IList<TB_System_ProvCityArea> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			// Identical sort building to the expression overload above, for callers that already
			// hold an IMongoQuery.
			SortByDocument sort = new SortByDocument();
			if (orderby != null && orderby.Count > 0)
			{
				foreach (var order in orderby)
				{
					sort.Add(order.Key, order.Value);
				}
			}
			else
			{
				sort.Add("_id", -1);
			}
			var o = dal.FindAsByWhere(query, limit, sort, fields);
			return o;
		}
		/// <summary>
		/// 分页查询
		/// </summary>
		/// <param name="queryExpression">查询条件</param>
		/// <param name="page">页码</param>
		/// <param name="itemCount">返回数据条数</param>
		/// <param name="fields">过滤字段</param>
		/// <returns></returns>
		public IList<TB_System_ProvCityArea> FindAsPage(Expression<Func<TB_System_ProvCityArea, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			// Keys from orderby replace the default _id descending sort.
			SortByDocument sort = new SortByDocument { { "_id", -1 } };
			if (orderby != null && orderby.Count > 0)
			{
				sort.Remove("_id");
				foreach (var order in orderby)
				{
					sort.Add(order.Key, order.Value);
				}
			}
			// The total match count comes back through recordCountcount from the wrapper; page,
			// itemCount and fields pass through unchanged.
			var o = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount, fields);
			return o;
		}
		/// <summary>
		/// 分页查询
		/// </summary>
		/// <param name="query">查询条件</param>
		/// <param name="page">页码</param>
		/// <param name="itemCount">返回数据条数</param>
		/// <param name="fields">过滤字段</param>
		/// <returns></returns>
		public IList<TB_System_ProvCityArea> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			// No default sort here: a null or empty orderby leaves the sort document empty, unlike
			// the expression paging overload.
			SortByDocument sort = new SortByDocument();
			if (orderby != null && orderby.Count > 0)
			{
				foreach (var order in orderby)
				{
					sort.Add(order.Key, order.Value);
				}
			}
			var o = dal.FindAsPage(query, out recordCountcount, sort, page, itemCount, fields);
			return o;
		}

		/// <summary>
		/// Forwards the caller's query and update builder as given and returns the wrapper's count.
		/// </summary>
		public long Update(IMongoQuery query, UpdateBuilder update)
		{
			var o = dal.UpdateDocs(query, update);
			return o;
		}

		public long Update(Expression<Func<TB_System_ProvCityArea, bool>> queryExpression, MongoDB.Driver.Builders.UpdateBuilder update)
		{
			var o = dal.UpdateDocs(queryExpression, update);
			return o;
		}

		/// <summary>
		/// Each expression in updateExpression names a field whose new value comes from vList; the
		/// wrapper matches them up.
		/// </summary>
		public long Update(Expression<Func<TB_System_ProvCityArea, bool>> queryExpression, List<object> vList, params Expression<Func<TB_System_ProvCityArea, object>>[] updateExpression)
		{
			var o = dal.UpdateDocs(queryExpression, vList, updateExpression);
			return o;
		}

		/// <summary>
		/// Requirement is compared after ToLower, so "AND" and "and" both join the AND group, while
		/// every other value, not only "or", joins the OR group; Requirement must not be null.
		/// </summary>
		public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
		{
			IMongoQuery query = Query.Null;
			var orQuery = new List<IMongoQuery>();
			var andQuery = new List<IMongoQuery>();
			foreach (var item in queryStr)
			{
				if (item.Requirement.ToLower() == "and")
				{
					andQuery.Add(MongoDBQuery.MongoDBQueryData(item));
				}
				else
				{
					orQuery.Add(MongoDBQuery.MongoDBQueryData(item));
				}
			}
			// With both groups the filter is And(And(andQuery), Or(orQuery)); with one group it is
			// that group alone; with neither it stays Query.Null.
			if (orQuery.Count > 0 && andQuery.Count > 0)
			{
				query = Query.And(Query.And(andQuery), Query.Or(orQuery));
			}
			else if (orQuery.Count > 0 && andQuery.Count <= 0)
			{
				query = Query.Or(orQuery);
			}
			else if (orQuery.Count <= 0 && andQuery.Count > 0)
			{
				query = Query.And(andQuery);
			}
			UpdateBuilder builder = new UpdateBuilder();
			// One $set per row, keyed by item.Fields; an empty data list builds no update
			// operations.
			foreach (var item in data)
			{
				builder.Set(item.Fields, item.Value);
			}
			var o = dal.UpdateDocs(query, builder);
			return o;
		}

		/// <summary>
		/// 更新数据
		/// </summary>
		/// <param name="queryExpression">查询条件</param>
		/// <param name="model">更新数据实体</param>
		public long UpdateDocs(Expression<Func<TB_System_ProvCityArea, bool>> queryExpression, TB_System_ProvCityArea model)
		{
			// Each location field is set only when non-null, so a model with City alone rewrites
			// only City, and an all-null model builds an empty update.
			UpdateBuilder builder = new UpdateBuilder();
			if (model.Area != null)  //区
			{
				builder.Set("Area", model.Area);
			}
			if (model.City != null) //市
			{
				builder.Set("City", model.City);
			}
			if (model.Prov != null) //省
			{
				builder.Set("Prov", model.Prov);
			}

			var o = dal.UpdateDocs(queryExpression, builder);
			return o;
		}
		/// <summary>
		/// 更新数据
		/// </summary>
		/// <param name="model">更新数据实体</param>
		public long UpdateDocs(TB_System_ProvCityArea model)
		{
            // Matches on Id; only a model without Id (the BLL's by-Area overload) matches on Area,
            // and then every document with the same Area name is updated.
            var o = model.Id == ObjectId.Empty ? UpdateDocs(p => p.Area == model.Area, model)
                : UpdateDocs(p => p.Id == model.Id, model);
			return o;
		}
		/// <summary>
		/// 删除指定的数据
		/// </summary>
		/// <param name="queryExpression">查询条件</param>
		public long RemoveDocs(Expression<Func<TB_System_ProvCityArea, bool>> queryExpression)
		{
			// Delegates the expression filter to the wrapper and returns its count.
			var o = dal.RemoveDocs(queryExpression);
			return o;
		}

		public long RemoveDocs(IMongoQuery query)
		{
			// Same as above for a prebuilt IMongoQuery.
			var o = dal.RemoveDocs(query);
			return o;
		}

        public List<string> FindAll(IMongoQuery query)
        {
            // Unlike the menu FindAll, the filter comes from the caller rather than a fixed
            // Query.Null.
            return dal.getDistinct("Prov", query);
        }
    }
}
