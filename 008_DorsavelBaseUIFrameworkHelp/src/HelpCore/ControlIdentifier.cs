using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    [ComVisible(true)]
    public struct ControlIdentifier
    {
        #region fields
        
        public static readonly String DEFAULT_NS = "<default>"; // how to represent the default namespace

        public String Name;                 // the name of the Control in the User Interface ( can be <unnamed> if A User Interface control doesn't have a name property )
        public string HelpNamespace;        // the namespace of the help document, empty string is the default help namespace
        public String Type;                 // the Control class type ( like System.Windows.Form.TextBox or MyControl.MyTextBox ) String.Empty = invalid Type
        public String GrabberPrefix;        // Prefix for Grab name, String.Empty = invalid prefix


        /// <summary>
        /// Returns an empty ControlIdentifier
        /// </summary>
        public static ControlIdentifier DEFAULTS
        {
            get
            {
                // Every field must be assigned before this struct local can be returned.
                ControlIdentifier lCi;
                lCi.GrabberPrefix = String.Empty;
                lCi.HelpNamespace = DEFAULT_NS;
                lCi.Name = String.Empty;                
                lCi.Type = String.Empty;
                return lCi;
            }
        }



        #endregion

        #region public properties

        /// <summary>
        /// Constructs a human readable name
        /// from the ControlIdentifier
        /// </summary>
        public String FullName
        {
            get
            {
                // Type is not part of the name. For example, prefix "Main", Name "txtUser" and
                // namespace "Orders" give "Main::txtUser[Orders]"; with the default namespace the
                // result is "Main::txtUser".
                String lFullName = String.Empty;

                if (!String.IsNullOrEmpty(GrabberPrefix))
                {
                    lFullName = GrabberPrefix + "::";
                }

                lFullName += Name;

                // An empty namespace and DEFAULT_NS are both left out, so identifiers that differ
                // only in this way get the same full name and compare equal.
                if(!String.IsNullOrEmpty(HelpNamespace) && !DEFAULT_NS.Equals(HelpNamespace))
                {
                    lFullName += "[" + HelpNamespace + "]";
                }

                return lFullName;
            }
        }

        #endregion

        #region public member methods


        public override bool Equals(object obj)
        {
            if (obj is ControlIdentifier)
            {
                // This is an ordinal, case-sensitive comparison of full names, so Type is ignored.
                // A null or non-ControlIdentifier obj returns false.
                return this.FullName.Equals(((ControlIdentifier)obj).FullName);
            }
            return false;
        }

        #endregion

        #region operators

        public static bool operator ==(ControlIdentifier lhs, ControlIdentifier rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(ControlIdentifier lhs, ControlIdentifier rhs)
        {
            // Defining != by negating == keeps the two operators consistent.
            return !(lhs == rhs);
        }
        #endregion
    }
}
