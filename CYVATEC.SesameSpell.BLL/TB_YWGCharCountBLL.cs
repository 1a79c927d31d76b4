/*
 * Business layer for TB_YWGCharCount records. Each method forwards its arguments unchanged to one
 * TB_YWGCharCountDAL instance and returns the DAL's result, covering create, lookup by ID,
 * filtered and paged reads, updates and removal.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using System.Linq.Expressions;
using MongoDB.Driver;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.BLL
{
	public class TB_YWGCharCountBLL
	{
		/// <summary>
		/// Each instance creates its own data-access object, and every method in this class reaches
		/// storage through it.
		/// </summary>
		TB_YWGCharCountDAL dal = new TB_YWGCharCountDAL();

		/// <summary>
		/// The model the DAL returns replaces the one passed in and is handed back to the caller.
		/// </summary>
		public TB_YWGCharCount Create(TB_YWGCharCount model)
		{
			model = dal.Create(model);
			return model;
		}
		public TB_YWGCharCount GetByID(string Id)
		{
			TB_YWGCharCount model = dal.GetByID(Id);
			return model;
		}
		public IList<TB_YWGCharCount> FindAsByWhere(Expression<Func<TB_YWGCharCount, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{

			IList<TB_YWGCharCount> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
			return list;
		}
		public IList<TB_YWGCharCount> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			IList<TB_YWGCharCount> list = dal.FindAsByWhere(query, limit, orderby, fields);
			return list;
		}
		/// <summary>
		/// The total match count comes back through recordCountcount, and page and itemCount
		/// default to 0 before being passed on.
		/// </summary>
		public IList<TB_YWGCharCount> FindAsPage(Expression<Func<TB_YWGCharCount, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			IList<TB_YWGCharCount> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
			return list;
		}
		public IList<TB_YWGCharCount> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			IList<TB_YWGCharCount> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
			return list;
		}
		/// <summary>
		/// Documents matching the filter are updated from the model, and the DAL's count is
		/// returned.
		/// </summary>
		public long UpdateDocs(Expression<Func<TB_YWGCharCount, bool>> queryExpression, TB_YWGCharCount model)
		{
			long count = dal.UpdateDocs(queryExpression, model);
			return count;
		}
		public long UpdateDocs(TB_YWGCharCount model)
		{
			long count = dal.UpdateDocs(model);
			return count;
		}
		/// <summary>
		/// A caller-built query and update pair is sent through dal.Update.
		/// </summary>
		public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
		{
			long count = dal.Update(query, update);
			return count;
		}
		public long RemoveDocs(Expression<Func<TB_YWGCharCount, bool>> queryExpression)
		{
			long count = dal.RemoveDocs(queryExpression);
			return count;
		}
	}
}
