/*
 * Builds expression nodes that call membership tests on IlrJitterInTester: whether a value lies in
 * an IlrInterval, in an ICollection, or in an array. The constructor resolves the tester, interval
 * and collection types through the supplied SolbevanJITReflect. It then looks up every interval
 * and collection overload once and keeps each in its own field, so those fields are filled before
 * any Make call can run. MakeIsInInterval and MakeIsInCollection pick a cached method from the
 * kind of the tested expression, while MakeIsInArray looks its method up again on each call from
 * both operand types. Each Make method wraps the chosen method and its two operands in an invoke
 * node from the shared node factory.
 */
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Util;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    /// <summary>
    /// The only state is the reflect helper, its node factory, three resolved types and the
    /// resolved methods. All of them are written only during construction and afterwards only read,
    /// so one instance can serve any number of Make calls.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrJitterInTesterJitter
    {
        /// <summary>
        /// Source of every type and method lookup in this class. The constructor stores it first,
        /// because the node factory and all three types are obtained from it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITReflect jitReflect;

        /// <summary>
        /// Taken from jitReflect once in the constructor. The three Make methods use it to build
        /// their invoke nodes, so they need not ask jitReflect again.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITNodeFactory jitFactory;

        /// <summary>
        /// Declaring type searched by every GetMethod call here, in the fixed setters and in
        /// GetIsInArrayMethod alike.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType jitInTesterType;

        /// <summary>
        /// Second parameter type of each of the fourteen interval overloads. It must be set before
        /// SetIsInIntervalMethods runs, since each interval setter copies it into its parameter
        /// list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType jitIntervalType;

        /// <summary>
        /// Resolved from ICollection and used as the second parameter type of each of the fifteen
        /// collection overloads.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType jitCollectionType;

        /// <summary>
        /// Interval methods, one field per value kind, filled by SetIsInIntervalMethods and chosen
        /// by GetIsInIntervalMethod. This group has no Boolean entry, so kind 0 finds no interval
        /// method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsByteInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsShortInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsIntInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsLongInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsFloatInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsDoubleInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsCharInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsObjectInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsSByteInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsUShortInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsUIntInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsULongInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsDecimalInIntervalMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsDateInIntervalMethod;

        /// <summary>
        /// Collection methods filled by SetIsInCollectionMethods and chosen by
        /// GetIsInCollectionMethod. Unlike the interval group, this group has a Boolean entry,
        /// which serves kind 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsBooleanInCollectionMethod;

        /// <summary>
        /// Shares the name IsByteIn with jitIsByteInIntervalMethod. GetMethod tells the two
        /// overloads apart only by the second parameter type, collection here and interval there.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsByteInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsShortInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsIntInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsLongInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsFloatInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsDoubleInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsCharInCollectionMethod;

        /// <summary>
        /// GetIsInCollectionMethod returns this one overload for kinds 9, 10 and 11 alike.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsObjectInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsSByteInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsUShortInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsUIntInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsULongInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsDecimalInCollectionMethod;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod jitIsDateInCollectionMethod;

        /// <summary>
        /// Each interval setter follows the same three steps. It gets the value type from
        /// jitReflect, pairs it with jitIntervalType as the parameter list, and looks up the named
        /// method on jitInTesterType, storing the result in its own field. GetIsInIntervalMethod
        /// returns this one for kind 1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsByteInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetByteType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            // The value type comes first and the interval second. This matches the argument order
            // MakeIsInInterval later passes to MakeInvoke, so a mismatch here would pair arguments
            // with the wrong parameters.
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            memberName = "IsByteIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsByteInIntervalMethod = method;
        }

        /// <summary>
        /// Same steps with the short type. GetIsInIntervalMethod returns the result for kind 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsShortInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetShortType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            memberName = "IsShortIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsShortInIntervalMethod = method;
        }

        /// <summary>
        /// Same steps with the int type. The result serves kind 3.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsIntInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetIntType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            memberName = "IsIntIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsIntInIntervalMethod = method;
        }

        /// <summary>
        /// Same steps with the long type. The result serves kind 4.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsLongInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetLongType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            memberName = "IsLongIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsLongInIntervalMethod = method;
        }

        /// <summary>
        /// Same steps with the float type. The result serves kind 5.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsFloatInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetFloatType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            memberName = "IsFloatIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsFloatInIntervalMethod = method;
        }

        /// <summary>
        /// Same steps with the double type. The result serves kind 6.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsDoubleInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetDoubleType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            memberName = "IsDoubleIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsDoubleInIntervalMethod = method;
        }

        /// <summary>
        /// Same steps with the char type. The result serves kind 7.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsCharInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetCharType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            memberName = "IsCharIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsCharInIntervalMethod = method;
        }

        /// <summary>
        /// Object variant. GetIsInIntervalMethod returns it for kinds 9, 10 and 11, so one overload
        /// answers all three; this setter passes the name inline rather than through a local.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsObjectInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetObjectType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsObjectIn", parTypes);
            this.jitIsObjectInIntervalMethod = solbevanJITMethod;
        }

        /// <summary>
        /// Same steps with the sbyte type. The result serves kind 15.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsSByteInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetSByteType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsSByteIn", parTypes);
            this.jitIsSByteInIntervalMethod = solbevanJITMethod;
        }

        /// <summary>
        /// Same steps with the ushort type. The result serves kind 16.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsUShortInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetUShortType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsUShortIn", parTypes);
            this.jitIsUShortInIntervalMethod = solbevanJITMethod;
        }

        /// <summary>
        /// Same steps with the uint type. The result serves kind 17.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsUIntInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetUIntType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsUIntIn", parTypes);
            this.jitIsUIntInIntervalMethod = solbevanJITMethod;
        }

        /// <summary>
        /// Same steps with the ulong type. The result serves kind 18.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsULongInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetULongType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsULongIn", parTypes);
            this.jitIsULongInIntervalMethod = solbevanJITMethod;
        }

        /// <summary>
        /// Same steps with the decimal type. The result serves kind 19.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsDecimalInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetDecimalType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsDecimalIn", parTypes);
            this.jitIsDecimalInIntervalMethod = solbevanJITMethod;
        }

        /// <summary>
        /// Same steps with the date type from jitReflect. The result serves kind 20, the highest
        /// kind any selector here matches.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsDateInIntervalMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetDateType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitIntervalType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsDateIn", parTypes);
            this.jitIsDateInIntervalMethod = solbevanJITMethod;
        }

        /// <summary>
        /// Fills all fourteen interval fields. Each setter reads only jitReflect, jitInTesterType
        /// and jitIntervalType and writes a field of its own, so the calls do not depend on one
        /// another and their order among themselves does not matter. They do need the constructor
        /// to have set those three fields first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsInIntervalMethods()
        {
            this.SetIsByteInIntervalMethod();
            this.SetIsShortInIntervalMethod();
            this.SetIsIntInIntervalMethod();
            this.SetIsLongInIntervalMethod();
            this.SetIsFloatInIntervalMethod();
            this.SetIsDoubleInIntervalMethod();
            this.SetIsCharInIntervalMethod();
            this.SetIsObjectInIntervalMethod();
            this.SetIsSByteInIntervalMethod();
            this.SetIsUShortInIntervalMethod();
            this.SetIsUIntInIntervalMethod();
            this.SetIsULongInIntervalMethod();
            this.SetIsDecimalInIntervalMethod();
            this.SetIsDateInIntervalMethod();
        }

        /// <summary>
        /// Boolean appears only in the collection group. GetIsInCollectionMethod and
        /// GetIsInArrayMethodName map kind 0 to IsBooleanIn, whereas GetIsInIntervalMethod has no
        /// case for kind 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsBooleanInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetBooleanType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            // Value type first, collection second, the same order MakeIsInCollection uses for its
            // arguments.
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            memberName = "IsBooleanIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsBooleanInCollectionMethod = method;
        }

        /// <summary>
        /// Same steps as the interval setters, but with jitCollectionType as the second parameter.
        /// The result serves kind 1 in GetIsInCollectionMethod.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsByteInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetByteType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            memberName = "IsByteIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsByteInCollectionMethod = method;
        }

        /// <summary>
        /// Short with a collection. The result serves kind 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsShortInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetShortType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            memberName = "IsShortIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsShortInCollectionMethod = method;
        }

        /// <summary>
        /// Int with a collection. The result serves kind 3.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsIntInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetIntType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            memberName = "IsIntIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsIntInCollectionMethod = method;
        }

        /// <summary>
        /// Long with a collection. The result serves kind 4.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsLongInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetLongType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            memberName = "IsLongIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsLongInCollectionMethod = method;
        }

        /// <summary>
        /// Float with a collection. The result serves kind 5.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsFloatInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetFloatType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            memberName = "IsFloatIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsFloatInCollectionMethod = method;
        }

        /// <summary>
        /// Double with a collection. The result serves kind 6.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsDoubleInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetDoubleType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            memberName = "IsDoubleIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsDoubleInCollectionMethod = method;
        }

        /// <summary>
        /// Char with a collection. The result serves kind 7.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsCharInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetCharType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            memberName = "IsCharIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsCharInCollectionMethod = method;
        }

        /// <summary>
        /// Object with a collection, shared by kinds 9, 10 and 11.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsObjectInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetObjectType();
            SolbevanJITType[] array;
            string memberName;
            SolbevanJITMethod method;
            array = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            memberName = "IsObjectIn";
            method = this.jitReflect.GetMethod(this.jitInTesterType, memberName, array);
            this.jitIsObjectInCollectionMethod = method;
        }

        /// <summary>
        /// SByte with a collection. The result serves kind 15; from here on the setters pass the
        /// name inline.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsSByteInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetSByteType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsSByteIn", parTypes);
            this.jitIsSByteInCollectionMethod = solbevanJITMethod;
        }

        /// <summary>
        /// UShort with a collection. The result serves kind 16.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsUShortInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetUShortType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsUShortIn", parTypes);
            this.jitIsUShortInCollectionMethod = solbevanJITMethod;
        }

        /// <summary>
        /// UInt with a collection. The result serves kind 17.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsUIntInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetUIntType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsUIntIn", parTypes);
            this.jitIsUIntInCollectionMethod = solbevanJITMethod;
        }

        /// <summary>
        /// ULong with a collection. The result serves kind 18.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsULongInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetULongType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsULongIn", parTypes);
            this.jitIsULongInCollectionMethod = solbevanJITMethod;
        }

        /// <summary>
        /// Decimal with a collection. The result serves kind 19.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsDecimalInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetDecimalType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsDecimalIn", parTypes);
            this.jitIsDecimalInCollectionMethod = solbevanJITMethod;
        }

        /// <summary>
        /// Date with a collection. The result serves kind 20.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsDateInCollectionMethod()
        {
            SolbevanJITType solbevanJITType = this.jitReflect.GetDateType();
            SolbevanJITType[] parTypes;
            SolbevanJITMethod solbevanJITMethod;
            parTypes = new SolbevanJITType[]
            {
                solbevanJITType,
                this.jitCollectionType
            };
            solbevanJITMethod = this.jitReflect.GetMethod(this.jitInTesterType, "IsDateIn", parTypes);
            this.jitIsDateInCollectionMethod = solbevanJITMethod;
        }

        /// <summary>
        /// Fills all fifteen collection fields: the fourteen kinds of the interval group plus
        /// Boolean. Like SetIsInIntervalMethods, it relies on the constructor having set
        /// jitInTesterType and jitCollectionType first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetIsInCollectionMethods()
        {
            this.SetIsBooleanInCollectionMethod();
            this.SetIsByteInCollectionMethod();
            this.SetIsShortInCollectionMethod();
            this.SetIsIntInCollectionMethod();
            this.SetIsLongInCollectionMethod();
            this.SetIsFloatInCollectionMethod();
            this.SetIsDoubleInCollectionMethod();
            this.SetIsCharInCollectionMethod();
            this.SetIsObjectInCollectionMethod();
            this.SetIsSByteInCollectionMethod();
            this.SetIsUShortInCollectionMethod();
            this.SetIsUIntInCollectionMethod();
            this.SetIsULongInCollectionMethod();
            this.SetIsDecimalInCollectionMethod();
            this.SetIsDateInCollectionMethod();
        }

        /// <summary>
        /// Runs the interval lookups and then the collection lookups. The two groups write disjoint
        /// fields and read only constructor-set state, so swapping the two calls would give the
        /// same result.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetAttributes()
        {
            this.SetIsInIntervalMethods();
            this.SetIsInCollectionMethods();
        }

        /// <summary>
        /// Leaves every field null. An instance made this way has no node factory and no resolved
        /// methods, and it is unreachable from outside the class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrJitterInTesterJitter()
        {
        }

        /// <summary>
        /// The order of steps is required. The three types must be resolved before SetAttributes,
        /// because every setter reads them to build its parameter list. For example, if
        /// SetAttributes ran first, each interval parameter array would hold a null second entry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrJitterInTesterJitter(SolbevanJITReflect jitReflect_0)
        {
            this.jitReflect = jitReflect_0;
            this.jitFactory = jitReflect_0.GetNodeFactory();
            this.jitInTesterType = jitReflect_0.GetType(typeof(IlrJitterInTester));
            this.jitIntervalType = jitReflect_0.GetType(typeof(IlrInterval));
            this.jitCollectionType = jitReflect_0.GetType(typeof(ICollection));
            this.SetAttributes();
        }

        /// <summary>
        /// Builds a call of the interval test for jitExpr. The method is chosen only from jitExpr's
        /// kind, and jitInterval's own type plays no part in the choice. Example: a kind 5
        /// expression gets jitIsFloatInIntervalMethod, giving an invoke of IsFloatIn with jitExpr
        /// and jitInterval.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeIsInInterval(SolbevanJITExpr jitExpr, SolbevanJITExpr jitInterval)
        {
            SolbevanJITMethod isInIntervalMethod = this.GetIsInIntervalMethod(jitExpr);
            SolbevanJITNodeFactory solbevanJITNodeFactory = this.jitFactory;
            SolbevanJITMethod solbevanJITMethod = isInIntervalMethod;
            SolbevanJITExpr[] arrayOfExpr;
            // Arguments follow the parameter order used when the method was looked up: value, then
            // interval.
            arrayOfExpr = new SolbevanJITExpr[]
            {
                jitExpr,
                jitInterval
            };
            return solbevanJITNodeFactory.MakeInvoke(solbevanJITMethod, arrayOfExpr);
        }

        /// <summary>
        /// Builds a call of the array test. Unlike the other two Make methods, its method is not
        /// cached. GetIsInArrayMethod resolves it on every call, and the lookup uses the array
        /// expression's type as well as the value's.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeIsInArray(SolbevanJITExpr jitExpr, SolbevanJITExpr jitArray)
        {
            SolbevanJITMethod isInArrayMethod = this.GetIsInArrayMethod(jitExpr, jitArray);
            SolbevanJITNodeFactory solbevanJITNodeFactory = this.jitFactory;
            SolbevanJITMethod solbevanJITMethod = isInArrayMethod;
            SolbevanJITExpr[] arrayOfExpr;
            // Value first and array second, matching the parameter list GetIsInArrayMethod built
            // for the lookup.
            arrayOfExpr = new SolbevanJITExpr[]
            {
                jitExpr,
                jitArray
            };
            return solbevanJITNodeFactory.MakeInvoke(solbevanJITMethod, arrayOfExpr);
        }

        /// <summary>
        /// Builds a call of the collection test, choosing the cached overload from jitExpr's kind
        /// alone. Example: a kind 0 expression gets jitIsBooleanInCollectionMethod and yields
        /// IsBooleanIn with jitExpr and jitCollection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeIsInCollection(SolbevanJITExpr jitExpr, SolbevanJITExpr jitCollection)
        {
            SolbevanJITMethod isInCollectionMethod = this.GetIsInCollectionMethod(jitExpr);
            SolbevanJITNodeFactory solbevanJITNodeFactory = this.jitFactory;
            SolbevanJITMethod solbevanJITMethod = isInCollectionMethod;
            SolbevanJITExpr[] arrayOfExpr;
            arrayOfExpr = new SolbevanJITExpr[]
            {
                jitExpr,
                jitCollection
            };
            return solbevanJITNodeFactory.MakeInvoke(solbevanJITMethod, arrayOfExpr);
        }

        /// <summary>
        /// Maps the expression's type kind to a cached interval method. Kind 12 has no method of
        /// its own: the loop replaces the type with its underlying type and switches again.
        /// Example: kind 12 over underlying kind 3 takes two passes and returns
        /// jitIsIntInIntervalMethod.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod GetIsInIntervalMethod(SolbevanJITExpr jitExpr)
        {
            SolbevanJITType type = jitExpr.GetType();
            // The loop repeats only through the kind 12 branch, because every other branch
            // returns. An underlying type that is itself kind 12 is unwrapped again on the next
            // pass.
            while (true)
            {
                switch (type.GetKind())
                {
                    case 1:
                        return this.jitIsByteInIntervalMethod;
                    case 2:
                        return this.jitIsShortInIntervalMethod;
                    case 3:
                        return this.jitIsIntInIntervalMethod;
                    case 4:
                        return this.jitIsLongInIntervalMethod;
                    case 5:
                        return this.jitIsFloatInIntervalMethod;
                    case 6:
                        return this.jitIsDoubleInIntervalMethod;
                    case 7:
                        return this.jitIsCharInIntervalMethod;
                    // Three kinds share the object overload.
                    case 9:
                    case 10:
                    case 11:
                        return this.jitIsObjectInIntervalMethod;
                    case 12:
                        type = type.GetUnderlyingType();
                        break;
                    case 15:
                        return this.jitIsSByteInIntervalMethod;
                    case 16:
                        return this.jitIsUShortInIntervalMethod;
                    case 17:
                        return this.jitIsUIntInIntervalMethod;
                    case 18:
                        return this.jitIsULongInIntervalMethod;
                    case 19:
                        return this.jitIsDecimalInIntervalMethod;
                    case 20:
                        return this.jitIsDateInIntervalMethod;
                    // Any kind without a case, including kind 0, yields null
                    // here, and MakeIsInInterval passes that null straight to MakeInvoke without a
                    // check.
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Resolves the array overload afresh from two inputs: the name chosen by
        /// GetIsInArrayMethodName and the exact types of both expressions. The result therefore
        /// depends on the array expression's type as well as the value's.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod GetIsInArrayMethod(SolbevanJITExpr jitExpr, SolbevanJITExpr jitArray)
        {
            SolbevanJITType type = jitExpr.GetType();
            SolbevanJITType type2 = jitArray.GetType();
            SolbevanJITType[] array;
            string isInArrayMethodName;
            SolbevanJITMethod method;
            // The parameter list holds the expression's original type, not the type
            // GetIsInArrayMethodName may unwrap to. For kind 12, the name comes from the
            // underlying kind while the lookup still uses the original type.
            array = new SolbevanJITType[]
            {
                type,
                type2
            };
            isInArrayMethodName = this.GetIsInArrayMethodName(type);
            method = this.jitReflect.GetMethod(this.jitInTesterType, isInArrayMethodName, array);
            return method;
        }

        /// <summary>
        /// Gives the method name for a value's kind, using the same names as the fixed setters,
        /// including IsBooleanIn for kind 0. Kind 12 is unwrapped to its underlying type as in the
        /// other selectors, and kinds without a case give null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string GetIsInArrayMethodName(SolbevanJITType type)
        {
            while (true)
            {
                switch (type.GetKind())
                {
                    case 0:
                        return "IsBooleanIn";
                    case 1:
                        return "IsByteIn";
                    case 2:
                        return "IsShortIn";
                    case 3:
                        return "IsIntIn";
                    case 4:
                        return "IsLongIn";
                    case 5:
                        return "IsFloatIn";
                    case 6:
                        return "IsDoubleIn";
                    case 7:
                        return "IsCharIn";
                    // Reassigning the parameter changes only this method's copy of the reference.
                    // The caller's variable in GetIsInArrayMethod keeps the original type.
                    case 12:
                        type = type.GetUnderlyingType();
                        break;
                    case 15:
                        return "IsSByteIn";
                    case 16:
                        return "IsUShortIn";
                    case 17:
                        return "IsUIntIn";
                    case 18:
                        return "IsULongIn";
                    case 19:
                        return "IsDecimalIn";
                    case 20:
                        return "IsDateIn";
                    case 9:
                    case 10:
                    case 11:
                        return "IsObjectIn";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Collection counterpart of GetIsInIntervalMethod. It uses the same kind mapping plus kind
        /// 0 for Boolean and returns a cached field, with no lookup per call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITMethod GetIsInCollectionMethod(SolbevanJITExpr jitExpr)
        {
            SolbevanJITType type = jitExpr.GetType();
            while (true)
            {
                switch (type.GetKind())
                {
                    case 0:
                        return this.jitIsBooleanInCollectionMethod;
                    case 1:
                        return this.jitIsByteInCollectionMethod;
                    case 2:
                        return this.jitIsShortInCollectionMethod;
                    case 3:
                        return this.jitIsIntInCollectionMethod;
                    case 4:
                        return this.jitIsLongInCollectionMethod;
                    case 5:
                        return this.jitIsFloatInCollectionMethod;
                    case 6:
                        return this.jitIsDoubleInCollectionMethod;
                    case 7:
                        return this.jitIsCharInCollectionMethod;
                    case 9:
                    case 10:
                    case 11:
                        return this.jitIsObjectInCollectionMethod;
                    // Same unwrap-and-retry step as in the interval selector. Example: kind 12
                    // over underlying kind 20 returns jitIsDateInCollectionMethod on the second
                    // pass.
                    case 12:
                        type = type.GetUnderlyingType();
                        break;
                    case 15:
                        return this.jitIsSByteInCollectionMethod;
                    case 16:
                        return this.jitIsUShortInCollectionMethod;
                    case 17:
                        return this.jitIsUIntInCollectionMethod;
                    case 18:
                        return this.jitIsULongInCollectionMethod;
                    case 19:
                        return this.jitIsDecimalInCollectionMethod;
                    case 20:
                        return this.jitIsDateInCollectionMethod;
                    // Kinds 8, 13, 14 and any above 20 have no case and return null.
                    default:
                        return null;
                }
            }
        }
    }
}
