using System.Text.RegularExpressions;

namespace Game.RunBall.Scripts
{
    /// <summary>
    /// Thin wrappers around System.Text.RegularExpressions.
    /// </summary>
    public class RegUtil
    {
        /// <summary>
        /// 正则表达式匹配，成功返回true，否则返回false
        /// 例如：RegUtil.IsMatch("測試","^hg");
        /// </summary>
        /// <param name="str">匹配对象</param>
        /// <param name="regs">匹配正则表达式</param>
        public static bool IsMatch(string str, string regs)
        {
            return new Regex(regs).IsMatch(str);
        }
        /// <summary>
        /// 匹配目标值，首次匹配成功，将返回匹配值，否则返回空值
        /// </summary>
        /// <param name="str">匹配对象</param>
        /// <param name="regs">匹配正则表达式</param>
        public static string Match(string str, string regs)
        {
            // Regex.Match returns an empty Value when nothing matches, so this never returns null
            // for a non-null input.
            return Regex.Match(str, regs).Value;
        }
    }
}
