/*
 * Business-layer wrapper around TB_ChatHistoryDAL for chat history records. Every public method
 * except MonifyMessageTrans hands its arguments to the matching DAL call and returns that call's
 * result unchanged. MonifyMessageTrans loads a chat through the DAL and finds the position of one
 * message in its Msgs list. It then writes a single translation text with a positional MongoDB
 * $set path. The DAL object is created along with each instance and is the only state the class
 * keeps.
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
    public class TB_ChatHistoryBLL
    {
        /// <summary>
        /// Created when the BLL is constructed and shared by every method of this instance.
        /// </summary>
        private TB_ChatHistoryDAL dal = new TB_ChatHistoryDAL();
        
        public TB_ChatHistory Create(TB_ChatHistory model)
        {
            model = dal.Create(model);
            return model;
        }
        public TB_ChatHistory GetByID(string Id)
        {
            var model = dal.GetByID(Id);
            return model;
        }
        /// <summary>
        /// The limit, sort map and field list go to the DAL as given, so their meaning, including
        /// null for orderby and fields, is settled there.
        /// </summary>
        public IList<TB_ChatHistory> FindAsByWhere(Expression<Func<TB_ChatHistory, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }
        public IList<TB_ChatHistory> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }
        /// <summary>
        /// recordCountcount is an out value filled by the DAL before the list comes back. Unlike
        /// FindAsByWhere, orderby has no default and must always be passed.
        /// </summary>
        public IList<TB_ChatHistory> FindAsPage(Expression<Func<TB_ChatHistory, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
        public IList<TB_ChatHistory> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list; 
        }
         
        /// <summary>
        /// Despite its name, this overload calls the DAL's Update method, passing the value list
        /// and the update expressions through unchanged.
        /// </summary>
        public long UpdateDocs(Expression<Func<TB_ChatHistory, bool>> queryExpression, List<object> vList, params Expression<Func<TB_ChatHistory, object>>[] updateExpression)
        {
            var result = dal.Update(queryExpression, vList, updateExpression);
            return result;
        }

       

        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
            var result = dal.Update(queryStr, data);
            return result;
        }

        public long UpdateDocs(Expression<Func<TB_ChatHistory, bool>> queryExpression, TB_ChatHistory model)
        {
            var result = dal.UpdateDocs(queryExpression, model);
            return result;
        }

         
       
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            var result = dal.Update(query, update);
            return result;
        }

        public long UpdateDocs(TB_ChatHistory model)
        {
            var result = dal.UpdateDocs(model);
            return result;
        }

        public long RemoveDocs(Expression<Func<TB_ChatHistory, bool>> queryExpression)
        {
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }

        /// <summary>
        /// Returns -1 when no chat has ChatId and 0 when the chat has no message with MsgId.
        /// Otherwise it returns whatever dal.Update reports for the one-field update.
        /// </summary>
        public long MonifyMessageTrans(string ChatId, string transtext, string language, string MsgId, int transIndex)
        {
            long result = 0;

            // The whole chat is read first, because the message's array position can only be found
            // from the loaded Msgs list.
            var chat = dal.GetByID(ChatId);
            if (chat == null) return -1;

            // If no message has this id, nothing is updated and 0 comes back.
            var msg = chat.Msgs.Find(p => p.Id == MsgId);
            if (msg == null) return result;
            // Find returns the first match, so if ids repeat, the first message with MsgId is the
            // one whose position is used in the update path.
            int msgIndex = chat.Msgs.IndexOf(msg);

            // The update is matched by the chat's ObjectId, parsed again from ChatId.
            IMongoQuery query = Query.EQ("_id", ObjectId.Parse(ChatId));
            UpdateBuilder ub = new UpdateBuilder();
            // With msgIndex 2 and transIndex 1 the path becomes "Msgs.2.Matrix.1.Message".
            // transIndex is used as given and is not checked against the size of Matrix.
            ub.Set("Msgs." + msgIndex + ".Matrix." + transIndex + ".Message", transtext);
            result = dal.Update(query, ub);

            return result;
        }
    }
}
