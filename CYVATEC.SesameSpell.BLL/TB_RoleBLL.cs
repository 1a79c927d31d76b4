/*
 * Manages role records through a TB_RoleDAL and answers questions about the set of role ids a user
 * holds. Most methods pass straight to the DAL. The others parse id strings into ObjectIds and
 * query with _id $in, so every id must be a valid ObjectId string or ObjectId.Parse throws before
 * any query runs. GetIsAdmin and GetMaxLV inspect the roles a user holds. GetRoleId seeds a new
 * key with its own administrator and customer-service roles by copying permissions from the inner
 * template roles that have no key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// 角色业务逻辑类
    /// </summary>
    public class TB_RoleBLL
    {
        /// <summary>
        /// One DAL object per BLL instance, used by every method here, including the role helpers
        /// at the end.
        /// </summary>
        private TB_RoleDAL dal = new TB_RoleDAL();

        /// <summary>
        /// 添加记录
        /// </summary>
        public TB_Role Create(TB_Role model)
        {
            model = dal.Create(model);
            return model;
        }

        /// <summary>
        /// 获取单个实体
        /// </summary>
        /// <param name="Id">主键</param>
        /// <returns></returns>
        public TB_Role GetByID(string Id)
        {
            TB_Role model = dal.GetByID(Id);
            return model;
        }



        /// <summary>
        /// 补集查询 默认不查询fields字段
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="limit">前N条</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="fields">是否查询的字段</param>
        /// <returns></returns>
        public IList<TB_Role> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_Role, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Role> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }
        public IList<TB_Role> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Role> list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }

        /// <summary>
        /// 分页查询，query条件
        /// page和itemCount为0 则不分页
        /// </summary>
        /// <param name="queryExpression">Lambda表达式</param>
        /// <param name="recordCount">out分页总数</param>
        /// <param name="page">页码</param>
        /// <param name="itemCount">数量</param>
        /// <param name="orderby"></param>
        /// <returns></returns>
        public IList<TB_Role> FindAsPage(System.Linq.Expressions.Expression<Func<TB_Role, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Role> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);           
            return list;
        }
        public IList<TB_Role> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Role> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        ///更新实体
        /// </summary>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_Role, bool>> queryExpression, TB_Role model)
        {
            long n = dal.UpdateDocs(queryExpression, model);
            return n;
        }
        /// <summary>
        /// 更新实体
        /// </summary>
        public long UpdateDocs(TB_Role model)
        {
            long n = dal.UpdateDocs(model);
            return n;
        }
        /// <summary>
        /// 按自写语句进行更新
        /// </summary>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            // Calls dal.Update with the caller's query and update operators rather than with a
            // model.
            long n = dal.Update(query,update);
            return n;
        }
        /// <summary>
        /// 按条件删除
        /// </summary>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_Role, bool>> queryExpression)
        {
            long n = dal.RemoveDocs(queryExpression);
            return n;
        }
        /// <summary>
        /// 按主键删除多条记录,主键以英文逗号隔开
        /// </summary>
        public long RemoveDocs(string Ids)
        {
            // Ids is split on commas with no trimming. "a,b" yields two ids, while "a, b" or a
            // trailing comma makes ObjectId.Parse throw, and nothing is removed.
            string[] aryId = Ids.Split(',');
            List<BsonValue> tmpIds = new List<BsonValue>();
            foreach (string id in aryId)
            {
                tmpIds.Add(ObjectId.Parse(id));
            }
            // A single delete call covers every listed id through {_id: {$in: [...]}}.
            IMongoQuery query = MongoDB.Driver.Builders.Query.In("_id", tmpIds);
            long n = dal.RemoveDocs(query);
            return n;
        }
        /// <summary>
        /// 根据角色安排，获取管理员身份
        /// </summary>
        public bool GetIsAdmin(string[] Roles) 
        {
            IMongoQuery query = MongoDB.Driver.Builders.Query.Null;
            List<BsonValue> tmpIds = new List<BsonValue>();
            foreach (string id in Roles)
            {
                // Each role id must be a 24-hex ObjectId string, and a null Roles array throws in
                // the foreach.
                tmpIds.Add(ObjectId.Parse(id));
            }
            // Matches roles that are both in the list and flagged IsAdministrator. An empty Roles
            // array gives an empty $in, which matches nothing, so the result is false.
            query = MongoDB.Driver.Builders.Query.And(MongoDB.Driver.Builders.Query.In("_id", tmpIds), MongoDB.Driver.Builders.Query.EQ("IsAdministrator", true));
            var list = dal.FindAsByWhere(query, 0);
            // One matching administrator role is enough: roles [staff, admin] give true.
            if (list != null && list.Count > 0) return true;
            else return false;
        }
        /// <summary>
        /// 根据角色安排，获取最小级别
        /// </summary>
        public int GetMaxLV(string[] Roles)
        {
            // -1 is what the caller gets when none of the ids match a stored role.
            int LV = -1;
            IMongoQuery query = MongoDB.Driver.Builders.Query.Null;
            List<BsonValue> tmpIds = new List<BsonValue>();
            foreach (string id in Roles)
            {
                tmpIds.Add(ObjectId.Parse(id));
            }
            query = MongoDB.Driver.Builders.Query.And(MongoDB.Driver.Builders.Query.In("_id", tmpIds));
            Dictionary<string, int> dOrderby = new Dictionary<string, int>();
            // Sorts on LV with direction 1, which is ascending in MongoDB's convention, and keeps
            // one document, giving the smallest LV among the roles. For example, roles at LV 1 and
            // LV 0 return 0, the level GetRoleId gives the administrator role.
            dOrderby.Add("LV", 1);
            var list = dal.FindAsByWhere(query, 1, dOrderby);
            if (list != null && list.Count > 0) LV = list[0].LV;
            return LV;
        }
        /// <summary>
        /// 根据SDKKEY，获取初始账号角色Ids（超级管理员Id,客服角色Id）
        /// </summary>
        /// <param name="key">密钥</param>
        public string GetRoleId(string key)
        {
            // Template roles are the inner ones with no Key. They are read once before any insert,
            // so the roles created below, which carry a Key, never appear in tmpl.
            var tmpl = dal.FindAsByWhere(p => p.IsInner == true && (string.IsNullOrEmpty(p.Key) || p.Key == ""), 0);
            // First throws InvalidOperationException when no template administrator role exists;
            // at that point nothing has been written.
            var tmpRole = tmpl.First(p => p.IsAdministrator == true);
            TB_Role tmpModel = new TB_Role();
            tmpModel.Key = key;
            tmpModel.IsAdministrator = true;
            tmpModel.IsInner=true;
            tmpModel.LV = 0;
            tmpModel.RoleName = "超级管理员";
            tmpModel.RolePermission = tmpRole.RolePermission;
            // The new administrator role, at LV 0, is inserted first, and its Id is read from the
            // object Create returns.
            tmpModel = dal.Create(tmpModel);
            var AId = tmpModel.Id.ToString();//获取超级管理员角色Id

            // If no non-administrator template exists, First throws here after the administrator
            // role has already been inserted.
            tmpRole = tmpl.First(p => p.IsAdministrator == false);
            tmpModel = new TB_Role();
            tmpModel.Key = key;
            tmpModel.IsAdministrator = false;
            tmpModel.IsInner = true;
            tmpModel.LV = 1;
            tmpModel.RoleName = "客服";
            tmpModel.RolePermission = tmpRole.RolePermission;
           
            // The customer-service role, at LV 1, is inserted under the same key; its returned Id
            // is not used.
            tmpModel = dal.Create(tmpModel);
            // Only the administrator role's id goes back to the caller.
            return AId;
        }

    }
}
