/*
 * Base class for business-logic classes, giving them the caller's IP from the current HTTP
 * request, the current language code and permission checks. Language maps the thread's culture
 * name to a language record through TB_LanguageBLL and keeps it in a per-thread field. Permissions
 * loads the session login through SessionHelperBLL and caches it on the instance. PurviewDetermine
 * translates the item URL through the GlobalConfigManage.ItemURL map before searching those
 * permissions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.Library;
using CYVATEC.SesameSpell.DAL;

namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// 业务逻辑层基类
    /// </summary>
    public class BLLBase
    {        
        /// <summary>
        /// 文件
        /// </summary>
        public static List<FileModel> filelist = new List<FileModel>();

        /// <summary>
        /// IP
        /// </summary>
        protected string IP { get { return HttpContext.Current.Request.UserHostAddress; } }

        /// <summary>
        /// One per thread, so a request reads back its own lookup and not another thread's.
        /// </summary>
        [System.ThreadStatic]
        protected static TB_Language _LanguageInfo = null;
        /// <summary>
        /// 当前多语言
        /// </summary>
        public static string Language
        {
            get
            {
                // The culture name, such as "en-US", is what gets returned when no language record
                // matches it.
                string clanguage = Thread.CurrentThread.CurrentCulture.Name; //默认语言
                TB_LanguageBLL languagebll = new TB_LanguageBLL();
               
                    // The lookup runs on every get and overwrites this thread's stored record, so
                    // a null result also clears it.
                    _LanguageInfo = languagebll.GetByRegional(clanguage);

                if (_LanguageInfo != null)
                {
                    clanguage = _LanguageInfo.Code;

                }
                return clanguage;
            }
        }
 
        
        /// <summary>
        /// Cached per instance, so once a login is found the session is not read again by this
        /// object.
        /// </summary>
        private SessionID_LoginID loginUser = null;
        /// <summary>
        /// //当前用户所拥有的权限
        /// </summary>
        protected List<Permissions> Permissions
        {
            get
            {
                if (loginUser == null)
                {
                  // The session id comes from HttpContext.Current, so this needs a live request.
                  loginUser = SessionHelperBLL.GetSessionLogin(SessionHelperBLL.GetSessionID(HttpContext.Current));
                }
                return loginUser.Permissions; 
            }
        }

        /// <summary>
        /// 权限判断
        /// </summary>
        /// <param name="_ItemURL">权限命名空间</param>
        /// <param name="_Permission">权限键</param>
        /// <returns></returns>
        public bool PurviewDetermine(string _ItemURL, string _Permission)
        {
            //验证权限
            bool allowed = false;

            // A key found in the configured map is swapped for its mapped value; any other key is
            // used as given. If the map holds "A"→"B", a check for "A" matches permissions whose
            // ItemURL is "B".
            _ItemURL = GlobalConfigManage.ItemURL.ContainsKey(_ItemURL) ? GlobalConfigManage.ItemURL[_ItemURL] : _ItemURL;

            // True only when one entry has the same ItemURL and holds a permission whose Key
            // equals _Permission.
            if (Permissions != null)
                allowed = Permissions.Any(p => p.ItemURL == _ItemURL && p.ItemPermission.Any(i => i.Key == _Permission));

            return allowed;
        }

        

    }
}
