/*
 * Checks XmlMediator against a small schema written to a temp file and passed by file URI. Valid
 * XML loads into a Device, writes to a file and validates there. An invalid Port fails validation
 * and clears the object. An unknown schema name fails with a read error.
 */
using System;
using System.IO;
using Dorsavel.Base.Shared;
using Xunit;

namespace XCT.Tests.P007_BaseShared
{
    public class Device
    {
        public string Name { get; set; }
        public int Port { get; set; }
    }

    public class XmlMediatorTests
    {
        /// <summary>
        /// The schema name is a settable field, so the test can point it at a file URI or at a name
        /// that does not exist.
        /// </summary>
        private class DeviceMediator : XmlMediator<Device>
        {
            public string Schema;
            protected override string SchemaResourceName => Schema;
        }

        private const string Xsd = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"Device\"><xs:complexType><xs:sequence>" +
                                   "<xs:element name=\"Name\" type=\"xs:string\"/><xs:element name=\"Port\" type=\"xs:int\"/></xs:sequence></xs:complexType></xs:element></xs:schema>";

        [Fact]
        public void ReadsValidXmlAndRejectsWhatTheSchemaForbids()
        {
            string xsd = Path.GetTempFileName();
            File.WriteAllText(xsd, Xsd);
            // SchemaResourceName is given a file URI here rather than a resource name.
            var mediator = new DeviceMediator { Schema = new Uri(xsd).AbsoluteUri };

            Assert.True(mediator.LoadFromString("<Device><Name>probe</Name><Port>18</Port></Device>"));
            Assert.Equal(18, mediator.MediatedObject.Port);
            string file = Path.GetTempFileName();
            Assert.True(mediator.WriteToFile(file));
            Assert.True(mediator.ValidateFile(file));

            // "many" is not an xs:int, so loading fails and MediatedObject is set back to null.
            Assert.False(mediator.LoadFromString("<Device><Name>probe</Name><Port>many</Port></Device>"));
            Assert.Null(mediator.MediatedObject);
            Assert.StartsWith("Validation of the XML data against the XSD schema failed.", mediator.LastErrorMessage);

            mediator.Schema = "No.Such.Resource.xsd";
            Assert.False(mediator.ValidateString("<Device/>"));
            Assert.Equal("Could not read file 'No.Such.Resource.xsd'.", mediator.LastErrorMessage);
            File.Delete(xsd);
            File.Delete(file);
        }
    }
}
