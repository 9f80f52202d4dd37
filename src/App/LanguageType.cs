/************
 * 多语言类型定义
 * 命名: zh-CN 
 * EN：EnUs
 * TC: TW
 * JP: ja-JP
 *************/
namespace App
{
    public enum LanguageType
    {
        CN = 0,
        TC,
        EN,
        JP,
        /// <summary>
        /// MAX equals the language count, 4, so new languages go before it.
        /// </summary>
        MAX,
    }
}
