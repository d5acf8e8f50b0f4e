/*
 * Models an indexed property (an indexer) of a rule-engine object model, backed by a .NET
 * PropertyInfo. It registers itself with its declaring class and lazily resolves its property
 * type, read method, write method and index parameters from the native descriptor, caching each
 * non-null result in a field. The getter is looked up by name with the index parameter types. The
 * setter is looked up with the same types plus the property type appended. The reflect-side
 * members, such as the argument, argument types, wildcard flag and invokers, all build on the
 * parameter list, and InitializeAccessors takes its invokers from the resolved read and write
 * methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Factory
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[Serializable]
	public class IlrXomIndexedComponentProperty : IlrXomComponentProperty, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableIndexedComponentProperty, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableComponentProperty, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableMemberWithParameter, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableMember, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableModelElement, IlrReflectIndexedComponentProperty, IlrReflectComponentProperty, IlrReflectMemberWithParameter, IlrReflectMember, ILOG.CoreRuleEngine.Bom.IlrIndexedComponentProperty, ILOG.CoreRuleEngine.Bom.IlrComponentProperty, ILOG.CoreRuleEngine.Bom.IlrMemberWithParameter, ILOG.CoreRuleEngine.Bom.IlrMember, ILOG.CoreRuleEngine.Bom.IlrModelElement, ILOG.CoreRuleEngine.Bom.IlrProperties, ILOG.CoreRuleEngine.Bom.IlrTransientProperties
	{
		/// <summary>
		/// Built once by GetArgument from GetParameters and then reused; later AddParameter or
		/// SetParameters calls do not rebuild it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrReflectArgument argument;
		/// <summary>
		/// Boxed bool where null means not yet computed; HasWildcardArgument fills it on first
		/// call.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private object hasWildcardArgument;
		/// <summary>
		/// Null until GetIndexParameters builds it from the native descriptor, or until
		/// SetParameters or AddParameter assigns it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IList parameters;

		/// <summary>
		/// Calling SetDeclaringClass here adds the new property to aClass's indexed component
		/// properties and fires a declaringClass update.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrXomIndexedComponentProperty(ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass aClass, PropertyInfo descriptor)
			: 
			base(aClass, descriptor, false)
		{
			SetDeclaringClass(aClass);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrXomIndexedComponentProperty(ILOG.CoreRuleEngine.Bom.IlrObjectModel objectModel, string name, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass aClass)
			: 
			base(objectModel, name, aClass, false)
		{
			SetDeclaringClass(aClass);
		}

		/// <summary>
		/// Moves the property between classes: it leaves the old class's list before the field
		/// changes, then joins the new one. A null aClass only detaches.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void SetDeclaringClass(ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass aClass)
		{
			ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass oldObject = this.parentClass;
			if (this.parentClass != null)
			{
				this.parentClass.RemoveIndexedComponentProperty(this);
				// Detaching from a previous class also drops the stored descriptor.
				this.descriptor = null;
			}
			this.parentClass = aClass;
			if (this.parentClass != null)
			{
				this.parentClass.AddIndexedComponentProperty(this);
			}
			// oldObject was captured before reassignment, so listeners get both the old and the
			// new class.
			FireUpdate("declaringClass", oldObject, aClass);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override ILOG.CoreRuleEngine.Bom.IlrType GetPropertyType()
		{
			// If there is no descriptor the type stays null, and the lookup is retried on the next
			// call.
			if (this.memberType == null)
			{
				if (this.GetNativeDescriptor() != null)
				{
					this.memberType = this.GetObjectModel().MapNativeType(this.GetNativeDescriptor().PropertyType);
				}
			}
			return this.memberType;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override ILOG.CoreRuleEngine.Bom.IlrMethod GetReadMethod()
		{
			if (this.readMethod == null)
			{
				if (this.GetNativeDescriptor() != null)
				{
					System.Reflection.PropertyInfo nativeDescriptor = this.GetNativeDescriptor();
					if (nativeDescriptor.GetGetMethod() != null)
					{
						// For a C# indexer such as this[int i], the getter is get_Item, and it is
						// searched with the index types [int], including inherited methods.
						this.readMethod = ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.GetInheritedMethod(this.GetDeclaringClass(), nativeDescriptor.GetGetMethod().Name, this.GetIndexParameters());
					}
				}
			}
			return this.readMethod;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override ILOG.CoreRuleEngine.Bom.IlrMethod GetWriteMethod()
		{
			if (this.writeMethod == null)
			{
				if (this.GetNativeDescriptor() != null)
				{
					System.Reflection.PropertyInfo nativeDescriptor = this.GetNativeDescriptor();
					if (nativeDescriptor.GetSetMethod() != null)
					{
						// Copies the index list so that appending the value type does not change
						// the cached parameters. For this[int] of type T, set_Item is searched
						// with [int, T].
						System.Collections.ArrayList parameterTypes = new System.Collections.ArrayList(this.GetIndexParameters());
						ILOG.J2CsMapping.Collections.Collections.Add(parameterTypes, this.GetPropertyType());
						this.writeMethod = ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.GetInheritedMethod(this.GetDeclaringClass(), nativeDescriptor.GetSetMethod().Name, parameterTypes);
					}
				}
			}
			return this.writeMethod;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IList GetIndexParameters()
		{
			// The empty list is assigned before the binding call, so GetIndexParameters returns
			// non-null during that call and AddParameter appends to this list instead of replacing
			// it.
			if (this.parameters == null && this.GetNativeDescriptor() != null)
			{
				this.parameters = new System.Collections.ArrayList();
				this.GetObjectModel().GetNativeBinding().CreateIndexedComponentPropertyParameters(this, this.GetDynamicObjectModel().GetModelFactory());
			}
			return this.parameters;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IList GetParameters()
		{
			return GetIndexParameters();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void AddParameter(ILOG.CoreRuleEngine.Bom.IlrParameter parameter)
		{
			// With no descriptor and no list yet, a fresh list is created before appending.
			if (this.GetIndexParameters() == null)
			{
				SetParameters(new System.Collections.ArrayList());
			}
			ILOG.J2CsMapping.Collections.Collections.Add(this.parameters, parameter);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetParameters(IList parameters)
		{
			this.parameters = parameters;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool RemoveParameter(ILOG.CoreRuleEngine.Bom.IlrParameter parameter)
		{
			// Reads the field directly, so removal never triggers the lazy build. Returns false
			// when there is no list or the parameter is absent.
			if (this.parameters != null)
			{
				if (ILOG.J2CsMapping.Collections.Collections.Remove(this.parameters, parameter))
				{
					return true;
				}
			}
			return false;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void ReadObject(ILOG.J2CsMapping.IO.IlObjectInputStream stream)
		{
			// After default deserialization, the property re-registers through the internal add
			// rather than SetDeclaringClass, so nothing is removed and no update fires.
			stream.DefaultReadObject();
			if (this.GetDeclaringClass() != null)
			{
				this.GetDynamicDeclaringClass().AddIndexedComponentPropertyInternal(this);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool Equals(object arg)
		{
			// Only another IlrXomIndexedComponentProperty can be equal, and only if the base
			// comparison also agrees.
			return arg is IlrXomIndexedComponentProperty && base.Equals(arg);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrIndexedComponentProperty GetXOMIndexedComponentProperty()
		{
			return (ILOG.CoreRuleEngine.Bom.IlrIndexedComponentProperty)GetXOMComponentProperty();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetIndexedType()
		{
			// Maps the XOM-side property type into this reflect model.
			return GetReflect().MapClass(GetXOMIndexedComponentProperty().GetPropertyType());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.Invoker GetIndexedReaderInvoker()
		{
			// Synchronized, but it only delegates to the base reader invoker.
			return GetReaderInvoker();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.Invoker GetIndexedWriterInvoker()
		{
			return GetWriterInvoker();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectArgument GetArgument()
		{
			// Cached after the first call, so the argument reflects the parameters as they were at
			// that time.
			if (this.argument == null)
			{
				this.argument = new IlrReflectArgument(GetParameters());
			}
			return this.argument;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual int GetArgumentNumber()
		{
			// Returns 0 when there is no parameter list, for example with no descriptor and
			// nothing added.
			IList parameterList = GetParameters();
			if (parameterList != null)
			{
				return parameterList.Count;
			}
			return 0;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass[] GetArgumentTypes()
		{
			return GetArgument().types;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetLastArgumentType()
		{
			// If the types array is empty, indexing at -1 throws IndexOutOfRangeException.
			IlrReflectClass[] argumentTypes = GetArgument().types;
			return argumentTypes[argumentTypes.Length - 1];
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool HasWildcardArgument()
		{
			if (this.hasWildcardArgument == null)
			{
				// The ternary turns the bool into 1 or 0 and back, so the stored value is the same
				// bool, boxed and then cached.
				this.hasWildcardArgument = (IlrXomUtilities.ComputeHasWildcardArgument(GetParameters()) ? 1 : 0) != 0;
			}
			return (bool)this.hasWildcardArgument;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool Match(IlrReflectClass[] argumentTypes)
		{
			// Delegates matching of the given argument types to the cached argument.
			return GetArgument().Match((ILOG.CoreRuleEngine.Bom.IlrType[])argumentTypes);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool IsMostSpecific(IList members, IlrReflectArgument.MatchKind matchKind)
		{
			return IlrXomUtilities.IsMostSpecific((IlrReflectMemberWithParameter)this, members, matchKind);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool IsMostSpecific(IList indexers)
		{
			// Uses the REGULAR match kind by default.
			return IsMostSpecific(indexers, IlrReflectArgument.MatchKind.REGULAR);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal override void InitializeAccessors()
		{
			// The flag is set first, so a missing driver still counts as initialized, and the
			// invokers keep their previous values.
			accessorsInitialized = true;
			IlrClassDriver driver = GetDeclaringReflectClass().GetDriver();
			if (driver != null)
			{
				// Each invoker is set only when the XOM property resolves that method, so a
				// read-only indexer leaves writerInvoker untouched.
				if (GetXOMIndexedComponentProperty().GetReadMethod() != null)
				{
					IlrReflectMethod readMethod = (IlrReflectMethod)GetXOMIndexedComponentProperty().GetReadMethod();
					readerInvoker = readMethod.GetInvoker();
				}
				if (GetXOMIndexedComponentProperty().GetWriteMethod() != null)
				{
					IlrReflectMethod writeMethod = (IlrReflectMethod)GetXOMIndexedComponentProperty().GetWriteMethod();
					writerInvoker = writeMethod.GetInvoker();
				}
			}
		}
	}
}
