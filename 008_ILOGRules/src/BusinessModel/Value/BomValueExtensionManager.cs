/*
 * Installs BOM-specific value descriptor and value info factories as the process-wide factories,
 * each one wrapping the factory that was registered before it. Initialize makes the swap once, and
 * later calls return at once. MessageLog may be set before or after Initialize: Initialize copies
 * the stored log into the new factories, and the setter passes later changes on to them.
 */
using System;

using ILOG.Rules.Brl.Value.Info;
using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.BusinessModel.Value
{
    public static class BomValueExtensionManager
    {
        public const string PoundSymbol = "ILOG.£";
        // Descriptors and concepts.
        public const string RoleIDPrefix = "§RoleID:";
        public const string ConceptIDPrefix = "§ConceptID:";
        public const string DescriptorIDPrefix = "§DescID:";
        public const string ConverterPrefix = "§Converter:";
        public const string DescriptionPrefix = "§Description:";
        /// <summary>
        /// Kept here so that a log assigned before Initialize still reaches the factories created
        /// there.
        /// </summary>
        private static ErrorMessageLog _messageLog = null;
        public static ErrorMessageLog MessageLog
        {
        	get { return _messageLog; }
        	set 
        	{ 
        		_messageLog = value;
        		// Initialize creates both wrappers together, so checking one is enough to know the
        		// other exists.
        		if (_valueDescriptorFactory != null)
        		{
					_valueDescriptorFactory.MessageLog = value;
					_valueInfoFactory.MessageLog = value;
        		}
        	}
        }

        private static IlrValueDescriptorFactory _defaultValueDescriptorFactory;
        private static IlrValueInfoFactory _defaultValueInfoFactory;
        private static BomValueDescriptorFactory _valueDescriptorFactory = null;
        private static BomValueInfoFactory _valueInfoFactory = null;

        private static bool _initialized = false;

        static public void Initialize()
        {
            // Initialize the value descriptor factory with the BOM-specific extension.
            if (_initialized == true)
            {
                return;
            }
            // The previous factory is captured only once, and the _initialized guard stops a
            // second call from wrapping the BOM wrapper itself.
            if (_defaultValueDescriptorFactory == null)
            {
            	_defaultValueDescriptorFactory = IlrValueDescriptorFactory.GetFactory();
            }
            _valueDescriptorFactory = new BomValueDescriptorFactory(_defaultValueDescriptorFactory);
            _valueDescriptorFactory.MessageLog = _messageLog;
            IlrValueDescriptorFactory.SetFactory(_valueDescriptorFactory);

            // Initialize the value info factory with the BOM-specific extension.
            if (_defaultValueInfoFactory == null)
            {
            	_defaultValueInfoFactory = IlrValueInfoFactory.GetFactory();
            }
            _valueInfoFactory = new BomValueInfoFactory(_defaultValueInfoFactory);
            _valueInfoFactory.MessageLog = _messageLog;
            IlrValueInfoFactory.SetFactory(_valueInfoFactory);
        	_initialized = true;
        }
    }
}
