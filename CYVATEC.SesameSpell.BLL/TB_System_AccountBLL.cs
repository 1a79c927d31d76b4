/*
 * Manages account documents through TB_System_AccountDAL and runs login and logout. Login looks up
 * the account and keeps a per-account failure record in the static loginList shared by all
 * instances. It compares the stored password with the DES-encrypted input and, on success, gathers
 * staff, role and role-permission data into the out SessionID_LoginID. A correct password for an
 * account that already has a session first ends that session. Failed attempts are counted in
 * five-minute windows and the count is handed back through errorNum.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using System.Linq.Expressions;
using System.Linq;
using MongoDB.Bson;
using CYVATEC.SesameSpell.Library;

namespace CYVATEC.SesameSpell.BLL
{

    ///<summary>
    ///人员账户表
    ///</summary>
    public class TB_System_AccountBLL
    {
        TB_System_AccountDAL dal = new TB_System_AccountDAL();
        /// <summary>
        /// Static, so failure records are shared by every instance and request in the process. Each
        /// Find, Add and Remove on the list happens under lock(loginList), and an entry is removed
        /// only by a successful login.
        /// </summary>
        public static List<LoginLog> loginList = new List<LoginLog>();
        #region 增加

        public TB_System_Account Create(TB_System_Account model)
        {
            model = dal.Create(model);
            return model;
        }
        public IList<TB_System_Account> Create(IList<TB_System_Account> list)
        {
            list = dal.Create(list);
            return list;
        }
        #endregion

        #region 查询
        public TB_System_Account GetByID(string Id)
        {
            var model = dal.GetByID(Id);
            return model;
        }


        public TB_System_Account GetByAccount(string Account)
        {
            var model = dal.GetByAccount(Account);
            return model;
        }
        public IList<TB_System_Account> FindAsByWhere(Expression<Func<TB_System_Account, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }
        public IList<TB_System_Account> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }
        public IList<TB_System_Account> FindAsPage(Expression<Func<TB_System_Account, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        public IList<TB_System_Account> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        #endregion

        #region  改
        public long UpdateDocs(Expression<Func<TB_System_Account, bool>> queryExpression, TB_System_Account model)
        {
            var num = dal.UpdateDocs(queryExpression, model);
            return num;
        }
        public long UpdateDocs(TB_System_Account model)
        {
            var num = dal.UpdateDocs(model);
            return num;
        }
        /// <summary>
        /// Overwrites model.Id on the caller's object with the parsed Id, then saves the whole
        /// model. A malformed Id makes ObjectId.Parse throw before any write.
        /// </summary>
        public long UpdateDocs(string Id, TB_System_Account model)
        {
            model.Id = ObjectId.Parse(Id);
            var num = dal.UpdateDocs(model);
            return num;
        }

        /// <summary>
        /// 例：
        /// Query.EQ("letter", "b"); // use a constant
        /// Query.EQ("x", "a" + i);  // use a variable
        /// Query.EQ("x", new BsonString("a" + i)); // if you prefer
        ///        Collection.Update(query, update);
        /// </summary>
        /// <param name="query"></param>
        /// <param name="update"></param>
        /// <returns></returns>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            var num = dal.Update(query, update);
            return num;
        }
        #endregion

        #region 删
        public long RemoveDocs(Expression<Func<TB_System_Account, bool>> queryExpression)
        {
            var num = dal.RemoveDocs(queryExpression);
            return num;
        }

        public long RemoveDocs(string Ids)
        {
            var idsStr = Ids.Split(',');
            var idsList = new List<BsonValue>();
            foreach (var idstr in idsStr)
            {
                idsList.Add(ObjectId.Parse(idstr));
            }
            var query = Query.In("_id", idsList);
            var num = dal.RemoveDocs(query);
            return num;
        }
        #endregion
        /// <summary>
        /// 退出
        /// </summary>
        public void LogOut(string LoginName)
        {
            // Clears IsLogged and saves the whole account document. It then ends the session of
            // the current request only when HttpContext.Current exists, so it can also run outside
            // a web request.
            if (string.IsNullOrEmpty(LoginName))
                return;
            TB_System_Account account = GetByAccount(LoginName);
            account.IsLogged = false;
            UpdateDocs(account);
            if (System.Web.HttpContext.Current != null)
                SessionHelperBLL.LogOut(System.Web.HttpContext.Current);
        }
        /// <summary> 
        /// 用户登陆是否成功
        /// <param name="loginName">用户名</param>
        /// <param name="pwd">登陆密码</param>
        /// <returns>是否成功</returns>
        public bool Login(out SessionID_LoginID loginuser,out int errorNum, string loginName, string pwd,string IP)
        {
            // The out values start as an inactive guest with errorNum 0, so every early false
            // return hands back exactly that state.
            loginuser = new SessionID_LoginID();
            loginuser.IsActived = false;
            loginuser.userType = (int)EnumConst.UserType.游客;
            errorNum = 0;
            if (string.IsNullOrEmpty(loginName))
            {
                return false;
            }
            if (string.IsNullOrEmpty(pwd))
            {
                return false;
            }
            var user = dal.GetByAccount(loginName);
            LoginLog loginobj = null;
            if (user == null)
            {
                // An unknown account fails here before any failure record exists, so errorNum
                // stays 0.
                return false;
            }
            else
            {

                // Gets or creates this account's failure record under the list lock, so two
                // concurrent logins cannot add two entries. A new record starts its window at the
                // current time.
                lock (loginList)
                {
                    loginobj = loginList.Find(p => p.LoginName == user.Account);
                    if (loginobj == null)
                    {
                        loginobj = new LoginLog();
                        loginobj.LoginName = user.Account;
                        loginobj.LastFailLoginDate = DateTime.Now;
                        loginList.Add(loginobj);
                    }
                }
                // The input is run through Security.DESEncrypt and compared with the stored value,
                // so Password holds the encrypted form.
                bool isPassed = user.Password == Library.Security.DESEncrypt(pwd);
                // Only the right password ends the session of a user who is logged in.
                bool isloging = isPassed && SessionHelperBLL.ExistsByAccountId(user.Id.ToString());
                if (isloging)
                {
                    // LogOut(user.Account) also ends the session of the current HTTP request, and
                    // then SessionHelperBLL.LogOut is called with the account id as well.
                    LogOut(user.Account);
                    SessionHelperBLL.LogOut(user.Id.ToString());
                }

                if (isPassed)
                {
                    // Staff, role and role-permission lookups must all return non-null, or the
                    // login fails. The failure record is kept in that case, because it is removed
                    // only after these checks pass.
                    var staffinfo = new TB_System_StaffBLL().GetByJobNumber(user.JobNumber);
                    if (staffinfo == null)
                        return false;
                    var roleinfo = new TB_System_RoleBLL().GetByRName(user.Role.ToString());
                    if (roleinfo==null)
                    {
                        return false;
                    }
                    var roleLowers = new Role_LowerBLL().FindAsByWhere(Query.EQ("RoleId", roleinfo.Id.ToString()), 0);
                    if (roleLowers == null)
                        return false;
                    loginuser.Per = roleLowers.ToList();
                    // Success clears the account's failure history; Remove given no found entry
                    // simply returns false.
                    lock (loginList) loginList.Remove(loginList.Find(p => p.LoginName == user.Account));
                    loginuser.ServerId = user.Id.ToString();
                    loginuser.userType = (int)EnumConst.UserType.系统用户;
                    loginuser.userName = staffinfo.Name;
                    loginuser.loginName = user.Account;
                    loginuser.JobNumber = user.JobNumber;
                    loginuser.Post = staffinfo.Post;
                    loginuser.Department = staffinfo.Department;
                    loginuser.ClassDep = staffinfo.Department_Zu;
                    loginuser.Role = user.Role;
                    loginuser.IsDepManger = staffinfo!=null ? staffinfo.IsDepManger : false ;
                    return true;
                }
                else
                {
                    lock (loginobj)
                    {
                        // The window is measured from LastFailLoginDate, which is set only when
                        // the record is made or the count resets, not on every failure. Example:
                        // record made at 10:00, failures at 10:02 and 10:04 each add one. A
                        // failure at 10:06 is past 10:05, so the count resets to 1 and the window
                        // restarts at 10:06.
                        if (loginobj.LastFailLoginDate.AddMinutes(5)<DateTime.Now)
                        {
                            loginobj.HasFailLoginNums = 1;
                            loginobj.LastFailLoginDate = DateTime.Now;
                        }
                        else
                        {
                            loginobj.HasFailLoginNums = loginobj.HasFailLoginNums + 1;
                        } 
                        loginobj.LastFailLoginIP = IP;
                        // The caller receives the count for this window; Login itself returns
                        // false here whatever the count is.
                        errorNum = loginobj.HasFailLoginNums;
                    }
                    return false;
                }
            }
        }
    }
}
