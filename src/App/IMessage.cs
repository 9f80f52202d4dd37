/*
 * Contract for a message: a read-only integer ID paired with a settable object Body.
 */
namespace App
{
    public interface IMessage
    {
        int ID { get; }
        object Body { get; set; }
    }
}
