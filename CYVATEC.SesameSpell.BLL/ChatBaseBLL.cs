/*
 * Keeps live chat state (agents, online visitors, open chat histories, IM users and face codes) in
 * static lists on ChatBaseDAL, and keeps that state in step with MongoDB through the manager
 * objects. A visitor who connects through AddVisitor or ReconnectVisitor is loaded or created,
 * added to ChatBaseDAL.Visitors, and given a new chat history by CreateChat. Messages from
 * visitors, agents, the system and file uploads all pass through MessageSave, which appends to the
 * in-memory chat and pushes the message to the stored document. Translation tries the expression
 * library, then translation memory, then the translation caches, then the remote SOAP service, and
 * writes results back through MessageUpdate and TCachesSave. Agents and experts (PE) are attached
 * to a chat through the parallel CurrentAgent/Language arrays and the CurrentPE array.
 */
#region
using System;
using System.Linq;

using System.Collections.Generic;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using System.Web.Configuration;
using System.Net;
using System.Net.Mail;
using System.Net.Configuration;
using System.Text;
using System.Text.RegularExpressions;
using CYVATEC.SesameSpell.BLL.TransManage;
using MongoDB.Bson;
using System.Web;
using CYVATEC.SesameSpell.Library;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson.Serialization;
#endregion
namespace CYVATEC.SesameSpell.BLL
{
   /// <summary>
   /// Holds no chat state of its own. Every visitor, agent, chat and IM user it touches lives in
   /// static collections on ChatBaseDAL, so all instances of this class share and mutate the same
   /// objects.
   /// </summary>
   public class ChatBaseBLL : BLLBase
    {
        /// <summary>
        /// Used only for the GetVisitor and GetService lookups. All other lookups read
        /// ChatBaseDAL's static lists directly.
        /// </summary>
        private ChatBaseDAL dal = new ChatBaseDAL();
        /// <summary>
        /// Persists visitors: Create for new ones, UpdateDocs when they leave or are renamed, and
        /// FindAsByWhere when reconnecting by connection id.
        /// </summary>
        private TB_VisitorBLL VisitorManager = new TB_VisitorBLL();
        /// <summary>
        /// Persists chat histories. CreateChat inserts them, MessageSave and MessageUpdate patch
        /// them, and the mail and translation-edit paths reload full documents by id.
        /// </summary>
        private TB_ChatHistoryBLL ChatHistoryManager = new TB_ChatHistoryBLL();
        private TB_AccountBLL AccountManager = new TB_AccountBLL();
        #region 服务
        /// <summary>
        /// 新增服务
        /// </summary>
        /// <param name="Id">服务ID</param>
        public TB_Account AddService(string Id, int status)
        {
            // If the account is already known, only its status changes. Otherwise it is loaded by
            // id and added to ChatBaseDAL.Servers with the given status. The method returns null
            // when no account has this id, and in that case nothing is added.
            TB_Account Server = GetService(Id);
            if (Server == null)
            {
                Server = AccountManager.GetByID(Id);
                if (Server != null)
                {
                    Server.SS.Status = status;
                    ChatBaseDAL.Servers.Add(Server);
                }
            }
            else
            {
                Server.SS.Status = status;
            }
            return Server;
        }

        /// <summary>
        /// 移除此服务
        /// </summary>
        public void RemoveService(string Id)
        {
            // Does nothing when the id matches no known agent. It removes the object that
            // GetService returned.
            var Server = GetService(Id);
            if (Server != null)
                ChatBaseDAL.Servers.Remove(Server);
        }

        /// <summary>
        /// 获取服务客服列表
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public IList<TB_Account> GetServiceList(int status)
        {
            // FindAll returns a new list, but its elements are the shared account objects, so
            // later status changes show through it.
            return ChatBaseDAL.Servers.FindAll(p => p.SS.Status==status);
        }

        /// <summary>
        /// 修改状态
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="status"></param>
        public TB_Account ChangeServiceStatus(string Id, int status)
        {
            // ObjectId.Parse throws on a string that is not a valid ObjectId. The lookup compares
            // parsed ids, not strings, and only agents already in ChatBaseDAL.Servers are changed.
            var Server = ChatBaseDAL.Servers.Find(p => p.Id == ObjectId.Parse(Id));
            if (Server != null)
                Server.SS.Status = status;
            return Server;

        }

        /// <summary>
        /// 根据条件获取服务客服列表
        /// </summary>
        /// <param name="key"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public IList<TB_Account> GetServiceListByKey(string key, int status)
        {
            // An agent whose BelongKeys hold several company keys appears in the result for each
            // of those keys.
            return ChatBaseDAL.Servers.FindAll(p => p.SS.BelongKeys.Contains(key) && p.SS.Status == status);
        }

        /// <summary>
        /// 判断该连接是否属于在线客服
        /// </summary>
        /// <param name="connectionId"></param>
        /// <returns></returns>
        public bool ExistsService(string connectionId)
        {
            // True as soon as any listed agent's SS.ConnectionId equals the given id.
            var Server = ChatBaseDAL.Servers.Find(p => p.SS.ConnectionId == connectionId);
            if (Server != null)
                return true;
            return false;
        }

        #endregion

        #region 访客

        /// <summary>
        /// 创建访客
        /// </summary>
        /// <param name="visitordata">访客信息</param>
        /// <param name="connectionId">连接Id</param>
        /// <returns></returns>
        public TB_Visitor AddVisitor(VisitorParams visitordata, string connectionId)
        {
            //ip转换成地区 
            IPScanner scan = new IPScanner();
            // The location comes from the IP member, not from visitordata. The same IP and
            // location are written in all three branches below.
            string IPLocation = scan.IPLocation(IP);
            // Used only to give a brand-new visitor a display number from 0 to 999999.
            Random r = new Random();
            VisitPath path = new VisitPath
            {
                Time = DateTime.Now,
                Title = visitordata.title,
                Url = visitordata.url
            };

            // The first lookup goes through dal. The branch below treats a null result as "not
            // online": it then tries the stored record by cookie, and only then creates a new
            // visitor.
            TB_Visitor visitor = dal.GetVisitor(visitordata.cookie);
            TB_CustomerBLL customerbll = new TB_CustomerBLL();
            // The customer record for this cookie supplies the "(contact)" suffix on the visitor's
            // display name. When no customer is found, the suffix is dropped.
            TB_Customer currentcustomer = customerbll.GetByCookiesID(visitordata.cookie);

            //访客不在在线列表 --初始化访客信息
            if (visitor == null)
            {
                visitor = VisitorManager.GetByCookiesId(visitordata.cookie);
                if (visitor == null)
                {
                    //访客
                    visitor = new TB_Visitor();
                    visitor.CookiesId = visitordata.cookie;
                    visitor.EnterTime = DateTime.Now;
                    // GroupId ties the visitor to its chat history, because CreateChat copies it
                    // and every chat lookup keys on it. A returning visitor keeps the GroupId from
                    // its stored record.
                    visitor.GroupId = Guid.NewGuid().ToString();
                    visitor.Ip = IP;
                    visitor.Location = IPLocation;
                    visitor.Browser = visitordata.Browser;
                    visitor.UserAgent = visitordata.userAgent;
                    visitor.Platform = visitordata.SystemVis;
                    visitor.IsBlack = false;
                    // This is the display name. Later steps add or replace a "(contact)" suffix
                    // after this number.
                    visitor.Visitor = r.Next(1000000).ToString();
                    visitor.Status = (int)EnumConst.VisitorStatus.浏览中;
                    visitor.Visits = 1;
                    visitor.Referrer = visitordata.referrer;
                    visitor.LastPage = visitordata.url;
                    visitor.VisitPaths = new List<VisitPath>();
                    visitor.CurrentCompany = visitordata.account;
                    visitor.ConnectionId = connectionId;
                    visitor.VisitPaths.Add(path);
                    visitor.Language = Language;
                    //创建访客
                    VisitorManager.Create(visitor);
                    //添加初次访问记录
                    ModifyVisitorLog(visitor.CookiesId, visitor.CurrentCompany, true);
                }
                else
                {
                    // Split('(')[0] drops any earlier suffix before the current one is added. For
                    // example, "482913(old)" becomes "482913", and with a customer whose contact
                    // is "c" it becomes "482913(c)".
                    visitor.Visitor = visitor.Visitor.Split('(')[0]+(currentcustomer != null ? "(" + currentcustomer.ContactInfo.Contact + ")" : string.Empty);
                    visitor.EnterTime = DateTime.Now;
                    visitor.Status = (int)EnumConst.VisitorStatus.浏览中;
                    visitor.CurrentCompany = visitordata.account;
                    visitor.ConnectionId = connectionId;
                    visitor.Ip = IP;
                    visitor.Location = IPLocation;
                    visitor.Browser = visitordata.Browser;
                    visitor.UserAgent = visitordata.userAgent;
                    visitor.Platform = visitordata.SystemVis;
                    visitor.Visits += 1;
                    visitor.Referrer = visitordata.referrer;
                    visitor.LastPage = visitordata.url;
                    //只保留访客最后一条路径
                    visitor.VisitPaths.RemoveAll(p => p.Url != null);
                    visitor.VisitPaths.Add(path);
                    // A language sent with the request wins. When it is empty, the Language member
                    // is used instead.
                    visitor.Language = string.IsNullOrEmpty(visitordata.lang) ? Language : visitordata.lang;
                    //添加访问记录
                    ModifyVisitorLog(visitor.CookiesId, visitor.CurrentCompany, false);

                }
                // The visitor list is locked while adding. Only this branch opens a new chat
                // history, so a visitor who was already online keeps its current chat.
                lock (ChatBaseDAL.Visitors) ChatBaseDAL.Visitors.Add(visitor);
                CreateChat(visitor);
            }
            else
            {
                // The visitor is already online, so this only refreshes the fields in place. The
                // path is appended without trimming, and Visits and the visit log are left
                // untouched.
                visitor.Visitor = visitor.Visitor.Split('(')[0]+(currentcustomer != null ? "(" + currentcustomer.ContactInfo.Contact + ")" : string.Empty);
                visitor.Status = (int)EnumConst.VisitorStatus.浏览中;
                visitor.Ip = IP;
                visitor.Location = IPLocation;
                visitor.Browser = visitordata.Browser;
                visitor.UserAgent = visitordata.userAgent;
                visitor.Platform = visitordata.SystemVis;
                visitor.CurrentCompany = visitordata.account;
                visitor.ConnectionId = connectionId;
                visitor.VisitPaths.Add(path);
                visitor.LastPage = visitordata.url;
                visitor.Language = string.IsNullOrEmpty(visitordata.lang) ? Language : visitordata.lang;
            }
            return visitor;
        }

