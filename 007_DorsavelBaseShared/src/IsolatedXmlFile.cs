/*
 * Opens XML readers and writers over files in the current user's assembly-scoped isolated storage.
 * Each method logs the exceptions it catches and returns null instead of throwing, so callers must
 * check for null and close what they get.
 */
using System;
using System.IO.IsolatedStorage;
using System.Xml;
using System.IO; // file streams
using System.Text; // encoding from byte

namespace Dorsavel.Base.Shared
{
   /// <summary>
   /// public class containing only static methods
   /// </summary>
   public sealed class IsolatedXmlFile
   {
      /// <summary>
      /// All members are static, so no instance is ever created.
      /// </summary>
      private IsolatedXmlFile()
      { }

      public static XmlTextReader GetXmlReader(string fName)
      {
         IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForAssembly();
         XmlTextReader reader = null;

         string fileName = fName;
         try
         {
            IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(fileName, FileMode.Open, FileAccess.ReadWrite, storage);
            // An empty file gives no reader: the stream is closed and null is returned.
            if (fileStream.Length > 0)
            {
               reader = new XmlTextReader(fileStream);
               // A null resolver stops the reader from fetching external resources such as DTDs.
               reader.XmlResolver = null;
            }
            else
            {
               fileStream.Close();
            }
         }
         catch (FileNotFoundException e)
         {
            Logger.LogException(e);
         }
         catch (ArgumentNullException ae)
         {
            Logger.LogException(ae);
         }
         catch (ArgumentException ae)
         {
            Logger.LogException(ae);
         }
         return reader;
      }

      public static XmlTextWriter CreateXmlWriter(string fileName)
      {
         XmlTextWriter writer = null;
         IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForAssembly();
         try
         {
            // FileMode.Create replaces any existing file of that name, and the output is UTF-8.
            writer = new XmlTextWriter(new IsolatedStorageFileStream
               (fileName, FileMode.Create, FileAccess.ReadWrite, storage), Encoding.UTF8);
         }
         catch (FileNotFoundException e)
         {
            Logger.LogException(e);
         }
         catch (ArgumentNullException ae)
         {
            Logger.LogException(ae);
         }
         catch (ArgumentException ae)
         {
            Logger.LogException(ae);
         }
         return writer;
      }
   }
}
