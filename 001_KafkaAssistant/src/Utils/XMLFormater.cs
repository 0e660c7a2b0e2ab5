/*
 * Re-indents an XML string: it loads the text into an XmlDocument, saves it through an indenting
 * XmlTextWriter into memory, and reads it back; malformed input makes LoadXml throw.
 */
using System.IO;
using System.Xml;

namespace KafkaAssistant.Utils
{
    public class XMLFormater
    {
        public static string FormatXML(string XMLstring)
        {
            return ConvertXmlDocumentToString(GetXmlDocument(XMLstring));
        }

        private static string ConvertXmlDocumentToString(XmlDocument xmlDocument)
        {
            MemoryStream ms = new MemoryStream();
            XmlTextWriter xtw = new XmlTextWriter(ms, null);
            xtw.Formatting = Formatting.Indented;
            xmlDocument.Save(xtw);

            var streamReader = new StreamReader(ms);
            // Saving leaves the stream at its end, so it is rewound before reading, or ReadToEnd
            // would return nothing.
            ms.Position = 0;
            string formattedString = streamReader.ReadToEnd();
            streamReader.Close();
            ms.Close();

            return formattedString;
        }

        private static XmlDocument GetXmlDocument(string xmlString)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);
            return doc;
        }
    }
}
