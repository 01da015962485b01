using System;
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Core.Logging;
using DORSAVEL.XCT.ASC.ErrorHandling;
using System.Globalization;

namespace DORSAVEL.XCT.BLC.Project
{
	/// <summary>
	/// Static resource service proxy that provides access to all service components,
	/// which are required for current BLC assembly.
	/// </summary>
	public class ServiceProxy : SAFWrapperProvider
	{
		#region Members
		/// <summary>
        /// The logging component represented by the <see cref="ILogging"/> reference.
		/// </summary>
        private static ILogging m_sLogging;
		/// <summary>
        /// The Resource Service component represented by the <see cref="IResourceService"/> reference.
		/// </summary>
		private static IResourceService m_sResourceService;
		/// <summary>
        /// The ErrorBuffer service represented by the <see cref="IErrorBuffer"/> reference.
		/// </summary>
		private static IErrorBuffer m_sErrorBuffer;
        #endregion

		/// <summary>
        /// Instantiates or retrieves the valid <see cref="ILogging"/> instance and returns
		/// its reference.
		/// </summary>
		/// <exception >
		/// Creation exception if referenced instance is null.
		/// </exception>
        public static ILogging Logging
		{
			get
			{
				// Created lazily on first access. If creation fails, the error goes to the default
				// application log and null is returned, and every later access tries again.
				if ( m_sLogging == null )
				{
					try
					{
                        m_sLogging = New<ILogging>("XCT.ASC.Logging" );
					}
					catch ( Exception exc )
					{
                        DefaultApplicationLog.AddEntry(exc.ToString(), MessageType.Error);
					}
				}
				return m_sLogging;
			}
			set
			{
				m_sLogging = value;
			}
		}

		/// <summary>
		/// Instantiates or retrieves the valid <see cref="IResourceService"/> instance and returns
		/// its reference.
		/// </summary>
		/// <exception >
		/// Creation exception if referenced instance is null.
		/// </exception>
		public static IResourceService ResourceService
		{
			get
			{
				if ( m_sResourceService == null )
				{
					try
					{
                        m_sResourceService = New<IResourceService>("Framework.Services.ResourceService");
					}
					catch ( Exception exc )
					{
						// A failure is logged through the Logging property, which may itself be
						// null if logging could not be created.
						Logging.AddEntry( exc.ToString(), LoggingLevel.Default );
					}
				}
				return m_sResourceService;
			}
			set
			{
				m_sResourceService = value;
			}
		}

        /// <summary>
        /// Instantiates or retrieves the valid <see cref="IErrorBuffer"/> instance and returns
		/// its reference.
		/// </summary>
		/// <exception >
		/// Creation exception if referenced instance is null.
		/// </exception>
		public static IErrorBuffer ErrorBuffer
		{
			get
			{
				if ( m_sErrorBuffer == null )
				{
					try
					{
                        m_sErrorBuffer = New<IErrorBuffer>("XCT.ASC.ErrorBuffer");
					}
					catch ( Exception exc )
					{
						Logging.AddEntry( exc );
					}
				}
				return m_sErrorBuffer;
			}
		}

        /// <summary>
        /// Returns a string represention of the value in the internat hexadecimal representation.
        /// </summary>
        /// <param name="value">The value to be represented as hexadecimal string.</param>
        /// <returns>The string represention of the value..</returns>
        public static string GetHexString(IFormattable value)
        {
            // Pads to ten characters including "0x", so eight hex digits. For example, 0x1F
            // becomes 0x0000001F. Longer values are left as they are.
            string hexValue = string.Format("0x{0}", value.ToString("X", CultureInfo.InvariantCulture));
            // Each pass inserts one zero after "0x". A negative count, for values wider than 32
            // bits, skips the loop.
            int leadingZeros = 10 - hexValue.Length;
            for (int cpt = 0; cpt < leadingZeros; cpt++)
            {
                hexValue = hexValue.Replace("0x", "0x0");
            }
            return hexValue;
        }
	}
}
