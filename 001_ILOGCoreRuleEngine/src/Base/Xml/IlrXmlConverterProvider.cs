/*
 * Hands a component's converters to a caller by adding them to the ArrayList the caller supplies,
 * rather than returning a new list.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Base.Xml
{
    using System.Collections;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrXmlConverterProvider
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void DeclareConverters(ArrayList converterList);
    }
}
