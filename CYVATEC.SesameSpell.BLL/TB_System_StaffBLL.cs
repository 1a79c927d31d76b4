/*
 * Forms the business layer for staff records. Most methods pass straight through to
 * TB_System_StaffDAL, and three add work of their own. The IMongoQuery overload of FindAsPage
 * loads a page and then rewrites each record in place, replacing the Post position code with a
 * position name and the first department's One and Second codes with names, using
 * TB_System_PositionBLL and TB_System_DepartmentBLL. The lambda overload skips this step, so the
 * two overloads return differently filled objects for the same data. UpdateDocs(string, model)
 * stamps a parsed id onto the model before a by-id update, and RemoveDocs(string) deletes a
 * comma-separated id list with one _id $in query.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// 员工信息--数据业务逻辑层
    /// </summary>
    public partial class TB_System_StaffBLL
    {
        /// <summary>
        /// 数据访问层接口对象
        /// </summary>
        private TB_System_StaffDAL dal = new TB_System_StaffDAL();

        #region 新增数据====================================
        /// <summary>
        /// 新增用户对象
        /// </summary>
        /// <param name="model"></param>
        public TB_System_Staff Create(TB_System_Staff model)
        {
            // The DAL's returned staff object replaces the argument reference and is returned.
            model = dal.Create(model);
            return model;
        }

         /// <summary>
        /// 新增用户对象
        /// </summary>
        /// <param name="list"></param>
        public IList<TB_System_Staff> Create(IList<TB_System_Staff> list)
        {
            // Batch insert. The list from the DAL is what the caller receives.
            list = dal.Create(list);
            return list;
        }
        #endregion


        #region 查询数据=====================================
        /// <summary>
        /// 根据ID查找记录
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_System_Staff GetByID(string Id)
        {
            // Id lookup passed straight to the DAL, which handles parsing and misses.
            TB_System_Staff model = dal.GetByID(Id);
            return model;
        }
        /// <summary>
        /// 根据工号查找记录
        /// </summary>
        /// <param name="JobNumber"></param>
        /// <returns></returns>
        public TB_System_Staff GetByJobNumber(String JobNumber)
        {
            // Lookup by job number. Matching and the not-found result are defined in the DAL.
            TB_System_Staff model = dal.GetByJobNumber(JobNumber);
            return model;
        }
        
        

        
        /// <summary>
        /// 查找记录(根据条件查询返回指定数量记录)
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        /// <param name="limit">返回文档数量</param>
        /// <param name="orderby">排序</param>
        /// <param name="fields">返回字段</param>
        /// <returns></returns>
        public IList<TB_System_Staff> FindAsByWhere(Expression<Func<TB_System_Staff, bool>> queryExpression, int limit,
            Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Capped lambda search. Unlike the IMongoQuery paged search, results here keep their
            // raw Post and Department codes.
            IList<TB_System_Staff> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }

        /// <summary>
        /// 查找记录(根据条件查询返回指定数量记录)
        /// </summary>
        /// <param name="query">IMongoQuery条件对象</param>
        /// <param name="limit">返回文档数量</param>
        /// <param name="orderby">排序</param>
        /// <param name="fields">返回字段</param>
        /// <returns></returns>
        public IList<TB_System_Staff> FindAsByWhere(IMongoQuery query, int limit,
            Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Capped IMongoQuery search, also returned without code-to-name translation.
            IList<TB_System_Staff> list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }

        /// <summary>
        /// 查找记录(根据条件查询)
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="orderby">排序</param>
        /// <param name="page">当前第几页</param>
        /// <param name="itemCount">每页返回数量</param>
        /// <param name="fields">返回字段</param>
        /// <returns></returns>
        public IList<TB_System_Staff> FindAsPage(Expression<Func<TB_System_Staff, bool>> queryExpression, out long recordCountcount,
            Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Paged lambda search returned untranslated, so Post and Department still hold codes.
            IList<TB_System_Staff> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 查找记录(根据条件查询)
        /// </summary>
        /// <param name="query">IMongoQuery条件对象</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="orderby">排序</param>
        /// <param name="page">当前第几页</param>
        /// <param name="itemCount">每页返回数量</param>
        /// <param name="fields">返回字段</param>
        /// <returns></returns>
        public IList<TB_System_Staff> FindAsPage(IMongoQuery query, out long recordCountcount,
            Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // The DAL fills the out total and the page first, and the translation below runs only
            // over the records on this page.
            IList<TB_System_Staff> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            #region 转换字段值
            // Both lookup results are declared once and reassigned for each record. Each is
            // written before it is read in an iteration, so nothing carries over between records.
            TB_System_Department tbdepart = null;
            // The department and position helpers are created on every call rather than kept as
            // fields.
            TB_System_DepartmentBLL bllDepart = new TB_System_DepartmentBLL();//部门
            TB_System_PositionBLL bllPosition = new TB_System_PositionBLL();
            TB_System_Position tbPosition = null;
            // Records are changed in place, so the list returned is the same list the DAL
            // produced.
            foreach (var item in list)
            {
				// Each record costs one position lookup plus, when it has a department, one
				// department lookup. A page of 20 staff therefore means up to 40 GetByCode calls.
				tbPosition = bllPosition.GetByCode(item.Post);
                // When no position matches, Post keeps its raw code, so a page can mix names and
                // codes.
                if (tbPosition != null)
                    item.Post = tbPosition.PositionName;

				// Only the first department entry is translated.
				if(item.Department!=null && item.Department.Count>0)
				{
					// One holds a department code and is looked up by GetByCode.
					tbdepart=bllDepart.GetByCode(item.Department[0].One);
					// With no department match, both One and Second are left as codes.
					if(tbdepart!=null)
					{
						// One is overwritten before Second is resolved. The sub search compares
						// against tbdepart.Sub and not against One, so this order does not affect
						// it.
						item.Department[0].One=tbdepart.DepName;
						// When no sub-item has this code, or there is no Sub list, Second keeps its code.
						var sub = tbdepart.Sub == null ? null : tbdepart.Sub.Find(p => p.Code == item.Department[0].Second);
						// A matching sub-item supplies the name that replaces the code in Second.
						if (sub != null)
							item.Department[0].Second = sub.Name;
					}
				}
            }
            #endregion
            // The returned objects now hold display names instead of codes in Post and
            // Department[0], so they no longer mirror the stored documents.
            return list;
        }

        #endregion

        #region 更新数据=====================================
        /// <summary>
        /// 根据条件修改记录
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        /// <param name="model">新的状态</param>
        public long UpdateDocs(Expression<Func<TB_System_Staff, bool>> queryExpression, TB_System_Staff model)
        {
            // Applies model's values to the staff matching the expression, returning the DAL's
            // count.
            long result = dal.UpdateDocs(queryExpression, model);
            return result;
        }

        /// <summary>
        /// 根据ID修改记录
        /// </summary>
        /// <param name="model">类实例</param>
        public long UpdateDocs(TB_System_Staff model)
        {
            // Update addressed by the Id already on the model.
            long result = dal.UpdateDocs(model);
            return result;
        }
        /// <summary>
        /// 根据ID修改记录
        /// </summary>
        /// <param name="Id">ID</param>
        /// <param name="model">类实例</param>
        public long UpdateDocs(string Id, TB_System_Staff model)
        {
            // ObjectId.Parse throws on a malformed id before any update is attempted. On success,
            // the caller's model keeps the new Id afterward.
            model.Id = MongoDB.Bson.ObjectId.Parse(Id);
            // The same DAL call as the model-only overload, so matching uses the Id assigned on
            // the line before.
            long result = dal.UpdateDocs(model);
            return result;
        }
        /// <summary>
        /// 根据条件更新数据
        /// </summary>
        /// <param name="query">IMongoQuery查询</param>
        /// <param name="update">UpdateBuilder更新</param>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            // Forwards to the DAL's Update method, applying only the UpdateBuilder's operators.
            long result = dal.Update(query, update);
            return result;
        }
        #endregion

        #region 删除数据=====================================
        /// <summary>
        /// 根据条件移除记录
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        public long RemoveDocs(Expression<Func<TB_System_Staff, bool>> queryExpression)
        {
            // Condition-based delete passed through unchanged.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }

        /// <summary>
        /// 根据ID移除记录
        /// </summary>
        /// <param name="Ids">Ids组合，逗号隔开</param>
        public long RemoveDocs(string Ids)
        {
            // Pieces are split on commas without trimming, so spaces next to commas stay in the id
            // strings.
            string[] ids = Ids.Split(',');
            List<BsonValue> blist = new List<BsonValue>();
            foreach (var item in ids)
            {
                // A piece that ObjectId.Parse rejects throws, which stops the call before any
                // delete reaches the DAL.
                blist.Add(ObjectId.Parse(item));
            }
            // All ids are combined into one $in filter on _id, so the whole list is removed in a
            // single DAL call.
            IMongoQuery query = Query.In("_id", blist);
            long result = dal.RemoveDocs(query);
            return result;
        }

        #endregion
    }
}
