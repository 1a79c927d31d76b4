/*
 * Stores, updates and reads login records through one shared SessionHelper data object, keyed
 * mostly by the ASP.NET session ID. A login is recorded with SetLoginInfomation. The context-based
 * updates and getters then resolve the current session ID through GetSessionID and act on the same
 * stored SessionID_LoginID, with each getter returning one field of it. Logout removes the record
 * either by the current session or by first looking up an account's record to find its session ID.
 * Expiry changes and token lookups bypass the session and take their key directly.
 */
using System;
using System.Collections.Generic;
using System.Web;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;
namespace CYVATEC.SesameSpell.BLL
{
    public class SessionHelperBLL
    {
        #region (公用) - GetLoginName(取AccountName(LoginName))
        /// <summary>
        /// This single static instance is used by every static member across all requests, so any
        /// state it keeps is shared by them.
        /// </summary>
        private static SessionHelper dal = new SessionHelper();
        public static string GetLoginName(string sessionID)
        {
            string returnValue = dal.GetLoginName(sessionID);
            return returnValue;
        }
        #endregion

        #region (公用) - 依帳號取登入資料 ExistsByAccountId / GetById
        public static bool ExistsByAccountId(string Id)
        {
            return dal.ExistsByAccountId(Id);
        }
        public static SessionID_LoginID GetById(string Id)
        {
            return dal.GetById(Id);
        }
        #endregion

        #region (公用) - 設定登入資訊SetLoginInfomation
        public static void SetLoginInfomation(HttpContext context, string sessionID, SessionID_LoginID loginuser)
        {
            // A null context falls back to the current request's context, and the sessionID
            // argument is then replaced by that session's own ID, so the value passed in has no
            // effect.
            context = context == null ? System.Web.HttpContext.Current : context;
            sessionID = context.Session.SessionID;
            // The record is stored under Session.SessionID, while the getters look up by
            // GetSessionID. Both agree when the session cookie carries the same ID.
            dal.AddLoginInformation(sessionID, loginuser);
        }
        #endregion

        #region (公用) - 登出 LogOut(HttpContext context) / LogOut(Id)
        /// <summary>
        /// 登出 - 以HttpContext
        /// </summary>
        public static void LogOut(HttpContext context)
        {
            // The stored record is removed before the session's own values are cleared. The ID is
            // read straight from the session here, not through the cookie lookup in GetSessionID.
            string sessionID = context.Session.SessionID;
            dal.LogOut(sessionID);
            context.Session.Clear();
        }

        /// <summary>
        /// 登出 - 以Account Id
        /// </summary>
        public static void LogOut(string Id)
        {
            // The account ID is first mapped to its stored record to learn which session to end.
            // If no record exists, nothing is done.
            SessionID_LoginID loginUser = dal.GetById(Id);
            if (loginUser != null)
            {
                dal.LogOut(loginUser.SessionId);
            }
        }
        #endregion

        #region (公用) - 更改登入資訊
        /// <summary>
        /// 變更狀態
        /// </summary>
        public static void ChangeStatus(HttpContext context, int status)
        {
            // Resolving the ID the same way as the getters means the update reaches the record
            // they will read back.
            string sessionID = GetSessionID(context);
            dal.ChangeStatus(sessionID, status);
        }
        public static void ChangeSSInfo(HttpContext context, SSInfo ss)
        {
            string sessionID = GetSessionID(context);
            dal.ChangeSSInfo(sessionID, ss);
        }
        /// <summary>
        /// 更新AccountLanguage
        /// </summary>
        public static void ChangeAccountLanguage(HttpContext context, string[] language)
        {
            string sessionID = GetSessionID(context);
            dal.ChangeAccountLanguage(sessionID, language);
        }

        /// <summary>
        /// 更新expiry
        /// </summary>
        public static void ChangeExpiry(string Key, DateTime Expiry)
        {
            // The key is passed through unchanged rather than derived from a request context.
            dal.ChangeExpiry(Key, Expiry);
        }
        #endregion

