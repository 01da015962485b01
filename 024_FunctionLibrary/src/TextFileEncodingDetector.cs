/*
 * Guesses a file's text encoding in two stages. First, a reader with byte-order-mark detection
 * reports any encoding marked by a BOM. If none is found, each candidate in PrioritizedEncodings
 * is tried in order by decoding the whole file, and the first one that decodes without an error is
 * returned. If every candidate fails, the result falls back to UTF-8.
 */
using System;
using System.IO;
using System.Text;


namespace FunctionLibrary
{
    public static class TextFileEncodingDetector
    {
        /// <summary>
        /// Exception fallbacks make bytes that are invalid for an encoding throw instead of being
        /// quietly replaced, which is what lets a failed decode reject a candidate. Because UTF-8
        /// comes first, an ASCII-only file is reported as UTF-8.
        /// </summary>
        private static readonly Encoding[] PrioritizedEncodings = new []
        {
                Encoding.GetEncoding("utf-8", new EncoderExceptionFallback(), new DecoderExceptionFallback()),
                Encoding.GetEncoding(932, new EncoderExceptionFallback(), new DecoderExceptionFallback()), // Japanese
                Encoding.GetEncoding("utf-16le", new EncoderExceptionFallback(), new DecoderExceptionFallback()),
                Encoding.GetEncoding("utf-16be", new EncoderExceptionFallback(), new DecoderExceptionFallback())
        };


        public static Encoding DetectEncoding(string filePath)
        {
            if (!File.Exists(filePath))
                throw new FileNotFoundException(filePath);

            try
            {
                // get UTF-8 BOM or UTF-16 with BOM only. If not found, returns the default encoding
                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader reader = new StreamReader(stream, Encoding.Default, true, 1024, true))
                    {
                        // The reader only updates CurrentEncoding after it has read once. An empty
                        // file leaves it at Encoding.Default, so the candidate loop runs.
                        reader.Read();

                        // An encoding that differs from the default can only come from a detected
                        // BOM.
                        if (!reader.CurrentEncoding.Equals(Encoding.Default))
                            return reader.CurrentEncoding;
                    }
                }
            }
            catch (Exception)
            {
            }

            foreach (Encoding encoding in PrioritizedEncodings)
            {
                try
                {
                    // BOM detection is off here, so each candidate is judged only on whether it
                    // can decode the bytes.
                    using (StreamReader reader = new StreamReader(filePath, encoding, false))
                    {
                        reader.ReadToEnd();

                        return encoding;
                    }
                }
                catch (DecoderFallbackException)
                {
                }
                catch (Exception)
                {
                }
            }

            // Reached only when every candidate threw while decoding or opening the file.
            return Encoding.UTF8;
        }
    }
}
