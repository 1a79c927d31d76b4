/*
 * Business layer for TB_System_Menu records over TB_System_MenuDAL. Most methods forward their
 * arguments and return the DAL's result unchanged. FindAsPage with an IMongoQuery does one extra
 * step: it looks up each returned item's SubSystem through TB_System_SubSysBLL and replaces that
 * value with the subsystem's SystemName. Other extra steps mirror the dealer layer. An update form
 * writes a parsed id into the model. Two comma-list removals build $in queries, one with ObjectIds
 * for _id and one with strings for a named field.
 */
using System;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;
using MongoDB.Bson;
using MongoDB.Driver;
using System.Linq.Expressions;
using System.Collections.Generic;
 

namespace CYVATEC.SesameSpell.BLL
{
    public class TB_System_MenuBLL
    {
        /// <summary>
        /// One DAL instance per BLL object, shared by every method.
        /// </summary>
        private TB_System_MenuDAL dal = new TB_System_MenuDAL();
        
        public TB_System_Menu Create(TB_System_Menu model)
        {
            model = dal.Create(model);
            return model;
        }
        
        /// <summary>
        /// The list returned by the DAL replaces the argument and is handed back.
        /// </summary>
        public IList<TB_System_Menu> Create(IList<TB_System_Menu> list)
        {
            list = dal.Create(list);
            return list;
        }
        
        public TB_System_Menu GetByID(string Id)
        {
            var model = dal.GetByID(Id);
            return model;
        }

        /// <summary>
        /// Forwards Code to the DAL and returns one menu record from it.
        /// </summary>
        public TB_System_Menu GetByCode(string Code)
        {
            var model = dal.GetByCode(Code);
            return model;
        }

        public IList<TB_System_Menu> FindAsByWhere(Expression<Func<TB_System_Menu, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }
        public IList<TB_System_Menu> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }
        /// <summary>
        /// This lambda-based page query returns SubSystem values as stored. Only the IMongoQuery
        /// overload below swaps them for names.
        /// </summary>
        public IList<TB_System_Menu> FindAsPage(Expression<Func<TB_System_Menu, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// MongoDB 分页
        /// </summary>
        /// <param name="query"></param>
        /// <param name="recordCountcount"></param>
        /// <param name="orderby"></param>
        /// <param name="page"></param>
        /// <param name="itemCount"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public IList<TB_System_Menu> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Beyond the forwarded page query, each item on the page costs one more subsystem
            // lookup. A page of 20 menus makes 20 GetByID calls.
            var list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            // One TB_System_SubSysBLL object serves every lookup in the loop.
            var subSysDal = new TB_System_SubSysBLL();
            TB_System_SubSys subSys = null;
            foreach (var item in list)
            {
                // The item's SubSystem value is used as the id for the subsystem lookup.
                subSys = subSysDal.GetByID(item.SubSystem);
                // When a subsystem is found, the item's SubSystem field now holds the SystemName,
                // not the id it was read with. Items with no match keep their original value. The
                // list is changed in place before it is returned.
                if (subSys != null) item.SubSystem = subSys.SystemName;
            }
            return list; 
        }
         

          

        /// <summary>
        /// Both lists go to the DAL unchanged, and its result is returned.
        /// </summary>
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
            var result = dal.Update(queryStr, data);
            return result;
        }

        public long UpdateDocs(Expression<Func<TB_System_Menu, bool>> queryExpression, TB_System_Menu model)
        {
            var result = dal.UpdateDocs(queryExpression, model);
            return result;
        }
        
        public long UpdateDocs(TB_System_Menu model)
        {
            var result = dal.UpdateDocs(model);
            return result;
        }
        /// <summary>
        /// Sets the caller's model.Id from the parsed Id, so the change is visible to the caller
        /// afterwards, then updates through UpdateDocs(model). An unparsable Id throws before the
        /// DAL is called.
        /// </summary>
        public long UpdateDocs(string Id,TB_System_Menu model)
        {
            model.Id = ObjectId.Parse(Id);
            var result = dal.UpdateDocs(model);
            return result;
        }

        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            var result = dal.Update(query, update);
            return result;
        }
        
        /// <summary>
        /// Selects documents with a lambda and applies the caller's UpdateBuilder operations
        /// instead of a whole model.
        /// </summary>
        public long UpdateDocs(Expression<Func<TB_System_Menu, bool>> queryExpressio,UpdateBuilder update)
        { 
            var result = dal.Update(queryExpressio, update);
            return result;
        }
        
        public long RemoveDocs(Expression<Func<TB_System_Menu, bool>> queryExpression)
        {
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }
        
        /// <summary>
        /// Example: "m1,m2" becomes {_id: {$in: [ObjectId(m1), ObjectId(m2)]}}. Each part goes to
        /// ObjectId.Parse untrimmed, so one bad or empty part throws and nothing is removed.
        /// </summary>
        public long RemoveDocs(string Ids)
        {
            var arrids = Ids.Split(',');
            var arrObjectIds = new List<BsonValue>();
            foreach (string id in arrids)
            {
                arrObjectIds.Add(ObjectId.Parse(id));
            }

            var queryin = Query.In("_id", list: arrObjectIds);
            var result = dal.RemoveDocs(queryin);

            return result;
        }

        /// <summary>
        /// The parts stay strings, so this overload only matches fields stored as strings. Example:
        /// ("Code", "a,b") gives {Code: {$in: ["a", "b"]}}. Field is used as the query's field name
        /// exactly as given.
        /// </summary>
        public long RemoveDocs(string Field,string Ids)
        {
            var arrids = Ids.Split(',');
            var arrObjectIds = new List<BsonValue>();
            foreach(string id in arrids)
            {
                arrObjectIds.Add(id);
            }

            var queryin = Query.In(Field, list:arrObjectIds);
            var result = dal.RemoveDocs(queryin);

            return result;
        }

        /// <summary>
        /// Returns the DAL's list of strings without change.
        /// </summary>
        public List<string> FindAll()
        {
            return dal.FindAll();
        }
    }
}