        /// <summary>
        /// 根据连接Id重新连接访客
        /// </summary>
        /// <param name="connectionId"></param>
        /// <returns></returns>
        public TB_Visitor ReconnectVisitor(string connectionId)
        {
            TB_Visitor visitor = null;
            // Finds at most one stored visitor that last used this connection id. It returns null
            // when there is none, and then nothing is added or created.
            IList<TB_Visitor> list = VisitorManager.FindAsByWhere(p => p.ConnectionId == connectionId, 1);
            if (list != null && list.Count > 0)
            {
                visitor = list[0];
                visitor.EnterTime = DateTime.Now;
                visitor.Status = (int)EnumConst.VisitorStatus.浏览中;
                visitor.ConnectionId = connectionId;
                visitor.Visits += 1;
                // Registers the reconnected visitor as online again and opens a fresh chat
                // history, the same as a first-time entry in AddVisitor.
                lock (ChatBaseDAL.Visitors) ChatBaseDAL.Visitors.Add(visitor);
                CreateChat(visitor);
            }
            return visitor;
        }

        public void CreateChat(TB_Visitor visitor)
        {
            // The agent, language and expert arrays start empty rather than null, because
            // ModifyChat, ExistsChatPE and the other lookups call ToList and Contains on them. The
            // chat is persisted first and then added to the in-memory list under a lock.
            TB_ChatHistory chat = new TB_ChatHistory();
            chat.Visitor = visitor.Visitor;
            chat.GroupId = visitor.GroupId;
            chat.Since = DateTime.Now;
            chat.Msgs = new System.Collections.Generic.List<Message>();
            chat.CurrentCompany = visitor.CurrentCompany;
            chat.CurrentAgent = new string[0];
            chat.Language = new string[0];
            chat.CurrentPE = new string[0];
            chat.CookiesId = visitor.CookiesId;
            chat.VisitorLocation = visitor.Location;
            ChatHistoryManager.Create(chat);
            lock (ChatBaseDAL.ChatHistorys) ChatBaseDAL.ChatHistorys.Add(chat);
        }

        /// <summary>
        /// Writes one log entry per call, stamped with the current time. IsFirst is true only from
        /// the new-visitor branch of AddVisitor.
        /// </summary>
        public void ModifyVisitorLog(string CookiesId, string CompanyKey, bool IsFirst)
        {
            /*添加访问记录*/
            TB_Visitor_LogsBLL visitor_logsbll = new TB_Visitor_LogsBLL();
            TB_Visitor_Logs log = new TB_Visitor_Logs();
            log.CookiesId = CookiesId;
            log.EnterTime = DateTime.Now;
            log.IsFirstVisit = IsFirst;
            log.CurrentCompany = CompanyKey;
            visitor_logsbll.Create(log);
        }

        /// <summary>
        /// 获取客服信息
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_Account GetService(string Id)
        {
            // Agent lookup by account id, delegated to dal. AddService, ServiceSendMessage,
            // Translation and the PE checks all resolve agents through it.
            return dal.GetService(Id);
        }

        public TB_Account GetServiceByconnId(string connectionId)
        {
            // Returns null when no listed agent holds this connection id.
            return ChatBaseDAL.Servers.Find(p => p.SS.ConnectionId == connectionId);
        }


        /// <summary>
        /// 获取指定公司所有访客
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        public List<TB_Visitor> GetVisitorList(string company)
        {
            // Returns a new list of the shared visitor objects whose CurrentCompany equals the key
            // exactly.
            return ChatBaseDAL.Visitors.FindAll(p => p.CurrentCompany == company);
        }


        /// <summary>
        /// 获取指定公司列表所有访客
        /// </summary>
        /// <param name="companys"></param>
        /// <returns></returns>
        public List<TB_Visitor> GetVisitorList(string[] companys)
        {
            // Keeps visitors whose CurrentCompany appears in the array. An empty array gives an
            // empty list.
            return ChatBaseDAL.Visitors.FindAll(p => companys.Contains(p.CurrentCompany));
        }

        /// <summary>
        /// 搜索访客
        /// </summary>
        /// <param name="company"></param>
        /// <param name="searkey"></param>
        /// <returns></returns>
        public IList<TB_Visitor> SearchVisitor(string company, string searkey)
        {
            // String.Contains is case-sensitive, and an empty searkey matches every visitor of the
            // company.
            return ChatBaseDAL.Visitors.FindAll(p => p.CurrentCompany == company && p.Visitor.Contains(searkey));
        }

        public TB_ChatHistory GetChat(string GroupId)
        {
            // Returns the first in-memory chat for this group, or null. Chats removed by
            // RemoveChat or RemoveVisitor are no longer found here.
            return ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == GroupId);
        }


        /// <summary>
        /// 移除Chat(访客存储数据)
        /// </summary>
        public int RemoveChat(string GroupId)
        {
            // Returns how many chats were removed from memory. Only the in-memory list is touched,
            // not the stored documents.
            lock (ChatBaseDAL.ChatHistorys) return ChatBaseDAL.ChatHistorys.RemoveAll(p => p.GroupId == GroupId);
        }

        /// <summary>
        /// 通过服务获取全部组对话记录
        /// </summary>
        /// <param name="GroupIds"></param>
        /// <returns></returns>
        public IList<TB_ChatHistory> GetChatListByAgent(string[] GroupIds)
        {
            // Chats with no current agent are excluded even when their GroupId is listed.
            return ChatBaseDAL.ChatHistorys.FindAll(p =>p.CurrentAgent.Length > 0 && GroupIds.Contains(p.GroupId));
        }
        #endregion

