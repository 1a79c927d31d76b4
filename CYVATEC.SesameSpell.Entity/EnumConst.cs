/*
 * Groups the entity layer's enumerations and language-code constants as nested types, so callers
 * write EnumConst.Gender, EnumConst.LangCode.English and so on. Enums with explicit numbers keep
 * those numbers if members are reordered; the rest take 0, 1, 2 and onward in declaration order.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public class EnumConst
    {
        /// <summary>
        /// No explicit values: 芝麻翻译专业版 is 0 and 其他 is 3, so inserting or reordering members changes
        /// the numbers that stored values map to.
        /// </summary>
        public enum LoginClient
        {
            芝麻翻译专业版,
            芝麻客服网页版,
            芝麻翻译个人版,
            其他
        }

        /// <summary>
        /// Values are explicit and not contiguous, so casting a stored int that is none of 100, 10
        /// or -1257986 yields an unnamed UserType.
        /// </summary>
        public enum UserType
        {
            系统用户 = 100,
            客服用户 = 10,
            游客 = -1257986
        }

        /// <summary>
        /// const strings are copied into referencing assemblies at compile time, so changing a code
        /// here needs those assemblies rebuilt.
        /// </summary>
        public class LangCode
        {
            public const string English = "en";
            public const string ChineseTraditional = "zt";
            public const string ChineseSimplified = "zs";
            public const string Arabic = "ar";
            public const string Portuguese = "pt";
            public const string German = "de";
            public const string Italian = "it";
            public const string French = "fr";
            public const string Spanish = "es";
            public const string Korean = "ko";
            public const string Japanese = "ja";
            public const string Russian = "ru";
        }

        /// <summary>
        /// An unset Gender field defaults to 0, which is 女 here, not 未知.
        /// </summary>
        public enum Gender
        {
            男 = 1,
            女 = 0,
            未知 = -1,
        }
       

        /// <summary>
        /// 购买类型
        /// </summary>
        public enum AppType
        {
            普通 = 0,
            包月 = 1,
            免费 = 2,
        }

        public enum OrderStyle
        {
            充值订单 = 1,
            销售订单 = 2,
        }

        public enum OrderStatus
        {
            未支付 = 0,
            已支付 = 1,
        }

        public enum PayMethod
        {
            支付宝 = 0,
            芝麻支付 = 1,
            交通银行 = 2,
        }

        public enum IM
        {
            AIM = 0,
            YahooMessenger = 1,
            MSN = 2,
            Skype = 3,
            QQ = 4,
            GoogleTalk = 5
        }

        /// <summary>
        /// 优惠劵限制条件类型
        /// </summary>
        public enum CouponQualificationType
        {
            金额 = 0,
            时间 = 1,
            座席 = 2,
        }

        /// <summary>
        /// 优惠劵类型
        /// </summary>
        public enum CouponType
        {
            折扣 = 0,
            立减 = 1,
            送时间 = 2,
            送座席 = 3,
        }

        public enum ErrorCode
        {
            订单用户非法 = -100,
            订单金额非法 = -101,
            订单已支付 = -102,
            无效的返回地址 = -103,
            订单不存在 = -104
        }

        /// <summary>
        /// 客服状态
        /// </summary>
        public enum AgentStatus
        {
            在线, 离线, 忙碌, 隐身
        }

        /// <summary>
        /// 访客状态
        /// </summary>
        public enum VisitorStatus
        {
            浏览中, 发起对话, 停留, 断开
        }

    }
}
