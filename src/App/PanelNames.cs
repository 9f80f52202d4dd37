/*
 * Collects string constants that name UI panels as package-dot-component pairs, all in the
 * Download package, so every caller uses one spelling.
 */
namespace App
{
    public class PanelNames
    {
        public const string UI_DOWNLOAD_VIEW = "Download.Main";
        public const string UI_SCREEN_VIDEO_VIEW = "Download.ScreenVideoPage";
        public const string UI_UPDATENOTICEBOX_VIEW = "Download.UpdateBoxPage";
        public const string UI_DEBUGSERVER_VIEW = "Download.DebugServerPage";
        public const string UI_FORCE_SELECTLANGUAGE_VIEW = "Download.ForceSelectLanguagePage";
    }
}
