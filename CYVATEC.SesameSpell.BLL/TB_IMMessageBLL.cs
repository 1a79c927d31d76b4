/*
 * Business layer for IM message documents. Most methods forward their arguments unchanged to one
 * TB_IMMessageDAL instance and return its result. UpdateOfflineMsg builds one MongoDB query and
 * update and sends them in a single dal.Update call.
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
	public class TB_IMMessageBLL
	{
		/// <summary>
		/// Each instance creates its own data-access object, and every method in this class reaches
		/// storage through it.
		/// </summary>
		TB_IMMessageDAL dal = new TB_IMMessageDAL();

		public TB_IMMessage Create(TB_IMMessage model)
		{
			model = dal.Create(model);
			return model;
		}
		public TB_IMMessage GetByID(string Id)
		{
			TB_IMMessage model = dal.GetByID(Id);
			return model;
		}

		public IList<TB_IMMessage> FindAsByWhere(Expression<Func<TB_IMMessage, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{

			IList<TB_IMMessage> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
			return list;
		}
		public IList<TB_IMMessage> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			IList<TB_IMMessage> list = dal.FindAsByWhere(query, limit, orderby, fields);
			return list;
		}
		/// <summary>
		/// The total match count comes back through recordCountcount, and page and itemCount
		/// default to 0 before being passed on.
		/// </summary>
		public IList<TB_IMMessage> FindAsPage(Expression<Func<TB_IMMessage, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			IList<TB_IMMessage> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
			return list;
		}
		public IList<TB_IMMessage> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			IList<TB_IMMessage> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
			return list;
		}
		public long UpdateDocs(Expression<Func<TB_IMMessage, bool>> queryExpression, TB_IMMessage model)
		{
			long count = dal.UpdateDocs(queryExpression, model);
			return count;
		}
		public long UpdateDocs(TB_IMMessage model)
		{
			long count = dal.UpdateDocs(model);
			return count;
		}
		/// <summary>
		/// A caller-built update is sent through dal.Update, the same call UpdateOfflineMsg makes.
		/// </summary>
		public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
		{
			long count = dal.Update(query, update);
			return count;
		}
		public long RemoveDocs(Expression<Func<TB_IMMessage, bool>> queryExpression)
		{
			long count = dal.RemoveDocs(queryExpression);
			return count;
		}

		public long UpdateOfflineMsg(string AccountId)
		{
			// This matches messages sent to the account that still have Status 0, plus any message
			// whose OfflineUser lists the account, whether or not it was sent to that account.
			IMongoQuery query = MongoDB.Driver.Builders.Query.Or(
					MongoDB.Driver.Builders.Query.And(MongoDB.Driver.Builders.Query.EQ("RecipientsId", AccountId), MongoDB.Driver.Builders.Query.EQ("Status", 0)),
					MongoDB.Driver.Builders.Query.EQ("OfflineUser", AccountId)
			);
			UpdateBuilder update = new UpdateBuilder();
			// Every matched document gets Status 1, including those matched only through
			// OfflineUser.
			update.Set("Status", 1);
			// The same update also pulls the account from each matched OfflineUser array, so one
			// call both marks and clears.
			update.PullWrapped("OfflineUser", AccountId);
			// The return value is whatever count dal.Update reports for the combined update.
			long count = dal.Update(query, update);
			return count;
		}

	}
}
