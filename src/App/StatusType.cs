/*
 * Four status values with explicit codes 0 to 3: Update, Meepo, Download and Logout.
 */
namespace App
{
    public enum StatusType
    {
        Update = 0,
        Meepo = 1,
        Download = 2,
        Logout = 3,
    }
}
