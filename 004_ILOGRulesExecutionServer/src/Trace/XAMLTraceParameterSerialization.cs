using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Markup;

namespace ILOG.Rules.ExecutionServer.Trace
{
    /// <summary>
    /// Defines a XAML serializer for trace service.
    /// </summary>
    public class XAMLTraceParameterSerialization : ITraceParameterSerialization
    {
        #region ITraceParameterSerialization Members

        /// <summary>
        /// Serializes the content of an object into a XAML string.
        /// This method uses XAMLWriter as serializer, so the serialized object must be a 
        /// valid XAML object and its class must respect naming conventions for WCF.
        /// </summary>
        /// <param name="parameter">An object to serialize.</param>
        /// <returns>A string representation of the object for TR logging.</returns>
        public string SerializeObject(object parameter)
        {
            // A null parameter gives null, not an empty string.
            string result = null;
            if(parameter==null)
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
                // Forcing "\n" newlines keeps trace output the same on every platform.
                settings.NewLineChars = "\n";
                using (XmlWriter xmlWriter = XmlWriter.Create(ms, settings))
                {
                    try
                    {
                        XamlWriter.Save(parameter, xmlWriter);
                    }
                    catch (Exception e)
                    {
                        // A serialization failure returns the exception message as the result, so
                        // callers cannot tell it apart from real output.
                        return e.Message;
                    }
                    xmlWriter.Flush();
                    // The writer must be closed before reading the stream, or buffered output
                    // would be missing.
                    xmlWriter.Close();
                    // Construct an UTF-8 encoded string from a Byte array
                    result = new UTF8Encoding().GetString(ms.ToArray());
                }
            }
            return result;
        }

        #endregion
    }
}
