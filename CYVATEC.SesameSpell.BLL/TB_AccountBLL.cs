/*
 * Business rules for account documents stored in MongoDB. Most lookup, update and remove calls
 * pass straight to TB_AccountDAL, and a few build raw Query/UpdateBuilder objects to edit the
 * SS.BelongKeys and SS.TransKeys arrays. Login checks credentials and counts recent failures in
 * the static loginList, which every instance shares. When the account already has a session, Login
 * calls LogOut and then writes the logged-in state. SignAccount builds a new account with its
 * default settings, saves it through Create and links it to one unused agent. SendActiveMail picks
 * senders from a static pool that all instances share, while the current sender is kept per
 * instance in MailInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using MongoDB.Driver.Builders;
using MongoDB.Driver;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
using CYVATEC.SesameSpell.Library;
using System.Web;
using System.Web.Configuration;
using System.Net.Configuration;
using System.Net.Mail;
using System.Net;
using System.Security.Cryptography;

namespace CYVATEC.SesameSpell.BLL
{
    public class TB_AccountBLL
    {
        /// <summary>
        /// Failure counters keyed by account email, shared by all instances and threads; access to
        /// the list is wrapped in lock (loginList), and each entry is changed under its own lock.
        /// </summary>
        public static List<LoginLog> loginList = new List<LoginLog>();
        private TB_AccountDAL dal = new TB_AccountDAL();
        TB_MailClassBLL _TB_MailClassBLL = new TB_MailClassBLL();
        /// <summary>
        /// Cached sender pool shared by all instances. MailInfo points at one of its elements, so
        /// sendCount and IsFail changes made through one instance are seen by the others.
        /// </summary>
        private static IList<TB_MailClass> Maillist = new List<TB_MailClass>();
        /// <summary>
        /// Sender currently in use by this instance; it is kept across calls until it fails, runs
        /// out of quota or does not match the recipient's mail host.
        /// </summary>
        TB_MailClass MailInfo = null;

        public TB_Account Create(TB_Account model)
        {
            model = dal.Create(model);
            return model;
        }

        /// <summary>
        /// 查找用户
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_Account GetByID(string Id)
        {
            TB_Account model = dal.GetByID(Id);
            return model;
        }
        /// <summary>
        /// Every entry must be a valid ObjectId string; ObjectId.Parse throws on the first bad one,
        /// before any query runs.
        /// </summary>
        public IList<TB_Account> GetByIDs(string[] Ids)
        {
            List<BsonValue> lists = new List<BsonValue>();
            foreach (var s in Ids)
            {
                lists.Add(ObjectId.Parse(s));
            }
            IMongoQuery query = Query.In("_id", lists);

            IList<TB_Account> list = dal.FindAsByWhere(query, 0);
            return list;
        }

        /// <summary>
        /// 根据Email获取用户
        /// </summary>
        /// <param name="Email"></param>
        /// <returns></returns>
        public TB_Account GetByEmail(string Email)
        {
            TB_Account model = dal.GetByEmail(Email);
            return model;
        }

        public TB_Account GetByOpenId(string OpenId)
        {
            TB_Account model = dal.GetByOpenId(OpenId);
            return model;
        }


        public TB_Account GetByGid(string GId)
        {
            TB_Account model = dal.GetByGid(GId);
            return model;
        }

        public TB_Account GetByKey(string Key)
        {
            TB_Account model = dal.GetByKey(Key);
            return model;
        }

        /// <summary>
        /// 获取头像
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public string GetAvatarByID(string Id)
        {
            // Stays empty when no account has this id, so callers get "" rather than null for a
            // missing account.
            string AvatarPath = string.Empty;
            TB_Account model = dal.GetByID(Id);
            if (model != null)
            {
                AvatarPath = model.SS.Avatar;
            }
            return AvatarPath;
        }

        /// <summary>
        /// 根据条件获取对象集
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="orderby"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public IList<TB_Account> FindAsByWhere(Expression<Func<TB_Account, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Account> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);

            return list;
        }

        public IList<TB_Account> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Account> list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }

        /// <summary>
        /// Matches accounts whose Email is one of the given strings; entries with no account are
        /// simply absent from the result.
        /// </summary>
        public IList<TB_Account> GetFriendList(IList<string> Accounts)
        {
            IMongoQuery query = Query.Null;
            query = Query.In("Email" , new BsonArray(Accounts));
            IList<TB_Account> list = dal.FindAsByWhere(query, 0);
            return list;
        }

        /// <summary>
        /// 根据条件 获取分页数据
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="recordCount">返回总记录数</param>
        /// <param name="page">当前页 注：0开始</param>
        /// <param name="itemCount">每页条数</param>
        /// <param name="fields">返回指定的字段名</param>
        /// <param name="orderby">排序</param>      
        /// <returns>IList TB_Account</returns>
        public IList<TB_Account> FindAsPage(Expression<Func<TB_Account, bool>> queryExpression, out long recordCount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Account> list = dal.FindAsPage(queryExpression, out recordCount, orderby, page, itemCount, fields);

            return list;
        }

        public IList<TB_Account> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Account> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 据条件，修改对象集
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_Account, bool>> queryExpression, TB_Account model)
        {
            long counts = dal.UpdateDocs(queryExpression, model);
            return counts;
        }

        public long UpdateDocs(TB_Account model)
        {
            long counts = dal.UpdateDocs(model);
            return counts;
        }

        /// <summary>
        /// The id from the string replaces model.Id before the whole-model update, so whatever Id
        /// the model carried is discarded.
        /// </summary>
        public long UpdateDocs(string Id, TB_Account model)
        {
            model.Id = ObjectId.Parse(Id);
            long counts = dal.UpdateDocs(model);
            return counts;
        }

        public long UpdateDocs(IMongoQuery query ,UpdateBuilder update)
        {
            long counts = dal.Update(query , update);
            return counts;
        }

        public long RemoveDocs(Expression<Func<TB_Account, bool>> queryExpression)
        {
            long counts = dal.RemoveDocs(queryExpression);
            return counts;
        }
        
        /// <summary>
        /// Ids is a comma-separated list of ObjectId strings with nothing trimmed, so "a,b" parses
        /// but "a, b" throws on the leading space of the second entry.
        /// </summary>
        public long RemoveDocs(string Ids)
        {
            string[] CIds = Ids.Split(',');

            List<BsonValue> lists = new List<BsonValue>();
            foreach (var s in CIds)
            {
                lists.Add(ObjectId.Parse(s));
            }
            IMongoQuery query = Query.In("_id", lists);
            long counts = dal.RemoveDocs(query);
            return counts;
        }

        /// <summary>
        /// Removes the group key UserGroup from SS.BelongKeys of each listed account, then returns
        /// the number of documents the pull reported.
        /// </summary>
        public long RemoveBelongKeys(string data, string UserGroup)
        {
            string[] Ids = data.Split(',');

            List<BsonValue> lists = new List<BsonValue>();
            foreach (var s in Ids)
            {
                lists.Add(ObjectId.Parse(s));
            }
            IMongoQuery query = Query.In("_id", lists);
            var accounts = dal.FindAsByWhere(query, 0);
            UpdateBuilder update = new UpdateBuilder();
            update.PullAllWrapped<string>("SS.BelongKeys", UserGroup);

            long count = dal.Update(query, update);
            if (count > 0)
            {
                // Finds the listed accounts whose BelongKeys the pull has just emptied. For
                // example, an account holding only [UserGroup] ends with an empty array and is
                // caught here.
                query = Query.And(Query.In("_id", lists), Query.Size("SS.BelongKeys", 0));

                accounts = dal.FindAsByWhere(query, 0);

                // Each emptied account gets its own SS.Key pushed back, so no account is left
                // belonging to no group; accounts that still had other keys are not touched.
                foreach (TB_Account a in accounts)
                {
                    query = Query.EQ("_id", a.Id);
                    update = new UpdateBuilder();
                    update.PushAllWrapped<string>("SS.BelongKeys", a.SS.Key);
                    dal.Update(query, update);
                }
            }

            return count;
        }

        /// <summary>
        /// Returns accounts whose own SS.Key is one of TransKeys, passing limit, ordering and field
        /// selection to the DAL as given.
        /// </summary>
        public IList<TB_Account> FindAsTransKeys(string[] TransKeys, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IMongoQuery query = Query.In("SS.Key", new BsonArray(TransKeys));
            var accounts = dal.FindAsByWhere(query, limit, orderby, fields);
            return accounts;
        }

        /// <summary>
        /// data is a comma-separated list of keys taken as plain strings; all of them are pulled
        /// from one account's SS.TransKeys in a single update.
        /// </summary>
        public long RemoveTransKeys(string data, string Id)
        {
            string[] keys = data.Split(',');

            List<BsonValue> lists = new List<BsonValue>();
            foreach (var k in keys)
            {
                lists.Add(k);
            }
            IMongoQuery query = Query.EQ("_id", ObjectId.Parse(Id));
            UpdateBuilder update = new UpdateBuilder();
            update.PullAllWrapped<BsonValue>("SS.TransKeys", lists.ToArray());
            long count = dal.Update(query, update);

            return count;
        }

        public long AddTransKeys(string key, string Id)
        {
            IMongoQuery query = Query.EQ("_id", ObjectId.Parse(Id));
            UpdateBuilder update = new UpdateBuilder();
            // Push appends even when the key is already in SS.TransKeys, so calling this twice
            // with the same key stores it twice.
            update.Push("SS.TransKeys", key);

            long count = dal.Update(query, update);

            return count;
        }

        /// <summary>
        /// Lists each distinct SS.Department among accounts whose BelongKeys contain Key, so a
        /// department shared by many members appears once.
        /// </summary>
        public List<string> FindDepartments(string Key)
        {
            IMongoQuery query = Query.EQ("SS.BelongKeys", Key);
            return dal.getDistinct("SS.Department", query);
        }

        /// <summary>
        /// Maps SS.Key to company for accounts whose key is in keys; accounts with no company are
        /// left out.
        /// </summary>
        public Dictionary<string, TB_Company> GetCompanyByKey(string[] keys)
        {
            Dictionary<string, TB_Company> dict = new Dictionary<string, TB_Company>();
            IList<TB_Account> list = dal.FindAsByWhere(p => keys.Contains(p.SS.Key), 0);
            if (list != null)
            {
                TB_Company company = null;
                TB_CompanyBLL cbll = new TB_CompanyBLL();
                foreach (var l in list)
                {
                    company = cbll.GetByAccountId(l.Id.ToString());
                    // Dictionary.Add throws ArgumentException if two returned accounts share one
                    // SS.Key.
                    if (company != null)
                        dict.Add(l.SS.Key, company);
                }
            }
            return dict;
        }

        /// <summary>
        /// 离开
        /// </summary>
        /// <param name="LoginName"></param>
        public void LogOut(string LoginName)
        {
            // LoginName is treated as an email; GetByEmail must find an account, because user.Id
            // is read below without a null check.
            if (string.IsNullOrEmpty(LoginName))
                return;
            ChatBaseBLL chatbase = new ChatBaseBLL();
            var user = GetByEmail(LoginName);
            UpdateBuilder update = new UpdateBuilder();
            update.Set("SS.IsLogged", false);
            update.Set("SS.Status", (int)EnumConst.AgentStatus.离线);
            // A partial update that touches only IsLogged and Status; the rest of the stored
            // document is left as it is.
            this.UpdateDocs(Query.EQ("_id", user.Id), update);

            // Drops the account from ChatBaseBLL's service and user lists, so chat no longer
            // routes to it.
            chatbase.RemoveService(user.Id.ToString());
            chatbase.RemoveUser(user.Id.ToString());

            // Also ends the session of the current HTTP request when one exists, which can differ
            // from the session of the account being logged out.
            if (HttpContext.Current != null)
                SessionHelperBLL.LogOut(HttpContext.Current);
        }

        /// <summary>
        /// 移除部分秘钥
        /// </summary>
        /// <param name="data">数据集合</param>
        /// <param name="Id"></param>
        /// <returns></returns>
        public bool RemoveTreuhand(string data, string Id)
        {
            // data holds comma-separated account ids. The SS.Key of each of those accounts is
            // pulled from the BelongKeys of account Id, and true is returned only when the update
            // reports a changed count above zero.
            bool flag = true;
            string[] Ids = data.Split(',');

            List<BsonValue> lists = new List<BsonValue>();
            foreach (var s in Ids)
            {
                lists.Add(ObjectId.Parse(s));
            }

            IMongoQuery query = Query.Null;
            query = Query.In("_id", lists);
            var accounts = dal.FindAsByWhere(query, 0);
            // The Where predicate returns true for every account, so keys is simply the SS.Key of
            // each found account. The sequence is lazy and is only evaluated by ToArray below.
            var keys = accounts.Where(p => { p.Id.ToString(); return true; }).Select(p => p.SS.Key);
            // 查找 当前 Account;
            query = Query.EQ("_id", ObjectId.Parse(Id));
            UpdateBuilder update = new UpdateBuilder();
            update.PullAllWrapped<string>("SS.BelongKeys", keys.ToArray());
            long count = dal.Update(query, update);
            if (count <= 0) flag = false;
            return flag;
        }

        /// <summary>
        /// 添加部分秘钥
        /// </summary>
        /// <param name="data">数据集合</param>
        /// <param name="Id"></param>
        /// <returns></returns>
        public bool AddTreuhand(string data, string Id)
        {
            // Mirror of RemoveTreuhand: the SS.Key of each listed account is appended to account
            // Id's BelongKeys, and keys already present are added again.
            bool flag = true;
            string[] Ids = data.Split(',');

            List<BsonValue> lists = new List<BsonValue>();
            foreach (var s in Ids)
            {
                lists.Add(ObjectId.Parse(s));
            }
            // 查找 当前 Account;
            IMongoQuery query = Query.Null;
            query = Query.In("_id", lists);
            var accounts = dal.FindAsByWhere(query, 0);
            var keys = accounts.Where(p => { p.Id.ToString(); return true; }).Select(p => p.SS.Key);

            query = Query.EQ("_id", ObjectId.Parse(Id));
            UpdateBuilder update = new UpdateBuilder();
            update.PushAllWrapped<string>("SS.BelongKeys", keys.ToArray());
            long count = dal.Update(query, update);
            if (count <= 0) flag = false;
            return flag;
        }

        

        /// <summary>
        /// 用户登录验证
        /// </summary>
        /// <param name="loginuser">loginuser</param>
        /// <param name="loginName">登录名</param>
        /// <param name="pwd">输入密码</param>
        /// <param name="errorNum">登录错误数</param>
        /// <returns>bool</returns>
        public bool Login(out SessionID_LoginID loginuser, out int errorNum, out string connectionId, string loginName, string pwd, int status, string IP)
        {
            // The out values start as a guest that is not activated, so every early false return
            // hands back this default.
            loginuser = new SessionID_LoginID();
            loginuser.IsActived = false;
            loginuser.userType = (int)EnumConst.UserType.游客;

            errorNum = 0;
            connectionId = string.Empty;
            // An empty login name returns false with errorNum 0, so it is not counted as a
            // failure.
            if (string.IsNullOrEmpty(loginName))
            {
                return false;
            }

            //loginName  为 Email Or OpenId
            TB_Account user = dal.GetByEmail(loginName);
            // The login name is tried first as an email and then as an OpenId. The failure counter
            // is keyed by user.Email, so both forms share one counter.
            if (user == null)
                user = dal.GetByOpenId(loginName);

            LoginLog LoginInfo = null;

            if (user == null)
            {
                return false;
            }
            else
            {
                lock (loginList)
                {
                    // A new entry starts its five-minute window at creation time, so the first
                    // failure after it takes the increment branch below rather than the reset
                    // branch.
                    LoginInfo = loginList.Find(p => p.LoginName == user.Email);

                    if (LoginInfo == null)
                    {
                        LoginInfo = new LoginLog();
                        LoginInfo.LoginName = user.Email;
                        LoginInfo.LastFailLoginDate = DateTime.Now;
                        loginList.Add(LoginInfo);
                    }
                }
                // Success needs both the stored Pw to equal Security.DESEncrypt of the input and
                // SS.IsUsed to be true; a correct password on an unused account counts as a
                // failure.
                bool IsPassed = user.Pw == Security.DESEncrypt(pwd) && user.SS.IsUsed;
                // 判断账号是否已登录
                // Only a login that will succeed ends the old session.
                bool IsExists = IsPassed && SessionHelperBLL.ExistsByAccountId(user.Id.ToString());
                // An existing session is ended before the new one is recorded. connectionId
                // returns the old service's ConnectionId so the caller can reach the displaced
                // client.
                if (IsExists)
                {
                    // 获取Service
                    TB_Account service = new ChatBaseBLL().GetService(user.Id.ToString());

                    if (service != null)
                        connectionId = service.SS.ConnectionId;

                    // 踢下线           
                    this.LogOut(user.Email);
                    // Ends the other session by account id; the LogOut call above only ends the
                    // session of the current HTTP request.
                    SessionHelperBLL.LogOut(user.Id.ToString());
                }

                if (IsPassed)
                {
                    // A successful login clears the account's failure entry, so the next failure
                    // starts counting from a fresh entry.
                    lock (loginList) loginList.Remove(loginList.Find(p => p.LoginName == user.Email));
                    loginuser.ServerId = user.Id.ToString();
                    loginuser.userType = (int)EnumConst.UserType.客服用户;

                    loginuser.userName = user.SS.UserName;
                    loginuser.loginName = user.Email;
                    // The first BelongKeys entry becomes userGroup, so the account needs at least
                    // one belong key here; RemoveBelongKeys keeps that true.
                    loginuser.userGroup = user.SS.BelongKeys[0];
                    loginuser.IsActived = user.SS.IsUsed;
                    loginuser.BelongKeys = user.SS.BelongKeys;
                    loginuser.Permissions = new List<Permissions>();
                    loginuser.Expiry = user.SS.AccountInfo.Expiry;

                    // 重新 读取角色， 和权限   
                    TB_Role r = null;
                    TB_RoleBLL rbll = new TB_RoleBLL();
                    // Permissions are rebuilt from the stored RoleIds on every login. Role ids
                    // with no role are skipped, and permissions shared by two roles are added
                    // twice.
                    foreach (var ri in user.SS.AccountInfo.RoleIds)
                    {
                        r = rbll.GetByID(ri);
                        if (r != null)
                            loginuser.Permissions.AddRange(r.RolePermission);
                    }

                    // 添加登录信息
                    user.SS.IsLogged = true;
                    user.SS.Status = status;
                    // Writes the whole user model, including the new IsLogged and Status, and then
                    // exposes the same SS object to the session.
                    dal.UpdateDocs(user);
                    loginuser.SS = user.SS;
                    return true;                   
                }
                else
                {
                    lock (LoginInfo)
                    {
                        // Failures are counted inside a window that starts at the first failure.
                        // For example, failures 2 and 4 minutes after the start take the count to
                        // 3, while one 6 minutes after the start resets it to 1 and starts a new
                        // window.
                        if (LoginInfo.LastFailLoginDate.AddMinutes(5) < DateTime.Now)
                        {
                            LoginInfo.HasFailLoginNums = 1;
                            LoginInfo.LastFailLoginDate = DateTime.Now;
                        }
                        else
                        {
                            LoginInfo.HasFailLoginNums = LoginInfo.HasFailLoginNums + 1;
                        }
                        LoginInfo.LastFailLoginIP = IP;

                        // errorNum is the updated count, which lets the caller decide how to react
                        // to repeated failures.
                        errorNum = LoginInfo.HasFailLoginNums;
                    }
                    return false;
                }
            }

        }

        /// <summary>
        /// Sends the activation mail through a sender chosen from the pool. The send is retried
        /// recursively with another sender after each failure, until a default sender has been
        /// tried.
        /// </summary>
        public void SendActiveMail(string userName, string userMail, string userActiveCode, string activeType = "agents", string SalerCode = "CYVATEC")
        {
            // A retry after a failed sender (below) does not reset the pool again, or it would pick the same sender forever.
            if (DateTime.Now.Hour == 0 && (MailInfo == null || !MailInfo.IsFail))
            {
                UpdateBuilder update = new UpdateBuilder();
                update.Set("sendCount", 0);
                update.Set("IsFail", false);

                this._TB_MailClassBLL.UpdateDocs(Query.Null, update);
                Maillist = this._TB_MailClassBLL.FindAsByWhere(Query.Null, 0);
            }

            // Loads the pool on first use, or when the cached list is empty.
            if (Maillist == null || Maillist.Count <= 0)
                Maillist = this._TB_MailClassBLL.FindAsByWhere(Query.Null, 0);

            // Opens the smtp section of web.config; its values are replaced by the chosen sender's
            // and only used to build the credentials below.
            SmtpSection smtp = ((NetSectionGroup)WebConfigurationManager.OpenWebConfiguration("~/web.config").GetSectionGroup("system.net")).MailSettings.Smtp;
            // The mail host is the text after the first '@'. An address with no '@' throws
            // IndexOutOfRangeException here.
            var tomailhost = userMail.Split('@')[1];
            // A new sender is chosen only when needed, so repeated mails to one host reuse the
            // current sender until its sendCount reaches totalCount.
            if (MailInfo == null || MailInfo.IsFail || MailInfo.sendCount >= MailInfo.totalCount || MailInfo.mailtype != tomailhost)
            {
                // Prefers the first pooled sender whose mailtype equals the recipient's host, that
                // has not failed and that still has quota; otherwise takes the first sender
                // flagged IsDefault.
                MailInfo = Maillist.FirstOrDefault(p => (p.mailtype == tomailhost && !p.IsFail && p.sendCount < p.totalCount));
                if (MailInfo == null)
                    MailInfo = Maillist.First(p => p.IsDefault);
            }

            smtp.From = MailInfo.mailaddr;
            smtp.Network.Host = MailInfo.mailhost;
            smtp.Network.UserName = MailInfo.mailaddr;
            smtp.Network.Password = MailInfo.mailpwd;

            MailMessage mm = new MailMessage();
            mm.From = new MailAddress(MailInfo.mailaddr, "sesameregister");
            mm.To.Add(new MailAddress(userMail));
            mm.Subject = "激活邮件";
            mm.SubjectEncoding = Encoding.UTF8;
            mm.IsBodyHtml = true;

            string imgheaderLineURL = GlobalConfigManage.RootDomain + "Images/header-line.png";
            string imglogobottomURL = GlobalConfigManage.RootDomain + "Images/logo_bottom.png";

            string url = string.Empty;

            // With the default SalerCode, "wpf" links to the Improve page with the encrypted email
            // and userName as openid, and other types link to the Login verify action. Any other
            // saler gets the sign page carrying its code as skey.
            if (SalerCode == "CYVATEC")
            {
                if (activeType == "wpf")
                {
                    url = GlobalConfigManage.RootDomain + "Improve?email=" + Security.DESEncrypt(userMail) + "&openid=" + Security.DESEncrypt(userName);
                }
                else {
                    url = GlobalConfigManage.RootDomain + "Login?action=verify&email=" + Security.DESEncrypt(userMail) + "&userName=" + Security.DESEncrypt(userName) + "&code=" + userActiveCode + "&activeType=" + activeType;
                }
             
            }
            else
            {
                url = GlobalConfigManage.RootDomain + "sign?email=" + Security.DESEncrypt(userMail) + "&userName=" + Security.DESEncrypt(userName) + "&skey=" + SalerCode + "&code=" + userActiveCode + "&activeType=" + activeType;
            }

            // Template slots: {0} is the header-line image used as a table background, {1} is the
            // bottom logo used as both link and image source, and {2} is the activation url. Any
            // literal brace added here must be doubled for string.Format.
            string body = @"<div id='divContainer'>
        <div id='top-orange-bar' style='display: block; height: 5px; background-color: rgb(33,166,214)'>
        </div>
        <center>
            <table class='background-table' cellpadding='0' cellspacing='0' height='100%' border='0'
                width='100%'>
                <tbody>
                    <tr>
                        <td style='border-collapse: collapse; color: #525252' align='center' valign='top'>
                            <table id='main-table' cellpadding='0' cellspacing='0' border='0' width='638'>
                                <tbody>
                                    <tr>
                                        <td style='border-collapse: collapse; color: #525252' height='20' align='center'
                                            valign='top'>
                                        </td>
                                    </tr>
                                    <tr>
                                        <td style='border-collapse: collapse; color: #525252' align='center' valign='top'>
                                            <table border='0' width='100%'>
                                                <tbody>
                                                    <tr>
                                                        <td style='border-collapse: collapse; color: #525252' align='center' width='100%'>
                                                            <table style='margin-bottom: 10px;' cellpadding='0' cellspacing='0' background='{0}'
                                                                border='0'>
                                                                <tbody>
                                                                    <tr>
                                                                        <td style='border-collapse: collapse; color: #525252' height='34' align='center'
                                                                            width='641'>
                                                                            <a target='_blank' href='' style='width: 80px; height: 34px; display: block;'></a>
                                                                        </td>
                                                                    </tr>
                                                                </tbody>
                                                            </table>
                                                        </td>
                                                    </tr>
                                                    <tr>
                                                        <td colspan='3' class='email-title' style='border-collapse: collapse; color: rgb(82, 82, 82);
                                                            font-family: Helvetica, Arial, sans-serif; font-size: 30px; font-weight: bold;
                                                            line-height: 120%; text-align: center; text-shadow: 0 1px 0 rgb(255, 255, 255)'
                                                            align='center'>
                                                          感谢您的注册!
                                                        </td>
                                                    </tr>
                                                    <tr>
                                                        <td colspan='3' class='email-subtitle' style='border-collapse: collapse; color: #525252;
                                                            font-size: 15px' align='center'>
                                                        </td>
                                                    </tr>
                                                </tbody>
                                            </table>
                                        </td>
                                    </tr>
                                    <tr>
                                        <td style='border-collapse: collapse; color: #525252' height='38' align='center'>
                                        </td>
                                    </tr>
                                    <tr>
                                        <td style='border-collapse: collapse; color: #525252' align='center' valign='top'>
                                            <table valign='top' cellpadding='0' cellspacing='0' border='0' width='100%'>
                                                <tbody>
                                                    <tr>
                                                        <td id='content_box' class='white-space content' style='border-collapse: collapse;
                                                            color: #525252; padding: 10px; background-color: rgb(255,255,255); border-color: rgb(221, 221, 221);
                                                            border-width: 1px; -moz-border-radius: 5px; -webkit-border-radius: 5px; border-radius: 5px;
                                                            border-style: solid; font-size: 13px; padding: 30px !important;' align='left'
                                                            valign='top' width='100%'>
                                                            <center>
                                                                <div>
                                                                    请点击以下链接进行激活</div>
                                                                <br>
                                                                <a target='_blank' href='{2}' style='text-decoration: none; color: #D86C00; text-decoration: none;'>
                                                                    <div class='btn_orange' style='width: 150px; padding: 15px 0; background:#1BA0D0; cursor:pointer;
                                                                        color: #fff; border-radius: 5px; font-weight: 700; font-style: normal; font-size: 14px;
                                                                        text-shadow: 0 -1px 1px rgba(0, 0, 0, 0.2); text-decoration: none; border: none;
                                                                        box-shadow: 0 1px 1px rgba(0, 0, 0, 0.1), inset 0 1px 0 rgba(255, 255, 255, 0.2)'>
                                                                        验证你的邮箱</div>
                                                                </a>
                                                            </center>
                                                        </td>
                                                    </tr>
                                                </tbody>
                                            </table>
                                        </td>
                                    </tr>
                                    <tr>
                                        <td style='border-collapse: collapse; color: #525252' height='33' align='center'
                                            valign='top'>
                                        </td>
                                    </tr>
                                    <tr>
                                        <td style='border-collapse: collapse; color: #525252'>
                                            <table class='bottom-notes' style='font-size: 10px; line-height: 120%; color: #999;
                                                text-align: left; text-shadow: 0 1px 0 rgb(255, 255, 255)' border='0' width='100%'>
                                                <tbody>
                                                    <tr>
                                                        <td style='border-collapse: collapse; color: #525252' width='44px'>
                                                        </td>
                                                        <td style='border-collapse: collapse; color: #525252' width='80px'>
                                                            <a target='_blank' href='{1}' style='color: #999; text-decoration: none'>
                                                                <img src='{1}' title='sesamespell' class='logobottom' style='border: 0; height: auto;
                                                                    line-height: 120%; outline: none; text-decoration: none; display: block; margin: 0;
                                                                    color: #999; padding-left: 10px; font-family: Helvetica, Arial, sans-serif; font-size: 25px;
                                                                    vertical-align: text-bottom; text-align: center' height='34' border='0' width='80'></a>
                                                        </td>
                                                        <td style='border-collapse: collapse; color: #525252' width='30px'>
                                                        </td>
                                                        <td style='border-collapse: collapse; color: #525252'>
                                                            芝麻秘语版权所有©2013 UTH国际.<br>
      
                                                        </td>
                                                    </tr>
                                                </tbody>
                                            </table>
                                        </td>
                                    </tr>
                                    <tr>
                                        <td style='border-collapse: collapse; color: #525252' height='30' align='center'
                                            valign='top'>
                                        </td>
                                    </tr>
                                </tbody>
                            </table>
                        </td>
                    </tr>
                </tbody>
            </table>
        </center>
    </div>";
            // Fills the three slots in place; the url is inserted as it is, with the email and
            // user name already encrypted in it.
            body = string.Format(body, imgheaderLineURL, imglogobottomURL, url);
            mm.Body = body;
            mm.BodyEncoding = Encoding.UTF8;
            SmtpClient smtpClient = new SmtpClient(MailInfo.mailhost, MailInfo.Port);
            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;

            // Credentials come from the smtp section values that were just overwritten with the
            // chosen sender's address and password.
            smtpClient.Credentials = new NetworkCredential(smtp.Network.UserName, smtp.Network.Password);

            try
            {
                smtpClient.Send(mm);
                // sendCount is raised in memory only after a successful send and is saved by the
                // finally block.
                MailInfo.sendCount = MailInfo.sendCount + 1;
            }
            catch (Exception)
            {
                // Marking the sender failed excludes it from the next selection. It also keeps the
                // hour-0 reset from running during the retry, which would otherwise clear the flag
                // and pick the same sender again.
                MailInfo.IsFail = true;
                this._TB_MailClassBLL.UpdateDocs(MailInfo);

                // The retry ends once a default sender has failed. Each failure removes one sender
                // from the candidates, so the recursion is bounded by the pool size.
                if (!MailInfo.IsDefault)
                    SendActiveMail(userName, userMail, userActiveCode, activeType, SalerCode);
            }
            finally
            {
                // Saves the sender on both success and failure; after a failure this is the second
                // save of the same state.
                this._TB_MailClassBLL.UpdateDocs(MailInfo);
            }

        }

        /// <summary>
        /// Builds a code of length digit with a digit at each even position and a letter at each
        /// odd one. For example, digit 4 gives the pattern digit, letter, digit, letter, such as
        /// 3k7Q. A digit of 0 or less returns an empty string.
        /// </summary>
        public string BuildCode(int digit)
        {
            StringBuilder m_Builder = new StringBuilder();
            using (RandomNumberGenerator ran = RandomNumberGenerator.Create())
            {
                for (int i = 0; i < digit; i++)
                {
                    if (i % 2 == 0)
                    {
                        m_Builder.Append(NextRandom(ran, 10).ToString());
                    }
                    else
                    {
                        // NextRandom(ran, 52) gives an index from 0 to 51, which covers all 26
                        // lower-case and 26 upper-case letters.
                        m_Builder.Append("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(NextRandom(ran, 52), 1));
                    }
                }
            }
            return m_Builder.ToString();
        }

        /// <summary>
        /// Reads four random bytes as an unsigned integer and reduces it modulo maxValue, giving a
        /// value from 0 to maxValue - 1.
        /// </summary>
        private static int NextRandom(RandomNumberGenerator rng, int maxValue)
        {
            byte[] buffer = new byte[4];
            rng.GetBytes(buffer);
            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)maxValue);
        }

        /// <summary>
        /// Sends a reset link to the given address. This uses the parameterless SmtpClient, so
        /// host, port and sender all come from the system.net mail settings, because the message's
        /// From is never set.
        /// </summary>
        public void SendResetPwdEmal(string email)
        {
            SmtpSection smtp = ((NetSectionGroup)WebConfigurationManager.OpenWebConfiguration("~/web.config").GetSectionGroup("system.net")).MailSettings.Smtp;
            MailMessage mm = new MailMessage();
            mm.To.Add(new MailAddress(email));
            mm.Subject = "密码重置";
            mm.SubjectEncoding = Encoding.UTF8;
            mm.IsBodyHtml = true;
            // k carries the current time as text and email carries the encrypted address; checking
            // the link's age is left to the page that receives it.
            string url = GlobalConfigManage.RootDomain + "Login?action=resetpwd&k=" + DateTime.Now.ToString() + "&email=" + Security.DESEncrypt(email);

            string Body = @"<div id='mpf0_MsgContainer' class='SandboxScopeClass ExternalClass PlainTextMessageBody'>
                                    <pre》

                                        <br>要对SesameSpell账户关联邮箱({0}进行密码重置,点击一下链接：
                                        <br>
                                        <br><a target='_blank' href='{1}'>{1}</a><br>
                                        <br>这个链接在五分钟之内有效.
                                        <br>
                                        <br>
如果点击此链接无效，你可以复制粘贴这个链接到一个新的浏览器。
                                        <br>
                                        <br>
如果您错误的收到这封邮件，可能是别的用户在修改密码的时候错误的填入了您的邮箱，  <br>如果这个请求不是您发出的，您可以忽略这封邮件，不需要做任何事。
                                        <br>
                                        <br>
                                        <br>
                                        <br>
                                    </pre>
                                </div>";
            // {0} is replaced by the plain email, and {1} by the url in both the link target and
            // the link text.
            mm.Body = string.Format(Body, email, url);
            mm.BodyEncoding = Encoding.UTF8;

            SmtpClient smtpClient = new SmtpClient();
            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;


            smtpClient.Credentials = new NetworkCredential(smtp.Network.UserName, smtp.Network.Password);
            smtpClient.Send(mm);
        }

        /// <summary>
        /// Returns a random arrangement of the digits 0 to 5, each used exactly once, as a
        /// six-character string.
        /// </summary>
        public string GetRandomNum()
        {
            int count = 6;
            int[] nums = new int[count];

            for (int i = 0; i < count; i++)
            {
                nums[i] = i;
            }

            int[] numbers = new int[count];
            Random r = new Random();
            int index = count - 1;
            for (int i = 0; i < count; i++)
            {
                // Draws from the part of nums not yet used, then moves the last unused value into
                // the gap. For example, with index 5 and pos 2, 2 is taken, nums[2] becomes 5 and
                // index drops to 4.
                int pos = r.Next(0, index + 1);
                numbers[i] = nums[pos];

                nums[pos] = nums[index];
                index--;
            }

            return string.Join(string.Empty, numbers);
        }
        /// <summary>
        /// 账户变更芝麻数
        /// </summary>
        /// <param name="AccountId"></param>
        /// <param name="Sesame"></param>
        /// <returns></returns>
        public bool ChangeBalanceSesame(string AccountId, int Sesame, string OrderNo, string IP)
        {
            bool flag = false;
            TB_Account model = dal.GetByID(AccountId);

            model.Credits += Sesame;

            // The log entry, which records the change and the new balance, is written only when
            // the whole-document update reports a count above zero.
            long rs = dal.UpdateDocs(model);
            if (rs > 0)
            {
                TB_SesameLogBLL sllbll = new TB_SesameLogBLL();
                sllbll.SesameLog(AccountId, Sesame, (double)model.Credits, OrderNo, IP);
                flag = true;
            }


            return flag;
        }

        /// <summary>
        /// 升级服务 修改赊贷
        /// </summary>
        /// <param name="AccountId"></param>
        /// <param name="SetId"></param>
        /// <param name="SeatNum"></param>
        /// <param name="BuyDuration"></param>
        /// <returns></returns>
        public bool UpgradeSet(string AccountId, string SetId, int SeatNum, int BuyDuration)
        {
            bool flag = false;
            TB_Account model = dal.GetByID(AccountId);

            // These in-memory changes are not saved through model; they only supply the expiry
            // passed to the session update below.
            model.SS.AccountInfo.AgentsNum = SeatNum;
            model.SS.AccountInfo.SetId = SetId;
            model.SS.AccountInfo.Since = DateTime.Now.Date;
            model.SS.AccountInfo.Expiry = DateTime.Now.Date.AddMonths(BuyDuration);

            UpdateBuilder update = new UpdateBuilder();
            update.Set("SS.AccountInfo.AgentsNum", SeatNum);
            update.Set("SS.AccountInfo.SetId", SetId);
            update.Set("SS.AccountInfo.Since", DateTime.Now.Date);
            // Expiry is today's date at midnight plus BuyDuration months, and Since is today's
            // date at midnight.
            update.Set("SS.AccountInfo.Expiry", DateTime.Now.Date.AddMonths(BuyDuration));

            IMongoQuery query = Query.EQ("SS.BelongKeys", model.SS.Key);

            long counts = dal.Update(query, update);

            if (counts > 0)
            {
                flag = true;

                // Pushes the new expiry to the live sessions of the group's key, so members
                // already logged in see it without logging in again.
                SessionHelperBLL.ChangeExpiry(model.SS.Key, model.SS.AccountInfo.Expiry);
            }
            return flag;
        }

        /// <summary>
        /// 注册账户 客服
        /// </summary>
        /// <param name="model">账户模型</param>
        /// <param name="keycode">秘钥</param>
        /// <param name="uname">姓名</param>
        /// <param name="Language">语言</param>
        /// <returns></returns>
        public TB_Account SignAccount(TB_Account model, string saler, string uname, string keycode, string Language, string[] roles)
        {
            var sys_config = new TB_System_ConfigBLL().Get();

            var gkey = Guid.NewGuid().ToString();
            // With no keycode the account belongs to its own fresh key gkey, so it starts its own
            // group; otherwise it joins the group named by keycode.
            keycode = string.IsNullOrEmpty(keycode) ? gkey : keycode;

            // 免费阶段
            model.Credits = 0;
            // The free phase allows 5 agents and 5 dialogs and expires two days after today's
            // date; the role id is looked up from the new key gkey.
            model.SS = new SSInfo()
            {
                AccountInfo = new AccountInfo()
                {
                    AgentsNum = 5
                    ,
                    RoleIds = new string[] { (new TB_RoleBLL()).GetRoleId (gkey)}
                    ,
                    SetId = "52734a7dc5359b0cd0d41369"
                    ,
                    Expiry = DateTime.Now.Date.AddDays(2)
                    ,
                    Since = DateTime.Now.Date
                    ,
                    DialogsNum = 5
                }
                ,
                BelongKeys = new string[] { keycode }
               ,
                UserName = uname
               ,
                Department = "默认部门"
                ,
                Status = 0
                ,
                Email = model.Email
                ,
                IsLogged = true
                ,
                IsUsed = true
                ,
                Avatar = ""
                ,
                Key = gkey
                ,
                Config = new Config()
                {
                    Language = new string[]{Language}
                    ,
                    LimitVisits = 2
                }
            };

            // model.SL is only filled in, not created here, so the caller must supply a model
            // whose SL is already set; it gets the same key, belong keys and the given roles.
            model.SL.BelongKeys = new string[] { keycode };
            model.SL.Key = gkey;
            model.SL.RoleIds = roles;


            model.SO = new SOInfo();
            model.SO.IsUsed = true;
            model.SO.AvailableNumber = 0;
            model.SO.AvailableWords = 0;
            model.SO.IsFree = sys_config.SOIsFree;

            model.SalerId = saler;
            model.CreatDate = DateTime.Now;
            // Create is called before the friend link is made because AddFriend needs the Id the
            // save assigns.
            model = Create(model);

            // 赠送好友
            TB_CYVATECAgentsBLL agentsbll = new TB_CYVATECAgentsBLL();
            var AgentsObj = agentsbll.GetNoUsed();

            // IsUsed is set in memory first and saved only after AddFriend returns.
            AgentsObj.IsUsed = true;
            // 添加好友
            TB_FriendBLL fbll = new TB_FriendBLL();
            fbll.AddFriend(model.Id.ToString(), AgentsObj.AccountId);
            
            agentsbll.UpdateDocs(AgentsObj);

            return model;
        }

        /// <summary>
        /// Counts accounts whose BelongKeys contain key, fetching only _id to keep the result
        /// small; this includes the key's owner when it belongs to its own key.
        /// </summary>
        public int GetAgentsByKey(string key)
        {
            var accounts = dal.FindAsByWhere(Query.EQ("SS.BelongKeys", key), 0, null, new string[] { "_id" });

            if (accounts != null)
                return accounts.Count;
            else
                return 0;
        }

    }
}
