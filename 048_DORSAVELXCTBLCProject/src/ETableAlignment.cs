/*
 * Lists table alignments whose values 0 to 3 are indexes, not byte counts.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum ETableAlignment
   {
      /// <summary>
      /// Shifting 2 left by the value gives the byte count: for example, Alignment8Byte is 2, and 2
      /// &lt;&lt; 2 is 8.
      /// </summary>
      Alignment2Byte,
      Alignment4Byte,
      Alignment8Byte,
      Alignment16Byte,
      eETAEightBytes = Alignment8Byte,
      eETAFourBytes = Alignment4Byte,
      eETASixteenBytes = Alignment16Byte,
      eETATwoBytes = Alignment2Byte,
      AlignTo2Bytes = Alignment2Byte,
      AlignTo4Bytes = Alignment4Byte,
      AlignTo8Bytes = Alignment8Byte,
      AlignTo16Bytes = Alignment16Byte,
   }
}
