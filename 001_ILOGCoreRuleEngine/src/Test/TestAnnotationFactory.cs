/*
 * Plain holder with one public field for each primitive kind plus a string, and no behaviour;
 * every field starts at its type's default.
 */
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
namespace Test
{
    public class TestAnnotationFactory
  
    {
        public bool booleanValue
  ;

        public byte byteValue;

        public short shortValue;

        public int intValue;

        public long longValue;

        public float floatValue;

        public double doubleValue;

        public char charValue;

        public string stringValue;
    }
}
