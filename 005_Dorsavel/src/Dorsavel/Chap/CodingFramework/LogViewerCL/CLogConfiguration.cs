using Cfw.Logging;
using System;


namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
    /// <summary>
    /// Manages the configuration of the logging functionality.
    /// The configuration can change during runtime, new log files are created.
    ///
    /// Warning: Do not change the configuration during Logging!!
    /// * Changing the LoggingFilter will not filter any data in the currently 
    ///  used log file.
    /// * Logging from another thread just while changing the configuration,
    ///  the new settings might get lost!
    /// </summary>
    public class CLogConfiguration
    {
        /// <summary>
        /// The log level at which the contents of the buffer is flushed to file.
        /// Changing flush level to 0 flushes buffer immediately.
        /// </summary>
        public ulong FlushLevel
        {
            set
            {
                m_flushLevel = value;
                // Every setter pushes all four cached settings, not just the changed one. A value
                // changed in the logger by other code since this object read it is overwritten
                // with the cached value.
                WriteLoggerSettings();
            }
            get
            {
                return m_flushLevel;
            }
        }

        /// <summary>
        ///  The maximum size of log files on disk.
        ///  Setting the file size to 0 will result in only one file, which will grow infinitely
        ///  during an appilcation session.
        ///  Changing file size during a session will limit the size of the actual logging file!
        /// </summary>
        public ulong MaxFileSize
        {
            set
            {
                m_maxFileSize = value;
                WriteLoggerSettings();
            }
            get
            {
                return m_maxFileSize;
            }
        }

        /// <summary>
        /// The directory, where the log files are. 
        /// </summary>
        public string FileLocation
        {
            get
            {
                return m_fileLocation;
            }
        }

        /// <summary>
        /// Specifies, how TL entries will be filtered.
        /// NONE: None of the messages is blocked.
        /// CATEGORY: The messages are filtered according to the Category-Bitmask
        /// </summary>
        public CFilter FilterType
        {
            set
            {
                m_filterType = value;
                WriteLoggerSettings();
            }
            get
            {
                return m_filterType;
            }
        }

        /// <summary>
        /// Category-Bitmask. Will be used when FIterType is set to CATEGORY
        /// </summary>
        public uint CategoryMask
        {
            set
            {
                m_categoryMask = value;
                WriteLoggerSettings();
            }
            get
            {
                return m_categoryMask;
            }
        }

        // this class contains the filter-specific information
        public class CFilter
        {
            // enum, that determines, which options will be available
            public enum TFilter
            {
                None,
                Category
            }
            // storage of filter-specific settings
            private CLogConfiguration.CFilter.TFilter m_filter;

            /// <summary>
            /// Specify, that no messages will be filtered.
            /// </summary>
            public bool TypeNone
            {
                get
                {
                    return m_filter == TFilter.None;
                }
                set
                {
                    m_filter = value ? TFilter.None : TFilter.Category;
                }
            }

            /// <summary>
            /// Specify, that messages are filtered by category-mask
            /// </summary>
            public bool TypeCategory
            {
                get
                {
                    return m_filter == TFilter.Category;
                }
                set
                {
                    m_filter = value ? TFilter.Category : TFilter.None;
                }
            }

            public TFilter Filter 
            {
                get
                {
                    return m_filter;
                }
            }

            public CFilter(uint filter_type)
            {
                // Only 0 and 1 are recognised. Any other value leaves m_filter at its default,
                // which is None because None is the first enum member, so 5 gives None.
                switch (filter_type)
                {
                    case 0:
                        m_filter = TFilter.None;
                        break;

                    case 1:
                        m_filter = TFilter.Category;
                        break;
                }
            }

            public CFilter(TFilter filter_type)
            {
                m_filter = filter_type;
            }

            /// <summary>
            /// Conversion operator from UInt32 to CFilter
            /// </summary>
            /// <param name="aConfig">Conversion input parameter</param>
            /// <returns>Return of conversion operator</returns>
            public static implicit operator CFilter(UInt32 aConfig)
            {
                return new CFilter(aConfig);
            }

            public static implicit operator CFilter(CFilter.TFilter aFilter)
            {
                return new CFilter(aFilter);
            }

            public static implicit operator UInt32(CFilter filter)
            {
                // Category is the only value besides None, so anything that is not None converts
                // to 1. Together with the UInt32 constructor this makes None and 0, and Category
                // and 1, round-trip. A null CFilter cannot be converted, because reading Filter on
                // it throws.
                if(filter.Filter == CFilter.TFilter.None)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Constructor of configuration class
        /// </summary>
        public CLogConfiguration()
        {
            // create an instance of the logger, in order to read / modify the current settings
            m_logger = new CLogger();

            // read the values from the current logging configuration
            ReadLoggerSettings();

        }

        ~CLogConfiguration()
        {

        }

        /// <summary>
        /// Read the settings from the logging library
        /// </summary>
        protected void ReadLoggerSettings()
        {
            // flushing behaviour
            m_flushLevel = m_logger.GetFlushLevel();

            m_maxFileSize = m_logger.GetMaxFileSize();

            // filtering
            m_filterType = m_logger.GetFilterType();
            m_categoryMask = m_logger.GetCategoryMask();

            // where are the log file(s) written to
            m_fileLocation = m_logger.GetLogDirectory();
        }

        /// <summary>
        /// Writes the timeline-settings stored in the cache to the underlying logging library
        /// </summary>
        protected void WriteLoggerSettings()
        {
            // flushing behaviour
            m_logger.SetFlushLevel(m_flushLevel);

            // file limit
            m_logger.SetMaxFileSize(m_maxFileSize);

            // filtering
            m_logger.SetFilterType(m_filterType);
            // CategoryMask is always sent, even when the filter is None.
            m_logger.SetCategoryMask(m_categoryMask);
        }

        /// <summary>
        /// These fields cache the logger's settings and are filled in the constructor. Since each
        /// write sends all four settings together, they must be read first, or the first setter
        /// would send default zeros for the settings it did not touch.
        /// </summary>
        ulong m_flushLevel;
        ulong m_maxFileSize;
        /// <summary>
        /// This is read only once, in ReadLoggerSettings, and has no setter. It is never written
        /// back, so a directory change in the logger after construction is not seen here.
        /// </summary>
        string m_fileLocation;
        CFilter m_filterType;

        uint m_categoryMask;
        /// <summary>
        /// The field is typed as the interface. The constructor creates the CLogger instance that
        /// every read and write goes through.
        /// </summary>
        ILogger m_logger;
    }
}
