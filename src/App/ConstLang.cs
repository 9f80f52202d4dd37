namespace App
{
    /// <summary>
    /// Keys of the language tables (ui/languages) that the code names through this class. Each
    /// value is the key itself, so LanguageContent.config[ConstLang.X] reads the entry with ID X.
    /// </summary>
    public class ConstLang
    {
        public const string GameUpdate_SDK_Init = "GameUpdate_SDK_Init"; // 启动时的提示
        public const string Repair_Game_Button = "Repair_Game_Button"; // 修复按钮文字
        public const string Repair_Game_Desc = "Repair_Game_Desc"; // 修复确认弹窗
        public const string UILoad_Download_Ing = "UILoad_Download_Ing"; // 下载进度：{0} 大小，{1} 速度
        public const string Meepo_Download_Ing = "Meepo_Download_Ing"; // Meepo 下载进度：{0} 大小，{1} 速度
    }
}
