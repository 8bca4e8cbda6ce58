/*
 * Shows a message to the user as a long or short alert.
 */
namespace PMM2.WPF.Interfaces
{
    public interface IMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
