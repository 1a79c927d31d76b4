using System;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 登录会话
    /// </summary>
    public class SessionID_LoginID
    {
        /// <summary>
        /// ASP.NET 会话Id
        /// </summary>
        public string SessionId { get; set; }
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 账户Id
        /// </summary>
        public string ServerId { get; set; }
        /// <summary>
        /// 登录名
        /// </summary>
        public string loginName { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string userName { get; set; }
        /// <summary>
        /// 用户类型（EnumConst.UserType 的值）
        /// </summary>
        public int userType { get; set; }
        /// <summary>
        /// 用户组（公司 Key）
        /// </summary>
        public string userGroup { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime loginDateTime { get; set; }
        /// <summary>
        /// 到期日期
        /// </summary>
        public DateTime Expiry { get; set; }
        /// <summary>
        /// 是否已激活
        /// </summary>
        public bool IsActived { get; set; }
        /// <summary>
        /// 所属公司 Key
        /// </summary>
        public string[] BelongKeys { get; set; }
        /// <summary>
        /// 权限
        /// </summary>
        public List<Permissions> Permissions { get; set; }
        /// <summary>
        /// 客服产品的账户信息。后台登录不设置它，而 SessionHelper.ChangeExpiry 对每个会话都读取 SS.BelongKeys，所以默认是 BelongKeys 为空的 SSInfo
        /// </summary>
        public SSInfo SS { get; set; } = new SSInfo { BelongKeys = new string[0] };
        /// <summary>
        /// 工号
        /// </summary>
        public string JobNumber { get; set; }
        /// <summary>
        /// 职位
        /// </summary>
        public string Post { get; set; }
        /// <summary>
        /// 所属部门
        /// </summary>
        public List<Department> Department { get; set; }
        /// <summary>
        /// 所属组
        /// </summary>
        public string ClassDep { get; set; }
        /// <summary>
        /// 后台角色
        /// </summary>
        public string Role { get; set; }
        /// <summary>
        /// 是否部门经理
        /// </summary>
        public bool IsDepManger { get; set; }
        /// <summary>
        /// 后台权限
        /// </summary>
        public List<Role_Lower> Per { get; set; }
    }
}
