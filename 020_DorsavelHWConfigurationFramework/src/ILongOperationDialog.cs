/*
 * Dialog contract for long operations, offering show, close and a user-cancel flag.
 */
namespace Dorsavel.HWConfiguration.Framework
{
    public interface ILongOperationDialog
    {
        bool Canceled
        {
            get;
        }

        void Close();

        void ShowDialog();
    }
}
