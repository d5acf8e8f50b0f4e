/*
 * Holds the add-in object, the application factory and the ribbon collection in static fields, so
 * there is one of each per application domain. The add-in and factory can each be set only once:
 * assigning a value while one is already held throws NotSupportedException. The ribbon collection
 * is built the first time Ribbons is read, using the factory's ribbon factory. Factory must
 * therefore be assigned before Ribbons is first read, or that read fails on a null factory.
 */
namespace ILOG.Rules.Office.Word {
    using System;
    using Microsoft.Office.Tools.Word;
    using Microsoft.Office.Interop.Word;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed partial class Globals {
        
        private static VstoAddIn _ThisAddIn;
        
        private static Microsoft.Office.Tools.Word.ApplicationFactory _factory;
        
        private static ThisRibbonCollection _ThisRibbonCollection;
        
        private Globals() {
        }
        
        /// <summary>
        /// Retrieves the VstoAddIn instance for the current application domain.
        /// </summary>
        internal static VstoAddIn VstoAddIn {
            get {
                return Globals._ThisAddIn;
            }
            set {
                // The guard only tests for null, so assigning null while the field is empty leaves
                // it empty and a later real assignment still succeeds.
                if ((Globals._ThisAddIn == null)) {
                    Globals._ThisAddIn = value;
                }
                else {
                    throw new System.NotSupportedException();
                }
            }
        }
        
        /// <summary>
        /// Retrieves the ApplicationFactory instance for the current application domain.
        /// </summary>
        internal static Microsoft.Office.Tools.Word.ApplicationFactory Factory {
            get {
                return Globals._factory;
            }
            set {
                if ((Globals._factory == null)) {
                    Globals._factory = value;
                }
                else {
                    throw new System.NotSupportedException();
                }
            }
        }
        
        internal static ThisRibbonCollection Ribbons {
            get {
                // Created on the first read and then reused; later reads never call
                // GetRibbonFactory again.
                if ((Globals._ThisRibbonCollection == null)) {
                    Globals._ThisRibbonCollection = new ThisRibbonCollection(Globals.Factory.GetRibbonFactory());
                }
                return Globals._ThisRibbonCollection;
            }
        }
    }
}
