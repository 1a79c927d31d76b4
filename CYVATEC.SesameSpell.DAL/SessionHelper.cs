/*
 * Keeps one static, in-process list of logged-in sessions that every SessionHelper instance
 * shares, and finds entries by session ID, by account server ID or by token. Each public method
 * locks that list, and the helpers they call inside the lock take the same monitor again, which C#
 * lock allows. AddLoginInformation stamps the login time and a fresh token and sometimes purges
 * entries older than 48 hours. Most lookups treat an older entry as missing and return a guest
 * placeholder or an empty string, while the Change methods edit stored entries in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATEC.SesameSpell.Entity;

namespace CYVATEC.SesameSpell.DAL
{
    public class SessionHelper
    {
        /// <summary>
        /// Static, so it is shared by all instances and threads; it is also the object every method
        /// locks on.
        /// </summary>
        private static List<SessionID_LoginID> list_SessionID = new List<SessionID_LoginID>();
        /// <summary>
        /// Time of the last purge, used to limit Clear to one sweep per five minutes across the
        /// whole process.
        /// </summary>
        private static DateTime lastCheck_SessionID_LoginID = DateTime.Now;
        /// <summary>
        /// Takes the lock itself, so callers that already hold it simply re-enter.
        /// </summary>
        public bool Contains(string sessionID)
        {
            lock (list_SessionID)
                return list_SessionID.Exists(p => p.SessionId == sessionID);
        }

        public bool ExistsByAccountId(string Id)
        {
            lock (list_SessionID)
                return list_SessionID.Exists(p => p.ServerId == Id);
        }


        /// <summary>
        /// Returns the first entry whose ServerId matches, with no 48-hour age check, or null when
        /// there is none.
        /// </summary>
        public SessionID_LoginID GetById(string Id)
        {
            lock (list_SessionID)
            {
                if (ExistsByAccountId(Id))
                {
                    return list_SessionID.Find(p => p.ServerId == Id);
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Removes every entry with this session ID and reports true whether or not anything was
        /// removed.
        /// </summary>
        public bool LogOut(string sessionID)
        {
            lock (list_SessionID)
            {
                if (Contains(sessionID))
                {
                    list_SessionID.RemoveAll(p => p.SessionId == sessionID);
                }
            }
            return true;
        }

        public bool AddLoginInformation(string sessionID, SessionID_LoginID loginuser)
        {
            lock (list_SessionID)
            {
                // An existing session ID keeps its current entry, loginuser is ignored and true is
                // still returned.
                if (Contains(sessionID)) { /*不允许同用户登陆两次*/ }
                else
                {

                    // The caller's object itself is stored and mutated, so the caller sees the new
                    // time, token and session ID.
                    SessionID_LoginID session_login = loginuser;
                    session_login.loginDateTime = DateTime.Now;
                    session_login.token = getGuidString();
                    session_login.SessionId = sessionID;
                    list_SessionID.Add(session_login);
                    // Purging only runs as a side effect of a new login, so with no logins expired
                    // entries stay in the list.
                    Clear();
                }
            }
            return true;
        }
        /// <summary>
        /// Must be called with the lock held. It iterates a ToArray snapshot so that Remove does
        /// not break enumeration. For example, a login at 10:00 on day 1 is dropped by the first
        /// sweep at or after 10:00 on day 3.
        /// </summary>
        private void Clear()
        {
            if (lastCheck_SessionID_LoginID.AddMinutes(5) < DateTime.Now)
            {
                foreach (SessionID_LoginID sessionlogin in list_SessionID.ToArray())
                {
                    if (sessionlogin.loginDateTime.AddHours(48) <= DateTime.Now)
                    {
                        /*在48小时之前的，直接删除*/
                        list_SessionID.Remove(sessionlogin);
                    }
                }
                lastCheck_SessionID_LoginID = DateTime.Now;
            }
        }

        public SessionID_LoginID GetSessionLogin(string sessionID)
        {
            SessionID_LoginID sessionlogin;
            lock (list_SessionID)
            {
                if (Contains(sessionID))
                {
                    sessionlogin = list_SessionID.Find(p => p.SessionId == sessionID);
                    // The strict comparison makes an entry exactly 48 hours old count as expired,
                    // which agrees with the <= used in Clear.
                    if (sessionlogin.loginDateTime.AddHours(48) > DateTime.Now)
                        return sessionlogin;
                }
            }
            // A fresh guest placeholder with status -1000 and a login time 23 days back, so any
            // 48-hour check on it fails.
            return new SessionID_LoginID
            {
                loginName = string.Empty,
                userName = string.Empty,
                ServerId = string.Empty,

                userType = (int)EnumConst.UserType.游客,
                userGroup = string.Empty,
                status = -1000,
                BelongKeys = null,
                Permissions = null,
                loginDateTime = DateTime.Now.AddDays(-23),
                SessionId = null,
                token = null,
                JobNumber = string.Empty
            };
        }

        /// <summary>
        /// Returns the guest user type for a session that is unknown or older than 48 hours.
        /// </summary>
        public int GetUserType(string sessionID)
        {
            SessionID_LoginID sessionlogin;
            lock (list_SessionID)
            {
                if (Contains(sessionID))
                {
                    sessionlogin = list_SessionID.Find(p => p.SessionId == sessionID);
                    if (sessionlogin.loginDateTime.AddHours(48) > DateTime.Now)
                    {
                        return sessionlogin.userType;
                    }
                    else
                    {
                        return (int)EnumConst.UserType.游客;
                    }
                }
                else
                {
                    return (int)EnumConst.UserType.游客;
                }
            }
        }
        /// <summary>
        /// Has no age check, so an expired but not yet purged entry is still updated; an unknown
        /// session ID does nothing.
        /// </summary>
        public void ChangeStatus(string sessionID, int status)
        {
            SessionID_LoginID sessionlogin;
            lock (list_SessionID)
            {
                if (Contains(sessionID))
                {
                    sessionlogin = list_SessionID.Find(p => p.SessionId == sessionID);
                    sessionlogin.status = status;
                }
            }
        }
        /// <summary>
        /// Replaces the whole SS object on the stored entry; an unknown session ID does nothing.
        /// </summary>
        public void ChangeSSInfo(string sessionID, SSInfo ss)//,登陆后，修改ss中的信息
        {
            SessionID_LoginID sessionlogin;
            lock (list_SessionID)
            {
                if (Contains(sessionID))
                {
                    sessionlogin = list_SessionID.Find(p => p.SessionId == sessionID);
                    sessionlogin.SS = ss;
                }
            }
        }
        public void ChangeAccountLanguage(string sessionID, string[] language)
        {
            SessionID_LoginID sessionlogin;
            lock (list_SessionID)
            {
                if (Contains(sessionID))
                {
                    sessionlogin = list_SessionID.Find(p => p.SessionId == sessionID);
                    // Throws NullReferenceException if the entry's SS or SS.Config is null.
                    sessionlogin.SS.Config.Language = language;
                }
            }
        }
        public void ChangeExpiry(string Key, DateTime Expiry)
        {
            lock (list_SessionID)
            {
                // Scans every session regardless of age, so all logins tied to the key are
                // updated; an entry with a null SS throws.
                var sessionlogin = list_SessionID.FindAll(p => p.SS.BelongKeys.Contains(Key));

                foreach (var session in sessionlogin)
                {
                    session.SS.AccountInfo.Expiry = Expiry;
                    // Both copies of the expiry are set so the entry and its SS.AccountInfo agree.
                    session.Expiry = Expiry;
                }
            }
        }

        /// <summary>
        /// Matches on the token that AddLoginInformation generated; the first match wins and the
        /// same 48-hour rule as session lookups applies.
        /// </summary>
        public SessionID_LoginID GetTokenLogin(string tokenValue)
        {
            lock (list_SessionID)
            {
                var sessionlogin = list_SessionID.Find(p => p.token == tokenValue);
                if (sessionlogin != null)
                {
                    if (sessionlogin.loginDateTime.AddHours(48) > DateTime.Now)
                        return sessionlogin;
                }
            }
            return new SessionID_LoginID
            {
                loginName = string.Empty,
                userName = string.Empty,
                ServerId = string.Empty,

                userType = (int)EnumConst.UserType.游客,
                userGroup = string.Empty,
                status = -1000,
                BelongKeys = null,
                Permissions = null,
                loginDateTime = DateTime.Now.AddDays(-23),
                SessionId = null,
                token = null
            };
        }

        /// <summary>
        /// Removes the first entry holding this token, then returns a guest placeholder whether or
        /// not anything was found.
        /// </summary>
        public SessionID_LoginID ClearToken(string tokenValue)
        {
            lock (list_SessionID)
            {
                var sessionlogin = list_SessionID.Find(p => p.token == tokenValue);
                if (sessionlogin != null)
                {
                    list_SessionID.Remove(sessionlogin);
                }
            }
            return new SessionID_LoginID
            {
                loginName = string.Empty,
                userName = string.Empty,
                ServerId = string.Empty,
                userType = (int)EnumConst.UserType.游客,
                userGroup = string.Empty,
                status = -1000,
                BelongKeys = null,
                Permissions = null,
                loginDateTime = DateTime.Now.AddDays(-23),
                SessionId = null,
                token = null
            };
        }
        /// <summary>
        /// Returns an empty string for a session that is unknown or older than 48 hours.
        /// </summary>
        public string GetLoginName(string sessionID)
        {
            SessionID_LoginID sessionlogin;
            lock (list_SessionID)
            {
                if (Contains(sessionID))
                {
                    sessionlogin = list_SessionID.Find(p => p.SessionId == sessionID);
                    if (sessionlogin.loginDateTime.AddHours(48) > DateTime.Now)
                    {
                        return sessionlogin.loginName;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
        }
        private string getGuidString()
        {
            // Yields a 36-character hyphenated GUID in upper case, so tokens compare exactly
            // against stored ones.
            return Guid.NewGuid().ToString().ToUpper();
        }
    }
}
