// The game's hot-update code as a test supplies it: Entry leaves a mark in the AppDomain.
public static class HotfixManager
{
    public static void Entry()
    {
        System.AppDomain.CurrentDomain.SetData("HotfixManager.Entry", "entered");
    }
}
