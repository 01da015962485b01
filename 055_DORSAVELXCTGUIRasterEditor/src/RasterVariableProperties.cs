/*
 * Shows whether 8, 16, 32 and 64 bit variables are allowed, as four Yes/No grid properties with
 * the same shape. Each one inverts an ECU "not allowed" flag into an "allowed" answer. Each class
 * picks up the ECU property object from the raster configuration when it is built, then reads and
 * writes its own flag there.
 */
using System.Collections;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// Class to display whether 8 bit variables are allowed
    /// </summary>
    internal class Byte8VariablesProperty : DynamicPropertyList
    {
        /// <summary>
        /// The tag's EcuProperty is read once in the constructor. Later reads and writes all go
        /// through this stored reference.
        /// </summary>
        readonly IRasterEcuProperty m_data;

        public Byte8VariablesProperty(string name, string description, string category, IConfigRaster tag, bool readOnly, ICollection values)
            : base(name, description, category, tag, readOnly, values) {
            m_data = tag.EcuProperty;
        }

        public override object GetValue(object component) {
            // The flag is stored negated: NotAllowed8Bits true is shown as the localized "No",
            // meaning 8 bit variables are not allowed.
            if (m_data.NotAllowed8Bits) {
                return ServiceProxy.ResourceService.LoadString(Constants.s_textNo);
            }
            return ServiceProxy.ResourceService.LoadString(Constants.s_textYes);
        }

        public override void SetValue(object component, object value) {
            // Only an exact match with the localized "No" forbids 8 bit variables. "Yes", or any
            // other text, allows them.
            if (value.ToString().Equals(ServiceProxy.ResourceService.LoadString(Constants.s_textNo))) {
                m_data.NotAllowed8Bits = true;
            } else {
                m_data.NotAllowed8Bits = false;
            }
            // The base setter runs only after the ECU flag has been written.
            base.SetValue(component, value);
        }
    }

    /// <summary>
    /// Class to display whether 16 bit variables are allowed
    /// </summary>
    internal class Byte16VariablesProperty : DynamicPropertyList
    {
        readonly IRasterEcuProperty m_data;

        public Byte16VariablesProperty(string name, string description, string category, IConfigRaster tag, bool readOnly, ICollection values)
            : base(name, description, category, tag, readOnly, values) {
            // Like the 8 bit variant, this keeps the ECU property object taken from the tag at
            // construction.
            m_data = tag.EcuProperty;
        }

        public override object GetValue(object component) {
            // NotAllowed16Bits true is shown as "No", and false is shown as "Yes".
            if (m_data.NotAllowed16Bits) {
                return ServiceProxy.ResourceService.LoadString(Constants.s_textNo);
            }
            return ServiceProxy.ResourceService.LoadString(Constants.s_textYes);
        }

        public override void SetValue(object component, object value) {
            // Any value other than the exact localized "No" clears NotAllowed16Bits, which allows
            // 16 bit variables.
            if (value.ToString().Equals(ServiceProxy.ResourceService.LoadString(Constants.s_textNo))) {
                m_data.NotAllowed16Bits = true;
            } else {
                m_data.NotAllowed16Bits = false;
            }
            base.SetValue(component, value);
        }
    }

    /// <summary>
    /// Class to display whether 32 bit variables are allowed
    /// </summary>
    internal class Byte32VariablesProperty : DynamicPropertyList
    {
        readonly IRasterEcuProperty m_data;

        public Byte32VariablesProperty(string name, string description, string category, IConfigRaster tag, bool readOnly, ICollection values)
            : base(name, description, category, tag, readOnly, values) {
            // The same single lookup of the tag's EcuProperty happens here for the 32 bit flag.
            m_data = tag.EcuProperty;
        }

        public override object GetValue(object component) {
            // The answer is the inverse of NotAllowed32Bits: true gives "No".
            if (m_data.NotAllowed32Bits) {
                return ServiceProxy.ResourceService.LoadString(Constants.s_textNo);
            }
            return ServiceProxy.ResourceService.LoadString(Constants.s_textYes);
        }

        public override void SetValue(object component, object value) {
            // Choosing "No" sets NotAllowed32Bits. Every other value clears it.
            if (value.ToString().Equals(ServiceProxy.ResourceService.LoadString(Constants.s_textNo))) {
                m_data.NotAllowed32Bits = true;
            } else {
                m_data.NotAllowed32Bits = false;
            }
            base.SetValue(component, value);
        }
    }

    /// <summary>
    /// Class to display whether 64 bit variables are allowed
    /// </summary>
    internal class Byte64VariablesProperty : DynamicPropertyList
    {
        readonly IRasterEcuProperty m_data;

        public Byte64VariablesProperty(string name, string description, string category, IConfigRaster tag, bool readOnly, ICollection values)
            : base(name, description, category, tag, readOnly, values) {
            // For the 64 bit flag, the ECU property object is also taken from the tag once, here.
            m_data = tag.EcuProperty;
        }

        public override object GetValue(object component) {
            // NotAllowed64Bits true is shown as "No", so the grid answers whether 64 bit variables
            // are allowed.
            if (m_data.NotAllowed64Bits) {
                return ServiceProxy.ResourceService.LoadString(Constants.s_textNo);
            }
            return ServiceProxy.ResourceService.LoadString(Constants.s_textYes);
        }

        public override void SetValue(object component, object value) {
            // Only the exact localized "No" forbids 64 bit variables, and every other value
            // permits them. The base setter is called last.
            if (value.ToString().Equals(ServiceProxy.ResourceService.LoadString(Constants.s_textNo))) {
                m_data.NotAllowed64Bits = true;
            } else {
                m_data.NotAllowed64Bits = false;
            }
            base.SetValue(component, value);
        }
    }
}
