/*
 * Holds one process-wide StatusType value: SetStatus overwrites it and Status reads it back, with
 * no other logic.
 */
namespace App
{
    public class GameStatus
    {
        private static StatusType _status;

        public static StatusType Status
        {
            get
            {
                return GameStatus._status;
            }
        }

        public static void SetStatus(StatusType s)
        {
            GameStatus._status = s;
        }
    }

}
