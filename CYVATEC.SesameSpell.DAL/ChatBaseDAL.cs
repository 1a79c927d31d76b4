using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.DAL
{
    public class ChatBaseDAL
    {
        /// <summary>
        /// 数据服务器列表
        /// 在项目启动时加载一次
        /// </summary>
        public static List<TB_Account> Servers = new List<TB_Account>();

        /// <summary>
        /// 客人列表
        /// </summary>
        public static List<TB_Visitor> Visitors = new List<TB_Visitor>();

        /// <summary>
        /// 已经连接的用户
        /// </summary>
        public static List<IMUser> IMUsers = new List<IMUser>();

        /// <summary>
        /// 每次访问者进入时
        /// 都会查看此对象中是否有聊天记录
        /// 有时则调入
        /// 聊天后更新到此对象中
        /// 最后在关闭对话时转到数据库中
        /// </summary>
        public static List<TB_ChatHistory> ChatHistorys = new List<TB_ChatHistory>();

        /// <summary>
        /// 通过ID获取对应的数据服务器信息
        /// </summary>
        /// <param name="Id"></param>
        public TB_Account GetService(string Id)
        {
            // ObjectId.Parse throws on a malformed Id, and it is re-run for every element the
            // search visits. The result is null when no server matches.
            var server = Servers.Find(p => p.Id == ObjectId.Parse(Id));
            return server;
        }

        /// <summary>
        /// 通过cookiesID获取旧访问者对象
        /// 如果有则返回，没有则为空
        /// </summary>
        /// <param name="CookiesId"></param>
        public TB_Visitor GetVisitor(string CookiesId)
        {
            // Plain equality on the cookie id, so a null CookiesId matches a visitor whose
            // CookiesId is null.
            var visitor = Visitors.Find(p => p.CookiesId == CookiesId);
            return visitor;
        }

        /// <summary>
        /// 表情列表
        /// </summary>
        public static List<TB_Face> FaceList = new List<TB_Face>();
    }
}
