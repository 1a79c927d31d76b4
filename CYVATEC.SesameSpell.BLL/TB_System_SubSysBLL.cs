/*
 * Wraps TB_System_SubSysDAL for subsystem records: most methods forward to the shared dal field
 * and return its result as is. The id-based update parses and stamps an ObjectId onto the model
 * first, and the two RemoveDocs string overloads split a comma list into a MongoDB In query before
 * a single DAL delete. FindAll passes through a string list from the DAL.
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
    public class TB_System_SubSysBLL
	{
	    /// <summary>
	    /// Holds no state beyond this DAL, which every method shares.
	    /// </summary>
	    TB_System_SubSysDAL dal = new TB_System_SubSysDAL();

        ///<summary>
        /// 增加一条数据
        ///</summary>
        public TB_System_SubSys Create(TB_System_SubSys model)
        {
            model = dal.Create(model);
            return model;
        }
         ///<summary>
        /// 增加多条数据
        ///</summary>
        public IList<TB_System_SubSys> Create(IList<TB_System_SubSys> list)
        {
            // Batch insert; use the returned list, since the parameter is reassigned from the
            // DAL's result.
            list = dal.Create(list);
            return list;
        }


        ///<summary>
        /// 获取一条数据
        ///</summary>
        public TB_System_SubSys GetByID(string Id)
        {
            var reData = dal.GetByID(Id);
            return reData;
        }

        ///<summary>
        /// 获取部分数据
        ///</summary>
        public IList<TB_System_SubSys> FindAsByWhere(Expression<Func<TB_System_SubSys, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var reData = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return reData;
        }

        public IList<TB_System_SubSys> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Takes a prebuilt IMongoQuery; unlike the position BLL, results are returned without
            // any lookup or rewriting.
            var reData = dal.FindAsByWhere(query, limit, orderby, fields);
            return reData;
        }
        ///<summary>
        /// 分页获取一组数据
        ///</summary>
        public IList<TB_System_SubSys> FindAsPage(Expression<Func<TB_System_SubSys, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var reData = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return reData;
        }

        ///<summary>
        /// 分页获取一组数据
        ///</summary>
        public IList<TB_System_SubSys> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // recordCountcount is assigned by the DAL; page and itemCount default to 0 and are
            // passed on as given.
            var reData = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return reData;
        }
        ///<summary>
        /// 更新文档
        ///</summary>
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
            // The MongoDBQuery and MongoDBUpdate lists are passed to the DAL unchanged and its
            // long result returned.
            var flag = dal.Update(queryStr, data);
            return flag;
        }
        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs(Expression<Func<TB_System_SubSys, bool>> queryExpression, TB_System_SubSys model)
        {
            var flag = dal.UpdateDocs(queryExpression, model);
            return flag;
        }

        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs(TB_System_SubSys model)
        {
            var flag = dal.UpdateDocs(model);
            return flag;
        }

        ///<summary>
        /// 更新文档
        ///</summary>
        public long UpdateDocs(String Id, TB_System_SubSys model)
        {
            // Any Id already on the model is replaced by the parsed one; an unparseable Id throws
            // here and the DAL is never called.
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
        public long UpdateDocs(Expression<Func<TB_System_SubSys, bool>> queryExpressio, UpdateBuilder update)
        {
            // Lambda filter with UpdateBuilder is sent to dal.Update, the same DAL method as the
            // IMongoQuery overload above.
            var flag = dal.Update(queryExpressio, update);
            return flag;
        }

        ///<summary>
        /// 删除文档数据
        ///</summary>
        public long RemoveDocs(Expression<Func<TB_System_SubSys, bool>> queryExpression)
        {
            var flag = dal.RemoveDocs(queryExpression);
            return flag;
        }

        ///<summary>
        /// 删除文档数据
        ///</summary>
        public long RemoveDocs(string Ids)
        {
            // No trimming after the split: "x,y" gives two pieces, but "x, y" leaves a leading
            // space and an empty Ids gives one empty piece, both of which make ObjectId.Parse
            // throw before any delete.
            var attr = Ids.Split(new Char[] { ',' });
            List<BsonValue> bsonObject = new List<BsonValue>();
            foreach (var item in attr)
            {
                bsonObject.Add(ObjectId.Parse(item));
            }
            // One In query on _id covers every parsed id, so they are removed by a single DAL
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
                // Values stay strings, so this only matches string-typed Field values; Field F
                // with "A,B" targets documents where F is "A" or "B".
                bsonObject.Add(item);
            }
            var query = Query.In(Field, bsonObject);
            var flag = dal.RemoveDocs(query);
            return flag;
        }

        public List<string> FindAll()
        {

            // Returns the DAL's string list directly.
            return dal.FindAll();
        }
    }
}
