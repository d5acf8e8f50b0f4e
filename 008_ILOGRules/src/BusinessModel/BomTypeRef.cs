using System;
using System.Collections.Generic;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// The bom type ref.
    /// </summary>
    public sealed class BomTypeRef
    {
        /// <summary>
        /// The _model.
        /// </summary>
        private readonly BomModel _model;

        /// <summary>
        /// The _type.
        /// </summary>
        private BomType _type;

        /// <summary>
        /// The _type id.
        /// </summary>
        private readonly BomTypeId _typeId;

        /// <summary>
        /// The _element type.
        /// </summary>
        private readonly BomTypeRef _elementType;

        /// <summary>
        /// The _full name.
        /// </summary>
        private readonly string _fullName;

        /// <summary>
        /// The _array rank.
        /// </summary>
        private readonly int _arrayRank;

        /// <summary>
        /// The _is by ref.
        /// </summary>
        private readonly bool _isByRef;

        /// <summary>
        /// The _is pointer.
        /// </summary>
        private readonly bool _isPointer;

        /// <summary>
        /// The _type id table.
        /// </summary>
        private static readonly Dictionary<string, BomTypeId> _typeIdTable = new Dictionary<string, BomTypeId>();

        /// <summary>
        /// Initializes static members of the <see cref="BomTypeRef"/> class.
        /// </summary>
        static BomTypeRef()
        {
            // Both the CLR name and its BRL name are registered, so either spelling resolves to
            // the same id.
            _typeIdTable["System.Object"] = BomTypeId.Object;
            _typeIdTable[BomUtilities.NativeTypeToBrlType("System.Object")] = BomTypeId.Object;

            _typeIdTable["System.String"] = BomTypeId.String;
            _typeIdTable[BomUtilities.NativeTypeToBrlType("System.String")] = BomTypeId.String;

            _typeIdTable["System.Boolean"] = BomTypeId.Bool;
            _typeIdTable[BomUtilities.NativeTypeToBrlType("System.Boolean")] = BomTypeId.Bool;

            _typeIdTable["System.Int16"] = BomTypeId.Short;
            _typeIdTable["System.UInt16"] = BomTypeId.UShort;

            _typeIdTable["System.Int32"] = BomTypeId.Int;
            _typeIdTable["System.UInt32"] = BomTypeId.UInt;

            _typeIdTable["System.Int64"] = BomTypeId.Long;
            _typeIdTable["System.UInt64"] = BomTypeId.ULong;

            _typeIdTable["System.Single"] = BomTypeId.Float;
            _typeIdTable["System.Double"] = BomTypeId.Double;
            // The BRL name for Double maps to Number, while "System.Double" itself maps to Double.
            _typeIdTable[BomUtilities.NativeTypeToBrlType("System.Double")] = BomTypeId.Number;

            _typeIdTable["System.Char"] = BomTypeId.Char;
            _typeIdTable[BomUtilities.NativeTypeToBrlType("System.Char")] = BomTypeId.Char;

            _typeIdTable["System.Void"] = BomTypeId.Void;
            _typeIdTable["System.Decimal"] = BomTypeId.Decimal;
            _typeIdTable["System.Byte"] = BomTypeId.Byte;
            _typeIdTable["System.SByte"] = BomTypeId.SByte;

            // Both pointer-sized integer types share the Pointer id.
            _typeIdTable["System.IntPtr"] = BomTypeId.Pointer;
            _typeIdTable["System.UIntPtr"] = BomTypeId.Pointer;

            _typeIdTable["System.DateTime"] = BomTypeId.Date;
            // All date and time names share the Date id.
            _typeIdTable["System.UniversalDate"] = BomTypeId.Date;
            _typeIdTable["System.SimpleDate"] = BomTypeId.Date;
            _typeIdTable["System.Time"] = BomTypeId.Date;
            _typeIdTable["System.UniversalTime"] = BomTypeId.Date;

            _typeIdTable["System.BrlPlatform"] = BomTypeId.BrlPlatform;
            _typeIdTable[BomUtilities.NativeTypeToBrlType("System.BrlPlatform")] = BomTypeId.BrlPlatform;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BomTypeRef"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="fullName">
        /// The full name.
        /// </param>
        /// <param name="isByRef">
        /// The is by ref.
        /// </param>
        /// <param name="elementType">
        /// The element type.
        /// </param>
        public BomTypeRef(BomModel model, string fullName, bool isByRef, BomTypeRef elementType)
            : this(model, fullName, BomTypeId.Other, isByRef, !isByRef, 0, elementType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BomTypeRef"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="fullName">
        /// The full name.
        /// </param>
        /// <param name="arrayRank">
        /// The array rank.
        /// </param>
        /// <param name="elementType">
        /// The element type.
        /// </param>
        public BomTypeRef(BomModel model, string fullName, int arrayRank, BomTypeRef elementType)
            : this(model, fullName, BomTypeId.Array, false, false, arrayRank, elementType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BomTypeRef"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="fullName">
        /// The full name.
        /// </param>
        public BomTypeRef(BomModel model, string fullName)
            : this(model, fullName, GetTypeId(fullName), false, false, 0, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BomTypeRef"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="fullName">
        /// The full name.
        /// </param>
        /// <param name="typeId">
        /// The type id.
        /// </param>
        /// <param name="isByRef">
        /// The is by ref.
        /// </param>
        /// <param name="isPointer">
        /// The is pointer.
        /// </param>
        /// <param name="arrayRank">
        /// The array rank.
        /// </param>
        /// <param name="elementType">
        /// The element type.
        /// </param>
        private BomTypeRef(
            BomModel model,
            string fullName,
            BomTypeId typeId,
            bool isByRef,
            bool isPointer,
            int arrayRank,
            BomTypeRef elementType)
        {
            // Every field except _type is fixed at construction. _type is filled lazily by
            // Resolve.
            _model = model;
            _fullName = fullName;
            _typeId = typeId;
            _isByRef = isByRef;
            _isPointer = isPointer;
            _arrayRank = arrayRank;
            _elementType = elementType;
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        public BomModel Model
        {
            get
            {
                return _model;
            }
        }

        /// <summary>
        /// Gets the array rank.
        /// </summary>
        public int ArrayRank
        {
            get
            {
                return _arrayRank;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is array.
        /// </summary>
        public bool IsArray
        {
            get
            {
                // A rank of 0 means the type is not an array. The array constructor is expected to
                // pass a rank of at least 1.
                return _arrayRank > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is collection.
        /// </summary>
        public bool IsCollection
        {
            get
            {
                if (IsArray)
                {
                    return true;
                }

                // A non-element type that is already resolved answers from its BomType. This reads
                // the field, so it never starts resolution.
                if (!this.HasElementType && _type != null)
                {
                    return _type.IsCollection;
                }

                // Otherwise the answer depends on being assignable to the model's ICollection.
                // This is always false when there is no model or the model has no ICollection.
                BomTypeRef collectionType = _model != null ? _model.TypeRefs["System.Collections.ICollection"] : null;
                return collectionType != null && collectionType.IsAssignableFrom(this);
            }
        }

        /// <summary>
        /// Gets a value indicating whether is by ref.
        /// </summary>
        public bool IsByRef
        {
            get
            {
                return _isByRef;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is pointer.
        /// </summary>
        public bool IsPointer
        {
            get
            {
                return _isPointer;
            }
        }

        /// <summary>
        /// Gets a value indicating whether has element type.
        /// </summary>
        public bool HasElementType
        {
            get
            {
                // The by-ref constructor sets exactly one of by-ref and pointer, so any reference
                // built by it has an element type.
                return this.ArrayRank > 0 || this.IsByRef || this.IsPointer;
            }
        }

        /// <summary>
        /// Gets the type id.
        /// </summary>
        public BomTypeId TypeId
        {
            get
            {
                return _typeId;
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public BomType Type
        {
            get
            {
                // Type is resolved on first access.
                this.Resolve();
                return _type;
            }
        }

        /// <summary>
        /// The resolve.
        /// </summary>
        internal void Resolve()
        {
            if (_type == null)
            {
                // By-ref and pointer references share their element type's BomType rather than a
                // type of their own.
                if (this.IsByRef || this.IsPointer)
                {
                    this.ElementType.Resolve();
                    this.SetType(this.ElementType.Type);
                    return;
                }

                // Lookup is by full name. For an array missing from the model, a class type is
                // synthesized with the model's array type as its base.
                BomType type = _model.FindType(this.FullName);
                if (type == null && this.ArrayRank > 0)
                {
                    this.ElementType.Resolve();
                    type = new BomType(this.Model, this.FullName, BomTypeCategory.Class);
                    type.SetBaseType(this.Model.GetArrayType());
                }

                // If the type is not found, _type stays null and the next Resolve call tries the
                // lookup again.
                this.SetType(type);
            }
        }

        /// <summary>
        /// The set type.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        internal void SetType(BomType type)
        {
            _type = type;
        }

        /// <summary>
        /// Gets the element type.
        /// </summary>
        public BomTypeRef ElementType
        {
            get
            {
                return _elementType;
            }
        }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        public string FullName
        {
            get
            {
                return _fullName;
            }
        }

        /// <summary>
        /// The get type id.
        /// </summary>
        /// <param name="fullName">
        /// The full name.
        /// </param>
        /// <returns>
        /// The <see cref="BomTypeId"/>.
        /// </returns>
        private static BomTypeId GetTypeId(string fullName)
        {
            BomTypeId typeId;

            // Any name not in the table, user classes included, gets the generic Type id.
            if (!_typeIdTable.TryGetValue(fullName, out typeId))
            {
                typeId = BomTypeId.Type;
            }

            return typeId;
        }

        /// <summary>
        /// Gets a value indicating whether is primitive.
        /// </summary>
        public bool IsPrimitive
        {
            get
            {
                // Decimal is numeric but not primitive. Char and Bool are primitive but not
                // numeric.
                return
                    _typeId == BomTypeId.Bool 
                    || _typeId == BomTypeId.Char 
                    || _typeId == BomTypeId.Byte 
                    || _typeId == BomTypeId.SByte 
                    || _typeId == BomTypeId.Short
                    || _typeId == BomTypeId.UShort 
                    || _typeId == BomTypeId.Int 
                    || _typeId == BomTypeId.UInt 
                    || _typeId == BomTypeId.Long
                    || _typeId == BomTypeId.ULong 
                    || _typeId == BomTypeId.Float 
                    || _typeId == BomTypeId.Double;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is numeric type.
        /// </summary>
        public bool IsNumericType
        {
            get
            {
                return _typeId == BomTypeId.Byte
                    || _typeId == BomTypeId.SByte
                    || _typeId == BomTypeId.Short
                    || _typeId == BomTypeId.UShort
                    || _typeId == BomTypeId.Int
                    || _typeId == BomTypeId.UInt
                    || _typeId == BomTypeId.Long
                    || _typeId == BomTypeId.ULong
                    || _typeId == BomTypeId.Float
                    || _typeId == BomTypeId.Decimal
                    || _typeId == BomTypeId.Double;
            }
        }

        /// <summary>
        /// The is assignable from.
        /// </summary>
        /// <param name="fromType">
        /// The from type.
        /// </param>
        /// <returns>
        /// true if it's assignable.
        /// </returns>
        public bool IsAssignableFrom(BomTypeRef fromType)
        {
            if (this.ArrayRank > 0)
            {
                // Arrays match on rank and on element type name only. Covariance is not
                // considered.
                return this.ArrayRank == fromType.ArrayRank && this.ElementType == fromType.ElementType;
            }
            if (this.IsByRef || this.IsPointer)
            {
                // A by-ref or pointer reference accepts only the same element type, compared by
                // name.
                return this.ElementType == fromType;
            }

            // Reading Type resolves both sides. If either type cannot be resolved, the answer is
            // false.
            if (this.Type != null && fromType.Type != null)
            {
                return this.Type.IsAssignableFrom(fromType.Type);
            }

            return false;
        }

        /// <summary>
        /// The get hash code.
        /// </summary>
        /// <returns>
        /// the hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // Equality uses FullName only, so the hash comes from FullName as well. This keeps
            // equal references in the same hash bucket.
            if (_fullName == null)
            {
                return 0;
            }

            return _fullName.GetHashCode();
        }

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// true if same.
        /// </returns>
        public override bool Equals(object obj)
        {
            // base.Equals is reference equality. This is a fast path before the name comparison.
            if (base.Equals(obj))
            {
                return true;
            }

            return Equals(this, obj as BomTypeRef);
        }

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="tr1">
        /// The tr 1.
        /// </param>
        /// <param name="tr2">
        /// The tr 2.
        /// </param>
        /// <returns>
        /// true if equals.
        /// </returns>
        private static bool Equals(BomTypeRef tr1, BomTypeRef tr2)
        {
            // This private overload is null-safe, so == and != work when either side is null.
            if (ReferenceEquals(tr1, tr2))
            {
                return true;
            }
            if (ReferenceEquals(tr1, null) || ReferenceEquals(tr2, null))
            {
                return false;
            }

            // Two references with the same name are equal even with different models, ranks or
            // by-ref flags.
            return tr1.FullName == tr2.FullName;
        }

        /// <summary>
        /// The ==(BomTypeRef, BomTypeRef)
        /// </summary>
        /// <param name="tr1">
        /// The t r1.
        /// </param>
        /// <param name="tr2">
        /// The t r2.
        /// </param>
        /// <returns>
        /// operator result.
        /// </returns>
        public static bool operator ==(BomTypeRef tr1, BomTypeRef tr2)
        {
            return Equals(tr1, tr2);
        }

        /// <summary>
        /// The !=(BomTypeRef, BomTypeRef)
        /// </summary>
        /// <param name="tr1">
        /// The t r1.
        /// </param>
        /// <param name="tr2">
        /// The t r2.
        /// </param>
        /// <returns>
        /// operator result.
        /// </returns>
        public static bool operator !=(BomTypeRef tr1, BomTypeRef tr2)
        {
            return !Equals(tr1, tr2);
        }
    }
}
