/*
 * Exercises ConfigManager through its IEditConfig and IConsistentConfig views. It covers schema
 * validation of edits, apply and cancel, dependency controllers that suggest or reject changes, a
 * data-model version converter and a veto on a loaded model. NewManager sets a null visualization
 * and one model, Dev, with Timer 1 and Period 10. Edits change a working copy that
 * ApplyConfiguration commits and CancelConfiguration throws away. Get reads the working copy
 * through IEditConfig, and IConsistentConfig.GetValue reads the committed values.
 */
using System;
using System.Xml;
using Dorsavel.HWConfiguration.Framework;
using Xunit;

namespace XCT.Tests.P020_HWConfigFramework
{
    public class ConfigManagerTests
    {
        /// <summary>
        /// Dev must contain Timer and then Period, both xs:int, so a value that is not a number
        /// fails validation.
        /// </summary>
        private const string Schema =
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='Dev'><xs:complexType><xs:sequence>" +
            "<xs:element name='Timer' type='xs:int'/><xs:element name='Period' type='xs:int'/>" +
            "</xs:sequence></xs:complexType></xs:element></xs:schema>";
        /// <summary>
        /// The leading // lets these paths match Dev wherever it sits in the document.
        /// </summary>
        private const string Timer = "//Dev/Timer";
        private const string Period = "//Dev/Period";

        /// <summary>Suggests Period = 2 * Timer whenever the timer changes.</summary>
        private class DoublePeriodController : DependencyControllerBase
        {
            public DoublePeriodController() : base(null) { }

            /// <summary>
            /// Gets the proposed model as XML and rejects a negative timer with a message. It
            /// suggests a new Period only when the edited path is the timer; for example, Timer 7
            /// gives Period "14".
            /// </summary>
            public override bool CheckValue(string dataModelXml, string xPath, string oldValue, ref ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(dataModelXml);
                // "Dev/Timer" is evaluated from the document node, so it matches only a root
                // element named Dev.
                int timer = int.Parse(doc.SelectSingleNode("Dev/Timer").InnerText);
                if (timer < 0)
                {
                    // The test expects this text in the ValidationFailed event as e.Changes.
                    LastErrorMessage = "negative timer";
                    return false;
                }
                if (xPath == Timer)
                {
                    suggestedChanges.SuggestNewValue(Period, (timer * 2).ToString());
                }
                return true;
            }

            public override bool CheckDataModel(string dataModelXml, ref ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator)
            {
                return true;
            }
        }

        /// <summary>Rejects every model it checks.</summary>
        private class RejectingController : DependencyControllerBase
        {
            public RejectingController() : base(null) { }

            public override bool CheckValue(string dataModelXml, string xPath, string oldValue, ref ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator)
            {
                return true;
            }

            public override bool CheckDataModel(string dataModelXml, ref ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator)
            {
                // Rejecting the whole model makes ApplyConfiguration fail in the test below.
                LastErrorMessage = "rejected";
                return false;
            }
        }

        /// <summary>
        /// The default null sets the model without a dependency controller.
        /// </summary>
        private static ConfigManager NewManager(IDependencyController controller = null)
        {
            ConfigManager manager = new ConfigManager();
            IConsistentConfig config = manager;
            config.SetVisualization(null);
            config.SetDataModel("<Dev><Timer>1</Timer><Period>10</Period></Dev>", Schema, controller);
            return manager;
        }

        /// <summary>
        /// Asserts the read succeeded, so a path that cannot be read fails the test here.
        /// </summary>
        private static string Get(IEditConfig config, string xPath)
        {
            string value;
            Assert.True(config.GetValue(xPath, out value));
            return value;
        }

        [Fact]
        public void SetValue_ValidatesThenApplyKeepsAndCancelRestores()
        {
            IEditConfig edit = NewManager();
            IConsistentConfig consistent = (IConsistentConfig)edit;

            // "abc" is not an xs:int. SetValue returns false and the working value stays 10.
            Assert.False(edit.SetValue(Period, "abc"));
            Assert.Equal("10", Get(edit, Period));

            Assert.True(edit.SetValue(Period, "20"));
            Assert.True(edit.HasUnappliedChanges);
            // Cancel throws away the unapplied 20 and returns the working copy to the committed
            // 10.
            Assert.True(edit.CancelConfiguration());
            Assert.Equal("10", Get(edit, Period));

            Assert.True(edit.SetValue(Period, "30"));
            // After the commit, no unapplied changes remain and the committed view reads 30.
            Assert.True(edit.ApplyConfiguration());
            Assert.False(edit.HasUnappliedChanges);
            string applied;
            Assert.True(consistent.GetValue(Period, out applied));
            Assert.Equal("30", applied);
        }

