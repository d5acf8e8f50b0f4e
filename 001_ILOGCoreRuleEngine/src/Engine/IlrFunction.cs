/*
 * Represents a rule-language function: a name qualified by its package, a return type, an ordered
 * list of argument bindings, and a body holding either statements or a lookup table model. The
 * constructor that is used fixes the body kind. The action accessors branch on HasStatementBody,
 * so a function without a statement body reports no actions instead of failing a cast. Argument
 * types feed the identifier and signature strings built by IlrFunctionFactory, and Match compares
 * a call's name and argument values against the same list. Factory creation is delegated to the
 * body, which receives this function and the package factory.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine
{
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrFunction
    {
        /// <summary>
        /// Package-qualified name computed from shortName and the package name; Match and
        /// GetIdentifier use this, not shortName.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string name;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string shortName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string comments;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectClass returnType;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectClass contextClass;

        /// <summary>
        /// Ordered IlrVariableBinding entries whose positions drive GetArgumentAt, Match and the
        /// identifier strings. The list starts with capacity three and grows through AddArgument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal System.Collections.IList arguments;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunctionBody body;

        /// <summary>
        /// Reported by IsFunctionTaskBody; both full constructors set it to false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool isFunctionTaskBody;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool hidden;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackage definitionPackage;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunction(IlrReflectClass contextClass_0, string definitionName, IlrReflectClass returnType_1)
            : this(contextClass_0, null, definitionName, returnType_1)
        {
        }

        /// <summary>
        /// Builds a function with an empty action body. A null package passes a null package name
        /// to ComputeFQName and leaves definitionPackage null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunction(IlrReflectClass contextClass_0, IlrPackage pkg, string definitionName, IlrReflectClass returnType_1)
        {
            hidden = false;
            isFunctionTaskBody = false;
            arguments = new System.Collections.ArrayList(3);
            contextClass = contextClass_0;
            shortName = definitionName;
            string text = ((pkg != null) ? pkg.name : null);
            name = IlrPackageUtilities.ComputeFQName(shortName, text);
            returnType = returnType_1;
            definitionPackage = pkg;
            body = new IlrFunctionBody.ActionBody();
        }

        /// <summary>
        /// Same setup as the statement-body constructor, except the body wraps lutModel as a lookup
        /// table instead of an action list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunction(IlrReflectClass contextClass_0, IlrPackage pkg, string definitionName, IlrLutModel lutModel, IlrReflectClass returnType_1)
        {
            hidden = false;
            isFunctionTaskBody = false;
            arguments = new System.Collections.ArrayList(3);
            contextClass = contextClass_0;
            shortName = definitionName;
            string text = ((pkg != null) ? pkg.name : null);
            name = IlrPackageUtilities.ComputeFQName(shortName, text);
            returnType = returnType_1;
            definitionPackage = pkg;
            body = new IlrFunctionBody.LookupTableBody(lutModel);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetName()
        {
            return name;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetFQName()
        {
            throw new ArgumentException("IlrFunction.getFQName()");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetShortName()
        {
            return shortName;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetHidden()
        {
            return hidden;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasStatementBody()
        {
            return body.HasStatementBody();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionBody GetBody()
        {
            return body;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetFormalComment()
        {
            return comments;
        }

        /// <summary>
        /// Linear scan using case-sensitive string equality on binding names; returns false when
        /// there are no arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool HasArgument(string argName)
        {
            int count = arguments.Count;
            for (int i = 0; i < count; i++)
            {
                IlrVariableBinding ilrVariableBinding = (IlrVariableBinding)arguments[i];
                if (ilrVariableBinding.name.Equals(argName))
                {
                    return true;
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type GetReturnType()
        {
            // Casts the reflect type to IlrType to obtain its runtime Type, so returnType must
            // actually be an IlrType.
            return ((IlrType)returnType).GetNativeClass();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetReflectReturnType()
        {
            return returnType;
        }

        /// <summary>
        /// A body without statements yields Collections.EMPTY_LIST rather than null, so callers can
        /// iterate without a null check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.IList GetActions()
        {
            return body.HasStatementBody() ? ((IlrFunctionBody.ActionBody)body).GetActions() : Collections.EMPTY_LIST;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetArgumentCount()
        {
            return arguments.Count;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrVariableBinding GetArgumentAt(int index)
        {
            return (IlrVariableBinding)arguments[index];
        }

        /// <summary>
        /// Builds a fresh array on each call, one native Type per argument in declaration order; a
        /// function with no arguments gets an empty array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type[] GetArgumentTypes()
        {
            int count = arguments.Count;
            System.Type[] array = new System.Type[count];
            for (int i = 0; i < count; i++)
            {
                IlrVariableBinding ilrVariableBinding = (IlrVariableBinding)arguments[i];
                array[i] = ((IlrType)ilrVariableBinding.type).GetNativeClass();
            }
            return array;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass[] GetReflectArgumentTypes()
        {
            int count = arguments.Count;
            IlrReflectClass[] array = new IlrReflectClass[count];
            for (int i = 0; i < count; i++)
            {
                array[i] = ((IlrVariableBinding)arguments[i]).type;
            }
            return array;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetIdentifier()
        {
            // Passes the qualified name and the argument types, in declaration order, to
            // IlrFunctionFactory.FormatIdentifier; GetShortIdentifier does the same with
            // shortName.
            return IlrFunctionFactory.FormatIdentifier(name, (IlrType[])GetReflectArgumentTypes());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetShortIdentifier()
        {
            return IlrFunctionFactory.FormatIdentifier(shortName, (IlrType[])GetReflectArgumentTypes());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetSignature()
        {
            IlrReflectClass[] reflectArgumentTypes = GetReflectArgumentTypes();
            return IlrFunctionFactory.FormatSignature(name, (IlrType[])reflectArgumentTypes, (IlrType)returnType);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetActionCount()
        {
            return body.HasStatementBody() ? ((IlrFunctionBody.ActionBody)body).GetActionCount() : 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtStatement GetActionAt(int index)
        {
            // For a body without statements this returns null rather than throwing; for a
            // statement body, index goes to the body without a range check here.
            return body.HasStatementBody() ? ((IlrFunctionBody.ActionBody)body).GetActionAt(index) : ((IlrRtStatement)null);
        }

        /// <summary>
        /// Throws NotSupportedException unless the body holds statements, so actions can be added
        /// only to functions with a statement body.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddAction(IlrRtStatement action)
        {
            if (!body.HasStatementBody())
            {
                throw new NotSupportedException();
            }
            ((IlrFunctionBody.ActionBody)body).AddAction(action);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddArgument(IlrVariableBinding argument)
        {
            Collections.Add(arguments, argument);
        }

        /// <summary>
        /// Copies another function's definition into this instance. The argument list reference is
        /// shared, so later AddArgument calls on either function affect both, while the body is
        /// replaced by whatever CloneBody returns. shortName, hidden, contextClass and
        /// definitionPackage keep their current values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Set(IlrFunction function)
        {
            arguments = function.arguments;
            body = function.body.CloneBody();
            comments = function.comments;
            returnType = function.returnType;
            name = function.name;
        }

        /// <summary>
        /// Matches only when the qualified name is equal and the argument counts agree, then checks
        /// each position. For example, a one-argument function called with two values fails at the
        /// count check; called with one value, it then tests whether the declared type at position
        /// 0 accepts that value's type. Extended mode accepts any result other than NOT_APPLICABLE,
        /// while normal mode requires IlrType.IsApplicable. A null name_0 returns false, and a null
        /// arguments_1 throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Match(string name_0, IlrRtValue[] arguments_1, bool extended)
        {
            int num = arguments_1.Length;
            if (!name.Equals(name_0) || arguments.Count != num)
            {
                return false;
            }
            for (int i = 0; i < num; i++)
            {
                IlrVariableBinding ilrVariableBinding = (IlrVariableBinding)arguments[i];
                if (extended)
                {
                    IlrReflectClass_Constants.Applicable applicable = ilrVariableBinding.type.IsApplicableExtended(arguments_1[i].type);
                    if (applicable == IlrReflectClass_Constants.Applicable.NOT_APPLICABLE)
                    {
                        return false;
                    }
                }
                else if (!((IlrType)ilrVariableBinding.type).IsApplicable(arguments_1[i].type))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a new ruleset factory from the context class and targets its default package, for
        /// callers that have no package factory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionFactory MakeFactory()
        {
            IlrRulesetFactory ilrRulesetFactory = new IlrRulesetFactory(contextClass);
            return MakeFactory(ilrRulesetFactory.GetDefaultPackage());
        }

        /// <summary>
        /// MakeFactory, MakeDeclaration and MakeActions each hand this function and pkgF to the
        /// body, so statement and lookup-table bodies can build their factories differently.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionFactory MakeFactory(IlrPackageFactory pkgF)
        {
            return body.MakeFactory(this, pkgF);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionFactory MakeDeclaration(IlrPackageFactory pkgF)
        {
            return body.MakeDeclaration(this, pkgF);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionFactory MakeActions(IlrPackageFactory pkgF)
        {
            return body.MakeActions(this, pkgF);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsFunctionTaskBody()
        {
            return isFunctionTaskBody;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPackage GetPackage()
        {
            return definitionPackage;
        }
    }
}
