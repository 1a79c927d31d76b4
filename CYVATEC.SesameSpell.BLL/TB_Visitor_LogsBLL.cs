/*
 * Business layer for visitor log records. Each method forwards to one TB_Visitor_LogsDAL instance
 * and returns its result unchanged. Records can be fetched by ID, by cookie ID, by filter or page,
 * and then updated or removed.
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
	public class TB_Visitor_LogsBLL
	{
		/// <summary>
		/// Each instance creates its own data-access object, and every method in this class reaches
		/// storage through it.
		/// </summary>
		TB_Visitor_LogsDAL dal = new TB_Visitor_LogsDAL();

		public TB_Visitor_Logs Create(TB_Visitor_Logs model)
		{
			model = dal.Create(model);
			return model;
		}
		public TB_Visitor_Logs GetByID(string Id)
		{
			TB_Visitor_Logs model = dal.GetByID(Id);
			return model;
		}
		/// <summary>
		/// The cookie ID is passed to the DAL unchanged, so a record is found by the same string
		/// stored at creation.
		/// </summary>
		public TB_Visitor_Logs GetByCookiesId(string CookiesId)
		{
			TB_Visitor_Logs model = dal.GetByCookiesId(CookiesId);
			return model;
		}
		public IList<TB_Visitor_Logs> FindAsByWhere(Expression<Func<TB_Visitor_Logs, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{

			IList<TB_Visitor_Logs> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
			return list;
		}
		public IList<TB_Visitor_Logs> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			IList<TB_Visitor_Logs> list = dal.FindAsByWhere(query, limit, orderby, fields);
			return list;
		}
		/// <summary>
		/// The total match count comes back through recordCountcount, and page and itemCount
		/// default to 0 before being passed on.
		/// </summary>
		public IList<TB_Visitor_Logs> FindAsPage(Expression<Func<TB_Visitor_Logs, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			IList<TB_Visitor_Logs> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
			return list;
		}
		public IList<TB_Visitor_Logs> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			IList<TB_Visitor_Logs> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
			return list;
		}
		public long UpdateDocs(Expression<Func<TB_Visitor_Logs, bool>> queryExpression, TB_Visitor_Logs model)
		{
			long count = dal.UpdateDocs(queryExpression, model);
			return count;
		}
		/// <summary>
		/// The model alone is passed, so the DAL chooses which document the update applies to.
		/// </summary>
		public long UpdateDocs(TB_Visitor_Logs model)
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
		public long RemoveDocs(Expression<Func<TB_Visitor_Logs, bool>> queryExpression)
		{
			long count = dal.RemoveDocs(queryExpression);
			return count;
		}

	}
}