        [Fact]
        public void SetValue_DependencyControllerSuggestionIsAppliedAndRejectionRestores()
        {
            IEditConfig edit = NewManager(new DoublePeriodController());
            string failure = null;
            // Captures the message of the last rejected change.
            edit.ValidationFailed += (s, e) => failure = e.Changes;

            // The controller's suggestion is written into the working model, so Period becomes 14.
            Assert.True(edit.SetValue(Timer, "7"));
            Assert.Equal("14", Get(edit, Period));

            // The controller rejects -1, its message reaches ValidationFailed, and Timer goes back
            // to 7.
            Assert.False(edit.SetValue(Timer, "-1"));
            Assert.Equal("negative timer", failure);
            Assert.Equal("7", Get(edit, Timer));
        }

        [Fact]
        public void SetValue_UnknownXPathFailsAndEmptyXPathThrows()
        {
            IEditConfig edit = NewManager();
            Assert.False(edit.SetValue("//Dev/Missing", "1"));
            // An unknown path returns false, but an empty path throws ArgumentException.
            Assert.Throws<ArgumentException>(() => edit.SetValue("", "1"));
        }

        [Fact]
        public void BdmConverter_CopiesVersion10ValuesInto11Template()
        {
            string former = "";
            // Builds FormerItemIdentifier0 to FormerItemIdentifier9 with the values old0 to old9.
            for (int i = 0; i < 10; i++)
            {
                former += "<FormerItemIdentifier" + i + ">old" + i + "</FormerItemIdentifier" + i + ">";
            }
            string model10 = "<BaseDataModel><OhiDataModelVersion>1.0</OhiDataModelVersion><Name>ETK 1</Name>" +
                             "<ItemIdentifier>id-1</ItemIdentifier>" + former + "</BaseDataModel>";

            XmlDocument result = new XmlDocument();
            result.LoadXml(new EcuDeviceBdmConverter().Get_1_1_From_1_0(model10));

            // The result carries version 1.1, the copied name, identifier and former identifiers,
            // and an InstanceId that parses as a GUID.
            Assert.Equal("1.1", result.SelectSingleNode(XPathHwItemBase_1_1.BaseDataModelVersion).InnerText);
            Assert.Equal("ETK 1", result.SelectSingleNode(XPathHwItemBase_1_1.Name).InnerText);
            Assert.Equal("id-1", result.SelectSingleNode(XPathHwItemBase_1_1.ItemIdentifier).InnerText);
            Assert.Equal("old9", result.SelectSingleNode(XPathHwItemBase_1_1.FormerItemIdentifier + "9").InnerText);
            Assert.True(Guid.TryParse(result.SelectSingleNode(XPathHwItemBase_1_1.InstanceId).InnerText, out _));
        }

        [Fact]
        public void ApplyConfiguration_FailsWhenALaterModelIsRejected()
        {
            ConfigManager manager = NewManager();
            IConsistentConfig consistent = manager;
            IEditConfig edit = manager;
            // Adds a second model, Dev2, with the same schema renamed, under a controller that
            // rejects every model.
            consistent.SetDataModel("<Dev2><Timer>1</Timer><Period>2</Period></Dev2>", Schema.Replace("'Dev'", "'Dev2'"), new RejectingController());

            // The Period path matches only the Dev model, so the edit succeeds.
            Assert.True(edit.SetValue(Period, "30"));
            // The rejection of Dev2 fails the whole apply, and Dev's committed Period stays 10.
            Assert.False(edit.ApplyConfiguration());
            string applied;
            Assert.True(consistent.GetValue(Period, out applied));
            Assert.Equal("10", applied);
        }

        [Fact]
        public void SetInitialDataModel_VetoKeepsTheWorkingModel()
        {
            ConfigManager manager = NewManager();
            IConsistentConfig consistent = manager;
            // The handler vetoes every loaded model.
            consistent.CheckLoadedModel += (s, e) => e.ChangesAccepted = false;

            // The vetoed model makes the call return false and leaves the working Period at 10.
            Assert.False(consistent.SetInitialDataModel("<Model><Dev><Timer>5</Timer><Period>50</Period></Dev></Model>"));
            Assert.Equal("10", Get(manager, Period));
        }
    }
}