        #region (公用) - Get 登入資訊
        #region UserType
        public static int UserType(HttpContext context)
        {
            // Precondition: a record must exist for the current session, since the returned object
            // is used without a null check. The same holds for every field getter below.
            SessionID_LoginID loginUser = GetSessionLogin(GetSessionID(context));
            return loginUser.userType;
        }
        #endregion

        #region LoginSessionId (SessionID)
        public static string GetSessionID(HttpContext context)
        {
            // ASP.NET_SessionId is the default cookie name ASP.NET session state uses to carry the
            // session ID. Its value is preferred, and the session's ID is used only when the
            // request sent no such cookie.
            if (context.Request.Cookies["ASP.NET_SessionId"] != null)
            {
                return Convert.ToString(context.Request.Cookies["ASP.NET_SessionId"].Value);
            }
            else {
                return context.Session.SessionID;
            }
        }
        #endregion
        #region LoginSessionInfo Get (SessionLogin) - GetSessionLogin
        public static SessionID_LoginID GetSessionLogin(string sessionID)
        {
            SessionID_LoginID returnValue = dal.GetSessionLogin(sessionID);
            return returnValue;
        }
        #endregion
        #region LoginSessionInfo Get (TokenLogin) - GetTokenLogin
        public static SessionID_LoginID GetTokenLogin(string tokenValue)
        {
            SessionID_LoginID returnValue = dal.GetTokenLogin(tokenValue);
            return returnValue;
        }
        #endregion
        /// <summary>
        /// 清除TOKEN資料
        /// </summary>
        public static SessionID_LoginID ClearToken(string tokenValue)
        {
            // The result of the data layer's ClearToken is returned unchanged.
            SessionID_LoginID returnValue = dal.ClearToken(tokenValue);
            return returnValue;
        }
        #region LoginSessionInfo LoginId (loginUid)
        public static string LoginId(HttpContext context)
        {
            SessionID_LoginID loginUser = GetSessionLogin(GetSessionID(context));
            return loginUser.ServerId;
        }
        #endregion
        #region LoginSessionInfo UserName (loginName)
        public static string UserName(HttpContext context)
        {
            SessionID_LoginID loginUser = GetSessionLogin(GetSessionID(context));
            return loginUser.userName;
        }
        #endregion
        public static string LoginName(HttpContext context)
        {
            SessionID_LoginID loginUser = GetSessionLogin(GetSessionID(context));
            return loginUser.loginName;
        }
        #region LoginSessionInfo UserGroup (UserGroup)
        public static string UserGroup(HttpContext context)
        {
            SessionID_LoginID loginUser = GetSessionLogin(GetSessionID(context));
            return loginUser.userGroup;
        }
        #endregion
        #region Status
        public static int Status(HttpContext context)
        {
            SessionID_LoginID loginUser = GetSessionLogin(GetSessionID(context));
            return loginUser.status;
        }
        #endregion
        #region BelongKeys
        public static string[] BelongKeys(HttpContext context)
        {
            SessionID_LoginID loginUser = GetSessionLogin(GetSessionID(context));
            return loginUser.BelongKeys;
        }
        #endregion
        #region Permissions
        public static List<Permissions> Permissions(HttpContext context)
        {
            SessionID_LoginID loginUser = GetSessionLogin(GetSessionID(context));
            return loginUser.Permissions;
        }
        #endregion
        #region LoginSessionInfo AccountInfo (AccountInfo)
        /// <summary>
        /// Each field getter does its own lookup, so reading three fields costs three store calls.
        /// This returns the whole record from a single lookup.
        /// </summary>
        public static SessionID_LoginID AccountInfo(HttpContext context)
        {
            SessionID_LoginID loginUser = GetSessionLogin(GetSessionID(context));
            return loginUser;
        }
        #endregion
        #endregion
    }
}
