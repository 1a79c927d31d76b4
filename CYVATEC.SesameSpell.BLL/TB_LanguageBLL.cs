/*
 * Business layer for language records. Each method forwards to one TB_LanguageDAL instance and
 * returns its result unchanged. GetByRegional is the one method that alters an argument before the
 * call, by lower-casing it.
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
	public class TB_LanguageBLL
	{
		/// <summary>
		/// Each instance creates its own data-access object, and every method in this class reaches
		/// storage through it.
		/// </summary>
		TB_LanguageDAL dal = new TB_LanguageDAL();

		public TB_Language Create(TB_Language model)
		{
			model = dal.Create(model);
			return model;
		}
		/// <summary>
		/// The list returned is whatever the DAL hands back from the batch create, and it replaces
		/// the reference passed in.
		/// </summary>
		public IList<TB_Language> Create(IList<TB_Language> list)
		{
			list = dal.Create(list);
			return list;
		}
		public TB_Language GetByID(string Id)
		{
			TB_Language model = dal.GetByID(Id);
			return model;
		}
		/// <summary>
		/// The code is passed to the DAL as given; it is not lower-cased the way GetByRegional's
		/// argument is.
		/// </summary>
		public TB_Language GetByCode(string Code)
		{
			TB_Language model = dal.GetByCode(Code);
			return model;
		}

		public TB_Language GetByRegional(string Language)
		{
			// The argument is lower-cased with the current culture's rules before lookup, and a
			// null Language throws NullReferenceException before the DAL is called.
			TB_Language model = dal.GetByRegional(Language.ToLower());
			return model;
		}
		public IList<TB_Language> FindAsByWhere(Expression<Func<TB_Language, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{

			IList<TB_Language> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
			return list;
		}
		public IList<TB_Language> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
		{
			IList<TB_Language> list = dal.FindAsByWhere(query, limit, orderby, fields);
			return list;
		}
		/// <summary>
		/// The total match count comes back through recordCountcount, and page and itemCount
		/// default to 0 before being passed on.
		/// </summary>
		public IList<TB_Language> FindAsPage(Expression<Func<TB_Language, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			IList<TB_Language> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
			return list;
		}
		public IList<TB_Language> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
		{
			IList<TB_Language> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
			return list;
		}
		public long UpdateDocs(Expression<Func<TB_Language, bool>> queryExpression, TB_Language model)
		{
			long count = dal.UpdateDocs(queryExpression, model);
			return count;
		}
		public long UpdateDocs(TB_Language model)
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
		/// <summary>
		/// The return value is the count the DAL reports for the removal.
		/// </summary>
		public long RemoveDocs(Expression<Func<TB_Language, bool>> queryExpression)
		{
			long count = dal.RemoveDocs(queryExpression);
			return count;
		}
	}
}
