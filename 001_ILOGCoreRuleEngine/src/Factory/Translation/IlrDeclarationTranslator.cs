#pragma warning disable 109

namespace ILOG.CoreRuleEngine.Factory.Translation {
	using System;
	using System.Collections;
	using System.ComponentModel;

    /// <summary>
	/// A dedicated class to handle the topologically correct translation of a
	/// business model.
	/// </summary>
	[Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDeclarationTranslator {

		/// <summary>
		/// An interface to be implemented to control the translation flow.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface IlrClassTranslator {

			/// <summary>
			/// Returns the execution equivalent class for the given business class.
			/// </summary>
			/// <param name="bClass"> the business class. </param>
			[EditorBrowsable(EditorBrowsableState.Never)]
			IlrReflectClass GetXClass(ILOG.CoreRuleEngine.Bom.IlrType bClass);
		}

        /// <summary>
		/// Field classTranslator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrDeclarationTranslator.IlrClassTranslator classTranslator;

        /// <summary>
		/// The business factory.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRulesetFactory bFactory;

        /// <summary>
		/// The execution factory.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRulesetFactory xFactory;

        /// <summary>
		/// Field b2xpackages.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IDictionary b2xpackages;

        /// <summary>
		/// Field b2xfunctions.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IDictionary b2xfunctions;

        /// <summary>
		/// Field scope.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrFunctionFactory scope;

        /// <summary>
		/// Initializes
		/// </summary>
        /// <param name="bFactory_0">  the business reflection.  </param>
        /// <param name="xFactory_1"> the execution reflection. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDeclarationTranslator(IlrRulesetFactory bFactory_0, IlrRulesetFactory xFactory_1) {
            // Business-to-execution maps use Hashtable, so keys are matched by their own Equals
            // and GetHashCode.
            b2xfunctions = new Hashtable();
            b2xpackages = new Hashtable();
            bFactory = bFactory_0;
            xFactory = xFactory_1;
        }

        /// <summary>
		/// Returns the custom class translator, if any.
		/// </summary>
		/// <returns> the custom class translator </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDeclarationTranslator.IlrClassTranslator GetClassTranslator() {
            return this.classTranslator;
        }

        /// <summary>
		/// Sets the custom class translator.
		/// </summary>
		/// <param name="classTranslator"> the custom class translator. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClassTranslator(IlrDeclarationTranslator.IlrClassTranslator classTranslator) {
            this.classTranslator = classTranslator;
        }

        /// <summary>
		/// Returns the current function if any.
		/// </summary>
		/// <returns> the current function if any. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionFactory GetScope() {
            return this.scope;
        }

        /// <summary>
		/// Declares a package.
		/// </summary>
		/// <param name="packageFactory"> the XOM package. </param>
		/// <returns> the translated package. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPackageFactory DeclarePackage(IlrPackageFactory packageFactory) {
            // A package that has already been declared is returned at once, so each package's
            // functions are translated only once.
            IlrPackageFactory xpackageFactory = GetXPackage(packageFactory);
            if (xpackageFactory != null) {
                return xpackageFactory;
            }
            // Reuses an execution package with the same name if one exists; it is created and
            // registered only when missing.
            xpackageFactory = xFactory.GetPackage(packageFactory.name);
            if (xpackageFactory == null) {
                xpackageFactory = new IlrPackageFactory(xFactory.GetReflect(), xFactory, packageFactory.name);
                xFactory.AddPackage(xpackageFactory);
            }
            // The package is recorded before its functions are translated, so a nested call to
            // GetXFunction for this package ends at the check above instead of recursing.
            ILOG.J2CsMapping.Collections.Collections.Put(b2xpackages, packageFactory, xpackageFactory);
            foreach (IlrFunctionFactory bFunctionFactory in packageFactory.GetFunctions()) {
                // Exposes the function being translated through GetScope while GetXClass runs.
                this.scope = bFunctionFactory;
                // Requires SetClassTranslator to have been called; otherwise this throws a
                // NullReferenceException for any package that has functions.
                IlrReflectClass xreturnType = classTranslator.GetXClass(bFunctionFactory.GetReflectReturnType());
                // A function whose return type has no execution class is left out without any
                // report.
                if (xreturnType != null) {
                    IlrFunctionFactory xFunctionFactory = new IlrFunctionFactory(bFunctionFactory.GetShortName(), xpackageFactory, xreturnType);
                    xFunctionFactory.SetFormalComment(bFunctionFactory.GetFormalComment());
                    IlrVariable[] args = bFunctionFactory.GetArguments();
                    IlrVariable[] xargs = new IlrVariable[args.Length];
                    bool skipFunction = false;
                    for (int i = 0; i < args.Length; i++) {
                        IlrVariable member = args[i];
                        IlrReflectClass memberClass = classTranslator.GetXClass(((IlrVariableElement) member).GetReflectType());
                        if (memberClass == null) {
                            // One argument without an execution class drops the whole function;
                            // nothing is added to the package or the map.
                            skipFunction = true;
                            break;
                        }
                        xargs[i] = new IlrVariable(member.GetShortName(), memberClass);
                    }
                    if (!skipFunction) {
                        xFunctionFactory.SetArguments(xargs);
                        xpackageFactory.AddFunction(xFunctionFactory);
                        ILOG.J2CsMapping.Collections.Collections.Put(b2xfunctions, bFunctionFactory, xFunctionFactory);
                    }
                }
            }
            // Scope is cleared only on normal completion; an exception thrown above leaves it
            // pointing at the last function.
            this.scope = null;
            return xpackageFactory;
        }

        /// <summary>
		/// Returns the execution package associated with the given business package, if any.
		/// </summary>
		/// <param name="bPackage"> the business package. </param>
		/// <returns> the execution package if any; <code>null</code> otherwise. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPackageFactory GetXPackage(IlrPackageFactory bPackage) {
            if (bPackage == null) {
                return null;
            }
            IlrPackageFactory xPackageFactory = (IlrPackageFactory) ILOG.J2CsMapping.Collections.Collections.Get(b2xpackages, bPackage);
            return xPackageFactory;
        }

        /// <summary>
		/// Returns the execution function associated with the given business function, if any.
		/// 
        /// <para>
        /// If the package function doesn't exist, try to build it through the package.
        /// </para>
		/// </summary>
		/// <param name="bFunction"> the business function. </param>
		/// <returns> the execution function if any; <code>null</code> otherwise. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionFactory GetXFunction(IlrFunctionFactory bFunction) {
            if (bFunction == null) {
                return null;
            }
            // Element wrappers are unwrapped to the function they hold; any other element kind has
            // no execution function.
            if (bFunction is IlrFunctionElementFactory) {
                IlrFunctionElementFactory functionElement = (IlrFunctionElementFactory) bFunction;
                if (functionElement.GetElement() is IlrFunctionFactory) {
                    bFunction = (IlrFunctionFactory) functionElement.GetElement();
                } else {
                    return null;
                }
            }
            IlrFunctionFactory xFunction = (IlrFunctionFactory) ILOG.J2CsMapping.Collections.Collections.Get(b2xfunctions, bFunction);
            if (xFunction == null) {
                // Lazily declares the owning package. Functions skipped during that declaration
                // still produce null.
                DeclarePackage(bFunction.GetPackage());
                xFunction = (IlrFunctionFactory) ILOG.J2CsMapping.Collections.Collections.Get(b2xfunctions, bFunction);
            }
            return xFunction;
        }
    }
}
