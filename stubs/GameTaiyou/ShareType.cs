// Stand-in for the Taiyou channel SDK (GameTaiyou): ShareType, the share target.
namespace GameTaiyou
{
    public enum ShareType
    {
        /// <summary>The phone's generic share sheet.</summary>
        Other = 0,
        /// <summary>Facebook Gaming.</summary>
        FB = 1,
    }
}
