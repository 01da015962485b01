using System;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT;
using DORSAVEL.XCT.Controls;
using FunctionLibrary;
using Xunit;
using Xct = XCT.Tests.P053_UIPProject.Xct;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P032_XCT
{
    [Collection("FrameworkApplication")]
    public class XctCommandsTests
    {
        [Fact]
        public void DisclaimerAndOptions_ShowTheirDialogs()
        {
            Type manager = typeof(Solrolin.Framework.Core.GAL.SyncFusionUI.SfOptionDialogManager);
            Xct.Run(App.Extension("Application.GUI", App.Reflect("OptionDialogManager", manager, true))
                + App.Extension("Application.GUI.OptionDialog.OptionPages", App.Reflect("MainWindow", typeof(DORSAVEL.XCT.GUI.OptionDialog.WindowManagerOptionPage))), a =>
            {
                Assert.Single(Xct.Answering(() => new ShowDisclaimerCmd().Run(), f => f.Close()));
                Assert.Equal(new[] { "Options" }, Xct.Answering(() => new ShowOptionsCmd().Run(), f => f.Close()));
            }, typeof(DORSAVEL.XCT.XCT));
        }

        [Fact]
        public void AboutAndLanguageSelection_ShowTheirDialogs_AndOnlyOkKeepsTheChosenLanguage()
        {
            string before = DorsavelGeneralDll.GetApplicationLanguage();
            try
            {
                Xct.Run("", a =>
                {
                    Assert.Equal(new[] { "About XCT" }, Xct.Answering(() => new AboutFormCmd().Run(), f => f.Close()));

                    string other = before == "German" ? "French" : "German";
                    Action<Form> choose = f => { IconComboBox box = Xct.All(f).OfType<IconComboBox>().Single(); box.SelectedIndex = box.FindIndex(other); };
                    Assert.Equal(new[] { "Language" }, Xct.Answering(() => new ShowDorsavelLanguageSelectionCmd().Run(), f => { choose(f); f.DialogResult = DialogResult.Cancel; }));
                    Assert.Equal(before, DorsavelGeneralDll.GetApplicationLanguage());

                    Xct.Answering(() => new ShowDorsavelLanguageSelectionCmd().Run(), f => { choose(f); f.DialogResult = DialogResult.OK; });
                    Assert.Equal(other, DorsavelGeneralDll.GetApplicationLanguage());
                }, typeof(DORSAVEL.XCT.XCT));
            }
            finally
            {
                DorsavelGeneralDll.SetApplicationLanguage(before);
            }
        }
    }
}
