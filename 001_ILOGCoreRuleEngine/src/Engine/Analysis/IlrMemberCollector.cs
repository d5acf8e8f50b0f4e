using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Analysis
{


	/// <summary>
	/// A value exploration utility.
	/// <p/> 
	/// The value explorer  provides a value explorer that
	/// can be used with an instance of a class that implements
	/// the <see cref="T:ILOG.CoreRuleEngine.Engine.Base.IlrValueExplorer"></see>
	/// interface.
	/// <p/>
	/// The <see cref="M:ILOG.CoreRuleEngine.Engine.Analysis.IlrMemberCollector.Explore(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue,System.Boolean)"></see> 
	/// method reset the contents of the computed
	/// members and functions and uses the value exploration interface for
	/// finding all of the instances of the <see cref="T:ILOG.CoreRuleEngine.Bom.IlrMember"></see>
	/// class and the <see cref="T:IlrFunction"></see> 
	/// class that are referenced in  a runtime
	/// value. The value explorer keeps track of the:
	/// <ul>
	/// <li> Members that are observed; these are the members
	/// that have their retrieved value used as part of the
	/// computation. </li>
	/// <li> Members that are modified; these are the members
	/// that are modified by the computation, for example,
	/// using an increment or decrement
	/// operator to change the value </li>
	/// <li> Functions that are observed. </li>
	/// </ul>
	/// <p/>
	/// The user can specify that, while exploring a given runtime value,
	/// all of the modified members are to be recorded as declared
	/// modifications. This
	/// feature is used when exploring the RHS of a rule, where modification
	/// of the members implies that the modifications  take affect
	/// immediately after the assignment.
	/// @nojava JSR46 extension
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrMemberCollector : IlrTestExplorer, IlrValueExplorer {
				
		/// <summary>
		/// Construct a member collector.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrMemberCollector() {
			modifyBlock = false;
			functions = new HashedSet();
			declaredModifiers = new HashedSet();
			modifiers = new HashedSet();
			observers = new HashedSet();
		}

		/// <summary>
		/// Reset the computed collections.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Reset() {
			Collections.Clear( functions );
			Collections.Clear( observers );
			Collections.Clear( modifiers );
			Collections.Clear( declaredModifiers );
		}

		/// <summary>
		/// Explore an array of values.
		/// <p/> Typically, the user constructs an instance of an <see cref="IlrMemberCollector"/>,
		/// specifies the <paramref name="modifyBlock"/> attribute if
		/// required, and calls the explore method on an array of
		/// <see cref="IlrRtValue"/> instances.
		/// See <see cref="IlrRuleset.AnalyzeRightHandSide"/> and 
		/// <see cref="IlrRuleset.AnalyzeLeftHandSide"/> for C# API access to 
		/// perform this usually internal action.
		/// </summary>
		/// <param name="rtValues">The array of runtime values.</param>
		/// <param name="modifyBlock"><c>true</c> if assignments made 
		/// while exploring the runtime value are to be processed as 
        /// the declared modifications instead of as the 'other' modifications 
        /// which will affect future inferences.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Explore(IlrRtValue[] rtValues, bool modifyBlock ) {
			// The flag stays set after this call returns, so later calls to AddModifier outside
			// Explore keep routing into whichever set was chosen last.
			this.modifyBlock = modifyBlock;
			// A null array is treated as nothing to explore, but a null element inside it is not
			// checked and fails when dereferenced.
			if(rtValues != null) {
				for(int i = 0; i < rtValues.Length; i ++ ) {
					rtValues[i].ExploreValue( this );
				}
			}
		}			
		
		/// <summary>
		/// Explore a runtime value.
		/// <p/> 
		/// Usually, the user constructs an instance of an 
		/// <see cref="IlrMemberCollector"/> and specifies the 
		/// <paramref name="modifyBlock"/> attribute if required, and calls the 
		/// explore method on an array of <see cref="IlrRtValue"/> instances.
		/// See <see cref="IlrRuleset.AnalyzeRightHandSide"/> and 
		/// <see cref="IlrRuleset.AnalyzeLeftHandSide"/>
		/// for C# API access to perform this usually internal action.
		/// </summary>
		/// <param name="rtValue">The runtime value.</param>
		/// <param name="modifyBlock"><c>true</c> if assignments made  
        /// while exploring the runtime value are to be processed as 
        /// the declared modifications instead of as the 'other' modifications 
        /// which will affect future inferences.
		/// </param>
		/// <returns>The resulting value for the
		/// explored runtime value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrMember Explore( IlrRtValue rtValue, bool modifyBlock ) {
			// Unlike the array overload, a null runtime value is not checked here.
			this.modifyBlock = modifyBlock;
			// The cast assumes every visit method returns either null or an IlrMember; a visit
			// method that returns any other object makes this cast throw.
			IlrMember value = (IlrMember) rtValue.ExploreValue( this );
			return value;
		}

	
		
		/// <summary>
		/// Explore tests.
		/// </summary>
		/// <param name="tests">List of <see cref="IlrRtTest"/> instances 
        /// that are to be explored.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ExploreTests( System.Collections.ArrayList tests ) {
			// The count is read once, so tests appended to the list during exploration are not
			// visited; a null list throws.
			for(int count = tests.Count, i = 0; i < count; i ++ ) {
				// Every element must be an IlrRtTest or the cast throws.
				IlrRtTest testi = (IlrRtTest) tests[ i ];
				testi.ExploreTest( this );
			}
		}
		
		/// <summary>
		/// Get collection of observed members.
		/// <p/>
		/// These are the members that have their value retrieved.
		/// </summary>
		/// <returns>Collection of observed <see cref="IlrMember"/> instances.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ISet GetObservers() {
			// The live set is returned rather than a copy, so a later Reset or Explore changes
			// what the caller holds.
			return observers;
		}
		
		/// <summary>
		/// Get collection of the other modified members.
		/// </summary>
		/// <returns>Collection of modified <see cref="IlrMember"/> instances.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ISet GetModifiers() {
			return modifiers;
		}
		
		/// <summary>
		/// Get collection of the declared modified members.
		/// </summary>
		/// <returns>Collection of declared-modified <see cref="IlrMember"/> instances.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ISet GetDeclaredModifiers() {
			return declaredModifiers;
		}
		
		/// <summary>
		/// Get collection of functions that are used to compute the value.
		/// </summary>
		/// <returns>Collection of <see cref="IlrFunction"/> instances.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ISet GetFunctions() {
			return functions;
		}
		
		/// <summary>
		/// Add function that is called at evaluation.
		/// </summary>
		/// <param name="func"><see cref="IlrFunction"/> instance to be added to functions list.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddFunction( IlrFunction func ) {
			// A function value without a resolved function adds nothing; its arguments were
			// already explored by the caller.
			if(func != null) {
				Collections.Add( functions, func );
			}
		}

		/// <summary>
		/// Add a modified member.
		/// </summary>
		/// <param name="member"><see cref="IlrMember"/> instance to be added to modifiers or declared modifiers list.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddModifier(IlrMember member) {
			if(member != null) {
				// The same member goes to only one of the two sets per call, chosen by the flag
				// set in the last Explore call.
				if(modifyBlock) {				
					Collections.Add(declaredModifiers, member );
				}
				else {				
					Collections.Add(modifiers, member );
				}			
			}
		}

		/// <summary>
		/// Explore an array of runtime values.
		/// </summary>
		/// <param name="values">Array of <see cref="IlrRtValue"/> instances for exploration.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ExploreValues( IlrRtValue[] values ) {
			if(values != null) {
				for(int i = 0; i < values.Length; i ++ ) {
					values[ i ].ExploreValue( this );
				}
			}
		}
		
		/// <summary>
		/// Explore a function value.
		/// </summary>
		/// <param name="value">The <see cref="IlrFunctionValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrFunctionValue value) {
			// Arguments are explored before the function is recorded; the order does not matter
			// for set contents.
			ExploreValues( value.arguments );
			AddFunction( value.function );	
			return null;
		}

		/// <summary>
		/// Explore a method value.
		/// </summary>
		/// <param name="value">The <see cref="IlrMethodValue"/> instance used for exploring.</param>
		/// <returns>The <see cref="IlrMethodValue.method"/> property value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrMethodValue value) {
			// A method call is recorded as a modifier, not an observer, because the call may
			// change the target object's state.
			value.objectValue.ExploreValue( this );
			ExploreValues( value.arguments );
			// A null method adds nothing, since AddModifier ignores null.
			AddModifier( value.method );	
			// Returning the method lets an enclosing increment or decrement treat it as the
			// modified member.
			return value.method;
		}
		
		/// <summary>
		/// Explore an array element reference value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtArrayElement"/> instance used for exploring.</param>
		/// <returns>The result of exploring the array value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtArrayElement value) {
			// Index expressions are only read, so their members become observers; the element
			// itself is reported as the member found for the array expression.
			ExploreValues( value.indexes );
			// The array's member is passed up so that an increment on an element records a
			// modification of the member holding the array.
			return value.array.ExploreValue( this );
		}
		
		/// <summary>
		/// Explore an array length reference.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtArrayLength"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtArrayLength value) {
			value.array.ExploreValue( this );
			return null;
		}
		
		/// <summary>
		/// Explore an explicit cast value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtAsValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtAsValue value) {
			// The inner value must return an IlrMember or null; for a field value, "obj.f++"
			// yields field f and records it as modified.
			IlrMember value1 = (IlrMember) value.value_ren.ExploreValue( this );
			// Only the four increment and decrement kinds write back; any other operator leaves
			// the member just observed.
			switch(value.operat.GetKind()) {
				case IlrUnaryOperator_Constants.POSTFIX_INCR:
				case IlrUnaryOperator_Constants.POSTFIX_DECR:
				case IlrUnaryOperator_Constants.PREFIX_INCR:
				case IlrUnaryOperator_Constants.PREFIX_DECR: 
					{
						// The member was already added to observers while the inner value was
						// explored, so an incremented member sits in both sets.
						AddModifier( value1 );
						break;
					}
			}
			// Null is returned even after a modification, so an outer increment around this
			// expression records nothing more.
			return null;
		}
		
		/// <summary>
		/// Explore an binary arithmetic or comparison value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtBinaryValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtBinaryValue value) {
			value.first.ExploreValue( this );
			value.second.ExploreValue( this );
			return null;
		}
		
		/// <summary>
		/// Explore a cast value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtCastValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtCastValue value) {
			value.value_ren.ExploreValue( this );
			return null;
		}
			
		/// <summary>
		/// Explore a collection value. Not supported in .NET.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtCollectInSourceValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtCollectInSourceValue value) {
			// Nothing inside this value is visited, so members it reads are never recorded.
			return null;
		}
			
		/// <summary>
		/// Explore a component value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtComponentPropertyValue"/> instance used for exploring.</param>
		/// <returns>The <see cref="IlrRtComponentPropertyValue.property"/> property value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtComponentPropertyValue value) {
			// A component property may have no target object, for example a static property, so
			// the target is explored only when present.
			if(value.objectValue != null) {
				value.objectValue.ExploreValue( this );
			}
			// A null property would be added to the set as is; unlike AddFunction there is no null
			// check here.
			Collections.Add(observers, value.property);	
			return value.property;
		}

		/// <summary>
		/// Explore a constant value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtConstantValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtConstantValue value) {
			return null;
		}
			
		/// <summary>
		/// Explore a context value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtContextValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtContextValue value) {
			return null;
		}
			
		/// <summary>
		/// Explore an event-based time value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtEventTimeValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtEventTimeValue value) {
			// Only the event expression is visited.
			value.evt0.ExploreValue( this);
			return null;
		}
			
		/// <summary>
		/// Explore a field value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtFieldValue"/> instance used for exploring.</param>
		/// <returns>The <see cref="IlrRtFieldValue.field"/> property value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtFieldValue value) {
			// The target is explored before the field is recorded, so in "a.b.c" both b and c are
			// observed.
			value.objectValue.ExploreValue( this);
			Collections.Add(observers, value.field );	
			return value.field;
		}

		/// <summary>
		/// Explore an indexed component value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtIndexedComponentPropertyValue"/> instance used for exploring.</param>
		/// <returns>The <see cref="IlrRtIndexedComponentPropertyValue.index"/> property value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtIndexedComponentPropertyValue value) {
			// Index arguments are explored first, then the target, and the indexer member is
			// recorded last.
			ExploreValues( value.arguments );
			value.objectValue.ExploreValue( this );
			Collections.Add(observers, value.index );	
			return value.index;
		}
			
		/// <summary>
		/// Explore an instance value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtInstanceValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtInstanceValue value) {
			// Instance values reference no member, so nothing is recorded.
			return null;
		}
			
		/// <summary>
		/// Explore an interval value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtIntervalValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtIntervalValue value) {
			value.GetLeftValue().ExploreValue(this);
			value.GetRightValue().ExploreValue(this);
			return null;
		}
			
		/// <summary>
		/// Explore an array creation value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtNewArrayInstanceValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtNewArrayInstanceValue value) {
			ExploreValues(value.arguments);
			// Both dimension arguments and initializer values may be null; ExploreValues skips a
			// null array.
			ExploreValues(value.GetInitValues());
			return null;
		}
			
		/// <summary>
		/// Explore a constructor value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtNewInstanceValue"/> instance used for exploring.</param>
		/// <returns>The <see cref="IlrRtNewInstanceValue.constructor"/> property value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtNewInstanceValue value) {
			ExploreValues( value.arguments );
			// A constructor is recorded as observed, so "new C(x)++" style nesting never sees it
			// as modified because it is returned but not added to modifiers.
			Collections.Add(observers, value.constructor );	
			return value.constructor;
		}		
						
		/// <summary>
		/// Explore an object value. Not supported in .NET.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtObjectValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtObjectValue value) {
			return null;
		}		
			
		/// <summary>
		/// Explore a property value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtPropertyAccessValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtPropertyAccessValue value) {
			// Only the target object is explored; the accessed property is neither recorded nor
			// returned.
			value.obj0.ExploreValue(this);
			return null;
		}		
			
		/// <summary>
		/// Explore a scope value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtScopeValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtScopeValue value) {
			return null;
		}
			
		/// <summary>
		/// Explore a static field value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtStaticFieldValue"/> instance used for exploring.</param>
		/// <returns>The <see cref="IlrRtStaticFieldValue.field"/> property value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtStaticFieldValue value) {
			// A static field has no target expression, so only the field itself is recorded.
			Collections.Add( observers, value.field );
			return value.field;
		}
			
		/// <summary>
		/// Explore a test value.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtTestValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtTestValue value) {
			return null;
		}
			
		/// <summary>
		/// Explore an unary arithmetic operation.
		/// </summary>
		/// <param name="value">The <see cref="IlrRtUnaryValue"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrRtUnaryValue value) {
			// The name of this local does not limit it to negation; any unary operator passes
			// through here.
			IlrMember negated = (IlrMember) value.value_ren.ExploreValue( this );
			switch(value.operat.GetKind()) {
				case IlrUnaryOperator_Constants.POSTFIX_INCR:
				case IlrUnaryOperator_Constants.POSTFIX_DECR:
				case IlrUnaryOperator_Constants.PREFIX_INCR:
				case IlrUnaryOperator_Constants.PREFIX_DECR: 
					{
						// As with the cast form, the member stays in observers and is also added
						// to a modifier set.
						AddModifier( negated );
						break;
					}
			}
			return null;
		}		
			
		/// <summary>
		/// Explore a static method value.
		/// </summary>
		/// <param name="value">The <see cref="IlrStaticMethodValue"/> instance used for exploring.</param>
		/// <returns>The <see cref="IlrStaticMethodValue.method"/> property value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrStaticMethodValue value) {
			ExploreValues( value.arguments );
			// Unlike an instance method, a static method is recorded as observed rather than
			// modified.
			Collections.Add( observers, value.method );
			return value.method;
		}
			
		/// <summary>
		/// Explore a variable value.
		/// </summary>
		/// <param name="value">The <see cref="IlrVariableBinding"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreValue(IlrVariableBinding value) {
			// A variable binding is not a member, so nothing is recorded and null is returned;
			// "v++" on a variable records no modification.
			return null;
		}	

		/// <summary>
		/// Explore an AND test.
		/// </summary>
		/// <param name="arg">The <see cref="IlrAndTest"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreTest(IlrAndTest arg) {
			// The array length is read once; a null tests array throws.
			for(int count = arg.tests.Length, i = 0; i < count; i ++ ) {			
				arg.tests[ i ].ExploreTest( this );
			}
			return null;
		}		
		
		/// <summary>
		/// Explore a negated test.
		/// </summary>
		/// <param name="arg">The <see cref="IlrNegatedTest"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreTest(IlrNegatedTest arg) {
			arg.test.ExploreTest( this );			
			return null;
		}
		
		/// <summary>
		/// Explore an OR test.
		/// </summary>
		/// <param name="arg">The <see cref="IlrOrTest"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreTest(IlrOrTest arg) {
			// Both branches of an OR are explored, since either may be evaluated.
			for(int count = arg.tests.Length, i = 0; i < count; i ++ ) {
				arg.tests[i].ExploreTest( this );
			}
			return null;
		}
		
		/// <summary>
		/// Explore a binary temporal test.
		/// </summary>
		/// <param name="arg">The <see cref="IlrRtBinaryTemporalTest"/> instance used for exploring.</param>
		/// <returns>Considered not significbant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreTest(IlrRtBinaryTemporalTest arg) {
			// Temporal tests are not explored, so members they reference are not recorded.
			return null;
		}
		
		/// <summary>
		/// Explore a binary test.
		/// </summary>
		/// <param name="arg">The <see cref="IlrRtBinaryTest"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreTest(IlrRtBinaryTest arg) {
			// A null operand throws; no test operand is checked for null.
			arg.first.ExploreValue( this );
			arg.second.ExploreValue( this );
			return null;

		}
		
		/// <summary>
		/// Explore an instanceof test.
		/// </summary>
		/// <param name="arg">The <see cref="IlrRtInstanceOfTest"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreTest(IlrRtInstanceOfTest arg) {
			arg.value_ren.ExploreValue( this );
			return null;
		}
		
		/// <summary>
		/// Explore an unary temporal test.
		/// </summary>
		/// <param name="arg">The <see cref="IlrRtUnaryTemporalTest"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreTest(IlrRtUnaryTemporalTest arg) {
			return null;
		}
		
		/// <summary>
		/// Explore an unknown temporal test.
		/// </summary>
		/// <param name="arg">The <see cref="IlrRtUnknownTest"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreTest(IlrRtUnknownTest arg) {
			arg.value_ren.ExploreValue( this );
			return null;
		}
		
		/// <summary>
		/// Explore a true test. This will not occur, users should define an unknown test.
		/// </summary>
		/// <param name="arg">The <see cref="IlrTrueTest"/> instance used for exploring.</param>
		/// <returns>Considered not significant, should not be processed by caller.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreTest(IlrTrueTest arg) {
			// The wrapped value is explored like an unknown test's value.
			arg.value_ren.ExploreValue( this );
			return null;
		}		
		
		/// <summary>
		/// Observed members.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ISet observers;
		
		/// <summary>
		/// Other modified members.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ISet modifiers;
		
		/// <summary>
		/// Declared modified members.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ISet declaredModifiers;
		
		/// <summary>
		/// Used functions.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ISet functions;

		/// <summary>
		/// Flag to record modifications as declared modifications.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool modifyBlock;

	}

}
