/*
 * Represents a call of a method on a target value, usable both as a value and as a statement. Some
 * constructors resolve the method by name against the target's reflect type through InitMethod;
 * others take a method already known. In every case the arguments are then adapted to the chosen
 * signature, in variadic form when a varargs match was picked. The method is serialized as its
 * declaring class and name and resolved again on read. Most accessors dereference the method
 * field, so they need a resolved method.
 */
using System;
using System.Reflection;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
namespace ILOG.CoreRuleEngine.Factory
{
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrMethodInvocation:IlrNaryValue, IlrStatement, IlrSourceElement
	{
		/// <summary>
		/// Target of the call; its reflect type is where lookup by name searches.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrValue obj0;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrReflectMethod method;
		/// <summary>
		/// Explicit generic type arguments; null selects the lookup overloads that take none.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrReflectClass[] genericArgs;
		/// <summary>
		/// True when the resolved method was matched in varargs form; InitMethod sets it only when
		/// it keeps a method.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Boolean useVarArgs;
		
		
		/// <summary>
		/// Writes the default fields, then the declaring class, then the method name. ReadObject
		/// reads them back in this exact order, so the two methods must change together. This needs
		/// a resolved method.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  WriteObject(IlObjectOutputStream stream)
		{
			stream.DefaultWriteObject();
			stream.WriteObject(this.method.GetDeclaringReflectClass());
			stream.WriteObject(this.GetName());
		}
		
		/// <summary>
		/// Rebuilds the method by looking up the saved name on the declaring class with the current
		/// argument types. If nothing matches, or the only match is static and InitMethod drops it,
		/// the read fails with a NullReferenceException carrying the name.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  ReadObject(IlObjectInputStream stream)
		{
			stream.DefaultReadObject();
			IlrReflectClass decl = (IlrReflectClass) stream.ReadObject();
			System.String name = (System.String) stream.ReadObject();
			this.InitMethod(decl, name);
			if (this.method == null)
				throw new System.NullReferenceException(name);
		}
		
		/// <summary>
		/// Looks up a method named name on clazz, or on the object class when clazz is null, for
		/// the current argument types and the optional generic arguments. On a match, the arguments
		/// are adapted to the found signature. A static match is then discarded, leaving method
		/// null and useVarArgs unchanged.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void  InitMethod(IlrReflectClass clazz, System.String name)
		{
			IlrReflectClass reflectClazz = clazz;
			if (reflectClazz == null)
				reflectClazz = this.GetReflect().ObjectClass();
			
			IlrReflectClass[] types = this.GetReflectArgumentTypes();
			System.Boolean varargs = false;
			
			if (this.genericArgs == null)
			{
				// Lookup tries exact matching first, then autoboxing (only on the Java platform
				// with autoboxing on), then varargs. This order makes an exact overload win over a
				// boxed or variadic one.
				method = reflectClazz.GetMethod(name, types, IlrReflectArgument.MatchKind.REGULAR);
				if (method == null && this.reflect.GetPlatform() == ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.JAVA && this.reflect.IsAutoboxing())
				{
					method = reflectClazz.GetMethod(name, types, IlrReflectArgument.MatchKind.AUTOBOXING);
					if (method != null)
						AdaptArguments(method.GetArgumentTypes());
				}
				if (method == null)
				{
					method = reflectClazz.GetMethod(name, types, IlrReflectArgument.MatchKind.VARARGS);
					// Set before it is known whether the varargs lookup succeeds; the value
					// reaches useVarArgs only when a method was found.
					varargs = true;
					if (method != null)
						AdaptVarargsArguments(method.GetArgumentTypes());
				}
			}
			else
			{
				method = reflectClazz.GetMethod(name, types, genericArgs, IlrReflectArgument.MatchKind.REGULAR);
				if (method == null && this.reflect.GetPlatform() == ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.JAVA && this.reflect.IsAutoboxing())
				{
					method = reflectClazz.GetMethod(name, types, genericArgs, IlrReflectArgument.MatchKind.AUTOBOXING);
					if (method != null)
						AdaptArguments(method.GetArgumentTypes());
				}
				if (method == null)
				{
					method = reflectClazz.GetMethod(name, types, genericArgs, IlrReflectArgument.MatchKind.VARARGS);
					varargs = true;
					if (method != null)
						AdaptVarargsArguments(method.GetArgumentTypes());
				}
			}
			if (this.method != null)
			{
				// Static methods are rejected here, so a name that resolves only to a static
				// method leaves method null.
				if (this.method.IsStatic())
				{
					this.method = null;
					return ;
				}
				this.useVarArgs = varargs;
			}
		}
		
		/// <summary>
		/// Starts with null arguments and no method; SetMethod must run before any accessor that
		/// reads the method.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrMethodInvocation(IlrValue obj0):base(obj0.reflect, null)
		{
			this.obj0 = obj0;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrMethodInvocation(IlrValue obj0, System.String methodName, IlrValue[] arguments):base(obj0.reflect, arguments)
		{
			this.obj0 = obj0;
			this.InitMethod(obj0.GetReflectType(), methodName);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrMethodInvocation(IlrValue obj0, System.String methodName, IlrValue[] arguments, IlrReflectClass[] genericArgs):base(obj0.reflect, arguments)
		{
			this.obj0 = obj0;
			this.genericArgs = genericArgs;
			this.InitMethod(obj0.GetReflectType(), methodName);
		}
		
		/// <summary>
		/// Maps a native MethodInfo to its reflect method and adapts the arguments in regular,
		/// non-varargs form. This path has no static check, and a method that fails to map leaves
		/// method null with the arguments as given.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrMethodInvocation(IlrValue obj0, System.Reflection.MethodInfo methodInfo, IlrValue[] arguments):base(obj0.reflect, arguments)
		{
			this.obj0 = obj0;
			this.method = reflect.MapMethod(methodInfo);
			if (this.method != null)
				AdaptArguments(this.method.GetArgumentTypes());
		}
		
		/// <summary>
		/// Uses a method chosen by the caller; varargs decides whether the arguments are adapted in
		/// variadic or regular form.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrMethodInvocation(IlrValue obj0, IlrReflectMethod method, System.Boolean varargs, IlrValue[] arguments):base(obj0.reflect, arguments)
		{
			this.obj0 = obj0;
			this.method = method;
			this.useVarArgs = varargs;
			if (this.method != null)
			{
				if (varargs)
					AdaptVarargsArguments(this.method.GetArgumentTypes());
				else
					AdaptArguments(this.method.GetArgumentTypes());
			}
		}
		
		/// <summary>
		/// Resolves the method by name against the target's type, using the arguments already held.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetMethod(System.String methodName)
		{
			InitMethod(this.obj0.GetReflectType(), methodName);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrValue GetObject()
		{
			return this.obj0;
		}
		
		/// <summary>
		/// This and the accessors below that call through the method field throw
		/// NullReferenceException while the method is unresolved.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Reflection.MethodInfo GetMethod()
		{
			return this.method.GetNativeMethod();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Bom.IlrMethod GetXOMMethod()
		{
			return this.method.GetXOMMethod();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrReflectMethod GetReflectMethod()
		{
			return this.method;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrReflectClass[] GetGenericArguments()
		{
			return this.genericArgs;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Boolean IsUsingVarArgs()
		{
			return this.useVarArgs;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.String GetName()
		{
			return this.method.GetName();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.String GetClassName()
		{
			return this.method.GetDeclaringReflectClass().GetClassName();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.String GetShortClassName()
		{
			return this.method.GetDeclaringReflectClass().GetShortClassName();
		}
		
		/// <summary>
		/// The invocation's type is the method's return type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrReflectClass GetReflectType()
		{
			return this.method.GetReflectReturnType();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Object ExploreValue(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
		
		/// <summary>
		/// Lets the same invocation be visited as a statement, through the explorer's statement
		/// overload.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreStatement(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}

		/// <summary>
		/// For an equals method, passes only when the target's type and the first argument's type
		/// are related by assignability in either direction. Any other method passes unchecked.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Boolean CheckEqualsArgument()
		{
			if (!this.method.IsEqualsMethod())
				return true;
			// Reads arguments[0] only, so an equals method is expected to have at least one
			// argument.
			IlrValue argument = (IlrValue) arguments[0];
			IlrReflectClass target = obj0.GetReflectType();
			IlrReflectClass arg = argument.GetReflectType();
			return ((IlrType) target).IsAssignableFrom(arg) || ((IlrType) arg).IsAssignableFrom(target);
		}
		
		/// <summary>
		/// Falls back to the base text while no method is resolved, so ToString works at any stage.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.String ToString()
		{
			if (method != null)
				return this.method.GetDisplayName() + " call";
			return base.ToString();
		}

	}
}
