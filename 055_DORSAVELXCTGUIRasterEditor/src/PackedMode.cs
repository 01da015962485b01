/*
 * Presents the raster's packed-mode settings as two grid properties. One is an enabled/disabled
 * choice list shown in localized text. The other is a sample count that only takes effect while
 * that flag is set on the same project raster.
 */
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;
using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// Property to enable packed mode
    /// </summary>
    internal class DaqPackedModeEnabledProperty : DynamicPropertyList
    {

        /// <summary>
        /// Set once by the constructor from the tag. Each read and write goes through its
        /// ProjectRaster, so the grid always reflects the current model.
        /// </summary>
        readonly IConfigRaster m_configRaster;

        public DaqPackedModeEnabledProperty(string pName, string pDesc, string pCat, IConfigRaster tag, bool  @readonly, System.Collections.ICollection values) : base(pName, pDesc, pCat, tag, @readonly, values)
        {
            m_configRaster = tag;
        }

        public override object GetValue(object component)
        {
            // The flag is shown as the localized enabled or disabled text rather than as a
            // boolean. This lets the choice list match it against its entries.
            if (m_configRaster.ProjectRaster.DaqPackedModeEnabled)
            {
                return ServiceProxy.ResourceService.LoadString(Constants.s_textRasterEnabled);
            }
            return ServiceProxy.ResourceService.LoadString(Constants.s_textRasterDisabled);
        }

        public override void SetValue(object component, object value)
        {
            // Only an exact match with the localized enabled text turns the mode on. The disabled
            // text, or any other string, turns it off.
            if (value.ToString().Equals(ServiceProxy.ResourceService.LoadString(Constants.s_textRasterEnabled)))
            {
                m_configRaster.ProjectRaster.DaqPackedModeEnabled = true;
            }
            else
            {
                m_configRaster.ProjectRaster.DaqPackedModeEnabled = false;
            }
            // The model is updated before the base call.
            base.SetValue(component, value);
        }
    }

    /// <summary>
    /// Property to configure the packed mode sample count
    /// </summary>
    internal class DaqPackedModeSampleCount : DynamicProperty
    {
        readonly IConfigRaster m_configRaster;

        /// <summary>
        /// The count becomes read-only whenever packed mode is off, so it can only be edited after
        /// the flag is enabled.
        /// </summary>
        public override bool IsReadOnly { get => !m_configRaster.ProjectRaster.DaqPackedModeEnabled; }

        public DaqPackedModeSampleCount(string name, string description, string category, Type type, bool readOnly, IConfigRaster configRaster)
            : base(name, description, category, type, readOnly,configRaster, null)
        {
            m_configRaster = configRaster;
        }

        public override object GetValue(object component)
        {
            if (!m_configRaster.ProjectRaster.DaqPackedModeEnabled)
            {
                // While disabled, the grid shows 0 instead of the stored count. The stored count
                // itself is left untouched.
                return 0;
            }
            return m_configRaster.ProjectRaster.DaqPackedModeSampleCount;
        }

        public override void SetValue(object component, object value)
        {
            if (!m_configRaster.ProjectRaster.DaqPackedModeEnabled)
            {
                // Edits are ignored while the mode is off, and the base setter is not reached
                // either.
                return;
            }
            UInt64 val;
            // If the value does not validate as an unsigned 64-bit number, the stored count stays
            // as it was, but the base setter still runs.
            if (ServiceProxy.ValidUlongValue(value, out val))
            {
                // In the default unchecked context this cast keeps only the low 32 bits, so
                // 4294967297 is stored as 1.
                m_configRaster.ProjectRaster.DaqPackedModeSampleCount = (uint)val;
            }
            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (m_configRaster!=null)
            {
                return null;
            }
            return new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }
    }
}
