using System;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Stores wait and ready patterns for the coldstart handshake, each as a numeric array and as a
   /// hex string.
   /// </summary>
   public interface IColdstartHandshake : IModifiable
   {
      /// <summary>
      /// The address of the coldstart handshake pattern.
      /// </summary>
      UInt64 CSPatternAddress { get; set; }

      /// <summary>
      /// The coldstart handshake pattern, which represents a "wait" signal. A maximum of 5 u32 values is allowed.
      /// </summary>
      UInt32[] CSWaitPattern {  get; set; }

      /// <summary>
      /// The coldstart handshake pattern, which represents a "ready" signal. A maximum of 5 u32 values is allowed.
      /// </summary>
      UInt32[] CSReadyPattern {  get; set; }

      /// <summary>
      /// Sets the coldstart handshake pattern, which represents a "wait" signal.
      /// </summary>
      /// <param name="pattern">Hex values. The maximum number of values is <see cref="MaximumHexValuesPerMessage"/>. Each value must be separated by a blank.</param>
      void SetWaitPattern(string pattern);

      /// <summary>
      /// Sets the coldstart handshake pattern, which represents "ready" signal.
      /// </summary>
      /// <param name="pattern">Hex values. The maximum number of values is <see cref="MaximumHexValuesPerMessage"/>. Each value must be separated by a blank.</param>
      void SetReadyPattern(string pattern);

      /// <summary>
      /// Returns the coldstart handshake pattern, which represents a "wait" signal.
      /// </summary>
      string GetWaitPattern();

      /// <summary>
      /// Returns the coldstart handshake pattern, which represents a "ready" signal.
      /// </summary>
      string GetReadyPattern();

      /// <summary>
      /// Writes the handshake into the data model. Populate below is the reverse direction.
      /// </summary>
      void ExtractData(ETK_XETK_DATA ohiData);
      void Populate(ETK_XETK_DATA ohiData);
   }
}
