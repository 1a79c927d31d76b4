/*
 * Wraps TB_System_DepartmentDAL for department records: most methods pass their arguments straight
 * to the shared dal field and return its result. Only the id-based update and the two comma-list
 * deletes do work here, parsing ids or building a MongoDB In query before calling the DAL.
 * Departments can be fetched by id or by code, and FindAll returns a list of strings from the DAL.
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
    public class TB_System_DepartmentBLL
	{
	    /// <summary>
	    /// Created with the BLL object and shared by every method; no other state is kept.
	    /// </summary>
	    TB_System_DepartmentDAL dal = new TB_System_DepartmentDAL();

        ///<summary>
        /// 增加一条数据
        ///</summary>
        public TB_System_Department Create(TB_System_Department model)
        {
            model = dal.Create(model);
            return model;
        }
         ///<summary>
        /// 增加多条数据
        ///</summary>
        public IList<TB_System_Department> Create(IList<TB_System_Department> list)
        {
            // Callers should use the returned list, since the parameter is reassigned from the DAL
            // result.
            list = dal.Create(list);
            return list;
        }


        ///<summary>
        /// 获取一条数据
        ///</summary>
        public TB_System_Department GetByID(string Id)
        {
            var reData = dal.GetByID(Id);
            return reData;
        }
        ///<summary>
        /// 获取一条数据
        ///</summary>
        public TB_System_Department GetByCode(string Code)
        {
            // Looks up by department code rather than ObjectId; TB_System_PositionBLL calls this
            // to turn position DepCode values into department names.
            var reData = dal.GetByCode(Code);
            return reData;
        }
        ///<summary>
        /// 获取部分数据
        ///</summary>
        public IList<TB_System_Department> FindAsByWhere(Expression<Func<TB_System_Department, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var reData = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return reData;
        }

        public IList<TB_System_Department> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var reData = dal.FindAsByWhere(query, limit, orderby, fields);
            return reData;
        }
        ///<summary>
        /// 分页获取一组数据
        ///</summary>
        public IList<TB_System_Department> FindAsPage(Expression<Func<TB_System_Department, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var reData = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return reData;
        }

        ///<summary>
        /// 分页获取一组数据
        ///</summary>
        public IList<TB_System_Department> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var reData = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return reData;
        }
        ///<summary>
        /// 更新文档
        ///</summary>
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
            // The MongoDBQuery conditions and MongoDBUpdate changes are handed to the DAL
            // unchanged and its long result returned.
            var flag = dal.Update(queryStr, data);
            return flag;
        }
        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs(Expression<Func<TB_System_Department, bool>> queryExpression, TB_System_Department model)
        {
            var flag = dal.UpdateDocs(queryExpression, model);
            return flag;
        }

        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs(TB_System_Department model)
        {
            var flag = dal.UpdateDocs(model);
            return flag;
        }

        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs(String Id, TB_System_Department model)
        {
            // Overwrites the model's Id with the parsed string before saving, so any Id already on
            // the model is ignored; ObjectId.Parse throws on a malformed id, and in that case
            // nothing reaches the DAL.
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
        public long UpdateDocs(Expression<Func<TB_System_Department, bool>> queryExpressio, UpdateBuilder update)
        {
            // Lambda filter combined with an UpdateBuilder, routed to dal.Update rather than
            // dal.UpdateDocs.
            var flag = dal.Update(queryExpressio, update);
            return flag;
        }

        ///<summary>
        /// 删除文档数据
        ///</summary>
        public long RemoveDocs(Expression<Func<TB_System_Department, bool>> queryExpression)
        {
            var flag = dal.RemoveDocs(queryExpression);
            return flag;
        }

        ///<summary>
        /// 删除文档数据
        ///</summary>
        public long RemoveDocs(string Ids)
        {
            // Ids is a comma-separated list split without trimming, so "x,y" yields two pieces; a
            // space after a comma or an empty Ids string gives a piece that ObjectId.Parse
            // rejects, throwing before anything is deleted.
            var attr = Ids.Split(new Char[] { ',' });
            List<BsonValue> bsonObject = new List<BsonValue>();
            foreach (var item in attr)
            {
                bsonObject.Add(ObjectId.Parse(item));
            }
            // Matches documents whose _id is any of the parsed ObjectIds, so one DAL call removes
            // the whole set.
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
                // Pieces are added as plain strings, not ObjectIds, so this overload only matches
                // Field values stored as strings; Field F with "A,B" builds an In on F for the
                // strings "A" and "B".
                bsonObject.Add(item);
            }
            var query = Query.In(Field, bsonObject);
            var flag = dal.RemoveDocs(query);
            return flag;
        }

        public List<string> FindAll()
        {

            // Returns the DAL's string list directly; which field the strings come from is decided
            // in the DAL.
            return dal.FindAll();
        }
    }
}
