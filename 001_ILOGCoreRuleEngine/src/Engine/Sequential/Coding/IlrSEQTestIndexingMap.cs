/*
 * Associates each runtime test with its IlrSEQTestIndexing record through one private Hashtable:
 * Put writes it, and Get reads it and casts the stored object back.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Coding {
    using ILOG.J2CsMapping.Collections;
    using System.Collections;
    using System.ComponentModel;
    
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQTestIndexingMap {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable map;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestIndexingMap() {
            // The table is created once here and never replaced, so every Put and Get on one
            // instance shares it.
            this.map = new Hashtable();
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTestIndexing Get(ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test) {
            return ((IlrSEQTestIndexing)(Collections.Get(this.map, test)));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Put(ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test, IlrSEQTestIndexing indexing) {
            Collections.Put(this.map, test, indexing);
        }
    }
}
