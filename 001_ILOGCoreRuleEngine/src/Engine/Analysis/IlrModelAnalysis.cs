using System.ComponentModel ;
using System.Collections ;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Analysis
{
    /// <summary>
    /// This object is a container that permits you to store or find information
    /// about a object model, depending on the classes being asserted dynamically
    /// (inserted, retracted, or updated).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)] 
	public class IlrModelAnalysis
	{
		/// <summary>
		/// Construct an empty model analysis.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public IlrModelAnalysis() : base() {
			// Keys are IlrClass instances, so lookups depend on IlrClass equality and hashing.
			xomClassToInfo = new Hashtable();
		}

		/// <summary>
		/// Get the information associated with an object model class.
		/// </summary>
		/// <param name="xomClass">The <see cref="IlrClass"/> instance whose mapping is to be retrieved.</param>
		/// <returns>The corresponding  <see cref="ClassInfo"/> instance; otherwise, a <c>null</c> value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public ClassInfo GetClassInfo( IlrClass xomClass ) {
            // A class never added and never reached as a superclass in Finalize yields null.
            return (ClassInfo)Collections.Get(xomClassToInfo, xomClass);
		}
		
		/// <summary>
		/// Add an information instance for an object model class. The class becomes
		/// known to the object model analysis.
		/// </summary>
		/// <param name="classInfo">The <see cref="ClassInfo"/> instance to be added.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddClassInfo( ClassInfo classInfo) {
			// A second ClassInfo for the same class replaces the first rather than merging with
			// it.
			IlrClass xomClass = classInfo.xomClass;
            Collections.Put(xomClassToInfo, xomClass, classInfo);
		}
		
		/// <summary>
		/// Get a decision on members whose value is required to push
		/// in RETE networks.
		/// <p/>
		/// A member which is not observed by the object model analysis
		/// does not have to be pushed.
		/// <p/>
		/// Retraction and modification of members will benefit from a
		/// distinction on static and non-static members.
		/// </summary>
		/// <param name="member"><see cref="IlrMember"/> member to consider.</param>
		/// <returns><c>true</c> if the member is constant; otherwise <c>false</c>.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public bool IsConstantMemberForHasher(IlrMember member) {
			// A class with no recorded info counts as never inserted, retracted or updated, so its
			// members are treated as constant.
			ClassInfo classInfo = GetClassInfo(member.GetDeclaringClass());
			// Inserting or retracting any instance makes every member of the class non-constant;
			// an update affects only the updated members unless the whole class is updated.
			return ((classInfo == null) || ( ! classInfo.inserted && ! classInfo.retracted && ! classInfo.IsUpdatedMember(member)));
		}

		/// <summary>
		/// Update the information mapped to classes to synchronize modified and updated
		/// properties between classes an d superclasses.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public virtual void Finalize() {
			// The values are copied before looping because AddClassInfo adds entries to the table
			// during the loop.
			ArrayList sortedInfo = new ArrayList(xomClassToInfo.Values);
			// Careful not to use iterator as it chokes on C# container.
			for(int i = 0 ; i < sortedInfo.Count ; i ++) {
				ClassInfo classInfoi = (ClassInfo) sortedInfo[i];
				IlrClass xomClassi = classInfoi.xomClass;
				System.Collections.IList superclasses = xomClassi.GetSuperclasses();
				IIterator iter = new IteratorAdapter(superclasses.GetEnumerator());
				while (iter.HasNext()) {
					IlrClass superClass = (IlrClass) iter.Next();
					ClassInfo superClassInfo = GetClassInfo(superClass);
					// A superclass with no info of its own gets one here so it can receive the
					// subclass's flags.
					if(superClassInfo == null) {
						superClassInfo = new ClassInfo(superClass);
						AddClassInfo(superClassInfo);
					}
					// A superclass reached from several subclasses accumulates the union of their
					// flags and updated members.
					superClassInfo.MergeWithSubClass(classInfoi);
				}
			}					
		}

		/// <summary>
		/// Information about inserted, retracted, or updated members.
		/// @nojava JSR46 extension
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] 
        public class ClassInfo
		{
			/// <summary>
			/// Construct a class information.
			/// </summary>
			/// <param name="xomClass_0">The <see cref="IlrClass"/> instance whose information is to be updated.</param>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public ClassInfo(IlrClass xomClass_0) :
		       base() {
					updatedMembers = new HashedSet();
					updated = false;
					retracted = false;
					inserted = false;
					xomClass = xomClass_0;
		       }
			
			/// <summary>
			/// Add a member that is updated.
			/// </summary>
			/// <param name="member"><see cref="IlrMember"/> instance to be added.</param>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public void AddUpdatedMember( IlrMember member ) {
				// Once the whole class is updated, individual members are not tracked, since
				// IsUpdatedMember already returns true for all of them.
				if( ! updated) {
					// method
					if(member is IlrMethod) {
						SetUpdated();
					} else {
						Collections.Add(updatedMembers, member);
					}
				}
			}
			
			/// <summary>
			/// Cause all members to be marked and updated.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public void SetUpdated() {
				updated = true;
				// The member set is cleared because a whole-class update makes it redundant; this
				// keeps the set empty whenever updated is true.
				Collections.Clear(updatedMembers);
			}
			
			/// <summary>
			/// Test if a member is updated in the info.
			/// </summary>
			/// <param name="member">The <see cref="IlrMember"/> instance to test.</param>
			/// <returns><c>true</c>if the member is present; otherwise, <c>false</c>.</returns>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public bool IsUpdatedMember(IlrMember member) {
				// The arguments are passed element first, then set.
				return (updated || Collections.Contains(member, updatedMembers));
			}

			/// <summary>
			/// Reset the fields of this info.
			/// </summary>
			/// <param name="xomClass_0">The new <see cref="IlrClass"/> instance.</param>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public void Reset(IlrClass xomClass_0) {
				xomClass = xomClass_0;
				inserted = false;
				retracted = false;
				updated = false;
				Collections.Clear(updatedMembers);
			}

			/// <summary>
			/// Merge the set of information of a subclass with his own set of
			/// information.
			/// </summary>
            /// <param name="subClassInfo">The <see cref="ClassInfo"/> instance of the sub-class whose information is to be transferred to this class.</param>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			public void MergeWithSubClass(ClassInfo subClassInfo) {
				// Flags are OR-ed, so merging never clears a flag already set on this class.
				inserted |= subClassInfo.inserted;
				retracted |= subClassInfo.retracted;
				updated |= subClassInfo.updated;
				
				// This checks the merged flag, so a class already updated as a whole ignores the
				// subclass's members too.
				if (updated) {
					Collections.Clear(updatedMembers);
				} else {
					// Only members of the subclass are tested; with the subclass wholly updated
					// this branch is not reached.
					IIterator iter = subClassInfo.xomClass.Members();
					while (iter.HasNext()) {
						IlrMember member = (IlrMember) iter.Next();
						if (subClassInfo.IsUpdatedMember(member)) {
							// An updated method would mark this whole class updated through
							// AddUpdatedMember.
							AddUpdatedMember(member);
						}
					}
				}
			}
		
			/// <summary>
			/// Object model class in this pair.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrClass xomClass;
			
			/// <summary>
			/// Store not-zero when the class has instance that are asserted.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal bool inserted;
			
			/// <summary>
			/// Store not-zero when the class has instance that are retracted.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal bool retracted;
			
			/// <summary>
			/// Store not-zero when the class has instance updated.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			private bool updated;
			
			/// <summary>
			/// Members that are updated in the class instances assertions if
			/// it is not updated as a whole.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal HashedSet updatedMembers;
		}

		[EditorBrowsable(EditorBrowsableState.Never)] 
		internal Hashtable xomClassToInfo;
	}
}
