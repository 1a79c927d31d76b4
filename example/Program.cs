/*
 * Runs one chat scenario end to end against the BLL in a console process, with each party given
 * its own ASP.NET request context. Start marks the AppDomain as a hosted application rooted at the
 * program folder. Enter builds a context with an in-process session per party and makes it current
 * with that party's culture. Main seeds configuration, roles, accounts, an agent record and a mail
 * class, then logs in an agent, brings in a visitor, translates one message each way and mails the
 * transcript, calling Enter again before each party acts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using CYVATEC.SesameSpell.BLL;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.Library;

namespace Example
{
    // A request as ASP.NET hands it to the BLL: a remote address, the application's root.
    public class Request : SimpleWorkerRequest
    {
        readonly string ip;
        /// <summary>
        /// Virtual root "/", physical root the program folder, page default.aspx with no query;
        /// whatever the request writes goes to a StringWriter that is never read.
        /// </summary>
        public Request(string ip) : base("/", AppDomain.CurrentDomain.BaseDirectory, "default.aspx", "", new StringWriter()) { this.ip = ip; }
        public override string GetRemoteAddress() { return ip; }
        /// <summary>
        /// Leading ~ and / are stripped because Path.Combine returns a rooted second argument
        /// unchanged: "~/App_Data/a.xml" becomes "App_Data/a.xml" under the program folder, not
        /// "/App_Data/a.xml".
        /// </summary>
        public override string MapPath(string virtualPath) { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, virtualPath.TrimStart('~', '/')); }
    }

    public static class Program
    {
        // The host's part: a hosted application whose root (with its web.config) is this folder.
        public static void Start()
        {
            // Main calls Start before the first Enter, since SimpleWorkerRequest's constructor
            // expects the application path data to be set on the AppDomain already.
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
        }

        // Each party's request context with its session, and its culture.
        public static HttpContext Enter(HttpContext session, string ip, string culture)
        {
            // Only a null context gets a new request and session; an existing one is reused as is,
            // so ip is ignored then and Main passes null when switching back.
            if (session == null)
            {
                session = new HttpContext(new Request(ip));
                // New writable in-process session with a 32-hex-digit Guid id and a 20-minute
                // timeout.
                SessionStateUtility.AddHttpSessionStateToContext(session, new HttpSessionStateContainer(Guid.NewGuid().ToString("N"),
                    new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            }
            // Context and culture are set on every call, so switching parties restores both; an
            // unknown culture name makes CultureInfo throw.
            HttpContext.Current = session;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            return session;
        }

        static void Main()
        {
            Start();
            var ctx = Enter(null, "127.0.0.1", "zh-CN");

            // What an administrator sets up first.
            new TB_System_ConfigBLL().Create(new TB_System_Config { SOIsFree = true });
            var roles = new TB_RoleBLL();
            var permissions = new List<Permissions> { new Permissions { ItemURL = "/Chat", ItemPermission = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("view", "查看") } } };
            roles.Create(new TB_Role { IsInner = true, Key = "", IsAdministrator = true, RoleName = "超级管理员", RolePermission = permissions });
            roles.Create(new TB_Role { IsInner = true, Key = "", IsAdministrator = false, RoleName = "客服", RolePermission = new List<Permissions>() });
            var accounts = new TB_AccountBLL();
            var helper = accounts.Create(new TB_Account { Email = "helper@localhost", SS = new SSInfo { UserName = "CYVATEC" } });
            new TB_CYVATECAgentsBLL().Create(new TB_CYVATECAgents { AccountId = helper.Id.ToString(), IsUsed = false });
            new TB_MailClassBLL().Create(new TB_MailClass { IsDefault = true, mailaddr = "service@localhost", mailhost = "127.0.0.1", Port = 2525, mailtype = "localhost", totalCount = 100 });

            // 1. An agent signs up, logs in and comes online.
            var agent = accounts.SignAccount(new TB_Account { Email = "agent@localhost", Pw = Security.DESEncrypt("secret"), SL = new SLInfo() },
                "CYVATEC", "Alice", null, "zh-CN", new string[0]);
            Console.WriteLine("agent signed up: " + agent.Email + " id " + agent.Id + " expiry " + agent.SS.AccountInfo.Expiry.ToString("yyyy-MM-dd"));
            SessionID_LoginID login; int errors; string oldConnection;
            // The account was stored with Security.DESEncrypt("secret") as its password, while
            // Login is given the plain text.
            bool ok = accounts.Login(out login, out errors, out oldConnection, "agent@localhost", "secret", 0, ctx.Request.UserHostAddress);
            SessionHelperBLL.SetLoginInfomation(ctx, null, login);
            var chat = new ChatBaseBLL();
            Console.WriteLine("login: " + ok + ", session user " + SessionHelperBLL.UserName(ctx) + ", may view chat: " + chat.PurviewDetermine("/Chat", "view"));
            var service = chat.AddService(login.ServerId, 0);
            service.SS.ConnectionId = "agent-connection";
            Console.WriteLine("online agents for the company: " + chat.GetServiceCount(login.userGroup));

            // 2. A visitor arrives and sends a message; the agent answers. Each is translated.
            var visitorCtx = Enter(null, "8.8.8.8", "en-US");
            // account = login.userGroup puts the visitor under the agent's company, the same value
            // GetServiceCount was given.
            var visitor = chat.AddVisitor(new VisitorParams { cookie = "visitor-cookie", account = login.userGroup, lang = "en", url = "http://localhost/", title = "Home" }, "visitor-connection");
            Console.WriteLine("visitor: " + visitor.Visitor + " from " + visitor.Location + " (" + visitor.Ip + ")");
            var question = chat.VisitorSendMessage(visitor.CookiesId, visitor.GroupId, "Hello, is anyone there?", null, "visitor-connection", null);
            // The target language is set before each Translation: the visitor's text towards
            // zh-CN, the agent's reply towards visitor.Language.
            question.TgtLangCode = "zh-CN";
            Print(chat.Translation(question));
            // Back to the agent's session and zh-CN culture before the reply; visitorCtx is kept
            // for step 3.
            Enter(ctx, null, "zh-CN");
            string avatar;
            var answer = chat.ServiceSendMessage(login.ServerId, visitor.GroupId, "你好，有什么可以帮您？", "zh-CN", null, visitor.CookiesId, out avatar, null);
            answer.TgtLangCode = visitor.Language;
            Print(chat.Translation(answer));

            // 3. The visitor has the transcript mailed.
            Enter(visitorCtx, null, "en-US");
            Console.WriteLine("transcript mailed: " + chat.SendChatHistoryByMail("Bob", visitor.CookiesId, "bob@localhost"));
        }

        static void Print(Message msg)
        {
            // Null prints "translation failed"; otherwise sender and source text, then one " |
            // language (WhereTrans): text" part per Matrix entry.
            Console.WriteLine(msg == null ? "translation failed"
                : msg.Sender + ": " + msg.SrcLangTxt + string.Concat(msg.Matrix.Select(m => " | " + m.Language + " (" + m.WhereTrans + "): " + m.Message)));
        }
    }
}