        /// <summary>
        /// 获取服务客服数量
        /// </summary>
        /// <param name="Company"></param>
        /// <param name="Status"></param>
        /// <returns></returns>
        public int GetServiceCount(string Company, int Status = -1)
        {
            // With the default Status of -1, agents in AgentStatus.在线 or AgentStatus.忙碌 are
            // counted. Any other value counts only that status. In both cases, agents for which
            // ExistsIsOnlyPE is true are left out.
            int count = 0;
            List<TB_Account> acclist = null;
            if (Status < 0)
                acclist = ChatBaseDAL.Servers.FindAll(p => p.SS.BelongKeys.Contains(Company) && !ExistsIsOnlyPE(p.Id.ToString()) && (p.SS.Status == (int)EnumConst.AgentStatus.在线 || p.SS.Status == (int)EnumConst.AgentStatus.忙碌));
            else
                acclist = ChatBaseDAL.Servers.FindAll(p => p.SS.BelongKeys.Contains(Company) && !ExistsIsOnlyPE(p.Id.ToString()) && p.SS.Status == Status);
            if (acclist != null)
                count = acclist.Count;
            return count;
        }

        #region 消息发送

        /// <summary>
        /// 访客发送信息
        /// </summary>
        /// <param name="group"></param>
        /// <param name="message"></param>
        /// <param name="connectionId"></param>
        /// <returns></returns>
        public Message VisitorSendMessage(string CookiesId, string group, string message, string TgtLangTxt, string connectionId, string sort)
        {
            // The sender is resolved by cookie first. If that fails, it is resolved by
            // reconnecting the stored visitor that used this connection id. The method returns
            // null when neither finds one, and no message is saved.
            var Visitor = dal.GetVisitor(CookiesId);
            if (Visitor == null)
                Visitor = ReconnectVisitor(connectionId);
            if (Visitor == null)
                return null;

            // Chats is incremented when this visitor has no message yet in the group. MessageSave
            // keeps only the last ten messages in memory, so the test only sees those ten.
            TB_ChatHistory chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == group && p.Msgs.Any(i => i.SenderId == CookiesId));
            if (chat == null)
                Visitor.Chats += 1;

