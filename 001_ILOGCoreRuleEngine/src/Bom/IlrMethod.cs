namespace ILOG.CoreRuleEngine.Bom
{
    using IlrSelector = ILOG.CoreRuleEngine.Util.IlrSelector;

    /// <summary>
    /// <para>Represents a method in the
    /// <tt>ilog.rules</tt>
    /// object model.</para>
    /// <para>This class corresponds to the
    /// <tt>java.lang.reflect.Method</tt>
    /// interface in the Java language.
    /// </para>
    /// </summary>
    /// <seealso cref="IlrMemberWithParameter"></seealso>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrMethod : IlrMemberWithParameter
    {
        /// <summary>
        /// Indicates whether a method is abstract.
        /// </summary>
        /// <returns>
        ///  <code>true</code> if this method is abstract, <code>false</code> otherwise.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Boolean IsAbstract();
        
        /// <summary>
        /// Indicates whether a method is synchronized.
        /// </summary>
        /// <returns>
        ///  <code>true</code> if this method is synchronized, <code>false</code> otherwise.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Boolean IsSynchronized();
        
        /// <summary>
        /// Indicates whether this method is an operator.
        /// </summary>
        /// <returns>
        ///  <code>true</code> if this method is an operator, <code>false</code> otherwise.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Boolean IsOperator();
        
        /// <summary>
        /// Indicates whether this is a method with an indefinite number of arguments.
        /// </summary>
        /// <returns>
        ///  <code>true</code> if this method is a method with an indefinite number of arguments,
        /// <code>false</code> otherwise.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Boolean IsVarArgs();
        
        /// <summary>
        /// Indicates whether this is a method.
        /// </summary>
        /// <returns>
        ///  <code>true</code> if this is a method, <code>false</code> otherwise.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Boolean IsMethod();
        
        /// <summary>
        /// Indicates whether this is a constructor.
        /// </summary>
        /// <returns>
        ///  <code>true</code> if this is a constructor,<code>false</code> otherwise.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Boolean IsConstructor();
        
        /// <summary>
        /// Indicates whether this is a destructor.
        /// </summary>
        /// <returns>
        ///  <code>true</code> if this is a destructor, <code>false</code> otherwise.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Boolean IsDestructor();
        
        /// <summary>
        /// Returns the return type for this method.
        /// </summary>
        /// <returns>
        ///  The return type.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        new IlrType GetReturnType();
        
        /// <summary>
        /// Gets the exceptions thrown by this method.
        /// </summary>
        /// <returns>
        ///  A list of <code><see cref="IlrClass" />s</code> representing the exceptions.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Collections.IList GetMethodExceptions();
        
        /// <summary>
        /// Gets the inverse method, or <code><see langword="null" /></code> if no inverse has been defined.
        /// </summary>
        /// <returns>
        /// The inverse method.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.String GetInverse();
        
        /// <summary>
        /// Gets the method display name.
        /// The display name is the method name with all the method parameter types
        /// included, separated by commas and between parenthesis.
        /// </summary>
        /// <returns>
        /// The method display name.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.String GetDisplayName();
        
        /// <summary>
        /// Gets the method short display name.
        /// This is the method name with all the method parameter short names
        /// included, separated by commas and between parenthesis.
        /// </summary>
        /// <returns>
        /// The method short display name.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.String GetShortDisplayName();
        
        /// <summary>
        /// Gets the most specific method declared in the declaring class or the superclasses of the
        /// declaring class that matches the <code><see cref="IlrSelector">selector</see></code> passed
        /// as an argument.
        /// </summary>
        /// <remarks>
        /// This method uses an <code><see cref="IlrVisibility" /></code> manager to determine the semantics of the
        /// overloading. Invoking a method on a class returns a method compatible with
        /// the target, unless parameters of different methods with the same name
        /// have the same types. In this case a method is chosen in any globally
        /// consistent way.
        /// </remarks>
        /// <param name="selector">
        /// The visibility manager.
        /// </param>
        /// <returns>
        ///  The overloaded method, or <code><see langword="null" /></code> if no such method has been found.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrMethod GetOverloadedMethod(IlrSelector selector);
        
        /// <summary>
        /// When overridden by a subclass, gets the most specific method declared in the declaring class
        /// or the superclasses of the declaring class that matches the
        /// <code><a href="IlrSelector.html">selector</a></code> passed as an argument and for which there
        /// is no <code><a href="IlrVisibility.html">visibility </a></code> manager set that returns a
        /// higher
        /// <code><a href="IlrSelector.html">selector</a></code> value.
        /// </summary>
        /// <param name="selector">
        /// The visibility manager.
        /// </param>
        /// <returns>
        /// The overloaded method, or <code><see langword="null" /></code> if no such method has been found.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrMethod GetUppermostOverloadedMethod(IlrSelector selector);
        
        /// <summary>
        /// Gets the generic information.
        /// </summary>
        /// <returns>
        ///  This method returns <code><see langword="null" /></code> if this method is not generic.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrMethod_Constants.IlrGenericMethodInfo GetGenericInfo();
        
        /// <summary>
        /// Accepts a visitor on this method.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Boolean Visit(IlrObjectModel_Constants.Visitor visitor);
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Reflection.MethodInfo GetJavaMethod();
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Reflection.MethodInfo GetNativeMethod();
        
        /// <summary>
        /// Gets a string representation of this method.
        /// </summary>
        /// <returns>
        ///  The string representation.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.String ToString();
    }
}
