/*
 * Business logic for TB_Industry records. Generic create, read, update and delete calls are
 * forwarded to TB_IndustryDAL, alongside lookups over three levels stored in Field1, Field2 and
 * Field3, separated by an integer Type. The Get*Type methods build an equality query on Type,
 * optionally narrowed by higher-level keywords, and ask the DAL through FindType for the distinct
 * values of one level. GetIndustryByKeyword instead returns whole records that match whichever
 * levels of a sample entity are filled in.
 */
using System;
using System.Collections.Generic;
using MongoDB.Driver;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
using MongoDB.Driver.Builders;
namespace CYVATEC.SesameSpell.BLL
{
    public class TB_IndustryBLL
    {
        /// <summary>
        /// One DAL instance is shared by every method; the class keeps no other state.
        /// </summary>
        TB_IndustryDAL dal = new TB_IndustryDAL();
        /// <summary>
        /// 根据实体保存
        /// </summary>
        /// <param name="model"></param>
        public TB_Industry Create(TB_Industry model)
        {
            model= dal.Create(model);
            return model;
        }
        /// <summary>
        /// Batch insert; the list the DAL returns replaces the caller's reference and is handed
        /// back.
        /// </summary>
        public IList<TB_Industry> Create(IList<TB_Industry> list)
        {
            list=dal.Create(list);
            return list;
        }
        /// <summary>
        /// 根据主键Id获取单条
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_Industry GetByID(string Id)
        {
            TB_Industry model= dal.GetByID(Id);
            return model;
        }
        /// <summary>
        /// 根据条件表达式获取结果集
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public IList<TB_Industry> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_Industry, bool>> queryExpression, int limit, Dictionary<string, int> orderby=null, string[] fields = null)
        {
            // limit, orderby and fields are forwarded unchanged, so their defaults are interpreted
            // by the DAL.
            IList<TB_Industry> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }
        public IList<TB_Industry> FindAsByWhere(MongoDB.Driver.IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Industry> list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;

        }
        /// <summary>
        /// 根据条件表达式获取返回一个结果集（分页）
        /// </summary>
        /// <param name="queryExpression">条件表达式</param>
        /// <param name="orderby">排序条件</param>
        /// <param name="page">当前页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns></returns>
        public IList<TB_Industry> FindAsPage(System.Linq.Expressions.Expression<Func<TB_Industry, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {

            IList<TB_Industry> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// recordCountcount is filled by the DAL; this method only passes the paging arguments
        /// through.
        /// </summary>
        public IList<TB_Industry> FindAsPage(MongoDB.Driver.IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Industry> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// 根据表达式进行修改文档（含条件表达式）
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_Industry, bool>> queryExpression, TB_Industry model)
        {
            long result = dal.UpdateDocs(queryExpression, model);
            return result;
        }
        /// <summary>
        /// 根据表达式进行修改文档（含条件表达式）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(TB_Industry model)
        {
            long result = dal.UpdateDocs(model);
            return result;
        }
        public long UpdateDocs(MongoDB.Driver.IMongoQuery query, MongoDB.Driver.Builders.UpdateBuilder update)
        {
            // Uses dal.Update with a caller-built UpdateBuilder and returns the count the DAL
            // reports.
            long result = dal.Update(query, update);
            return result;
        }
        /// <summary>
        /// 根据条件表达式进行删除文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_Industry, bool>> queryExpression)
        {
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }
        
        //----------------自定义方法--------------------------
        public IList<string> FindType(string key, IMongoQuery query = null)
        {
            // Returns the distinct values of the field named by key among documents that match
            // query; when the caller gives no query, null is passed on.
            return dal.getDistinct(key, query);
        }
        /// <summary>
        /// 读取一级行业
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public IList<string> GetFirstType(int type,string keyword=null)
        {
            // With no keyword this returns every Field1 value for the Type. With a keyword, Field1
            // is both filtered and returned, so the result can hold at most that keyword itself.
            var query = Query.EQ("Type", type);
            if (!string.IsNullOrEmpty(keyword))
            {
                query = Query.And(Query.EQ("Type", type), Query.EQ("Field1", keyword));
            }
            return FindType("Field1",query);
        }
        public IList<string> GetSecondType(int type,string keyword=null)
        {
            // Returns second-level values under one first-level keyword: the keyword filters
            // Field1, and the distinct Field2 values are returned. Example: type 1 and keyword "A"
            // give the distinct Field2 values of Type 1 documents whose Field1 is "A".
            var query = Query.EQ("Type", type);
            if (!string.IsNullOrEmpty(keyword))
            {
                query = Query.And(Query.EQ("Type", type), Query.EQ("Field1", keyword));
            }
            return FindType("Field2",query);
        }
        public IList<string> GetThirdType(int type, string keyword = null,string keyword2=null)
        {
            var query = Query.EQ("Type", type);
            if (!string.IsNullOrEmpty(keyword))
            {
                // keyword2 is added only when keyword is not empty, and then it is used exactly as
                // given. When keyword is empty, keyword2 is ignored and all Field3 values of the
                // Type are returned.
                query = Query.And(Query.EQ("Type", type), Query.EQ("Field1", keyword),Query.EQ("Field2",keyword2));
            }
            return FindType("Field3",query);
        }
        public IList<TB_Industry> GetIndustryByKeyword(TB_Industry keyword,int type=1)
        {
            var query =Query.Null;
            // Type is always a condition. Each level of the sample entity that is not empty adds
            // one equality condition, so an entity with all three fields empty returns every
            // record of that Type.
            var querylist = new List<IMongoQuery>();
            querylist.Add(Query.EQ("Type",type));
            if (!string.IsNullOrEmpty(keyword.Field1)) querylist.Add(Query.EQ("Field1", keyword.Field1));
            if (!string.IsNullOrEmpty(keyword.Field2)) querylist.Add(Query.EQ("Field2", keyword.Field2));
            if (!string.IsNullOrEmpty(keyword.Field3)) querylist.Add(Query.EQ("Field3", keyword.Field3));
            // Example: type 1, Field1 "A", Field2 empty and Field3 "C" give Type == 1 AND Field1
            // == "A" AND Field3 == "C".
            query = Query.And(querylist);
            // Limit 0 is passed, the same value TB_ExpressionBLL uses when it wants every match.
            var result = dal.FindAsByWhere(query, 0);
            return result;
        }
    }
}
