using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Util;
namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>This class is an implementation of <tt>IlrCondition</tt> that represents
	/// the construction <tt>(at|during|always) &lt;condition&gt;</tt> used to
	/// watch conditions in time.<br>
	/// An instance of this class is created by the <tt>IlrFactory.createCondition</tt>
	/// method. You should not have to use any constructor of this class directly.<br>
	/// </summary>
	/// <remarks><para>This class is an implementation of <tt>IlrCondition</tt> that represents
	/// the construction <tt>(at|during|always) &lt;condition&gt;</tt> used to
	/// watch conditions in time.<br>
	/// An instance of this class is created by the <tt>IlrFactory.createCondition</tt>
	/// method. You should not have to use any constructor of this class directly.<br>
	/// </para>
	/// <para>The following syntax describes time conditions:
	/// <p>CONDITION <i>cond</i> (at|during|always) [since <i>number</i> [OBJECT]:]VARIABLE<br>
	/// &#x09;&lt;class-condition1&gt;<br>
	/// &#x09;&lt;class-condition2&gt;<br>
	/// &#x09;...</p></para>
	/// </remarks>
	/// <seealso cref="IlrCondition">
	/// </seealso>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTimeCondition : IlrCondition
	{
		/// <summary>
		/// The watched class name is copied from IlrMeta at construction, and both constructors
		/// read it from there.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly string ILR_WATCH_EVENT;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool logicalFlag;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool until;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValue time;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrVariable binding;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList conditions;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTimeCondition():base()
		{
			// Both constructors start with an empty list, so the condition count is zero until
			// AddCondition is called.
			conditions = new ArrayList(5);
			ILR_WATCH_EVENT = IlrMeta.ILR_WATCH_EVENT;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTimeCondition(IlrReflect reflect, bool logicalFlag_0):base()
		{
			conditions = new ArrayList(5);
			ILR_WATCH_EVENT = IlrMeta.ILR_WATCH_EVENT;
			// The class condition is initialised from the reflected class named by ILR_WATCH_EVENT
			// rather than from a user class.
			Init(reflect.FindClassByName(ILR_WATCH_EVENT));
			this.logicalFlag = logicalFlag_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsLogical()
		{
			return logicalFlag;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetTime()
		{
			return time;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTime(IlrValue time_0)
		{
			// The one-argument overload always clears the absolute flag, so a time set here counts
			// as relative.
			this.until = false;
			this.time = time_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTime(bool until_0, IlrValue time_1)
		{
			this.until = until_0;
			this.time = time_1;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsTimeSet()
		{
			// A null time means no time limit, whatever the until flag holds.
			return this.time != null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsTimeAbsolute()
		{
			// Returns the until flag given to the two-argument SetTime; it stays true after a
			// later call to that overload only.
			return until;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrVariable BindObject(string name)
		{
			// The variable is bound to this condition's own object value, and each call replaces
			// the previous binding.
			binding = new IlrVariable(name, (IlrValue)objectValue);
			return binding;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrVariable GetObjectBinding()
		{
			return binding;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddCondition(IlrClassCondition cond)
		{
			// Duplicates are not checked, so adding the same class condition twice stores it
			// twice.
			Collections.Add(conditions, cond);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveCondition(IlrClassCondition cond)
		{
			Collections.Remove(conditions, cond);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetConditionCount()
		{
			return conditions.Count;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrClassCondition[] GetConditions()
		{
			// Returns a fresh array, so changing it leaves the stored conditions untouched.
			return (IlrClassCondition[])Collections.ToArray(conditions, new IlrClassCondition[conditions.Count]);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IIterator EnumerateConditions()
		{
			// Iterates the live list; adding or removing conditions during iteration invalidates
			// the enumerator.
			return new IteratorAdapter(conditions.GetEnumerator());
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreCondition(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreCondition(this);
		}
	}
}
