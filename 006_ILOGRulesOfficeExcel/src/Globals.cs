#pragma warning disable 1591

namespace ILOG.Rules.Office.Excel {
    
    /// <summary>
    /// Represents the global object in the document-level assembly, regardless of which document the code is running in.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
    internal sealed partial class Globals {
        
        private static VstoAddIn _VstoAddIn;
        
        private static Microsoft.Office.Tools.Excel.ApplicationFactory _factory;
        
        private static ThisRibbonCollection _ThisRibbonCollection;
        
        private Globals() {
        }
        
        internal static VstoAddIn VstoAddIn {
            get {
                return _VstoAddIn;
            }
            set {
                if ((_VstoAddIn == null)) {
                    _VstoAddIn = value;
                }
                else {
                    throw new System.NotSupportedException();
                }
            }
        }
        
        /// <summary>
        /// Gets the global Office.ApplicationFactory object providing access to application-level 
        /// persisted state and availability events.
        /// </summary>
        internal static Microsoft.Office.Tools.Excel.ApplicationFactory Factory {
            get {
                return _factory;
            }
            set {
                if ((_factory == null)) {
                    _factory = value;
                }
                else {
                    throw new System.NotSupportedException();
                }
            }
        }
        
        internal static ThisRibbonCollection Ribbons {
            get {
                if ((_ThisRibbonCollection == null)) {
                    _ThisRibbonCollection = new ThisRibbonCollection(Factory.GetRibbonFactory());
                }
                return _ThisRibbonCollection;
            }
        }
    }
}

#pragma warning restore 1591
