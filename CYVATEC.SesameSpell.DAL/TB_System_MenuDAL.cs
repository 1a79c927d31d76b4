/*
 * Gives menu records a typed data-access layer over a BaseDAL bound to the TB_System_Menu
 * collection, and every method goes through that one field. Each method turns its arguments into a
 * MongoDB sort, filter or update document and hands it to the wrapper. It returns the inserted
 * objects, the found list or a count of affected documents. Reads fall back to a descending _id
 * sort when the caller gives no order, except the IMongoQuery paging overload. Updates arrive as
 * raw builders, as lists of condition rows and value rows, or as a model whose non-null fields
 * become $set entries.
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
    /// 菜单
    /// </summary>
    public partial class TB_System_MenuDAL
    {
		/// <summary>
		/// Created with each instance, so every method below reads and writes the collection named
		/// by this string.
		/// </summary>
		private BaseDAL<TB_System_Menu> dal = new BaseDAL<TB_System_Menu>("TB_System_Menu");
		/// <summary>
		/// 插入
		/// </summary>
		/// <param name="model">菜单数据</param>
		public TB_System_Menu Create(TB_System_Menu model)
		{
			// The caller gets the wrapper's return value, which is not necessarily the object
			// passed in.
			model = dal.Insert(model);
			return model;
		}
		/// <summary>
		/// 批量插入
		/// </summary>
		/// <param name="list">菜单数据</param>
		public IList<TB_System_Menu> Create(IList<TB_System_Menu> list)
		{
			list = dal.Insert(list);
			return list;
		}

		/// <summary>
		/// 查询指定编号的数据
		/// </summary>
		/// <param name="Id">编号</param>
		/// <returns></returns>
		public TB_System_Menu GetByID(string Id)
		{
			var orderby = new SortByDocument { { "_id", -1 } };
			// ObjectId.Parse throws a FormatException for a string that is not 24 hex digits,
			// before any query runs; since _id is unique the limit and sort only shape the call.
			var list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, orderby);
			if (list != null && list.Count > 0) return list[0];
			return null;
		}

        /// <summary>
        /// 查询指定编号的数据byCode
        /// </summary>
        /// <param name="Code">编号</param>
        /// <returns></returns>
        public TB_System_Menu GetByCode(string Code)
        {
            var orderby = new SortByDocument { { "_id", -1 } };
            // With several menus sharing a Code, the limit of 1 and the descending _id sort return
            // the one with the highest _id; no match gives null.
            var list = dal.FindAsByWhere(p => p.Code == Code, 1, orderby);
            if (list != null && list.Count > 0) return list[0];
            return null;
        }

		/// <summary>
		/// 根据查询条件返回数据
		/// </summary>
		/// <param name="queryExpression"></param>
		/// <returns></returns>
		public IList<TB_System_Menu> FindAsByWhere(Expression<Func<TB_System_Menu, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			SortByDocument sort = new SortByDocument();
			// Entries become sort keys in dictionary order with each value as the direction, so
			// {"OrderSort": 1} yields {OrderSort: 1} with no _id tiebreak; a null or empty
			// dictionary yields {_id: -1}.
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
		public IList<TB_System_Menu> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			SortByDocument sort = new SortByDocument();
			// Same sort rules as the expression overload; only the filter type differs.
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
		public IList<TB_System_Menu> FindAsPage(Expression<Func<TB_System_Menu, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			// Keys from orderby replace the default _id descending sort.
			SortByDocument sort = new SortByDocument() { { "_id", -1 } };
			if (orderby != null && orderby.Count > 0)
			{
				sort.Remove("_id");
				foreach (var order in orderby)
				{
					sort.Add(order.Key, order.Value);
				}
			}
			// recordCountcount is filled by the wrapper; page and itemCount default to 0, and how
			// zero is read is up to BaseDAL.FindAsPage.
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
		public IList<TB_System_Menu> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			// Unlike the expression overload, no _id default is added, so an absent orderby sends
			// an empty sort document.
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
		/// Pass-through: the query and builder go to the wrapper unchanged and the
		/// affected-document count comes back.
		/// </summary>
		public long Update(IMongoQuery query, UpdateBuilder update)
		{
			var o = dal.UpdateDocs(query, update);
			return o;
		}

		public long Update(Expression<Func<TB_System_Menu, bool>> queryExpression, MongoDB.Driver.Builders.UpdateBuilder update)
		{
			var o = dal.UpdateDocs(queryExpression, update);
			return o;
		}

		public long Update(Expression<Func<TB_System_Menu, bool>> queryExpression, List<object> vList, params Expression<Func<TB_System_Menu, object>>[] updateExpression)
		{
			// vList holds the new values for the fields picked by updateExpression; the wrapper
			// pairs them.
			var o = dal.UpdateDocs(queryExpression, vList, updateExpression);
			return o;
		}

		/// <summary>
		/// Rows whose Requirement is "and" in any letter case are ANDed; any other value goes to
		/// the OR group, and a null Requirement throws at ToLower. Example: rows a(AND), b(or),
		/// c(or) give And(And(a), Or(b, c)), that is a and (b or c).
		/// </summary>
		public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
		{
			// Stays Query.Null when queryStr is empty, and that value is what reaches UpdateDocs.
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
			// Each row adds one $set on its field; an empty data list leaves the builder with no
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
		public long UpdateDocs(Expression<Func<TB_System_Menu, bool>> queryExpression, TB_System_Menu model)
		{
			// Fields left null on the model are skipped, so their stored values survive the
			// update.
			UpdateBuilder builder = new UpdateBuilder();
			if (model.Name != null)  //名称
			{
				builder.Set("Name", model.Name);
			}
			if (model.Code != null) //编号
			{
				builder.Set("Code", model.Code);
			}
			// IsParent and Url are set without a null check, so the model's values for them always
			// replace the stored ones.
			builder.Set("IsParent", model.IsParent);  //是否父菜单
			builder.Set("Url", model.Url);  //链接
			if (model.OrderSort != null) //排序
			{
				builder.Set("OrderSort", model.OrderSort);
			}
			if (model.Fun != null)//功能
			{
				// These two replace the stored arrays with the model's lists.
				builder.SetWrapped("Fun", model.Fun);
			}
			if (model.ChildMenu != null)//子菜单
			{
				builder.SetWrapped("ChildMenu", model.ChildMenu);
			}

			var o = dal.UpdateDocs(queryExpression, builder);
			return o;
		}
		/// <summary>
		/// 更新数据
		/// </summary>
		/// <param name="model">更新数据实体</param>
		public long UpdateDocs(TB_System_Menu model)
		{
            // Targets the document whose _id equals model.Id, with the same field rules as the
            // overload above.
            var o = UpdateDocs(p => p.Id == model.Id, model);
			return o;
		}
		/// <summary>
		/// 删除指定的数据
		/// </summary>
		/// <param name="queryExpression">查询条件</param>
		public long RemoveDocs(Expression<Func<TB_System_Menu, bool>> queryExpression)
		{
			// Returns the removal count reported by the wrapper.
			var o = dal.RemoveDocs(queryExpression);
			return o;
		}

		public long RemoveDocs(IMongoQuery query)
		{
			var o = dal.RemoveDocs(query);
			return o;
		}
        public List<string> FindAll()
        {
            IMongoQuery query = Query.Null;
            // Asks the wrapper's getDistinct for the Name field, with Query.Null as the filter.
            return dal.getDistinct("Name", query);
        }
    }
}
