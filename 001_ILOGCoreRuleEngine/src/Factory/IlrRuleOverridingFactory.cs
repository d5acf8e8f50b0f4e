/*
 * Collects overriding relations, each a name paired with a list of children, in the order they are
 * added. AddRelation wraps its arguments in an OverridingRelation and appends it, and GetRelations
 * hands out the live list, so callers see and can change every stored relation.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using System.Collections;
    using System.ComponentModel;

    using Collections = ILOG.J2CsMapping.Collections.Collections;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRuleOverridingFactory {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList relations;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRuleOverridingFactory() {
            this.relations = new System.Collections.ArrayList();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddRelation(string name_0, ArrayList children_1) {
            // Stores the children list itself, not a copy, so later changes by the caller show
            // through GetChildren; names are not checked for duplicates.
            IlrRuleOverridingFactory.OverridingRelation overridingRelation = new IlrRuleOverridingFactory.OverridingRelation(name_0, children_1);
            ILOG.J2CsMapping.Collections.Collections.Add((System.Collections.ICollection)this.relations, (object)overridingRelation);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetRelations() {
            return this.relations;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class OverridingRelation {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private string name;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private ArrayList children;

            /// <summary>
            /// Internal, so outside the assembly relations are created only through AddRelation.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal OverridingRelation(string name_0, ArrayList children_1) {
                this.name = name_0;
                this.children = children_1;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public string GetName() {
                return this.name;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public ArrayList GetChildren() {
                return this.children;
            }
        }
    }
}
