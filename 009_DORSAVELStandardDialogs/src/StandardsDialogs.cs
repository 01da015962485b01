namespace DORSAVEL.StandardDialogs
{
    #region Using
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Xml;
    using System.Reflection;
    using Resources;
    #endregion

    /// <summary>
    /// Fixed RGB values used for the dialog styling; each getter builds a new Color on every
    /// access.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal static class DORSAVELColorProvider
    {
        public static Color Grey
        {
            get { return Color.FromArgb(228, 233, 237); }
        }
        public static Color Red
        {
            get { return Color.FromArgb(189, 5, 81); }
        }
        public static Color LightBlue
        {
            get { return Color.FromArgb(112, 203, 243); }
        }
        public static Color Blue
        {
            get { return Color.FromArgb(22, 66, 147); }
        }
        public static Color Yellow
        {
            get { return Color.FromArgb(249, 177, 0); }
        }
        public static Color Green
        {
            get { return Color.FromArgb(0, 153, 102); }
        }
        public static Color Cyan
        {
            get { return Color.FromArgb(0, 158, 224); }
        }
        public static Color White
        {
            get { return Color.FromArgb(255, 255, 255); }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    internal static class AppTypeTranslator
    {
        /// <summary>
        /// Display names for types whose enum name differs from the shown name; any type not listed
        /// falls back to its enum name.
        /// </summary>
        private static readonly Dictionary<EApplicationDialogType, String> m_NameDict = new Dictionary<EApplicationDialogType, string>()
        {
            {EApplicationDialogType.SCODE,  "SCODE Workbench"},
            {EApplicationDialogType.ES85X,  "ES85X Configuration Tool"},
            {EApplicationDialogType.HSP,    "HSP Update Tool"},
            {EApplicationDialogType.RDE,    "INCA-RDE"},
            {EApplicationDialogType.INTECRIO_RLINK, "INTECRIO-RLINK"},
            {EApplicationDialogType.ASCET_DEV,    "ASCET-DEVELOPER"},
            {EApplicationDialogType.EE,     "Experiment Environment"},
            {EApplicationDialogType.LABCAR_SC, "Solution Configurator"},
            {EApplicationDialogType.ETK,  "ETK Configuration Tool" },
            {EApplicationDialogType.FLOW, "INCA-FLOW" },
            {EApplicationDialogType.DCC,   "Daisy Chain Configuration Tool" }
        };

        /// <summary>
        /// Maps types that reuse another product's settings onto that product; for example
        /// BUSMASTER is treated as INCA and DTB as ASCET.
        /// </summary>
        private static readonly Dictionary<EApplicationDialogType, EApplicationDialogType> m_CompatDict = new Dictionary<EApplicationDialogType, EApplicationDialogType>()
        {
            {EApplicationDialogType.EHOOKS_MCD, EApplicationDialogType.EHOOKS},
            {EApplicationDialogType.EHOOKS_SE, EApplicationDialogType.EHOOKS},
            {EApplicationDialogType.BUSMASTER,  EApplicationDialogType.INCA},
            {EApplicationDialogType.DTB,    EApplicationDialogType.ASCET}
        };

        /// <summary>
        /// Never returns null: an unlisted type yields its enum name, so ES85X gives "ES85X
        /// Configuration Tool" while INCA gives "INCA".
        /// </summary>
        public static String GetAppName(EApplicationDialogType type)
        {
            String stringOut;
            if (m_NameDict.TryGetValue(type, out stringOut))
            {
                return stringOut;
            }
            else
            {
                return type.ToString();
            }
        }

        /// <summary>
        /// Types without an entry are returned unchanged, so the mapping is applied only once and
        /// never chained.
        /// </summary>
        public static EApplicationDialogType GetCompatAppType(EApplicationDialogType type)
        {
            EApplicationDialogType applicationDialogTypeOut;
            if (m_CompatDict.TryGetValue(type, out applicationDialogTypeOut))
            {
                return applicationDialogTypeOut;
            }
            else
            {
                return type;
            }
        }

        /// <summary>
        /// Prefixes the localized company string and a space; for HSP the result is that string
        /// followed by " HSP Update Tool".
        /// </summary>
        public static String GetOfficialAppName(EApplicationDialogType type)
        {
            return StringResource.DORSAVEL + " " + GetAppName(type);
        }


    }

    /// <summary>
    /// This class is for internal use only and for backward compatibility only.
    /// This class contains static properties to read the effective support information of the different customer's regions.
    /// </summary>
    /// <remarks>
    /// The backward compatibility to the VB6 Help about library must be retained and therefore this class and its methods are still existing.
    /// </remarks>
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class SupportInformation
    {
        #region Declarations
        /// <summary>
        /// Is used to access the support information xml in a later step.
        /// </summary>
        internal static XmlDocument xmlDoc;

        #endregion

        #region Constructor

        /// <summary>
        /// Static constructor to set up the contact information on application startup.
        /// </summary>
        static SupportInformation()
        {
            // Loaded once per process from the embedded resource; if the resource is absent the
            // stream is null and loading throws, which makes every later use of this class fail
            // with a type initialization error.
            xmlDoc = new XmlDocument();
            //get the support info data from the XML
            xmlDoc.Load(Assembly.GetExecutingAssembly().GetManifestResourceStream("DORSAVEL.StandardDialogs.Resources.SupportInfo.xml"));

        }
        #endregion
        #region Methods (2)

        /// <summary>
        /// Returns the Support Contact Information for a specified location.
        /// </summary>
        /// <param name="specifiedLocation">String containing the location abbreviation of the location to get the support information for.</param>
        /// <returns>SupportContactInformation.</returns>
        private static SupportContactInformation GetInfoFromXML(string specifiedLocation)
        {
            //initialize the contact information with default values.
            SupportContactInformation returnContactInfo = new SupportContactInformation(specifiedLocation, "", "");
            // Any failure, such as an unknown location, a missing DEFAULT contact or a missing
            // child element, is swallowed, and the caller then gets the location with empty phone
            // and e-mail.
            try
            {
                // Turns an empty document into an exception so that it takes the same empty-result
                // path as any other lookup failure.
                if (xmlDoc.DocumentElement == null)
                    throw new NullReferenceException("The embedded resource file couldn't be loaded.");

                //get the default contact node of the specified location
                XmlNode SupportContactInfoNode = xmlDoc.SelectNodes("//Subsidiary[SDLocation='" + specifiedLocation + "']/ContactInfo/Contact[@name='DEFAULT']")[0];

                // Indexing [0] on an empty node list returns null, so an unknown location fails
                // here and falls through to the empty result.
                returnContactInfo.Email = SupportContactInfoNode["SupportContactEmail"].InnerText;
                returnContactInfo.Phone = SupportContactInfoNode["SupportContactPhone"].InnerText;

                //loop through the special entries for specific products and overwrite the standard support information.
                foreach (XmlNode node in xmlDoc.SelectNodes("//Subsidiary[SDLocation='" + specifiedLocation + "']/ContactInfo/Contact[@name!='DEFAULT']"))
                {

                    // The type name plus a trailing comma is searched for, so every entry in
                    // ProductList must end with a comma, including the last; "INCA," also matches
                    // inside "XINCA,". When several special contacts match, the last one in
                    // document order wins.
                    if (node["ProductList"].InnerText.Contains(SupportInformation.ApplicationType.ToString() + ","))
                    {
                        returnContactInfo.Email = node["SupportContactEmail"].InnerText;
                        returnContactInfo.Phone = node["SupportContactPhone"].InnerText;
                    }
                }
            }
            catch (Exception)
            {
            }

            //return the structure with all information to the calling form.
            return returnContactInfo;
        }

        #endregion
        #region Properties (2)

        /// <summary>
        /// Language The current language.
        /// </summary>
        /// <value>The language.</value>
        public static ELanguageType Language { get; set; }

        /// <summary>
        /// ApplicationType The current application type.
        /// </summary>
        /// <value>The type of the application.</value>
        public static EApplicationDialogType ApplicationType { get; set; }
        #endregion

        #region Locations

        /// <summary>
        /// Location_Europe contains phone/e-mail information.
        /// </summary>
        /// <value>The location_ europe.</value>
        public static Location Location_Europe { get { return GetLocation("Europe"); } }

        /// <summary>
        /// Location_FrBeLux contains phone/e-mail information.
        /// </summary>
        /// <value>The location_ fr be lux.</value>
        public static Location Location_FrBeLux { get { return GetLocation("FrBeLux"); } }

        /// <summary>
        /// Location_Japan contains phone/e-mail information.
        /// </summary>
        /// <value>The location_ japan.</value>
        public static Location Location_Japan { get { return GetLocation("Japan"); } }

        /// <summary>
        /// Location_Korea contains phone/e-mail information.
        /// </summary>
        /// <value>The location_ korea.</value>
        public static Location Location_Korea { get { return GetLocation("Korea"); } }

        /// <summary>
        /// Location_China contains phone/e-mail information.
        /// </summary>
        /// <value>The location_ china.</value>
        public static Location Location_China { get { return GetLocation("China"); } }

        /// <summary>
        /// Location_Brazil contains phone/e-mail information.
        /// </summary>
        /// <value>The location_ brazil.</value>
        public static Location Location_Brazil { get { return GetLocation("Brazil"); } }

        /// <summary>
        /// Location_USA contains phone/e-mail information.
        /// </summary>
        /// <value>The location_ USA.</value>
        public static Location Location_USA { get { return GetLocation("USA"); } }

        /// <summary>
        /// Location_India contains phone/e-mail information.
        /// </summary>
        /// <value>The location_ india.</value>
        public static Location Location_India { get { return GetLocation("India"); } }
        #endregion

        #region Methods (1)

        /// <summary>
        /// Function GetLocation is used with the static method of the same name to get information for creating regionaly specific Location instances of the support tool.
        /// This function is internally used to create the standard regional support tools.
        /// </summary>
        /// <param name="specifiedLocation">The specified location.</param>
        /// <returns></returns>
        public static Location GetLocation(string specifiedLocation)
        {
            // Never returns null; a failed lookup gives a Location with empty phone and e-mail.
            return new Location(GetInfoFromXML(specifiedLocation));
        }
        #endregion

        /// <summary>
        /// This structure is used as a result set of the GetInfoFromXML method.
        /// It is used as the return type of the GetInfoFromXML method and is a wrapper to
        /// keep the three returned values together.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public class SupportContactInformation
        {
            #region Declarations

            /// <summary>
            /// Specified the location.
            /// </summary>
            public string Location;

            /// <summary>
            /// This property contains the phone number for a specific location.
            /// </summary>
            public string Phone;

            /// <summary>
            /// This property contains a support email address for a specific location.
            /// </summary>
            public string Email;

            #endregion
            #region Constructor

            /// <summary>
            /// SupportContactInformation contains the location (specified by an abbriviation 'USA' for United States of America),
            /// phone and email information.
            /// </summary>
            /// <param name="Location">Location.</param>
            /// <param name="Phone">Phone.</param>
            /// <param name="Email">Email.</param>
            public SupportContactInformation(string Location, string Phone, string Email)
            {
                this.Location = Location;
                this.Phone = Phone;
                this.Email = Email;
            }
            #endregion
        };
    };


    /// <summary>
    /// This class is for internal use only and for backward compatibility only.
    /// This class contains all relevant information to use DORSAVEL support.
    /// It is used in combination with the SupportInfo.xml file to enabled different customer support options.
    /// </summary>
    /// <remarks>
    /// The backward compatibility to the VB6 Help about library must be retained and therefore this class and its methods are still existing.
    /// </remarks>
    [System.Runtime.InteropServices.ProgId("DORSAVEL.StandardDialogs.Location")]
    [System.Runtime.InteropServices.Guid("17246EDE-1452-400e-B1D5-C872A55F0672")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Location : ILocation
    {
        #region Declarations (2)
        /// <summary>
        /// Start as empty strings only for the parameterless constructor; the other constructors
        /// may store null if null is passed in.
        /// </summary>
        private string m_Phone = string.Empty;
        private string m_EMail = string.Empty;
        #endregion
        #region Constructors
        /// <summary>
        /// Location Information contains phone/e-mail information.
        /// </summary>
        /// <param name="phone">Phone information.</param>
        /// <param name="email">Email information.</param>
        public Location(string phone, string email)
        {
            m_Phone = phone;
            m_EMail = email;
        }

        /// <summary>
        /// Location contains phone/e-mail information.
        /// </summary>
        /// <param name="info">SupportContactInformation.</param>
        public Location(SupportInformation.SupportContactInformation info)
        {
            // Copies only phone and e-mail; the location name held in info is not kept.
            m_Phone = info.Phone;
            m_EMail = info.Email;
        }

        /// <summary>
        /// Location contains phone/e-mail information.
        /// </summary>
        public Location()
        {
        }
        #endregion
        #region Properties (2)

        /// <summary>
        /// Gets or sets the Phone.
        /// This property contains the phone number for a specific location.
        /// </summary>
        /// <value>The phone.</value>
        public string Phone { get { return m_Phone; } set { m_Phone = value; } }

        /// <summary>
        /// Gets or sets the location specific support e-mail address.
        /// This property contains a support email address for a specific location.
        /// </summary>
        /// <value>The email.</value>
        public string Email { get { return m_EMail; } set { m_EMail = value; } }
        #endregion
    }
}
