/*
 * Opens an ExceptionDialog for a nested exception inside a running test application. It checks the
 * caption and the text box that lists the exception chain, and that a null exception is refused.
 */
using System;
using System.Windows.Forms;
using Solrolin.Framework.Base;
using Solrolin.Framework.Core.ExceptionHandling;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P023_FrameworkBase
{
    [Collection("FrameworkApplication")]
    public class ExceptionDialogTests
    {
        [Fact]
        public void ExceptionDialog_ShowsTheExceptionChain()
        {
            App.Run("", a =>
            {
                using (ExceptionDialog dialog = new ExceptionDialog(new InvalidOperationException("outer failure", new ArgumentException("inner cause"))))
                {
                    dialog.Show();
                    // Lets the shown form handle pending messages before its controls are read.
                    Application.DoEvents();
                    TextBox text = null;
                    // Keeps the last TextBox among the dialog's direct child controls.
                    foreach (Control control in dialog.Controls)
                        text = control as TextBox ?? text;

                    Assert.Equal("TestApp", dialog.Text);
                    Assert.Contains("System.InvalidOperationException", text.Text);
                    Assert.Contains("outer failure", text.Text);
                    // Each inner exception follows a line of asterisks, then its type name and a
                    // blank line, then its message.
                    Assert.Contains("*****\r\nSystem.ArgumentException\r\n\r\ninner cause", text.Text);
                    dialog.Close();
                }
                // A null exception raises the framework's InvalidArgumentException.
                Assert.Throws<InvalidArgumentException>(() => new ExceptionDialog(null));
            });
        }
    }
}
