/*
 * Checks project dialogs in a running application without a user. A2LExportForm's private check
 * boxes are ticked through reflection, as a click would tick them. The busy form is shown, hidden
 * and shown again. The transport layer list is found among the form's controls and unticked.
 */
using System.Reflection;
using System.Windows.Forms;
using DORSAVEL.XCT.GUI.Project;
using Xunit;
using XCT.Tests.P053_UIPProject;

namespace XCT.Tests.P050_ProjectForms
{
    [Collection("FrameworkApplication")]
    public class ProjectFormsTests
    {
        /// <summary>
        /// Reads a private check box field by name; the tests pass the field names _xcp and
        /// _etkXetk.
        /// </summary>
        static CheckBox Box(A2LExportForm form, string name)
        {
            return (CheckBox)typeof(A2LExportForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// The A2L export options: the XCP sub-options follow the XCP box, and what the project
        /// does not support (XCP, invalid features for ETK/XETK) cannot be chosen.
        /// </summary>
        [Fact]
        public void A2LExportOptions_FollowXcpAndWhatTheProjectSupports()
        {
            Xct.Run("", a =>
            {
                IA2LExportForm form = new A2LExportForm();
                // Ticking the boxes directly, rather than setting the properties, tests that the
                // properties follow the controls.
                Box((A2LExportForm)form, "_xcp").Checked = true;
                Box((A2LExportForm)form, "_etkXetk").Checked = true;
                form.IncludeTDMForXCP = true;
                Assert.True(form.IF_DATA_XCP);
                Assert.True(form.IncludeTDMForXCP);

                Box((A2LExportForm)form, "_xcp").Checked = false;
                // Unticking XCP also clears the TDM sub-option set before, so a sub-option never
                // stays on without XCP.
                Assert.False(form.IncludeTDMForXCP);

                // Once the project reports XCP as unsupported, ticking the box no longer turns
                // IF_DATA_XCP on.
                form.IsXCPSupported(false);
                Box((A2LExportForm)form, "_xcp").Checked = true;
                Assert.False(form.IF_DATA_XCP);

                Assert.True(form.IF_DATA_ETK_XETK);
                form.AreConfigurationFeaturesValid(false);
                Assert.False(form.IF_DATA_ETK_XETK);
            }, typeof(A2LExportForm));
        }

        /// <summary>A busy form hidden with HideWindow can be shown again, its clock running.</summary>
        [Fact]
        public void BusyForm_ShowsAgainAfterHideWindow()
        {
            Xct.Run("", a =>
            {
                IBusyMessageForm busy = new BusyMessageForm();
                busy.ShowNonModal();
                busy.HideWindow();
                busy.ShowNonModal();
                Assert.True(((Form)busy).Visible);
                // The private timer is read through reflection to check that showing the form
                // again restarts it.
                Timer clock = (Timer)typeof(BusyMessageForm).GetField("clock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(busy);
                Assert.True(clock.Enabled);
                // Hidden before Dispose, so the form is not disposed while it is still shown.
                busy.HideWindow();
                ((Form)busy).Dispose();
            }, typeof(A2LExportForm));
        }

        /// <summary>Only the transport layers left checked are taken for the merge.</summary>
        [Fact]
        public void TransportLayerSelection_ReturnsTheCheckedLayers()
        {
            Xct.Run("", a =>
            {
                ITransportLayerSelectionForm form = new TransportLayerSelectionForm();
                form.SetPossibleTransportLayers(new[] { "TCP_1", "UDP_1", "TCP_2" });
                // Single fails unless the form holds exactly one ListView among all its controls.
                ListView list = System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<ListView>(Xct.All((Form)form)));
                // Unticking index 1 (UDP_1) leaves TCP_1 and TCP_2, in their original order.
                list.Items[1].Checked = false;
                Assert.Equal(new[] { "TCP_1", "TCP_2" }, form.SelectedTransportLayers);
            }, typeof(A2LExportForm));
        }
    }
}