            if (Visitor.Status != (int)EnumConst.VisitorStatus.发起对话)
                Visitor.Status = (int)EnumConst.VisitorStatus.发起对话;//问话状态
            // Sort defaults to "visitor" when the caller passes none.
            sort = string.IsNullOrEmpty(sort) ? "visitor" : sort;
            var SrcLangCode = Visitor.Language;
            // No target language code is passed here, so MessageSave records no manual translation
            // and writes no cache entry, even when TgtLangTxt is set.
            Message msg = MessageSave(Visitor.Visitor, CookiesId, message, group, sort, SrcLangCode, TgtLangTxt);
            return msg;
        }

        /// <summary>
        /// 客服发送信息
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="group"></param>
        /// <param name="message"></param>
        /// <param name="avatar">服务头像</param>
        /// <returns></returns>
        public Message ServiceSendMessage(string serverId, string group, string message,string SrcLangCode, string TgtLangTxt, string VisitCookiesId, out string avatar, string sort)
        {
            //判断此服务是否存在
            var server = GetService(serverId);
            // An agent sending before it is listed gets registered here with online status.
            if (server == null)
                server = AddService(serverId, (int)EnumConst.AgentStatus.在线);
            avatar = server.SS.Avatar;
            if (!string.IsNullOrEmpty(avatar))
                avatar = avatar.Replace("\\", "/");
            //重新加载chathistory匹配当前信息
            ServiceAddChat(server, group);
            var Visitor = GetVisitor(VisitCookiesId);
            string TgtLangCode = string.Empty;
            if (Visitor != null)
            {
                 // The target language is the recipient visitor's language, left empty when the
                 // visitor is not online. MessageSave stores TgtLangTxt as a manual translation
                 // only when both are set.
                 TgtLangCode = Visitor.Language;
            }
            sort = string.IsNullOrEmpty(sort) ? "service" : sort;
            // The name shown on the message is SS.UserName, falling back to FirstName when that is
            // empty.
            string ServerName = string.IsNullOrEmpty(server.SS.UserName) ? server.FirstName : server.SS.UserName;
            Message msg = MessageSave(ServerName, serverId, message, group, sort,SrcLangCode,TgtLangTxt,TgtLangCode);
            return msg;
        }

        /// <summary>
        /// 客服发送信息后聊天对话增加客服账户
        /// </summary>
        /// <param name="Server"></param>
        /// <param name="group"></param>
        public void ServiceAddChat(TB_Account Server, string group)
        {
            // Returns quietly when the group has no chat in memory.
            TB_ChatHistory chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == group);
            if (chat == null)
                return;
            // AccountIds and Agents are parallel arrays: entry n of Agents is the user name of
            // account n. Both are created together so that they stay aligned.
            if (chat.AccountIds==null)
            {
                chat.AccountIds = new string[0];
                chat.Agents = new string[0];
            }
            // Each account is added once. A repeat send from the same agent leaves both arrays
            // unchanged.
            var exists = chat.AccountIds.Contains(Server.Id.ToString());
            if (!exists)
            {
                var AccountIdList = chat.AccountIds.ToList();
                AccountIdList.Add(Server.Id.ToString());
                chat.AccountIds = AccountIdList.ToArray();

                var agentList = chat.Agents.ToList();
                agentList.Add(Server.SS.UserName);
                chat.Agents = agentList.ToArray();

            }
        }

        /// <summary>
        /// 发送系统消息
        /// </summary>
        /// <param name="group"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public Message SystemSendMessage(string group, string message)
        {
            // System messages carry no sender id and no language codes, so their Matrix stays
            // empty and they are never translated at save time.
            string Sender = "system";
            Message msg = MessageSave(Sender, "", message, group, "system");
            return msg;
        }

        /// <summary>
        /// 发送提示消息
        /// </summary>
        /// <param name="group"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public Message PromptSendMessage(string from, string group, string message)
        {
            // Builds a prompt message that has no Id and is not stored in any chat or document.
            // The sender is written as "prompt|" followed by the caller's value.
            string Sender = "prompt|" + from;
            Message msg = null;
            msg = new Message();
            msg.SrcLangTxt = message;
            msg.Sender = Sender;
            msg.Time = DateTime.Now;
            msg.Group = group;
            msg.Sort = "prompt";
            return msg;
        }

        /// <summary>
        /// 发送文件消息
        /// </summary>
        /// <param name="from"></param>
        /// <param name="group"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public Message FileSendMessage(string from, string group, string message)
        {
            string Sender = "";

            // The sender id is looked up as a visitor cookie first, then as an agent id. If
            // neither matches, the sender name stays empty.
            var visitor = dal.GetVisitor(from);
            if (visitor != null)
            {
                Sender = visitor.Visitor;
            }
            else
            {
                var server = GetService(from);
                if (server != null)
                    Sender = server.SS.UserName;
            }
            Message msg = MessageSave(Sender, "", message, group, "file");
            return msg;
        }
        /// <summary>
        /// MongoDb存储
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="message"></param>
        /// <param name="group"></param>
        /// <param name="Sort"></param>
        /// <returns></returns>
        private Message MessageSave(string Sender, string SenderId, string message, string group, string Sort, string SrcLangCode = null, string TgtLangTxt = null, string TgtLangCode = null)
        {
            Message msg = null;
            msg = new Message();
            // The Id is the current time as Windows file time (100-nanosecond ticks), as a decimal
            // string. Translation, MessageUpdate and ModifyMessageTrans find the message by this
            // Id.
            msg.Id = System.DateTime.Now.ToFileTime().ToString();
            msg.SrcLangTxt = message;
            msg.SrcLangCode = SrcLangCode;
            msg.TgtLangCode = TgtLangCode;
            msg.Sender = Sender;
            msg.SenderId = SenderId;
            msg.Time = System.DateTime.Now;
            msg.Matrix = new List<MseesageMatrix>();
            msg.Group = group;
            msg.Sort = Sort;
            // The first matrix entry repeats the original text under its own language, marked as
            // not manual.
            if (!string.IsNullOrEmpty(SrcLangCode))
                msg.Matrix.Add(new MseesageMatrix{ IsManual=false, Language = SrcLangCode, Message=message});

            // A manual translation is recorded only when both the target code and the text are
            // present. It is cached at once, before the chat is even looked up below.
            if (!string.IsNullOrEmpty(TgtLangCode) && !string.IsNullOrEmpty(TgtLangTxt))
            {
                msg.Matrix.Add(new MseesageMatrix { IsManual = true, Language = TgtLangCode, Message = TgtLangTxt });
                //翻译后立即保存
                CachesSave(msg, TgtLangTxt);
            }
            //保存访客聊天记录
            TB_ChatHistory chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == group);
            // With no chat in memory the method returns null. The message is then neither stored
            // nor returned, although a cache entry from the step above may already exist.
            if (chat == null)
                return null;
            if (chat.Msgs == null)
                chat.Msgs = new System.Collections.Generic.List<Message>();
            chat.Msgs.Add(msg);

            // Memory keeps only the ten newest messages, so the eleventh send drops the oldest.
            // The stored document keeps every message, because the update below only pushes.
            if (chat.Msgs.Count > 10)
                chat.Msgs.RemoveAt(0);

            List<Message> adds = new List<Message>();
            adds.Add(msg);

            // One update overwrites the stored AccountIds and Agents with the in-memory arrays and
            // pushes this single message onto Msgs. The target is the chat's _id.
            var update = new MongoDB.Driver.Builders.UpdateBuilder();
            update.SetWrapped<string[]>("AccountIds", chat.AccountIds);
            update.SetWrapped<string[]>("Agents", chat.Agents);
            update.PushEachWrapped<Message>("Msgs",adds.ToArray());
            ChatHistoryManager.UpdateDocs(Query.EQ("_id", chat.Id), update);
            return msg;
        }
        /// <summary>
        /// 翻译方法(扩展语库、备忘录、缓存、WCF)
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public Message Translation(Message msg,string tablename="ChatHistory")
        {
            bool IsTran = false;

            // Each lookup step below runs only while nothing earlier produced a translation. The
            // order is expression library, translation memory, caches, then the remote service.
            // Any exception ends the whole attempt with a null result.
            try
            {
                // Checks the in-memory chat first. If that chat holds this message and the message
                // already has an entry for the target language, it is returned as is.
                TB_ChatHistory chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == msg.Group && p.Msgs.Any(i => i.Id == msg.Id));
                Message Cachemsg = null;
                if (chat != null)
                {
                    Cachemsg = chat.Msgs.Find(p => p.Id == msg.Id && p.Matrix.Any(o => o.Language == msg.TgtLangCode));
                }
                else
                {
                    // If the message is not in memory (for example, trimmed to the last ten), the
                    // stored document is queried by chat id, message id and target language,
                    // reading only the Msgs field.
                    chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == msg.Group);
                    if (chat != null)
                    {
                        IList<TB_ChatHistory> chatList = ChatHistoryManager.FindAsByWhere(Query.And(Query.EQ("_id", chat.Id), Query.EQ("Msgs._id", msg.Id), Query.EQ("Msgs.Matrix.Language", msg.TgtLangCode)), 1, null, new string[] { "Msgs" });
                        if (chatList != null && chatList.Count > 0)
                        {
                            Cachemsg = chatList[0].Msgs.Find(i => i.Id == msg.Id && i.Matrix.Any(o => o.Language == msg.TgtLangCode));
                        }
                    }
                }

                Logger.WriteLog("TranslationBLL-1：" + msg.SrcLangTxt);
                // An existing translation is returned without calling MessageUpdate.
                if (Cachemsg != null)
                    return Cachemsg;
                TB_ExpressionBLL tbexpbll = new TB_ExpressionBLL();
                string SrcLangCode = msg.SrcLangCode;
                string sourcestring = msg.SrcLangTxt;
                string appkey = "";
                TB_Account _account = null;
                TB_Visitor _visitor = null;
                ObjectId AId= ObjectId.Empty;
                // A SenderId that parses as an ObjectId is treated as an agent. Any other value is
                // treated as a visitor cookie. The app key is the agent's first BelongKeys entry
                // or the visitor's CurrentCompany, and stays empty if neither is found.
                if(ObjectId.TryParse(msg.SenderId,out AId))
                    _account = GetService(msg.SenderId);
                else
                    _visitor = GetVisitor(msg.SenderId);

                if (_account != null)
                    appkey = _account.SS.BelongKeys[0];
                else if (_visitor != null)
                {
                    appkey = _visitor.CurrentCompany;
                }
                // The expression must be either inner, or owned by this sender under this app key.
                // Its source-language Txt or Answer.Value must equal the message text, and it must
                // have an entry for the target language. For example, with "en" to "zh" the fields
                // are Matrix.en.Txt, Matrix.en.Answer.Value and Matrix.zh.
                IMongoQuery isinner = Query.EQ("IsInner", true);
                IMongoQuery userexp = Query.And(Query.EQ("AccountId", msg.SenderId), Query.EQ("AppKey", appkey));
                IMongoQuery innerquery = Query.Or(isinner, userexp);
                IMongoQuery txtquery = Query.EQ("Matrix." + SrcLangCode + ".Txt", sourcestring);
                IMongoQuery answerquery = Query.EQ("Matrix." + SrcLangCode + ".Answer.Value", sourcestring);
                IMongoQuery matchquery = Query.Or(txtquery, answerquery);
                IMongoQuery expquery = Query.And(innerquery, matchquery, Query.Exists("Matrix." + msg.TgtLangCode));
                //查询扩展语库
                IList<TB_Expression> ExpressionList = tbexpbll.FindAsByWhere(expquery, 1, null, new string[] { "Matrix" });
                if (ExpressionList != null && ExpressionList.Count > 0)
                {
                    string tstr = string.Empty;
                    //确定一个expression确定取值语
                    TSeg srcexp = ExpressionList[0].Matrix[SrcLangCode];
                    TSeg tgtexp = ExpressionList[0].Matrix[msg.TgtLangCode];
                    if (tgtexp != null)
                    {
                        // When the text matched Txt, the target Txt is the translation. Otherwise
                        // the match came from the answer field, and the target text is looked up
                        // through KeyValueFun using the source answer, the message text and the
                        // target answer.
                        if (srcexp.Txt == msg.SrcLangTxt)
                            tstr = tgtexp.Txt;
                        else
                        {
                            //词库扩展，从回复上获取在语库的key值
                            string key = CYVATEC.SesameSpell.Entity.KeyValueFun.GetKey(srcexp.Answer, msg.SrcLangTxt);
                            tstr = CYVATEC.SesameSpell.Entity.KeyValueFun.GetValue(tgtexp.Answer, key);//获取key的value
                        }
                        // WhereTrans records which source supplied the translation: "Expression",
                        // "Memory", "Caches" or "WCF".
                        msg.Matrix.Add(new MseesageMatrix { IsManual=false, Language = msg.TgtLangCode, Message = tstr, WhereTrans = "Expression" });
                        IsTran = true;
                    }

                }

                Logger.WriteLog("TranslationBLL-2：" + msg.SrcLangTxt);
                //查询Memory
                if (!IsTran)
                {
                    // Memory lookups are filtered by the app key worked out above, so unapproved
                    // entries are shared only within that key.
                    string transtring = MemoryTranslation(msg.SrcLangTxt, msg.SrcLangCode, msg.TgtLangCode, appkey);
                    if (!string.IsNullOrEmpty(transtring))
                    {
                        msg.Matrix.Add(new MseesageMatrix { IsManual = false, Language = msg.TgtLangCode, Message = transtring ,WhereTrans="Memory"});
                        IsTran = true;
                    }
                    Logger.WriteLog("TranslationBLL-3：" + msg.SrcLangTxt);
                }

                //查询缓存
                if (!IsTran)
                {
                    // The cache lookup has no app key filter. Any cached pair for this text and
                    // these languages is used.
                    string transtring = TCachesTranslation(msg.SrcLangTxt, msg.SrcLangCode, msg.TgtLangCode);
                    if (!string.IsNullOrEmpty(transtring))
                    {
                        msg.Matrix.Add(new MseesageMatrix { IsManual = false, Language = msg.TgtLangCode, Message = transtring ,WhereTrans="Caches"});
                        IsTran = true;
                    }
                    Logger.WriteLog("TranslationBLL-4：" + msg.SrcLangTxt);
                }

                //调用WCF翻译（2或4，存翻译备忘或产生不翻译词条） 符包括 visitor  service
                if (!IsTran)
                {
                    // Image tags are replaced by spaces and the text is split on "<br />" in any
                    // letter case, so each line is translated separately. For example, "Hi<BR
                    // />ok" becomes ["Hi", "ok"], and the results are joined back with "<br />".
                    string[] strsource = Regex.Split(IMGRemove(msg.SrcLangTxt), "<br />", RegexOptions.IgnoreCase);
                    List<string> strlist = strsource.ToList<string>();
                    List<string> TgtLangTxt = WCFTranslation(strlist, msg.SrcLangCode, msg.TgtLangCode);

                    // A null or empty service result ends the method with null. This return is
                    // inside the try, so MessageUpdate is not called.
                    if (TgtLangTxt == null || TgtLangTxt.Count <= 0)
                        return null;
                    string targettext = string.Join("<br />", TgtLangTxt.ToArray());
                    // When the joined result equals the image-stripped source, the method returns
                    // null and nothing is stored.
                    if (IMGRemove(msg.SrcLangTxt) == targettext) //判断原文是否存在被翻译标签某1部分中
                        return null;

                    // An existing entry for the target language is overwritten. Otherwise a new
                    // entry tagged "WCF" is added.
                    MseesageMatrix matrix = msg.Matrix.Find(p => p.Language == msg.TgtLangCode);
                    if (matrix == null)//当前没有翻译结果新增
                        msg.Matrix.Add(new MseesageMatrix { Language = msg.TgtLangCode, Message = targettext, IsManual = false, WhereTrans = "WCF" });
                    else//当前有翻译结果则修改
                        matrix.Message = targettext;
                    //存储caches
                    CachesSave(msg, targettext);
                    Logger.WriteLog("TranslationBLL-5：" + msg.SrcLangTxt);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with the message id, and msg becomes null. The caller then
                // gets null and nothing is updated.
                Logger.WriteLog(msg.Id + " 错误：" + ex.Message);
                msg = null;
            }
            //需要更新chathistory中的message
            if (msg != null && !string.IsNullOrEmpty(msg.Id))
            {
                  // Writes the new matrix to the in-memory chat and to the stored chat or IM
                  // message, as chosen by tablename.
                  MessageUpdate(msg, tablename);
            }
            return msg;
        }

        /// <summary>
        /// 从备忘录查翻译结果
        /// </summary>
        /// <param name="SrcLangTxt"></param>
        /// <param name="SrcLangCode"></param>
        /// <param name="TgtLangCode"></param>
        /// <returns></returns>
        public string MemoryTranslation(string SrcLangTxt, string SrcLangCode, string TgtLangCode,string appkey)
        {
            // Returns an empty string when nothing matches. The match is on exact source text,
            // without the image stripping the caches use.
            string transtring = string.Empty;
            TB_MemoryBLL memorybll = new TB_MemoryBLL();
            //Memory,添加匹配条件客戶
            IMongoQuery query = Query.And(Query.EQ("Matrix." + SrcLangCode, SrcLangTxt)
                ,Query.Exists("Matrix." + TgtLangCode),
                Query.Or(Query.EQ("Approve",true),
                Query.And(Query.EQ("Approve", false), Query.EQ("Key", appkey))));
            IList<TB_Memory> MemoryList = memorybll.FindAsByWhere(query, 1, null, null);
            if (MemoryList != null && MemoryList.Count > 0)
            {
                transtring = MemoryList[0].Matrix[TgtLangCode];
            }
            return transtring;
        }

        /// <summary>
        /// 从TB_Caches表查询翻译备忘
        /// </summary>
        /// <param name="SrcLangTxt"></param>
        /// <param name="SrcLangCode"></param>
        /// <param name="TgtLangCode"></param>
        /// <returns></returns>
        public string TCachesTranslation(string SrcLangTxt, string SrcLangCode, string TgtLangCode)
        {
            string transtring = string.Empty;
            TB_TCachesBLL tcachesbll = new TB_TCachesBLL();
            // The source text is stripped of image tags the same way TCachesSave stripped it when
            // storing, so stored and queried keys line up.
            IMongoQuery query = Query.And(Query.EQ("Matrix." + SrcLangCode, IMGRemove(SrcLangTxt)), Query.Exists("Matrix." + TgtLangCode));
            IList<TB_TCaches> TCachesList = tcachesbll.FindAsByWhere(query, 1, null, null);
            if (TCachesList != null && TCachesList.Count > 0)
                transtring = TCachesList[0].Matrix[TgtLangCode];
            return transtring;
        }

        /// <summary>
        /// 调用WCF翻译服务进行翻译
        /// </summary>
        /// <param name="SrcLangTxt"></param>
        /// <param name="SrcLangCode"></param>
        /// <param name="TgtLangCode"></param>
        /// <returns></returns>
        public List<string> WCFTranslation(List<string> SrcLangTxt, string SrcLangCode, string TgtLangCode)
        {
            // Returns the translated lines in input order, or null when the service gave nothing
            // or threw.
            List<string> TgtLangTxt = null;
            try
            {
                //2.调用WCF翻译
                SoapHubServiceClient tclient = new SoapHubServiceClient();
                WcfExtensions.Using(tclient, (tranclient) => 
                    {
                        // TranslationKey is static, so a key fetched once is reused across calls
                        // and instances until an empty result clears it.
                        if (string.IsNullOrEmpty(TranslationKey))
                            TranslationKey = tranclient.GetAtsKey();
                        TgtLangTxt = tranclient.Translate(SrcLangTxt, SrcLangCode, TgtLangCode, TranslationKey);
                    });

                // An empty result may mean the key has expired. The key is cleared, a fresh one is
                // fetched on a new client, and the translation is retried once if a key came back.
                if (TgtLangTxt == null || TgtLangTxt.Count <= 0)
                {
                    TranslationKey = string.Empty;
                    WcfExtensions.Using(new SoapHubServiceClient(), (tranclient) => { TranslationKey = tranclient.GetAtsKey(); });
                    if (!string.IsNullOrEmpty(TranslationKey))
                    {
                        SoapHubServiceClient tclient2 = new SoapHubServiceClient();
                        WcfExtensions.Using(tclient2, (tranclient) => { TgtLangTxt = tranclient.Translate(SrcLangTxt, SrcLangCode, TgtLangCode, TranslationKey); });
                    }
                }
                Logger.WriteLog("WCFTranslation-1：" + SrcLangTxt[0]);
                if (TgtLangTxt == null || TgtLangTxt.Count <= 0)
                    return null;
            }
            catch (Exception ex)
            {
                // Any exception during the calls is logged, and the method returns null instead of
                // rethrowing.
                Logger.WriteLog(SrcLangTxt + " WCF错误：" + ex.Message);
                TgtLangTxt = null;
            }
            return TgtLangTxt;
        }

        private string IMGRemove(string str)
        {
            // Matches "[img", then one or more characters that are not "]", then "img]", in any
            // letter case. For example, "a[img/x.png img]b" becomes "a b".
            Regex regex = new Regex(@"\[img[^\]]+img]", RegexOptions.IgnoreCase);
            str = regex.Replace(str, " ");
            return str;
        }

        /// <summary>
        /// Chat text as it goes into an HTML mail: encoded, with its line breaks kept.
        /// </summary>
        private string HtmlText(string str)
        {
            // Encodes everything, then turns the encoded line break back into markup. For example,
            // "a<br />b&c" becomes "a<br />b&amp;c".
            return HttpUtility.HtmlEncode(str).Replace("&lt;br /&gt;", "<br />");
        }
        /// <summary>
        /// 翻译结果保存
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="transText"></param>
        public void CachesSave(Message msg, string transText)
        {
            //存自定义缓存
            TCachesSave(msg.SrcLangTxt, msg.SrcLangCode, msg.TgtLangCode, transText, "");
        }

        /// <summary>
        /// Leave messages carry their own source text, language and AppKey, so the session key is
        /// not used.
        /// </summary>
        public void CachesSave(TB_LeaveMsg leavemsg, string Language, string transText)
        {
            //存自定义缓存
            TCachesSave(leavemsg.Msg, leavemsg.Language, Language, transText, leavemsg.AppKey);
        }

        //TB_Cashes存储
        private void TCachesSave(string SrcLangTxt, string SrcLangCode, string TgtLangCode, string transText, string key)
        {
            TB_TCachesBLL tcachesbll = new TB_TCachesBLL();
            // The session's belong keys are read from HttpContext.Current. They are used only when
            // the caller passed no key.
            var appkeys = SessionHelperBLL.BelongKeys(HttpContext.Current);
            if (string.IsNullOrEmpty(key))
            {
                key = (appkeys != null && appkeys.Length > 0) ? appkeys[0] : string.Empty;
            }
            // A cache entry is identified by its image-stripped source text under the source
            // language together with its key.
            IMongoQuery query = Query.And(Query.EQ("Matrix." + SrcLangCode, IMGRemove(SrcLangTxt)),Query.EQ("Key",key));
            IList<TB_TCaches> tcacheslist = tcachesbll.FindAsByWhere(query, 0, null, null);
            IMongoQuery idquery = Query.Null;
            // If an entry exists, only its target-language field is set on the first match, so one
            // entry collects translations into several languages. Otherwise a new entry holding
            // the source and target is created and flagged IsChat.
            if (tcacheslist != null && tcacheslist.Count > 0)
            {
                idquery = Query.EQ("_id", tcacheslist[0].Id);
                UpdateBuilder updatebuilder = new UpdateBuilder();
                updatebuilder.Set("Matrix." + TgtLangCode, transText);
                tcachesbll.UpdateDocs(idquery, updatebuilder);
            }
            else
            {
                TB_TCaches cachesModel = new TB_TCaches();
                cachesModel.Matrix = new Dictionary<string, string>();
                cachesModel.Matrix[SrcLangCode] = IMGRemove(SrcLangTxt);
                cachesModel.Matrix[TgtLangCode] = transText;
                cachesModel.Key = key;
                cachesModel.IsChat = true;
                tcachesbll.Create(cachesModel);
            }
        }

        #endregion

        /// <summary>
        /// Adds one to Count on expressions whose Txt or Answer.Code in this language equals the
        /// text. No document is created when none match.
        /// </summary>
        public void ExpressionCount(string txt, string lang)
        {
            TB_ExpressionBLL expressionbll = new TB_ExpressionBLL();
            IMongoQuery query = Query.Or(Query.EQ("Matrix." + lang + ".Txt", txt), Query.EQ("Matrix." + lang + ".Answer.Code", txt));
            UpdateBuilder update = new UpdateBuilder();
            update.Inc("Count", 1);
            expressionbll.UpdateDocs(query, update);
        }
        /// <summary>
        /// 修改message的翻译结果
        /// </summary>
        /// <param name="msg"></param>
        public void MessageUpdate(Message msg,string tablename)
        {
            // Tablenames other than "ChatHistory" and "IMMessage" do nothing.
            if(tablename=="ChatHistory")
            {
              TB_ChatHistory chat= ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == msg.Group);
              if (chat != null && chat.Msgs != null)
              {
                  // Matching messages in memory get the same Matrix list object that msg holds.
                  foreach (Message s in chat.Msgs)
                  {
                      if (s.Id == msg.Id)
                          s.Matrix = msg.Matrix;
                  }
              }
                // The positional "$" in the update path targets the first Msgs element whose _id
                // matched the query, so only that message's Matrix is replaced.
                IMongoQuery query = Query.EQ("Msgs._id", msg.Id);
                UpdateBuilder update = new UpdateBuilder();
                update.SetWrapped<List<MseesageMatrix>>("Msgs.$.Matrix", msg.Matrix);//指定更新聊天对话的matrix
                ChatHistoryManager.UpdateDocs(query, update);
            }else if(tablename=="IMMessage")
            {
                TB_IMMessageBLL immessagebll = new TB_IMMessageBLL();
                // The IM message is loaded by the message id, given the new matrix, and saved
                // whole.
                CYVATEC.SesameSpell.Entity.TB_IMMessage immsg= immessagebll.GetByID(msg.Id);
                immsg.Matrix = msg.Matrix;
               immessagebll.UpdateDocs(immsg);
            }
          
        }

        #region 聊天管理

        /// <summary>
        /// Returns 1 when a visitor with this connection id is online and 0 otherwise. Setting the
        /// 断开 status also stamps LeaveTime, which GetDisconnectVisitor measures from.
        /// </summary>
        public int ModifyVisitor(string connectionId, int status)
        {
            var visitor = ChatBaseDAL.Visitors.Find(p => p.ConnectionId == connectionId);
            if (visitor == null)
                return 0;
            visitor.Status = status;
            if (status == (int)EnumConst.VisitorStatus.断开)//离线
                visitor.LeaveTime = DateTime.Now;
            return 1;
        }

        /// <summary>
        /// 修改会话状态
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="serverId"></param>
        /// <returns></returns>
        public int ModifyChat(string groupId, string serverId, bool IsLink, string lang)
        {
            var chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == groupId);
            if (chat == null)
                return 0;

            List<string> serverids = chat.CurrentAgent.ToList();
            List<string> langids = chat.Language.ToList();

            if (IsLink)
            {
                if (!chat.CurrentAgent.Contains(serverId))
                {
                    serverids.Add(serverId);
                    langids.Add(lang);
                }
            }
            else
            {
                if (chat.CurrentAgent.Contains(serverId))
                {
                    // The index is taken before the agent is removed, so the language at the same
                    // position goes with it. For example, agents ["a","b"] with languages
                    // ["en","fr"] become ["b"] and ["fr"] after unlinking "a".
                    int i = serverids.IndexOf(serverId);
                    serverids.Remove(serverId);
                    langids.RemoveAt(i);
                }
            }
            chat.CurrentAgent = serverids.ToArray();
            chat.Language = langids.ToArray();
            return 1;
        }

        /// <summary>
        /// 检查该组对话的服务情况
        /// </summary>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        public string[] CheckChatStatus(string GroupId)
        {
            // Returns null when the group has no chat in memory, and an empty array when no agent
            // is linked.
            var chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == GroupId);
            if (chat == null)
                return null;
            return chat.CurrentAgent;
        }

        /// <summary>
        /// 访客15秒以上断开联接，则从在线访客中移除(断线3秒问题)
        /// </summary>
        /// <returns></returns>
        public List<TB_Visitor> GetDisconnectVisitor()
        {
            // A visitor qualifies at least 15 seconds after LeaveTime. For example, one who left
            // at 10:00:00 is returned from 10:00:15 on.
            lock (ChatBaseDAL.Visitors) return ChatBaseDAL.Visitors.FindAll(p => p.Status == (int)EnumConst.VisitorStatus.断开 && p.LeaveTime.AddSeconds(15) <= DateTime.Now);
        }
        /// <summary>
        /// Callers pass the result of GetDisconnectVisitor. Each visitor is saved to the store
        /// first, then removed from the online list, and its in-memory chats are dropped. The
        /// stored chat documents stay.
        /// </summary>
        public void RemoveVisitor(List<TB_Visitor> list)
        {
            foreach (var info in list)
            {
                //更新访客信息
                VisitorManager.UpdateDocs(info);
                lock (ChatBaseDAL.Visitors) ChatBaseDAL.Visitors.Remove(info);
                lock (ChatBaseDAL.ChatHistorys) ChatBaseDAL.ChatHistorys.RemoveAll(p => p.GroupId == info.GroupId);
            }
        }

        /// <summary>
        /// 获取当前服务的聊天对象(LeftTabUserid,LeftTabUsername)
        /// </summary>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        public string GetServerByChat(string GroupId)
        {
            var chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == GroupId);
            // Only agents still listed in ChatBaseDAL.Servers are included.
            var serverlist = ChatBaseDAL.Servers.FindAll(p => chat.CurrentAgent.Contains(p.Id.ToString()));
            //存储在线服务集合以供刷新
            string html = string.Empty;
            var strbuild = new StringBuilder();
            TB_Language lanmodel = null;
            string lang = string.Empty;
            int i = -1;
            foreach (var server in serverlist)
            {
                // The agent's position in CurrentAgent picks its language from the parallel
                // Language array, and the language record supplies the code, icon and name.
                i = chat.CurrentAgent.ToList().IndexOf(server.Id.ToString());
                lang = chat.Language[i];
                lanmodel = new TB_LanguageBLL().GetByCode(lang);
                // Each agent becomes one object with single-quoted keys, and objects are separated
                // by commas. For example: {'Id':'…','Code':'en',…,'Status':'add'},{…}. The result
                // has no outer brackets.
                html = "{'Id':'" + server.Id.ToString() + "','Code':'" + lanmodel.Code + "','Name':'" + server.SS.UserName + "','LangPic':'" + lanmodel.Icon + "','LangName':'" + lanmodel.Language + "','Status':'add'}";
                if (strbuild.Length > 0)
                    strbuild.Append("," + html);
                else
                    strbuild.Append(html);

            }
            return strbuild.ToString();
        }

        /// <summary>
        /// 根据CookiesId获取访客信息
        /// </summary>
        /// <param name="cookiesid"></param>
        /// <returns></returns>
        public TB_Visitor GetVisitor(string cookiesid)
        {
            // Finds only online visitors, by cookie.
            return ChatBaseDAL.Visitors.Find(p => p.CookiesId == cookiesid);
        }

        public TB_Visitor GetVisitorByGroup(string GroupId)
        {
            return ChatBaseDAL.Visitors.Find(p => p.GroupId == GroupId);
        }

        public void ChangeVisitorName(string cookiesid, string name)
        {
            var visitor = ChatBaseDAL.Visitors.Find(p => p.CookiesId == cookiesid);
            // Replaces any earlier "(…)" suffix with the new name. For example, "482913(x)" with
            // the name "y" becomes "482913(y)". Only the in-memory visitor changes.
            visitor.Visitor = visitor.Visitor.Split('(')[0]+"(" + name + ")";
        }

        public IList<TB_ChatHistory> ChangeChatStatus(string serverId)
        {
            // Removes the agent from every in-memory chat that lists it, keeping the Language
            // array aligned by removing at the same index. FindAll never returns null, so the
            // result is the list of affected chats, possibly empty.
            var chats = ChatBaseDAL.ChatHistorys.FindAll(p => p.CurrentAgent.Contains(serverId));
            if (chats != null && chats.Count > 0)
            {
                List<string> agent = null;
                List<string> lang = null;
                var index = -1;
                foreach (var chat in chats)
                {
                    agent = chat.CurrentAgent.ToList();
                    lang = chat.Language.ToList();
                    index = agent.FindIndex(p => p == serverId);
                    agent.Remove(serverId);
                    lang.RemoveAt(index);
                    chat.CurrentAgent = agent.ToArray();
                    chat.Language = lang.ToArray();
                }
            }
            return chats;
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="VisitorCookie"></param>
        /// <param name="Mail"></param>
        /// <returns></returns>
        public bool SendChatHistoryByMail(string Name, string VisitorCookie, string Mail)
        {
            // A non-empty Name also replaces the visitor's whole display name and is persisted.
            // The mail subject uses Name in either case.
            bool flag = true;
            var chatmodel = new TB_ChatHistory();
            TB_Visitor visitor = GetVisitor(VisitorCookie);
            chatmodel = GetChat(visitor.GroupId);
            if (string.IsNullOrEmpty(Name))
                Name = visitor.Visitor;
            else
            {
                visitor.Visitor = Name;
                VisitorManager.UpdateDocs(visitor);
            }
            string id = string.Empty;
            if (chatmodel != null)
                id = chatmodel.Id.ToString();
            // The chat is reloaded from the store by its id, because memory holds only the last
            // ten messages and the mail should list the full history.
            chatmodel = ChatHistoryManager.GetByID(id);
            List<Message> msgList = null;
            string body = "";

            StringBuilder strbuilder = new StringBuilder();
            if (chatmodel != null)
            {
                msgList = chatmodel.Msgs;
                foreach (Message msg in msgList)
                {
                    if (msg.Sender.ToLower() == "system")
                    {
                        // System lines show the time and the raw text. Text from other senders is
                        // HTML-encoded through HtmlText.
                        strbuilder.Append("<li style='display:block; padding:5px 0;'>[" + msg.Time.ToString("yyyy-MM-dd HH:mm:ss") + "] " + msg.SrcLangTxt + "\n\r</li>");
                    }
                    else
                    {
                        string transText = "";
                        foreach (var item in msg.Matrix)
                        {
                            // Every matrix entry in a language other than the source is appended
                            // in parentheses. For example, "12:00 v: Hello (Bonjour)".
                            if (item.Language != msg.SrcLangCode)
                                transText = transText + "(" + HtmlText(item.Message) + ")";
                        }
                         strbuilder.Append("<li style='display:block; padding:5px 0;'>[" + msg.Time.ToString("yyyy-MM-dd HH:mm:ss") + "] " + HtmlText(msg.Sender) + ":" + HtmlText(msg.SrcLangTxt) + " " + transText + "\n\r</li>");
                    }
                }
            }
            body = "<div><ul>" + strbuilder.ToString() + "</ul></div>";
            // The SMTP credentials come from the system.net/mailSettings section of web.config.
            System.Configuration.Configuration cfg = WebConfigurationManager.OpenWebConfiguration("~/web.config");
            SmtpSection smtpSetting = ((NetSectionGroup)cfg.GetSectionGroup("system.net")).MailSettings.Smtp;
            MailMessage email = new MailMessage();
            email.To.Add(new MailAddress(Mail));                    //收件人EMAIL地址 
            email.Subject = Name + "的对话记录";                                   //主题 
            email.SubjectEncoding = System.Text.Encoding.UTF8;      //主题编码 
            email.IsBodyHtml = true;
            email.Body = body;                                            //内容 
            email.BodyEncoding = System.Text.Encoding.UTF8;
            // The parameterless SmtpClient takes its host and port from that same configuration,
            // and the credentials are set explicitly.
            SmtpClient MySmtp = new SmtpClient();
            MySmtp.DeliveryMethod = SmtpDeliveryMethod.Network;         //指定电子邮件发送方式 
            MySmtp.Credentials = new System.Net.NetworkCredential(smtpSetting.Network.UserName, smtpSetting.Network.Password);     //填写邮箱账号密码
            // Only a failed send returns false. Errors while building the mail propagate to the
            // caller.
            try
            {
                MySmtp.Send(email);
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        public string GetVisitorLang(string group)
        {
            // Returns null when no online visitor belongs to the group.
            TB_Visitor visitor = GetVisitorByGroup(group);
            if (visitor != null)
                return visitor.Language;
            return null;
        }

        /// <summary>
        /// 更换了语言,更新构成该对话的语言列表
        /// </summary>
        /// <param name="currlang"></param>
        /// <param name="language"></param>
        /// <param name="group"></param>
        public void ChatServerChangeLanguage(string currlang, string language, string group)
        {
            var chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == group);
            if (chat != null)
            {
                // Only the first entry equal to currlang changes. CurrentAgent is untouched, so
                // the agent at that index now maps to the new language.
                int index = chat.Language.ToList().FindIndex(p => p == currlang);
                if (index > -1)
                    chat.Language[index] = language;
            }
        }

        /// <summary>
        /// 是否只具有专家权限
        /// </summary>
        /// <param name="PEId"></param>
        /// <returns></returns>
        public bool ExistsIsOnlyPE(string PEId)
        {
            // True only when the account has exactly one role and it is this id. Accounts with
            // several roles, or with none, return false.
            var server = GetService(PEId);
            if (server.SS.AccountInfo.RoleIds.Length > 1)
            {
                return false;
            }
            return server.SS.AccountInfo.RoleIds.Contains("523e93ccc5359b076c737dd5");
        }

        /// <summary>
        /// 是否具有专家权限
        /// </summary>
        /// <param name="PEId"></param>
        /// <returns></returns>
        public bool ExistsIsPE(string PEId)
        {
            // True when this role id is among the account's roles, whatever other roles it has.
            var server = GetService(PEId);
            return server.SS.AccountInfo.RoleIds.Contains("523e93ccc5359b076c737dd5");
        }

        /// <summary>
        /// 是否具有相应语言
        /// </summary>
        /// <param name="PEId"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public bool ExistsLanguage(string PEId, string group)
        {
            // Combines the chat's languages with the visitor's language and intersects them with
            // the agent's configured languages. At least two distinct shared languages are needed.
            // For example, chat ["en"] and visitor "zh" against an agent with ["en","zh","fr"]
            // gives {en, zh}, which is true. Against ["en","fr"] it gives {en}, which is false.
            var flag = false;
            var server = GetService(PEId);
            string Lang = GetVisitorLang(group);
            var chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == group);
            if (chat == null)
                return flag;
            var langs = chat.Language;
            if (langs == null)
                return flag;
            var langList = langs.ToList<string>();
            langList.Add(Lang);
            langs = langList.ToArray();
            var list = server.SS.Config.Language.Intersect(langs);
            if (list != null && list.Count() > 1)
                flag = true;
            return flag;
        }

        /// <summary>
        /// 是否具有分配权限
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public bool ExistsChatPE(string group)
        {
            // True when the group has no chat in memory, or when its chat has no expert assigned
            // yet.
            var flag = true;
            var chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == group);
            if (chat != null)
            {
                if (chat.CurrentPE != null && chat.CurrentPE.Count() > 0)
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns 0 when the expert may join. Otherwise it returns the first failed check, in this
        /// order: 1 for no expert role, 2 for too few shared languages, 3 for an expert already on
        /// the chat.
        /// </summary>
        public int ExistsPE(string PEId, string group)
        {
            bool flag = false;
            flag = ExistsIsPE(PEId);
            if (!flag)
                return 1;
            flag = ExistsLanguage(PEId, group);
            if (!flag)
                return 2;
            flag = ExistsChatPE(group);
            if (!flag)
                return 3;
            return 0;
        }

        public void AddChatPE(string PEId, string group)
        {
            // Appends the expert id without checking for duplicates.
            var chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == group);
            var pelist = chat.CurrentPE.ToList();
            pelist.Add(PEId);
            chat.CurrentPE = pelist.ToArray();
        }

        public void RemoveChatPE(string PEId, string group)
        {
            // Removes only the first occurrence of this id.
            var chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == group);
            var pelist = chat.CurrentPE.ToList();
            pelist.Remove(PEId);
            chat.CurrentPE = pelist.ToArray();
        }

        public void RemoveChatPE(string group)
        {
            // Clears every expert from the chat at once.
            var chat = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == group);
            chat.CurrentPE = new string[0];
        }

        public IList<TB_ChatHistory> GetChatByPE(string PEId)
        {
            // Lists the in-memory chats that include this expert.
            var chats = ChatBaseDAL.ChatHistorys.FindAll(p => p.CurrentPE.Contains(PEId));
            return chats;
        }
        #endregion

        #region 更改
        public void ModifyMessageTrans(string transtext, string language, string MsgId, string group, string Key)
        {
            // The message is looked for in memory first. If it was trimmed out, the chat is
            // reloaded from the store by id and searched there.
            TB_ChatHistory c = ChatBaseDAL.ChatHistorys.Find(p => p.GroupId == group);
            Message msg = c.Msgs.Find(p => p.Id == MsgId);
            string id = c.Id.ToString();
            string oldtranstext = string.Empty;
            int index = -1;
            if (msg == null)
            {
                c = ChatHistoryManager.GetByID(id);
                msg = c.Msgs.Find(p => p.Id == MsgId);
            }
            MseesageMatrix matr = msg.Matrix.Find(p => p.Language == language);
            // The previous translation is kept, so the cache and memory entries that held it can
            // be rewritten to the new text.
            oldtranstext = matr.Message;
            matr.Message = transtext;

            // The matrix position is passed to MonifyMessageTrans, which uses it together with the
            // chat and message ids to change the stored copy.
            index = msg.Matrix.IndexOf(matr);

            ChatHistoryManager.MonifyMessageTrans(id, transtext, language, MsgId, index);
            //修改翻译备忘(存储语料)
            TB_TCachesBLL tcachesbll = new TB_TCachesBLL();
            tcachesbll.MonifyCachesTrans(transtext, language, oldtranstext);
            TB_MemoryBLL memorybll = new TB_MemoryBLL();
            memorybll.MonifyMemoryTrans(transtext, language, msg.SrcLangCode, msg.SrcLangTxt, oldtranstext, Key);
        }

        #endregion

        #region 账户数据
        /// <summary>
        /// 创建账户用户
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public List<IMUser> CreateUser(IMUser model)
        {
            // An existing user with the same Id is replaced, not duplicated. The shared list
            // itself is returned, not a copy.
            bool exist = ChatBaseDAL.IMUsers.Exists(p => p.Id == model.Id);
            if (exist)
                RemoveUser(model.Id);
            ChatBaseDAL.IMUsers.Add(model);
            return ChatBaseDAL.IMUsers;
        }

        /// <summary>
        /// 移除用户
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public void RemoveUser(string Id)
        {
            ChatBaseDAL.IMUsers.RemoveAll(p => p.Id == Id);
        }

        /// <summary>
        /// 修改用户状态
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="status">0对外，1对内</param>
        public IMUser ChangeStatus(string Id, int status)
        {
            // The status is set on the account inside the shared IM user. RemoveIsDisconnected
            // later drops users with status 1.
            var account = ChatBaseDAL.IMUsers.Find(p => p.Id == Id);
            account.Account.SS.Status = status;
            return account;
        }

        /// <summary>
        /// 修改语言
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="language"></param>
        public IMUser ChangeLanguage(string Id, string language)
        {
            var account = ChatBaseDAL.IMUsers.Find(p => p.Id == Id);
            // The language is held on the IM user's Lnaguage field. Only the in-memory user
            // changes.
            account.Lnaguage = language;
            return account;
        }

        public IMUser GetAccount(string Id)
        {
            return ChatBaseDAL.IMUsers.Find(p => p.Id == Id);
        }

        public IMUser GetAccountEmail(string Email)
        {
            return ChatBaseDAL.IMUsers.Find(p => p.Account.Email == Email);
        }
        /// <summary>
        /// Matches the connectionId on the IM user, not the agent's SS.ConnectionId.
        /// </summary>
        public IMUser GetAccountByConnectionId(string connectionId)
        {

            return ChatBaseDAL.IMUsers.Find(p => p.connectionId == connectionId);
        }

        public List<IMUser> GetAccountByIds(string[] ids)
        {
            // Keeps users whose Id appears in the array. An empty array gives an empty list.
            return ChatBaseDAL.IMUsers.FindAll(p => ids.Contains(p.Id));
        }

        public void RemoveIsDisconnected()
        {
            // Drops every IM user whose account status is 1.
            ChatBaseDAL.IMUsers.RemoveAll(p => p.Account.SS.Status == 1);
        }
        #endregion

        /// <summary>
        /// 获取表情代码
        /// </summary>
        /// <returns></returns>
        public IList<TB_Face> GetFace()
        {
            IList<TB_Face> facelst = null;
            // Loads face codes from the store on the first call that finds the shared list empty.
            // The lock keeps concurrent first calls from filling it twice. Later calls return the
            // shared list itself.
            lock (ChatBaseDAL.FaceList)
            {
                TB_FaceBLL bll = new TB_FaceBLL();
                facelst = ChatBaseDAL.FaceList;
                if (facelst == null || facelst.Count<=0)
                {
                    facelst = bll.FindAsByWhere(p => !string.IsNullOrEmpty(p.Code), 0, null);
                    ChatBaseDAL.FaceList.AddRange(facelst);
                }
            }
            return facelst;
        }

        /// <summary>
        /// 代码转表情
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string CodeToFace(string code)
        {
            string url = code;
            var facelist = GetFace();
            if (facelist != null && facelist.Count > 0)
            {
                // A face matches on either its Code or its RemarkCode. With no match, the code
                // itself is returned unchanged.
                var face = facelist.FirstOrDefault(p => p.Code == code || p.RemarkCode==code);
                if (face != null)
                    url = face.Url;
            }
            return url;
        }

        /// <summary>
        /// Static and shared by every instance. WCFTranslation fills it lazily and clears it
        /// whenever the service returns nothing.
        /// </summary>
        private static string TranslationKey = string.Empty;

        /// <summary>
        /// 获取组织拥有客服坐席数
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public int GetAgentsNum(string key)
        {
            // Returns 0 when no account has this key.
            var account = AccountManager.GetByKey(key);
            if (account != null)
                return account.SS.AccountInfo.AgentsNum;
            return 0;
        }
        /// <summary>
        /// 获取当前客服数量
        /// </summary>
        /// <returns></returns>
        public int GetAgentsCount()
        {
            // Counts every listed agent, whatever the company or status.
            return ChatBaseDAL.Servers.Count;
        }

        /// <summary>
        /// 获取当前访客数
        /// </summary>
        /// <returns></returns>
        public int GetVisitorCount()
        {
            // Counts every online visitor, including disconnected ones not yet removed by
            // RemoveVisitor.
            return ChatBaseDAL.Visitors.Count;
        }
    }
}
