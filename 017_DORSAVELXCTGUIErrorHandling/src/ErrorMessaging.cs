/*
 * Gives the GUI access to the shared error buffer: it clears the buffer, counts its entries, and
 * shows one pending message in a modal dialog. Each method gets the buffer from ServiceProxy on
 * every call and treats a null buffer as nothing to do. Each method also catches any exception and
 * passes it to ServiceProxy.Logging, so callers never receive it. ShowErrors chooses the dialog
 * image from the message's error level and uses the title and caption the caller supplies.
 */
using System;
using DORSAVEL.XCT.ASC.ErrorHandling;
using System.Windows.Forms;
using System.Drawing;
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Core;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary.SAFWrapping;


namespace DORSAVEL.XCT.GUI.ErrorHandling
{
    public class ErrorMessaging : IErrorMessaging
    { 

        /// <summary>
        /// Empties the buffer; if the buffer service cannot be obtained, the call has no effect.
        /// </summary>
        public void ClearErrors()
        {          
            try
            {
                IErrorBuffer errorBuffer = ServiceProxy.ErrorBuffer;
                if (errorBuffer != null) 
                {                     
                    errorBuffer.Clear();
                }                 
            }
            catch(Exception e)
            {
                ServiceProxy.Logging.AddEntry(e); 
            }
        }

        /// <summary>
        /// Returns the buffer's Count. It returns 0 when the buffer is null or when reading Count
        /// throws, because count keeps its starting value in both cases.
        /// </summary>
        public int CountErrors()
        {
            int count = 0;
            try
            {
                IErrorBuffer errorBuffer = ServiceProxy.ErrorBuffer;
                if (errorBuffer != null)
                {
                    count = errorBuffer.Count;
                }
                else
                {
                    count = 0;
                } 
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e); 
            }
            return count;
        }

        public void ShowErrors(string strTitle, string strCaption)
        {   
            // no errors => no message             
            try
            {
                IErrorBuffer errorBuffer = ServiceProxy.ErrorBuffer;
                if (errorBuffer != null)
                {
                    // Only the single message returned by GetMessage is shown, so each call opens
                    // at most one dialog.
                    IErrorMessage message = errorBuffer.GetMessage();
                    if (message != null)
                    {
                        // print message 
                        IMessageForm form = SAF.Try<IMessageFormExtended>("XCT.GUI.MessageForm");
                        // If no message form is obtained, the message is dropped without any
                        // dialog or log entry.
                        if (form != null)
                        {
                            form.Buttons = MessageBoxButtons.OK;

                            form.Message = message.Text;
                            // Chooses the image by level. OK and any level not listed here both
                            // use the generic message image.
                            switch (message.Level)
                            {
                                case ErrorLevel.ERROR:
                                    form.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");
                                    break;
                                case ErrorLevel.WARNING:
                                    form.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");
                                    break;
                                case ErrorLevel.INFO:
                                    form.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Information");
                                    break;
                                case ErrorLevel.OK:
                                    form.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Message");
                                    break;
                                default:
                                    form.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Message");
                                    break;
                            }                             
                            // The title and caption come straight from the caller and are not
                            // checked.
                            form.Title = strTitle; 
                            form.Caption = strCaption;
                            form.ShowIcon = false;
                            // The dialog opens only after the buttons, text, image, title and
                            // caption are all set.
                            form.ShowDialog();                            
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);                 
            }
        }
    }
}
