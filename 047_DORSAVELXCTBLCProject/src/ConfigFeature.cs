/*
 * Holds one key/value configuration entry, with flags for enabled, valid and logical, and raises
 * AfterValueChanged on every assignment to Value. Enabling an entry clears the link to the feature
 * that disabled it. A copy carries only the key and value; every other setting goes back to its
 * default.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
    #region Class

    public class ConfigFeature : IConfigFeature
    {
        #region Private member
        private bool m_valid = true;
        private bool m_enabled = true;
        private string m_strKey;
        private string m_strValue;
        private string m_validValue;
        #endregion

        #region Event
        /// <summary>
        /// Raised on every assignment to Value, even when the new string equals the old one, with
        /// this instance as sender.
        /// </summary>
        public event ConfigFeatureEventHandler AfterValueChanged;
        #endregion


        #region Properties


        public string Key
        {
            get
            {
                return m_strKey;
            }
            set
            {
                m_strKey = value;
            }
        }

        public string Value
        {
            get
            {
                return m_strValue;
            }
            set
            {
                // The field is stored before the event is raised, so handlers read the new value
                // through Value.
                m_strValue = value;
                // The null check means assigning Value does not throw when no handler is
                // subscribed.
                if (AfterValueChanged != null)
                {
                    AfterValueChanged(this, new EventArgs());
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return m_enabled;
            }
            set
            {
                m_enabled = value;

                // Only enabling clears DisablingConfigFeature; disabling leaves it as it was, so
                // callers set it themselves.
                if (value == true)
                    DisablingConfigFeature = null;
            }
        }

        public IConfigFeature DisablingConfigFeature { get; set; }

        public bool Logical { get; set; }


        public bool Valid
        {
            get { return m_valid; }
            set { m_valid = value; }
        }

        public string ValidValue
        {
            get { return m_validValue; }
            set { m_validValue = value; }
        }

        #endregion



        /// <summary>
        /// Constructor.
        /// </summary>
        public ConfigFeature()
        {
            m_strKey = "";
            m_strValue = "";
        }

        /// <summary>
        /// Constructor with parameters.
        /// </summary>
        /// <param name="key">identifier string.</param>
        /// <param name="value">value string.</param>
        public ConfigFeature(string key, string value)
        {
            // Unlike the parameterless constructor, a null key or value is stored as null rather
            // than an empty string.
            m_strKey = key;
            m_strValue = value;
        }


        public IConfigFeature GetCopy()
        {
            // The copy sets its fields directly, so no AfterValueChanged is raised and no
            // subscribers carry over; Enabled and Valid start as true.
            ConfigFeature configFeature = new ConfigFeature();

            configFeature.m_strKey = m_strKey;
            configFeature.m_strValue = m_strValue;

            return configFeature;
        }
    }

    #endregion Class
}
