using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 常用语回复的键值查找。一条回复在各语言中 Code 相同，所以先用原文语言的回复找到 Code，
    /// 再用 Code 取目标语言的回复。
    /// </summary>
    public static class KeyValueFun
    {
        /// <summary>
        /// 取内容等于 text 的回复的 Code；没有时返回 null
        /// </summary>
        /// <param name="answers">回复列表（可为 null）</param>
        /// <param name="text">回复内容</param>
        /// <returns>Code 或 null</returns>
        public static string GetKey(List<AnswerItem> answers, string text)
        {
            if (answers == null || text == null)
                return null;
            AnswerItem item = answers.Find(p => p != null && p.Value == text);
            return item == null ? null : item.Code;
        }

        /// <summary>
        /// 取 Code 等于 key 的回复的内容；没有时返回 null
        /// </summary>
        /// <param name="answers">回复列表（可为 null）</param>
        /// <param name="key">回复的 Code</param>
        /// <returns>回复内容或 null</returns>
        public static string GetValue(List<AnswerItem> answers, string key)
        {
            if (answers == null || key == null)
                return null;
            AnswerItem item = answers.Find(p => p != null && p.Code == key);
            return item == null ? null : item.Value;
        }
    }
}
