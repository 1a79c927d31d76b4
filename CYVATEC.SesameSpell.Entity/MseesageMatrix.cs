namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 一条译文
    /// </summary>
    public class MseesageMatrix
    {
        /// <summary>
        /// 语言代码
        /// </summary>
        public string Language { get; set; }
        /// <summary>
        /// 译文
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 是否人工翻译
        /// </summary>
        public bool IsManual { get; set; }
        /// <summary>
        /// 译文来源（Expression、Memory、Caches、WCF）
        /// </summary>
        public string WhereTrans { get; set; }
    }
}
