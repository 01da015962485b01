using System;
using System.Threading;
using System.Windows.Forms;

using E = Dorsavel.HWConfiguration.Framework.Internal;

namespace Dorsavel.HWConfiguration.Framework
{
   /// <summary>
   /// Dialog which is triggerd on long operation.
   /// </summary>
   public class LongOperationDialog : ILongOperationDialog
   {
      private readonly ILongOperationDialog m_dialog;

      /// <summary>
      /// Initializes a new instance of the <see cref="Dorsavel.HWConfiguration.Framework.LongOperationDialog"/> class.
      /// </summary>
      /// <param name="title">Title.</param>
      /// <param name="message">Message.</param>
      /// <param name="dialogCanBeCanceled">If set to <c>true</c> dialog can be canceled.</param>
      public LongOperationDialog(String title, String message, bool dialogCanBeCanceled = true)
      {
         // Outside an interactive session no form is shown, and Canceled always stays false.
         m_dialog = Environment.UserInteractive ? new InteractiveDialog(title, message, dialogCanBeCanceled) : new NonInteractiveDialog();
      }

      /// <summary>
      /// Shows the dialog.
      /// </summary>
      public void ShowDialog()
      {
         m_dialog.ShowDialog();
      }

      /// <summary>
      /// Closes this instance.
      /// </summary>
      public void Close()
      {
         m_dialog.Close();
      }

      /// <summary>
      /// Gets a value indicating whether this <see cref="Dorsavel.HWConfiguration.Framework.LongOperationDialog"/> is canceled.
      /// </summary>
      /// <value><c>true</c> if canceled; otherwise, <c>false</c>.</value>
      public bool Canceled
      {
         get
         {
            return m_dialog.Canceled;
         }
      }

      private class InteractiveDialog : ILongOperationDialog
      {
         private E.LongOperationDialogForm m_longOperationDialog;
         private Thread m_dialogThread;
         /// <summary>
         /// The flag is set from the dialog's UI thread and read from the worker thread, which is
         /// why it is volatile.
         /// </summary>
         private volatile bool m_dialogCanceled;
         private readonly ManualResetEvent m_handleCreated = new ManualResetEvent(false);

         public bool Canceled
         {
            get
            {
               return m_dialogCanceled;
            }
         }

         public InteractiveDialog(String Title, String Message, bool DialogCanBeCanceled = true)
         {
            m_longOperationDialog = new E.LongOperationDialogForm();
            m_longOperationDialog.ChangeText(Title, Message);
            m_longOperationDialog.HandleCreated += (sender, e) => m_handleCreated.Set();

            if (DialogCanBeCanceled)
            {
               // The cancel handler is wired only when cancelling is allowed; otherwise the cancel
               // control is disabled and Canceled stays false.
               m_longOperationDialog.Canceled += new E.LongOperationDialogForm.WaitDialogEventHandler(WaitCanceled);
            }
            else
            {
               m_longOperationDialog.DisableCancel();
            }
         }

         public void ShowDialog()
         {
            // The form runs its own message loop on a separate thread so the caller can keep
            // working while it is shown.
            m_dialogThread = new Thread(ShowDialogThread);
            m_dialogThread.Start();

         }

         private void ShowDialogThread()
         {
            m_longOperationDialog.ShowDialog();
         }

         delegate void CloseDelegate();

         public void Close()
         {

            // The close request is marshalled to the form's own thread with BeginInvoke, and the
            // join then waits for that thread to finish. BeginInvoke needs the form's handle, so
            // Close should only be called after ShowDialog has run; it waits until the handle exists.
            if (m_dialogThread != null)
            {
               m_handleCreated.WaitOne();
            }
            m_longOperationDialog.BeginInvoke(new CloseDelegate(m_longOperationDialog.Close));
            if (m_dialogThread != null)
            {
               m_dialogThread.Join();
            }
         }

         void WaitCanceled()
         {
            m_dialogCanceled = true;
        }
      }
      private class NonInteractiveDialog : ILongOperationDialog
      {
         public void ShowDialog()
         {
            
         }

         public void Close()
         {

         }

         public bool Canceled
         {
            get
            {
               return false;
            }
         }
      }
   }
}
