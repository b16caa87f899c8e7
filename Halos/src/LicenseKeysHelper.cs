/*
 * Stores and loads a pair of UInt32 license keys as indented XML in a file under the data path,
 * and checks a key against a root value and a signature. Load and Save open the file and pass the
 * stream to the private XML helpers, which leave closing it to the caller. Both public file
 * methods swallow every exception, so Load returns null on any failure and Save fails silently.
 * ValidateLicenseKey stands alone and reads no file.
 */
using Halos.Data;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace Halos
{
   public static class LicenseKeysHelper
   {
      // Attributes

      private static String     _licenseKeysFilename = String.Empty;


      // Implementation

      private static String LicenseKeysFilename
         {
            get
               {
                  // The path is computed on first use and cached, and it is rebuilt only while the
                  // cached value is blank.
                  if (String.IsNullOrWhiteSpace(_licenseKeysFilename))
                     {
                        _licenseKeysFilename = Path.Combine(DataPathProvider.Instance.GetDataPath(), "LicenseKeys.txt");
                     }
                  return _licenseKeysFilename;
               }
         }

      private static void SerializeLicenseKeys(Stream stream, LicenseKeys licenseKeys)
         {
            XmlWriterSettings settings = new XmlWriterSettings();

            settings.CheckCharacters = true;
            // CloseOutput false keeps the caller's FileStream open when the writer is disposed,
            // and the caller's using block closes it.
            settings.CloseOutput = false;
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.Encoding = System.Text.Encoding.UTF8;
            settings.Indent = true;
            settings.IndentChars = "  ";
            settings.NamespaceHandling = NamespaceHandling.Default;
            settings.NewLineChars = System.Environment.NewLine;
            settings.NewLineHandling = NewLineHandling.Replace;
            settings.NewLineOnAttributes = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(stream, settings))
               {
                  DataContractSerializer  serializer = new DataContractSerializer(typeof(LicenseKeys));
                  serializer.WriteObject(writer, licenseKeys);
               }
         }

      private static LicenseKeys DeserializeLicenseKeys(Stream stream)
         {
            XmlReaderSettings settings = new XmlReaderSettings();

            settings.CheckCharacters = true;
            settings.CloseInput = false;
            settings.ConformanceLevel = ConformanceLevel.Document;
            // A document that contains a DTD makes ReadObject throw, and Load turns that into a
            // null result.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.IgnoreComments = false;
            settings.IgnoreProcessingInstructions = true;
            settings.IgnoreWhitespace = false;
            settings.LineNumberOffset = 0;
            settings.LinePositionOffset = 0;
            settings.MaxCharactersFromEntities = 0;
            settings.MaxCharactersInDocument = 0;
            settings.NameTable = null;
            settings.Schemas = null;
            settings.ValidationFlags = System.Xml.Schema.XmlSchemaValidationFlags.ProcessIdentityConstraints | System.Xml.Schema.XmlSchemaValidationFlags.AllowXmlAttributes;
            settings.ValidationType = ValidationType.None;

            LicenseKeys   licenseKeys;

            using (XmlReader reader = XmlReader.Create(stream, settings))
               {
                  DataContractSerializer  deserializer = new DataContractSerializer(typeof(LicenseKeys));

                  licenseKeys = (LicenseKeys)deserializer.ReadObject(reader);
               }

            return licenseKeys;
         }


      // Interface

      public static LicenseKeys Load()
         {
            LicenseKeys    licenseKeys = null;

            // A missing file, a sharing conflict or malformed XML all end in the empty catch, so
            // callers must expect null.
            try
               {
                  using (FileStream fileStream = new FileStream(LicenseKeysFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                     {
                        licenseKeys = DeserializeLicenseKeys(fileStream);
                     }
               }
            catch (Exception)
               {}

            return licenseKeys;
         }

      public static void Save(LicenseKeys licenseKeys)
         {
            try
               {
                  // FileMode.Create replaces any existing file, and FileShare.None blocks other
                  // readers while it is written.
                  using (FileStream fileStream = new FileStream(LicenseKeysFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                     {
                        SerializeLicenseKeys(fileStream, licenseKeys);
                     }
               }
            catch (Exception)
               {}
         }

      public static Int32 ValidateLicenseKey(UInt32 key, LicenseKeyRoot root, UInt32 signature)
         {
            UInt32 licenseKey = 0;
            // The first check multiplies the root's numeric value by the character code of each
            // decimal digit of signature, then reduces modulo 4294967295 into a UInt32. For root
            // 30 and signature 12 this gives 30 × 49 × 50 = 73500. An exact match returns
            // Int32.MaxValue.
            Double value = (Int32)root;

            foreach (UInt32 character in signature.ToString())
               {
                  value *= character;
               }

            licenseKey = (UInt32)(value % 4294967295.0);

            if (key == licenseKey)
               {
                  return Int32.MaxValue;
               }

            UInt64   userNumber = key;
            UInt64   serverNumber;

            // These two steps bring signature into the range root to 2 × root − 1, so for root 30
            // a signature of 95 becomes 35. factor1 below always lies between 101 and 123.
            signature %= (UInt32)root;
            signature += (UInt32)root;

            UInt64   factor1 = ((UInt32)root) % 23 + 101;

            UInt64   factor2 = 0;
            UInt64   restThnx = 0;

            // serverNumber comes from the current clock, so the result of this second check
            // changes over time.
            serverNumber = (UInt32)(DateTime.Now.Ticks / 864102739137L - 732000);

            // Tries key, then key + 2^32 and key + 2 × 2^32, because the two increments at the end
            // of the loop add 2^32. Each is rearranged by swapping its quotient and remainder by
            // 99321, and six offsets of it are tested.
            for (Int32 i = 0; i < 3; i++)
               {
                  UInt64   sample = (userNumber % 99321) * 99321 + (userNumber / 99321);

                  for (Int32 j = 0; j < 6; j++)
                     {
                        // A candidate divisible by signature gives a quotient q, split as q =
                        // factor2 × factor1 + restThnx. For root 30 (factor1 108) and q 1090,
                        // factor2 = 10 and restThnx = 10.
                        if (sample % signature == 0)
                           {
                              factor2 = sample / signature;
                              restThnx = factor2 % factor1;
                              factor2 /= factor1;

                              if ((restThnx <= 100) && (factor2 <= serverNumber))
                                 {
                                    // With serverNumber 15 in that example, 15 − 10 = 5 < 10, so
                                    // the method returns 10 + 10 − 15 = 5, a value from 1 to
                                    // restThnx. A larger gap below 788 returns 0, and any other
                                    // gap tries the next candidate.
                                    if ((serverNumber - factor2) < restThnx)
                                       {
                                          return (Int32)(factor2 + restThnx - serverNumber);
                                       }
                                    else if ((serverNumber - factor2) < 788)
                                       {
                                          return 0;
                                       }
                                 }
                           }
                        sample += 9864661040;
                     }
                  userNumber += 4294967295;
                  userNumber++;
               }

            return -1;
         }
   }

   /// <summary>
   /// Data contract for the saved file. Both members are optional, are written even when zero, and
   /// keep a fixed order.
   /// </summary>
   [DataContract(Namespace = "http://www.jalmeno.example")]
   public class LicenseKeys
   {
      [DataMember(EmitDefaultValue = true, IsRequired = false, Order = 0)]
      public UInt32 SphereFlashColonies { get; set; }

      [DataMember(EmitDefaultValue = true, IsRequired = false, Order = 1)]
      public UInt32 SphereFlashHalos { get; set; }

      public LicenseKeys()
         {
            // DataContractSerializer does not run this constructor when reading, but a member
            // missing from the file still reads as 0.
            SphereFlashColonies = 0;
            SphereFlashHalos = 0;
         }
   }
}
