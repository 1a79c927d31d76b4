/*
 * Wraps TB_System_PositionDAL for position records, forwarding most calls to the shared dal field.
 * The two IMongoQuery read overloads also resolve each returned position's DepCode through a new
 * TB_System_DepartmentBLL and overwrite it with that department's DepName, while the lambda-based
 * reads return DepCode as stored. Updates and deletes mirror the department BLL: an id-stamped
 * update and comma-list deletes that build MongoDB In queries.
 */
using System;

using System.Collections.Generic;
using MongoDB.Bson;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;
using MongoDB.Driver;
using System.Linq.Expressions;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.BLL
{
    public class TB_System_PositionBLL
	{
	    /// <summary>
	    /// Shared by every method of this object; department lookups use a separate BLL created per
	    /// call.
	    /// </summary>
	    TB_System_PositionDAL dal = new TB_System_PositionDAL();

        ///<summary>
        /// 增加一条数据
        ///</summary>
        public TB_System_Position Create(TB_System_Position model)
        {
            model = dal.Create(model);
            return model;
        }
         ///<summary>
        /// 增加多条数据
        ///</summary>
        public IList<TB_System_Position> Create(IList<TB_System_Position> list)
        {
            list = dal.Create(list);
            return list;
        }


        ///<summary>
        /// 获取一条数据
        ///</summary>
        public TB_System_Position GetByID(string Id)
        {
            var reData = dal.GetByID(Id);
            return reData;
        }
        ///<summary>
        /// 获取一条数据
        ///</summary>
        public TB_System_Position GetByCode(string Code)
        {
            var reData = dal.GetByCode(Code);
            return reData;
        }
        ///<summary>
        /// 获取部分数据
        ///</summary>
        public IList<TB_System_Position> FindAsByWhere(Expression<Func<TB_System_Position, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // No department-name replacement here, unlike the IMongoQuery overload below, so
            // results keep their stored DepCode.
            var reData = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return reData;
        }

        public IList<TB_System_Position> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var reData = dal.FindAsByWhere(query, limit, orderby, fields);
            // A fresh department BLL per call, and one GetByCode round trip per returned position:
            // ten positions mean ten department queries.
            TB_System_DepartmentBLL depbll = new TB_System_DepartmentBLL();
            TB_System_Department dep = null;
            foreach (TB_System_Position p in reData)
            {
                //部门名称
                dep = depbll.GetByCode(p.DepCode);
                // If no department has that code, DepCode keeps its original value; otherwise the
                // code is replaced in place, so after this loop DepCode holds a display name and
                // no longer identifies the department.
                if (dep != null)
                    p.DepCode = dep.DepName;
            }
            return reData;
        }
        ///<summary>
        /// 分页获取一组数据
        ///</summary>
        public IList<TB_System_Position> FindAsPage(Expression<Func<TB_System_Position, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Returns DepCode as stored, unlike the IMongoQuery paging overload.
            var reData = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return reData;
        }

        ///<summary>
        /// 分页获取一组数据
        ///</summary>
        public IList<TB_System_Position> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // recordCountcount is set by the DAL before the name replacement, and replacing
            // DepCode values doesn't change that count.
            var reData = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            TB_System_DepartmentBLL depbll = new TB_System_DepartmentBLL();
            TB_System_Department dep = null;
            foreach (TB_System_Position p in reData)
            {
                //部门名称
                dep = depbll.GetByCode(p.DepCode);
                // Same in-place replacement as in FindAsByWhere; positions from this page carry
                // the department name in DepCode, which matters if they are passed back to an
                // update.
                if (dep != null)
                    p.DepCode = dep.DepName;
            }
            return reData;
        }
        ///<summary>
        /// 更新文档
        ///</summary>
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
            var flag = dal.Update(queryStr, data);
            return flag;
        }
        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs(Expression<Func<TB_System_Position, bool>> queryExpression, TB_System_Position model)
        {
            var flag = dal.UpdateDocs(queryExpression, model);
            return flag;
        }

        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs(TB_System_Position model)
        {
            var flag = dal.UpdateDocs(model);
            return flag;
        }

        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs(String Id, TB_System_Position model)
        {
            // The parsed Id replaces whatever Id the model had; a malformed string makes
            // ObjectId.Parse throw before the DAL is called.
            model.Id = ObjectId.Parse(Id);
            var flag = dal.UpdateDocs(model);
            return flag;
        }

        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs( IMongoQuery query, UpdateBuilder update)
        {
            var flag = dal.Update(query, update);
            return flag;
        }



        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs(Expression<Func<TB_System_Position, bool>> queryExpressio, UpdateBuilder update)
        {
            // Lambda filter plus UpdateBuilder goes to dal.Update, not dal.UpdateDocs.
            var flag = dal.Update(queryExpressio, update);
            return flag;
        }

        ///<summary>
        /// 删除文档数据
        ///</summary>
        public long RemoveDocs(Expression<Func<TB_System_Position, bool>> queryExpression)
        {
            var flag = dal.RemoveDocs(queryExpression);
            return flag;
        }

        ///<summary>
        /// 删除文档数据
        ///</summary>
        public long RemoveDocs(string Ids)
        {
            // Comma-separated ObjectId strings, split without trimming; "x,y" gives two ids, while
            // an empty string or a piece with spaces fails in ObjectId.Parse and nothing is
            // removed.
            var attr = Ids.Split(new Char[] { ',' });
            List<BsonValue> bsonObject = new List<BsonValue>();
            foreach (var item in attr)
            {
                bsonObject.Add(ObjectId.Parse(item));
            }
            // All parsed ids go into a single _id In query, so the whole set is removed by one DAL
            // call.
            IMongoQuery query = Query.In("_id", bsonObject);
            var flag = dal.RemoveDocs(query);
            return flag;
        }
        ///<summary>
        /// 删除文档数据
        ///</summary>
        public long RemoveDocs(string Field, string Ids)
        {
            var attr = Ids.Split(new Char[] { ',' });
            List<BsonValue> bsonObject = new List<BsonValue>();
            foreach (var item in attr)
            {
                // Kept as strings, not ObjectIds, so Field must hold string values; Field F with
                // "A,B" removes documents whose F is "A" or "B".
                bsonObject.Add(item);
            }
            var query = Query.In(Field, bsonObject);
            var flag = dal.RemoveDocs(query);
            return flag;
        }
    }
}
