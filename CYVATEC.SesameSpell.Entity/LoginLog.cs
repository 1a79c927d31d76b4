using System;

namespace CYVATEC.SesameSpell.Entity
{
     /// <summary>
    /// 用户登录错误记录
    /// </summary>
    public class LoginLog
    {
        /// <summary>
        /// IM账号
        /// </summary>
        public string LoginName { get; set; }
        /// <summary>
        /// 最后登录失败时间
        /// </summary>
        public DateTime LastFailLoginDate { get; set; }
        /// <summary>
        /// 累积总共登录失败次数
        /// </summary>
        public int HasFailLoginNums { get; set; }
        /// <summary>
        /// 最后登录IP
        /// </summary>
        public string LastFailLoginIP { get; set; }
    }
}
