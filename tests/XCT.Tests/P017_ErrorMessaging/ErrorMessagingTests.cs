/*
 * Tests for the error buffer and the error messaging service, run inside a framework host whose
 * resources come from a freshly written .resources file and whose message form is FormRecorder.
 * Run writes four dialog images of different widths, so each recorded entry shows which image the
 * service picked. It then clears the static record and hands the test body to XctServicesHost.Run.
 * The tests get the buffer and the messaging service through SAF.New. They compare the recorded
 * strings with the expected title, caption, message, image width, buttons and icon flag.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.GUI.ErrorHandling;
using DORSAVEL.XCT.GUI.Project;
using Solrolin.Framework.Core;
using XCT.Tests.P052_HAC;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P017_ErrorMessaging
{
    /// <summary>The message form (SAF node XCT.GUI.MessageForm): records what it was asked to show.</summary>
    public class FormRecorder : IMessageFormExtended
    {
        /// <summary>
        /// Static so that every instance the framework creates appends to one list. Run clears it
        /// before each test.
        /// </summary>
        public static readonly List<string> Shown = new List<string>();

        public string Title { get; set; }
        public Icon Icon { get; set; }
        public bool ShowIcon { get; set; }
        public Image Image { get; set; }
        public string Caption { get; set; }
        public string Message { get; set; }
        public MessageBoxButtons Buttons { get; set; }
        public bool UserOption { get; set; }
        public void ShowUserOption(string text) { }

        public DialogResult ShowDialog()
        {
            // Image.Width identifies the chosen image, because Run gives the error, warning,
            // information and message images the widths 1, 2, 3 and 4. Image must be set before
            // this call, or reading Width throws.
            Shown.Add(string.Join("|", Title, Caption, Message, Image.Width, Buttons, ShowIcon));
            return DialogResult.OK;
        }

        /// <summary>
        /// Copies the arguments into the properties and delegates, so both overloads record the
        /// same way.
        /// </summary>
        public DialogResult ShowDialog(string title, string caption, string message, Image image, MessageBoxButtons buttons)
        {
            Title = title; Caption = caption; Message = message; Image = image; Buttons = buttons;
            return ShowDialog();
        }
    }

    [Collection("FrameworkApplication")]
    public class ErrorMessagingTests
    {
        /// <summary>The dialog images (width 1 to 4) and the unknown-error text as resources, the message form recorded.</summary>
        private static void Run(System.Action body)
        {
            // A new GUID in the name gives every run its own resource file.
            string file = Path.Combine(Path.GetTempPath(), "errortexts_" + System.Guid.NewGuid().ToString("N") + ".resources");
            // Disposing the writer at the end of the using block writes the resources out before
            // the host reads the file.
            using (ResourceWriter writer = new ResourceWriter(file))
            {
                writer.AddResource("Image.Dialog.Error", new Bitmap(1, 1));
                writer.AddResource("Image.Dialog.Warning", new Bitmap(2, 1));
                writer.AddResource("Image.Dialog.Information", new Bitmap(3, 1));
                writer.AddResource("Image.Dialog.Message", new Bitmap(4, 1));
                writer.AddResource("Text.Error.Unknown.Message", "Unknown error");
            }
            FormRecorder.Shown.Clear();
            // The resource XML points at the written file, and the extension puts FormRecorder
            // under XCT.GUI as MessageForm.
            XctServicesHost.Run("", "<Resources><Resource location=\"" + file + "\"/></Resources>"
                + App.Extension("XCT.GUI", App.Reflect("MessageForm", typeof(FormRecorder))), body);
        }

        [Fact]
        public void ErrorBuffer_CollectsMessagesAndHandsOutTheMostSevere()
        {
            Run(() =>
            {
                IErrorBuffer buffer = SAF.New<IErrorBuffer>("XCT.ASC.ErrorBuffer");
                buffer.Add("w", ErrorLevel.WARNING);
                buffer.Add("e1");
                buffer.Add("e2", ErrorLevel.Error);
                // An empty text at INFO level is expected to be stored with the resource text
                // "Unknown error" (asserted below).
                buffer.Add("", ErrorLevel.INFO);
                // The null message is not counted: four Adds with content give a Count of 4.
                buffer.Add((IErrorMessage)null);

                // A second SAF.New returns the same object, so both tests share one buffer per
                // host run.
                Assert.Same(buffer, SAF.New<IErrorBuffer>("XCT.ASC.ErrorBuffer"));
                Assert.Equal(4, buffer.Count);
                // "e1" wins over the Error-level "e2". Either the one-argument Add uses a higher
                // level, or ties go to the earlier message.
                Assert.Equal("e1", buffer.GetMessage().Text);
                Assert.Contains(buffer, m => m.Text == "Unknown error" && m.Level == ErrorLevel.INFO);
            });
        }

        [Fact]
        public void ShowErrors_ShowsTheMostSevereMessageInTheMessageForm()
        {
            Run(() =>
            {
                IErrorMessaging messaging = SAF.New<IErrorMessaging>("XCT.GUI.ErrorMessaging");
                IErrorBuffer buffer = SAF.New<IErrorBuffer>("XCT.ASC.ErrorBuffer");
                buffer.Add("info", ErrorLevel.INFO);
                buffer.Add("warning", ErrorLevel.WARNING);

                // CountErrors counts every buffered message, including the INFO one.
                Assert.Equal(2, messaging.CountErrors());
                // Expected record "Title|Caption|warning|2|OK|False": the warning beats the info,
                // width 2 is the warning image, the buttons are OK and ShowIcon is off.
                messaging.ShowErrors("Title", "Caption");
                messaging.ClearErrors();
                Assert.Equal(0, messaging.CountErrors());
                // With the buffer cleared, this call records nothing; the expected list has only
                // two entries.
                messaging.ShowErrors("Title", "Caption");
                buffer.Add("ok", ErrorLevel.OK);
                // An OK-level message is shown with width 4, the message image.
                messaging.ShowErrors("T2", "C2");

                Assert.Equal(new[] { "Title|Caption|warning|2|OK|False", "T2|C2|ok|4|OK|False" }, FormRecorder.Shown);
            });
        }
    }
}
