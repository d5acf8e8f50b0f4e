using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Xml;
using ILOG.Rules.ExecutionServer.Xu;
using ILOG.Rules.ExecutionServer.Xu.Util;

namespace ILOG.Rules.ExecutionServer.Trace
{
    /// <summary>
    /// Defines a SOA Serializer for trace service.
    /// </summary>
    public class SOATraceParameterSerialization : ITraceParameterSerialization
    {
        #region ITraceParameterSerialization Members

        /// <summary>
        /// Serializes the content of an object as a SOA string.
        /// This method works on any kind of classes.
        /// </summary>
        /// <param name="parameter">An object to serialize.</param>
        /// <returns>A string representation of the object for TR logging.</returns>
        public string SerializeObject(object parameter)
        {
            string result = null;
            if (parameter == null)
            {
                return result;
            }
            using (MemoryStream ms = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "  ";
                settings.OmitXmlDeclaration = true;
                settings.Encoding = new UTF8Encoding(false);
                settings.NewLineChars = "\n";
                using (XmlWriter xmlWriter = XmlWriter.Create(ms, settings))
                {
                    try
                    {
                        ListDictionary types = new ListDictionary();
                        // The type's full name is used as both the element name and the type name.
                        // types collects the types met during serialization.
                        SerializerHelper.SerializeObject(xmlWriter, parameter.GetType().FullName,
                                                         parameter.GetType().FullName, parameter, true, false,
                                                         ref types);
                    }
                    catch (Exception e)
                    {
                        // An error message is returned in place of the output, as in the XAML
                        // serializer.
                        return e.Message;
                    }
                    xmlWriter.Flush();
                    xmlWriter.Close();
                    // Construct an UTF-8 encoded string from a Byte array
                    result = new UTF8Encoding().GetString(ms.ToArray()).Trim();
                }
            }
            return result;
        }

        #endregion
    }
}
