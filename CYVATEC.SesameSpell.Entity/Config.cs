/*
 * Settings container grouping supported languages, customer-service notice texts, custom script
 * and CSS, an invite type, an introduction switch and a visitor-list cap. Each property is a plain
 * get/set over its own private field with no checks, defaults or conversion, so whatever is
 * assigned, including null or out-of-range numbers, is returned unchanged.
 */
using CYVATEC.SesameSpell.Entity;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 配置列表
    /// </summary>
    public class Config
    {

        /// <summary>
        /// The setter keeps the array reference it is given, so later changes made through the
        /// caller's reference are seen through Language; it is null until assigned.
        /// </summary>
        private string[] _Language;

        /// <summary>
        /// 语言支持
        /// </summary>
        public string[] Language
        {
            get { return _Language; }
            set { _Language = value; }
        }
        private string _DisconnectMsg;

        /// <summary>
        /// 有客服离线信息
        /// </summary>
        public string DisconnectMsg
        {
            get { return _DisconnectMsg; }
            set { _DisconnectMsg = value; }
        }
        private string _ConnectMsg;

        /// <summary>
        /// 有客服接入
        /// </summary>
        public string ConnectMsg
        {
            get { return _ConnectMsg; }
            set { _ConnectMsg = value; }
        }
        private string _LongMsg;

        /// <summary>
        /// 有客服长时间不响应
        /// </summary>
        public string LongMsg
        {
            get { return _LongMsg; }
            set { _LongMsg = value; }
        }
        private string _Script;
        /// <summary>
        /// 脚本代码
        /// </summary>
        public string Script
        {
            get { return _Script; }
            set { _Script = value; }
        }
        /// <summary>
        /// Stored as a bare int with no enum or range check; an unset value reads as 0.
        /// </summary>
        private int  _InviteType;

        /// <summary>
        /// 邀请类型
        /// </summary>
        public int InviteType
        {
            get { return _InviteType; }
            set { _InviteType = value; }
        }
        private string _Css;

        /// <summary>
        /// 自定义CSS代码
        /// </summary>
        public string Css
        {
            get { return _Css; }
            set { _Css = value; }
        }
        private string _IntroductionMsg;

        /// <summary>
        /// 客服介绍信息
        /// </summary>
        public string IntroductionMsg
        {
            get { return _IntroductionMsg; }
            set { _IntroductionMsg = value; }
        }
        private bool _IntroductionUsed;

        /// <summary>
        /// 是否启用客服介绍
        /// </summary>
        public bool IntroductionUsed
        {
            get { return _IntroductionUsed; }
            set { _IntroductionUsed = value; }
        }
        /// <summary>
        /// No lower bound is enforced, so zero or a negative count is stored as given; an unset
        /// value reads as 0.
        /// </summary>
        private int _LimitVisits;

        /// <summary>
        /// 访客列表数量限制
        /// </summary>
        public int LimitVisits
        {
            get { return _LimitVisits; }
            set { _LimitVisits = value; }
        }
    }
}
