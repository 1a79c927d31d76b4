/*
 * Business layer for TB_System_Dealer records over TB_System_DealerDAL. Most methods forward their
 * arguments and return the DAL's result unchanged. A few add small steps of their own.
 * UpdateDocs(string, model) writes the parsed id into the model before updating. The two
 * string-based RemoveDocs overloads build an $in query from a comma-separated list. One parses the
 * parts as ObjectIds for _id, and the other keeps them as strings for a named field. Each instance
 * owns one DAL object.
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
    public class TB_System_DealerBLL
    {
        /// <summary>
        /// The only state: one DAL instance per BLL object.
        /// </summary>
        private TB_System_DealerDAL dal = new TB_System_DealerDAL();

        public TB_System_Dealer Create(TB_System_Dealer model)
        {
            model = dal.Create(model);
            return model;
        }

        /// <summary>
        /// The DAL's returned list replaces the argument and is what the caller receives.
        /// </summary>
        public IList<TB_System_Dealer> Create(IList<TB_System_Dealer> list)
        {
            list = dal.Create(list);
            return list;
        }

        public TB_System_Dealer GetByID(string Id)
        {
            var model = dal.GetByID(Id);
            return model;
        }

        public IList<TB_System_Dealer> FindAsByWhere(Expression<Func<TB_System_Dealer, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }

        public IList<TB_System_Dealer> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }


        /// <summary>
        /// recordCountcount is an out value set by the DAL. orderby is required.
        /// </summary>
        public IList<TB_System_Dealer> FindAsPage(Expression<Func<TB_System_Dealer, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
        public IList<TB_System_Dealer> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }



        /// <summary>
        /// The MongoDBQuery and MongoDBUpdate lists are passed to the DAL unchanged, and its result
        /// is returned.
        /// </summary>
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
            var result = dal.Update(queryStr, data);
            return result;
        }


        public long UpdateDocs(Expression<Func<TB_System_Dealer, bool>> queryExpression, TB_System_Dealer model)
        {
            var result = dal.UpdateDocs(queryExpression, model);
            return result;
        }

        public long UpdateDocs(TB_System_Dealer model)
        {
            var result = dal.UpdateDocs(model);
            return result;
        }

        /// <summary>
        /// Overwrites the caller's model.Id with the parsed Id, so the object keeps that id after
        /// the call. It then does the same as UpdateDocs(model). An Id that ObjectId.Parse rejects
        /// throws before any update.
        /// </summary>
        public long UpdateDocs(string Id, TB_System_Dealer model)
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
        /// Matches documents with a lambda but applies the caller's UpdateBuilder operations rather
        /// than a whole model.
        /// </summary>
        public long UpdateDocs(Expression<Func<TB_System_Dealer, bool>> queryExpressio, UpdateBuilder update)
        {
            var result = dal.Update(queryExpressio, update);
            return result;
        }

        public long RemoveDocs(Expression<Func<TB_System_Dealer, bool>> queryExpression)
        {
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }

        /// <summary>
        /// Example: "x,y" becomes {_id: {$in: [ObjectId(x), ObjectId(y)]}}. Any part that does not
        /// parse as an ObjectId, including an empty part from a trailing comma, throws before the
        /// DAL is reached.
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
        /// Unlike RemoveDocs(string), the parts are added as plain strings, not ObjectIds. Example:
        /// ("Code", "a,b") gives {Code: {$in: ["a", "b"]}}. Only string-valued fields match, so
        /// passing "_id" here would not match ObjectId ids.
        /// </summary>
        public long RemoveDocs(string Field, string Ids)
        {
            var arrids = Ids.Split(',');
            var arrObjectIds = new List<BsonValue>();
            foreach (string id in arrids)
            {
                arrObjectIds.Add(id);
            }

            // Field is used as the query's field name exactly as passed.
            var queryin = Query.In(Field, list: arrObjectIds);
            var result = dal.RemoveDocs(queryin);

            return result;
        }

        /// <summary>
        /// Returns the DAL's string list as is.
        /// </summary>
        public List<string> FindAll()
        {
            return dal.FindAll();
        }
    }
}
