/*
 * Stores and fetches leave-message records and adds two tasks around them. Storage calls pass
 * straight to a TB_LeaveMsgDAL, except RemoveByIds, which first turns a comma-separated id string
 * into an _id $in query. Translation tries ChatBaseBLL.MemoryTranslation, then TCachesTranslation,
 * then WCFTranslation, stopping at the first non-empty result, and writes a result back through
 * CachesSave only when it came from WCFTranslation. SendLeaveMessageEmal builds an HTML notice
 * that links to the login page and sends it synchronously over SMTP, with credentials read from
 * web.config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;
using System.Text.RegularExpressions;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson.Serialization;
using MongoDB.Bson;
using CYVATEC.SesameSpell.Library;

namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// 留言业务逻辑类
    /// </summary>
    public class TB_LeaveMsgBLL
    {
        /// <summary>
        /// One DAL object per BLL instance; every storage method below uses it.
        /// </summary>
        private TB_LeaveMsgDAL dal = new TB_LeaveMsgDAL();

        /// <summary>
        /// 添加记录
        /// </summary>
        public TB_LeaveMsg Create(TB_LeaveMsg model)
        {
            model = dal.Create(model);
            return model;
        }

        /// <summary>
        /// 获取单个实体
        /// </summary>
        /// <param name="Id">主键</param>
        /// <returns></returns>
        public TB_LeaveMsg GetByID(string Id)
        {
            TB_LeaveMsg model = dal.GetByID(Id);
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
        public IList<TB_LeaveMsg> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_LeaveMsg, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_LeaveMsg> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }
        public IList<TB_LeaveMsg> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_LeaveMsg> list = dal.FindAsByWhere(query, limit, orderby, fields);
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
        public IList<TB_LeaveMsg> FindAsPage(System.Linq.Expressions.Expression<Func<TB_LeaveMsg, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // The out count is assigned only by the DAL call.
            IList<TB_LeaveMsg> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);           
            return list;
        }
        public IList<TB_LeaveMsg> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_LeaveMsg> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        ///更新实体
        /// </summary>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_LeaveMsg, bool>> queryExpression, TB_LeaveMsg model)
        {
            long n = dal.UpdateDocs(queryExpression, model);
            return n;
        }
        /// <summary>
        /// 更新实体
        /// </summary>
        public long UpdateDocs(TB_LeaveMsg model)
        {
            long n = dal.UpdateDocs(model);
            return n;
        }
        /// <summary>
        /// 按自写语句进行更新
        /// </summary>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            // Goes to dal.Update rather than UpdateDocs, so the UpdateBuilder's operators reach
            // the DAL as written.
            long n = dal.Update(query,update);
            return n;
        }
        /// <summary>
        /// 按条件删除
        /// </summary>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_LeaveMsg, bool>> queryExpression)
        {
            long n = dal.RemoveDocs(queryExpression);
            return n;
        }
        /// <summary>
        /// 按主键删除多条记录,主键以英文逗号隔开
        /// </summary>
        public long RemoveByIds(string ids)
        {
            // Split does no trimming. "a,b" gives two ids, but "a, b" keeps a leading space, and
            // an empty string or a trailing comma yields an empty entry; ObjectId.Parse throws
            // FormatException on any of these before the delete runs. A null ids throws
            // NullReferenceException.
            string[] aryId = ids.Split(',');
            List<BsonValue> tmpIds = new List<BsonValue>();
            foreach (string id in aryId)
            {
                tmpIds.Add(ObjectId.Parse(id));
            }
            // Builds {_id: {$in: [...]}}, so all the listed ids are removed in one DAL call; an id
            // with no stored document matches nothing.
            IMongoQuery query = MongoDB.Driver.Builders.Query.In("_id", tmpIds);
            long n = dal.RemoveDocs(query);
            return n;
        }
        /// <summary>
        /// 获取翻译结果
        /// </summary>
        public string Translation(TB_LeaveMsg model, string Language) 
        {
            // A new ChatBaseBLL is created on each call and supplies all three lookups and the
            // cache write.
            ChatBaseBLL chatBLL = new ChatBaseBLL();
            string result = string.Empty;
            // The first lookup is keyed by message text, source language, target Language and the
            // message's AppKey; the second lookup below leaves the AppKey out.
            result = chatBLL.MemoryTranslation(model.Msg, model.Language, Language, model.AppKey);
            if (string.IsNullOrEmpty(result)) 
            {
                // Tried only when the first lookup returned null or empty.
                result = chatBLL.TCachesTranslation(model.Msg, model.Language, Language);
            }
            //若驱动缓存或内存缓存无翻译信息，调用WCF翻译接口
            if (string.IsNullOrEmpty(result)) 
            {
                // The message is split on <br />, ignoring case, and each segment is translated
                // separately: "Hi<br />Bye" becomes ["Hi", "Bye"]. A message with no break stays
                // as a single segment.
                string[] soucer = Regex.Split(model.Msg, "<br />", RegexOptions.IgnoreCase);
                List<string> list = soucer.ToList();
                List<string> templist = chatBLL.WCFTranslation(list, model.Language, Language);
                // Segments are rejoined with a lower-case <br />, so a source written with <BR />
                // comes back with <br />. A null list leaves result as the empty string, which
                // skips the save and is returned as is.
                result = templist == null ? result : string.Join("<br />", templist.ToArray());

                //若接口返回翻译信息，则保存到缓存中
                if (!string.IsNullOrEmpty(result)) chatBLL.CachesSave(model, Language, result);
            }
            // An empty string here means all three sources came back empty.
            return result;
        }
        /// <summary>
        /// 发送留言邮件提醒
        /// </summary>
        public void SendLeaveMessageEmal(string email)
        {
            Random random = new Random();
            // Opens the application's configuration by the virtual path "~/web.config" to reach
            // its system.net section group.
            var webConfig = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration("~/web.config");
            System.Net.Configuration.NetSectionGroup netSectionGroup = (System.Net.Configuration.NetSectionGroup)webConfig.GetSectionGroup("system.net");
            // This is the smtp element under mailSettings; only its network user name and password
            // are used below.
            var smtpSection = netSectionGroup.MailSettings.Smtp;
            System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
            // MailAddress throws for a null, empty or malformed email, so nothing is sent in those
            // cases.
            message.To.Add(new System.Net.Mail.MailAddress(email));//接收对象
            //邮件标题
            message.Subject = "留言提醒邮件";
            message.SubjectEncoding = System.Text.Encoding.UTF8;//邮件标题编码  
            //邮件内容
            message.IsBodyHtml = true;
            // RootDomain is joined to "Login" directly, with no separator added.
            string url = GlobalConfigManage.RootDomain + "Login";
            string body = @"<div id='mpf0_MsgContainer' class='SandboxScopeClass ExternalClass PlainTextMessageBody'>
                                    <pre》

                                        <br>您账号中有新的留言请注意查收
                                        <br>
                                        <br><a target='_blank' href='{0}'>登录芝麻客服</a><br>
                                        <br>
                                        <br>
                                    </pre>
                                </div>";
            // string.Format fills {0} with the login URL. Any other brace added to the template
            // must be doubled, or Format throws FormatException.
            message.Body = string.Format(body, url);
            message.BodyEncoding = System.Text.Encoding.UTF8;//邮件内容编码 
            // The parameterless SmtpClient takes its host and port from the default system.net
            // mailSettings configuration; only the delivery method and credentials are set in
            // code.
            System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient();
            client.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;//邮件传递方法
            // The user name and password come from the same smtp section read above.
            client.Credentials = new System.Net.NetworkCredential(smtpSection.Network.UserName, smtpSection.Network.Password);//身份信息
            // Blocks until the server accepts or rejects the message; an SmtpException propagates
            // to the caller.
            client.Send(message);
        }
    }
}
