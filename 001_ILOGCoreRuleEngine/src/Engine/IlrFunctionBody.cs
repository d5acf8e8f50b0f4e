/*
 * Represents a function's body either as an ordered list of runtime statements or as a
 * lookup-table model, and turns an IlrFunction into an IlrFunctionFactory registered with a
 * package factory. MakeFactory does this in one pass. Alternatively, MakeDeclaration creates and
 * registers the signature, and MakeActions later finds a factory in the package factory by short
 * name and argument types and adds the statements to it. Explore gives double dispatch: each
 * concrete body calls the Explorer overload for its own type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Lut.Model;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine
{


	[System.Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrFunctionBody
	{
		[System.Serializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class ActionBody : IlrFunctionBody
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			private System.Collections.IList actions;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ActionBody():base()
			{
				// The list starts empty with room for five statements; AddAction appends to it.
				this.actions = new System.Collections.ArrayList(5);
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ActionBody(System.Collections.IList actions):base()
			{
				this.actions = new System.Collections.ArrayList(5);
				// Copies the given statements into this body's own list, so later AddAction calls
				// do not alter the caller's list.
				ILOG.J2CsMapping.Collections.Collections.AddAll(actions, this.actions);
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal override System.Object Explore(IlrFunctionBody.Explorer explorer)
			{
				// Overload resolution picks ExploreBody(ActionBody), so explorers need no type
				// tests.
				return explorer.ExploreBody(this);
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool HasStatementBody()
			{
				return true;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public override IlrFunctionBody CloneBody()
			{
				// The clone gets its own list holding the same statement objects, so adding to one
				// body's list leaves the other's unchanged.
				return new IlrFunctionBody.ActionBody(actions);
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public System.Collections.IList GetActions()
			{
				// Returns the live list, not a copy; changes made through it change this body.
				return actions;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public int GetActionCount()
			{
				return actions.Count;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrRtStatement GetActionAt(int index)
			{
				// Throws if the index is outside 0..Count-1, or if the element at that index is
				// not an IlrRtStatement.
				return (IlrRtStatement) actions[index];
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void AddAction(IlrRtStatement action)
			{
				ILOG.J2CsMapping.Collections.Collections.Add(actions, action);
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal override IlrFunctionFactory MakeFactory(IlrFunction function, IlrPackageFactory pkgF)
			{
				// Builds the whole function in one pass: create and register the factory, then add
				// arguments and statements in their stored order.
				IlrFunctionFactory f = new IlrFunctionFactory(function.shortName, pkgF, function.returnType);
				f.SetFormalComment(function.comments);
				f.SetHidden(function.hidden);
				IlrFactoryMaker maker = new IlrFactoryMaker(function, f, pkgF);
				pkgF.AddFunction(f);
				System.Collections.IList args = function.arguments;
				for (System.Int32 n = (args.Count), i = 0; i < n; i++)
				{
					IlrVariableBinding arg = (IlrVariableBinding) args[i];
					// Each argument binding is converted by the maker and cast to IlrVariable; the
					// cast throws if the maker returns some other value.
					f.AddArgument((IlrVariable) maker.MakeValue(arg));
				}
				for (System.Int32 i = (System.Int32) (0); i < actions.Count; i++)
				{
					IlrRtStatement stat = (IlrRtStatement) actions[i];
					f.AddStatement(maker.MakeStatement(stat));
				}
				return f;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal override IlrFunctionFactory MakeDeclaration(IlrFunction function, IlrPackageFactory pkgF)
			{
				// Same signature setup as MakeFactory, but no statements are added; MakeActions
				// adds them later to the factory it finds.
				IlrFunctionFactory f = new IlrFunctionFactory(function.shortName, pkgF, function.returnType);
				f.SetFormalComment(function.comments);
				f.SetHidden(function.hidden);
				IlrFactoryMaker maker = new IlrFactoryMaker(function, f, pkgF);
				pkgF.AddFunction(f);
				for (System.Int32 i = 0; i < function.arguments.Count; i++)
				{
					IlrVariableBinding arg = (IlrVariableBinding)(function.arguments[i]);
					f.AddArgument((IlrVariable) maker.MakeValue(arg));
				}
				return f;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal override IlrFunctionFactory MakeActions(IlrFunction function, IlrPackageFactory pkgF)
			{
				// Looks up the factory by name and argument types rather than creating one, and
				// builds the maker over that factory so the converted statements land on it.
				IlrFunctionFactory f = pkgF.GetMatchingFunction(function.shortName, function.GetReflectArgumentTypes());
				IlrFactoryMaker maker = new IlrFactoryMaker(function, f, pkgF);
				for (System.Int32 i = 0; i < actions.Count; i++)
				{
					IlrRtStatement stat = (IlrRtStatement)actions[i];
					f.AddStatement(maker.MakeStatement(stat));
				}
				return f;
			}

		}

		[System.Serializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class LookupTableBody : IlrFunctionBody
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrLutModel lutModel;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal LookupTableBody(IlrLutModel lutModel):base()
			{
				this.lutModel = lutModel;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal override System.Object Explore(IlrFunctionBody.Explorer explorer)
			{
				return explorer.ExploreBody(this);
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool HasStatementBody()
			{
				// A table body has no statements, so callers must read GetTableModel instead of
				// actions.
				return false;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrLutModel GetTableModel()
			{
				return this.lutModel;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public override IlrFunctionBody CloneBody()
			{
				// The clone shares the same table model instance rather than copying it.
				return new IlrFunctionBody.LookupTableBody(lutModel);
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal override IlrFunctionFactory MakeActions(IlrFunction function, IlrPackageFactory pkgF)
			{
				// There are no statements to add, so this only returns the matching factory from
				// the package factory.
				IlrFunctionFactory f = pkgF.GetMatchingFunction(function.shortName, function.GetReflectArgumentTypes());
				return f;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal override IlrFunctionFactory MakeDeclaration(IlrFunction function, IlrPackageFactory pkgF)
			{
				// The model is taken from function.body, not from this instance, and the cast
				// throws if that body is not a LookupTableBody. No arguments are added here; the
				// factory is built from the return type, the name and the model.
				IlrFunctionFactory f = new IlrFunctionFactory(function.returnType.GetReflect(), pkgF, function.shortName, ((LookupTableBody)function.body).lutModel);
				f.SetFormalComment(function.comments);
				f.SetHidden(function.hidden);
				pkgF.AddFunction(f);
				return f;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal override IlrFunctionFactory MakeFactory(IlrFunction function, IlrPackageFactory pkgF)
			{
				// Identical to MakeDeclaration, because a table body has no separate statement
				// pass.
				IlrFunctionFactory f = new IlrFunctionFactory(function.returnType.GetReflect(), pkgF, function.shortName, ((LookupTableBody)function.body).lutModel);
				f.SetFormalComment(function.comments);
				f.SetHidden(function.hidden);
				pkgF.AddFunction(f);
				return f;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface Explorer
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			System.Object ExploreBody(IlrFunctionBody.ActionBody body);

			[EditorBrowsable(EditorBrowsableState.Never)]
			System.Object ExploreBody(IlrFunctionBody.LookupTableBody body);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract System.Object Explore(IlrFunctionBody.Explorer explorer);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrFunctionBody CloneBody();

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool HasStatementBody();

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract IlrFunctionFactory MakeFactory(IlrFunction function, IlrPackageFactory pkgF);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract IlrFunctionFactory MakeDeclaration(IlrFunction function, IlrPackageFactory pkgF);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract IlrFunctionFactory MakeActions(IlrFunction function, IlrPackageFactory pkgF);

	}

}
