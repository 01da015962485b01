/*
 * Keeps per-raster ECU properties: an Enabled flag, a core performance object, and four flags
 * named for 8, 16, 32 and 64 bits. Populate reads them from the raster's specific data block after
 * resetting everything. ExtractData writes them back only while Enabled is set. In the data the
 * four flags travel as an array of NOT_ALLOWED_BITS values, which is turned into booleans on the
 * way in and rebuilt from them on the way out.
 */
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Base class of the specific information for XCP via the A2L parser.
   /// </summary>
   public class RasterEcuProperty : Modifiable, IRasterEcuProperty
   {
      #region Member variables

      private bool enabled;
      private ICorePerformance performance;

      private bool notAllowed8;
      private bool notAllowed16;
      private bool notAllowed32;
      private bool notAllowed64;

      #endregion

      #region Construction

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="parent">The raster that owns this raster's ECU properties.</param>
      public RasterEcuProperty(IModifiable parent)
      {
         // The inherited controller is owned by this object and parented to the raster passed in.
         // The performance object is created with this object only after that setup.
         ModificationController.Owner = this;
         ModificationController.Parent = parent;
         performance = new CorePerformance(this);
      }

      #endregion

      #region IRasterEcuProperty Members

      /// <see cref="IRasterEcuProperty.Enabled"/>
      public bool Enabled
      {
         get
         {
            return this.enabled;
         }
         set
         {
            // Unlike the NotAllowed setters, this one neither compares the value nor sets the
            // Modified flag.
            this.enabled = value;
         }
      }

      /// <see cref="IRasterEcuProperty.Performance"/>
      public ICorePerformance Performance
      {
         get
         {
            return this.performance;
         }
      }

      /// <see cref="IRasterEcuProperty.NotAllowed8Bits"/>
      public bool NotAllowed8Bits
      {
         get
         {
            return this.notAllowed8;
         }
         set
         {
            if (notAllowed8 != value)
            {
               notAllowed8 = value;
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IRasterEcuProperty.NotAllowed16Bits"/>
      public bool NotAllowed16Bits
      {
         get
         {
            return this.notAllowed16;
         }
         set
         {
            if (notAllowed16 != value)
            {
               notAllowed16 = value;
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IRasterEcuProperty.NotAllowed32Bits"/>
      public bool NotAllowed32Bits
      {
         get
         {
            return this.notAllowed32;
         }
         set
         {
            if(notAllowed32 != value)
            {
               notAllowed32 = value;
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IRasterEcuProperty.NotAllowed64Bits"/>
      public bool NotAllowed64Bits
      {
         get
         {
            return this.notAllowed64;
         }
         set
         {
            if (notAllowed64 != value)
            {
               notAllowed64 = value;
               ModificationController.Modified = true;
            }
         }
      }
      #endregion

      #region Methods

      /// <summary>
      /// Populates the data from the a2l file.
      /// </summary>
      /// <param name="specific">Specific XCP data.</param>
      public void Populate(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specific)
      {
         // Every value is reset before reading. Data without ECU_PROPERTY therefore leaves the
         // object disabled, with zero performance and no flags, instead of keeping old values.
         // Fields are written directly, so Populate sets no Modified flag.
         this.enabled = false;
         this.performance.CoreNumber = 0;
            performance.VariablesPerSecond = 0;
            performance.BytesPerSecond = 0;
         notAllowed8 = false;
         notAllowed16 = false;
         notAllowed32 = false;
         notAllowed64 = false;
         if (specific.ECU_PROPERTY != null)
         {
            if (specific.ECU_PROPERTY.PERFORMANCE != null)
            {
               this.performance.CoreNumber = specific.ECU_PROPERTY.PERFORMANCE.CORE;
                    performance.VariablesPerSecond = specific.ECU_PROPERTY.PERFORMANCE.VARIABLES_PERSECOND;
                    performance.BytesPerSecond = specific.ECU_PROPERTY.PERFORMANCE.BYTES_PERSECOND;
            }

            if (specific.ECU_PROPERTY.NOT_ALLOWED_BITS != null)
            {
               foreach (NOT_ALLOWED_BITS forbiddenBits in specific.ECU_PROPERTY.NOT_ALLOWED_BITS)
               {
                  // Each listed value sets one flag. A repeated value sets the same flag again,
                  // and values other than these four are ignored.
                  if (forbiddenBits == NOT_ALLOWED_BITS.NOT_ALLOWED_8_BITS)
                  {
                     notAllowed8 = true;
                  }
                  else if (forbiddenBits == NOT_ALLOWED_BITS.NOT_ALLOWED_16_BITS)
                  {
                     notAllowed16 = true;
                  }
                  else if (forbiddenBits == NOT_ALLOWED_BITS.NOT_ALLOWED_32_BITS)
                  {
                     notAllowed32 = true;
                  }
                  else if (forbiddenBits == NOT_ALLOWED_BITS.NOT_ALLOWED_64_BITS)
                  {
                     notAllowed64 = true;
                  }
               }
            }
            // Enabled depends only on ECU_PROPERTY being present, even when it has neither
            // PERFORMANCE nor NOT_ALLOWED_BITS.
            this.enabled = true;
         }
      }

      /// <summary>
      /// Pushes data to the OHI file.
      /// </summary>
      /// <param name="specific">Specific XCP data.</param>
      public void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specific)
      {
         // While disabled, the specific block is left untouched.
         if (this.enabled)
         {
            // Missing containers are created first, so the performance values always have a place
            // to be written.
            if (specific.ECU_PROPERTY == null)
            {
               specific.ECU_PROPERTY = new RASTERSRASTERQP_BLOBETK_XETK_SPECIFICECU_PROPERTY();
            }
            if (specific.ECU_PROPERTY.PERFORMANCE == null)
            {
               specific.ECU_PROPERTY.PERFORMANCE = new RASTERSRASTERQP_BLOBETK_XETK_SPECIFICECU_PROPERTYPERFORMANCE();
            }
            specific.ECU_PROPERTY.PERFORMANCE.CORE = this.performance.CoreNumber;
            specific.ECU_PROPERTY.PERFORMANCE.VARIABLES_PERSECOND = performance.VariablesPerSecond;
            specific.ECU_PROPERTY.PERFORMANCE.BYTES_PERSECOND = performance.BytesPerSecond;
            
            // The array is rebuilt in the fixed order 8, 16, 32, 64. With only the 16 and 64 flags
            // set it becomes NOT_ALLOWED_16_BITS followed by NOT_ALLOWED_64_BITS.
            var forbiddenTypes = new System.Collections.Generic.List<NOT_ALLOWED_BITS>();
            if (notAllowed8)
            {
               forbiddenTypes.Add(NOT_ALLOWED_BITS.NOT_ALLOWED_8_BITS);
            }
            if (notAllowed16)
            {
               forbiddenTypes.Add(NOT_ALLOWED_BITS.NOT_ALLOWED_16_BITS);
            }
            if (notAllowed32)
            {
               forbiddenTypes.Add(NOT_ALLOWED_BITS.NOT_ALLOWED_32_BITS);
            }
            if (notAllowed64)
            {
               forbiddenTypes.Add(NOT_ALLOWED_BITS.NOT_ALLOWED_64_BITS);
            }
            //Export ONLY if any is set
            if (forbiddenTypes.Count > 0)
            {
               if (specific.ECU_PROPERTY == null)
               {
                  specific.ECU_PROPERTY = new RASTERSRASTERQP_BLOBETK_XETK_SPECIFICECU_PROPERTY();
               }
               // This is reached only when at least one flag is set. With no flag set the field is
               // not assigned, so an array already in the block stays as it was.
               specific.ECU_PROPERTY.NOT_ALLOWED_BITS = forbiddenTypes.ToArray();
            }
         }
      }
      #endregion
   }
}
