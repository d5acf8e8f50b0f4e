/*
 * MsilType pairs a System.Type with a CodeDom FieldDirection, so a type travels together with how
 * a value of it is passed: in, out or ref. The one-argument constructor leaves Direction at the
 * enum default, In.
 */
using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
    public class MsilType {
        private System.Type type;
        private FieldDirection direction;
        /// <summary>
        /// Each of these is a single shared instance, so setting Direction on one of them changes
        /// it for every user.
        /// </summary>
        public static MsilType Object = new MsilType(typeof(object));
        public static MsilType Boolean = new MsilType(typeof(bool));
        public static MsilType Decimal = new MsilType(typeof(decimal));
        public MsilType(System.Type type) {
            this.type = type;
        }
        public MsilType(System.Type type, FieldDirection direction) {
            this.type = type;
            this.direction = direction;
        }
        public System.Type Type {
            get {
                return type;
            } 
        }
        public bool IsDecimal {
            get {
                return type == typeof(decimal);
            } 
        }
        public bool IsString {
            get {
                return type == typeof(string);
            }
        }
        public FieldDirection Direction {
            get {
                return direction;
            } 
            set {
                direction = value;
            }
        }
    }

}
