/*
 * Holds three mutable slots describing how a test is indexed: a runtime value named variable, an
 * index of any object type, and a second runtime value named indexValue. Instances are stored per
 * test in IlrSEQTestIndexingMap and read back through the getters. The class does no computation
 * and keeps no rule linking the three slots.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Coding {
    using System.ComponentModel;
    
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQTestIndexing {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Engine.Base.IlrRtValue variable;
        
        /// <summary>
        /// Typed as object, so the index can hold a value of any type, including null, and no cast
        /// or check is made here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private object index;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Engine.Base.IlrRtValue indexValue;
        
        /// <summary>
        /// Chains to the three-argument constructor with nulls, so every getter returns null until
        /// its setter is called.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestIndexing() : 
                this(null, null, null) {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestIndexing(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue variable_0, 
                    object index_1, 
                    ILOG.CoreRuleEngine.Engine.Base.IlrRtValue indexValue_2) {
            // Arguments are stored as given, with no null checks and no copying, and null is
            // accepted for each of them.
            variable = variable_0;
            index = index_1;
            indexValue = indexValue_2;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Engine.Base.IlrRtValue GetVariable() {
            return variable;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetVariable(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren) {
            variable = value_ren;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetIndex() {
            return index;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetIndex(object index_0) {
            index = index_0;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Engine.Base.IlrRtValue GetIndexValue() {
            return indexValue;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetIndexValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren) {
            indexValue = value_ren;
        }
    }
}
