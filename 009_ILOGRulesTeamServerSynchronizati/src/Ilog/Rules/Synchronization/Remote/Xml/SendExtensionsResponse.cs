namespace Ilog.Rules.Synchronization.Remote.Xml
{
    /// <summary>
    /// The message codes with which the server reports how pushed extension schemas differ from
    /// its own; the differing names come as the message arguments.
    /// </summary>
    public static class SendExtensionsResponse
    {
        /// <summary>
        /// Each code's value is its own name, so a code the server sends can be compared with these
        /// constants directly; changing a value breaks that match.
        /// </summary>
        public const string PROPERTY_NOT_FOUND_IN_SOURCE = "PROPERTY_NOT_FOUND_IN_SOURCE";
        public const string PROPERTY_NOT_FOUND_IN_TARGET = "PROPERTY_NOT_FOUND_IN_TARGET";
        public const string PROPERTY_DEFINITION_DIFFERENCE = "PROPERTY_DEFINITION_DIFFERENCE";
        public const string ENUMERATION_NOT_FOUND_IN_SOURCE = "ENUMERATION_NOT_FOUND_IN_SOURCE";
        public const string ENUMERATION_NOT_FOUND_IN_TARGET = "ENUMERATION_NOT_FOUND_IN_TARGET";
        public const string ENUMERATION_DEFINITION_DIFFERENCE = "ENUMERATION_DEFINITION_DIFFERENCE";
        public const string HIERARCHY_NOT_FOUND_IN_SOURCE = "HIERARCHY_NOT_FOUND_IN_SOURCE";
        public const string HIERARCHY_NOT_FOUND_IN_TARGET = "HIERARCHY_NOT_FOUND_IN_TARGET";
        public const string HIERARCHY_DEFINITION_DIFFERENCE = "HIERARCHY_DEFINITION_DIFFERENCE";
        public const string TYPE_NOT_FOUND_IN_SOURCE = "TYPE_NOT_FOUND_IN_SOURCE";
        public const string TYPE_NOT_FOUND_IN_TARGET = "TYPE_NOT_FOUND_IN_TARGET";
        public const string TYPE_DEFINITION_DIFFERENCE = "TYPE_DEFINITION_DIFFERENCE";
        /// <summary>
        /// The codes from here on end in _DETAIL and name one aspect in which a compared definition
        /// differs, rather than a whole definition.
        /// </summary>
        public const string HIERARCHY_NODE_MISSING_DIFFERENCE_DETAIL = "HIERARCHY_NODE_MISSING_DIFFERENCE_DETAIL";
        public const string SUPERTYPE_DIFFERENCE_DETAIL = "SUPERTYPE_DIFFERENCE_DETAIL";
        public const string TYPE_NAME_DIFFERENCE_DETAIL = "TYPE_NAME_DIFFERENCE_DETAIL";
        public const string ENUMERATION_VALUE_DIFFERENCE_DETAIL = "ENUMERATION_VALUE_DIFFERENCE_DETAIL";
        public const string ENCLOSING_TYPE_DIFFERENCE_DETAIL = "ENCLOSING_TYPE_DIFFERENCE_DETAIL";
        public const string PROPERTY_TYPE_DIFFERENCE_DETAIL = "PROPERTY_TYPE_DIFFERENCE_DETAIL";
        public const string PROPERTY_NAME_DIFFERENCE_DETAIL = "PROPERTY_NAME_DIFFERENCE_DETAIL";
        public const string HIERARCHY_NODE_CHILDREN_DIFFERENCE_DETAIL = "HIERARCHY_NODE_CHILDREN_DIFFERENCE_DETAIL";
        public const string HIERARCHY_NODE_VALUE_DIFFERENCE_DETAIL = "HIERARCHY_NODE_VALUE_DIFFERENCE_DETAIL";
    }
}
