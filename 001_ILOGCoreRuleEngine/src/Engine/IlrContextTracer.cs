using System;
using System.Collections;
using System.IO;
using System.Text;

using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections;

using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Engine.Util;

namespace ILOG.CoreRuleEngine.Engine
{

	/// <summary>
	/// Object that allows to display the contents of a context
	/// (that is, the memory network associated with this context
	/// and its rule memories i.e. its agenda).<br>
	/// It also displays the listener events.
	/// </summary>
        /// <deftypetag category="exe.object"></deftypetag>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrContextTracer : IlrContextListener
	{
		/// <summary> Step to indent tied to the depth of the memory network.</summary>
                /// <deftypetag category="internal"></deftypetag> 
		public static int indentStep = 3;


		/// <summary> Context of the tracer.</summary>
                /// <deftypetag category="internal"></deftypetag> 
                [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal RuleEngineBase context;
		/// <summary> Table of references for nodes.</summary>
                /// <deftypetag category="internal"></deftypetag> 
		internal NodeReferenceTable refs;
		/// <summary> Tester tracer allowing the description of tests.</summary>
                /// <deftypetag category="internal"></deftypetag> 
		internal IlrExecTestTracer testTracer;


		/// <summary> Creates the tracer for the given context.</summary>
                /// <deftypetag category="internal"></deftypetag> 
		public IlrContextTracer(RuleEngineBase context) 
		{
			this.context = context;
			// Every node in the network is numbered once, at construction, in the order the
			// explorer visits them. Objects first met later through Referenceof receive the next
			// free numbers.
			refs = new NodeReferenceTable(context);
			testTracer = new IlrExecTestTracer();
		}


                /// <deftypetag category="internal"></deftypetag> 
		public System.IO.TextWriter xout = Console.Out;

                /// <deftypetag category="internal"></deftypetag> 
		public int indent;

                /// <deftypetag category="internal"></deftypetag> 
		internal System.Text.StringBuilder indentBuffer = new System.Text.StringBuilder(80);


		#region Class IlrContextTracer.NetworkPrinter extends IlrContextProcessor

                /// <deftypetag category="helper"></deftypetag> 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class NetworkPrinter:IlrContextProcessor
		{
			/// <summary>
			/// Nested processors reach the tracer's stream, indentation and reference table through
			/// this field.
			/// </summary>
			private void InitBlock(IlrContextTracer enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private IlrContextTracer enclosingInstance;

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override void EnterScope()
			{
				// Scope entry and exit map to Indent and Exdent, so depth in the network becomes
				// indentation.
				enclosingInstance.Indent();
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ExitScope()
			{
				enclosingInstance.Exdent();
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override void ProcessClassMem(IlrClassMem classMem)
			{
				enclosingInstance.xout.WriteLine(enclosingInstance.Indentation() + enclosingInstance.Description(classMem));
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessDiscMem(IlrDefaultDiscMem discMem)
			{
				enclosingInstance.xout.WriteLine(enclosingInstance.Indentation() + enclosingInstance.Description(discMem));
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessAlphaMem(IlrPlainAlphaMem alphaMem)
			{
				enclosingInstance.xout.WriteLine(enclosingInstance.Indentation() + enclosingInstance.Description(alphaMem));
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessAlphaMem(IlrNotAlphaMem alphaMem)
			{
				enclosingInstance.xout.WriteLine(enclosingInstance.Indentation() + enclosingInstance.Description(alphaMem));
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override bool ProcessJoinMem(IlrDefaultJoinMem joinMem, int occurrence)
			{
				enclosingInstance.xout.Write(enclosingInstance.Indentation());
				// On the first occurrence the full description is written; on later ones only the
				// short reference.
				if (occurrence == 1)
					enclosingInstance.xout.WriteLine(enclosingInstance.Description(joinMem));
				else
					enclosingInstance.xout.WriteLine(enclosingInstance.Referenceof(joinMem));
				// Returns true only on the first visit. A join memory reached again through
				// another path prints only its reference, so shared parts of the network are
				// described once.
				return (occurrence == 1);
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrPlainBetaMem betaMem)
			{
				enclosingInstance.xout.WriteLine(enclosingInstance.Indentation() + enclosingInstance.Description(betaMem));
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrNotBetaMem betaMem)
			{
				enclosingInstance.xout.WriteLine(enclosingInstance.Indentation() + enclosingInstance.Description(betaMem));
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrExistsBetaMem betaMem)
			{
				enclosingInstance.xout.WriteLine(enclosingInstance.Indentation() + enclosingInstance.Description(betaMem));
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessRuleMem(IlrRuleMem ruleMem)
			{
				enclosingInstance.xout.WriteLine(enclosingInstance.Indentation() + enclosingInstance.Description(ruleMem));
			}
			
			
                        /// <deftypetag category="internal"></deftypetag> 
			internal NetworkPrinter(IlrContextTracer enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
		}
		#endregion
		#region Class IlrContextTracer.NoCRRuleWriter extends IlrRuleWriter
                /// <deftypetag category="helper"></deftypetag> 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class NoCRRuleWriter:IlrRuleWriter
		{
			
                        /// <summary>
                        /// Two constructors let the writer wrap either a raw stream or an existing
                        /// TextWriter such as xout.
                        /// </summary>
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public NoCRRuleWriter(System.IO.Stream stream) : base(stream)
			{
			}
                        /// <summary>
                        /// An empty override that suppresses every line break the rule writer would
                        /// emit.
                        /// </summary>
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
                        public override void WriteLine()
			{
			}
			public NoCRRuleWriter(System.IO.TextWriter stream) : base(stream)
			{
			}
		}
		#endregion
		#region Class IlrContextTracer.MemoriesPrinter extends IlrContextProcessor
                /// <deftypetag category="helper"></deftypetag> 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class MemoriesPrinter:IlrContextProcessor
		{
			private void InitBlock(IlrContextTracer enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private IlrContextTracer enclosingInstance;

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessClassMem(IlrClassMem classMem)
			{
				// Event class memories are skipped, so only fact class memories appear in the
				// dump.
				if (classMem.isEventMem)
					return ;
				IlrCell cell = classMem.memory.Get();
				// Empty class memories print nothing, not even their reference.
				if (cell == null)
					return ;
				enclosingInstance.xout.Write(enclosingInstance.Indentation() + enclosingInstance.Referenceof(classMem) + ":  ");
				while (cell != null)
				{
					enclosingInstance.xout.Write(ObjectDescription(((IlrInfo)cell.value_ren).obj0) + "  ");
					cell = cell.next;
				}
				enclosingInstance.xout.WriteLine();
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override void ProcessDiscMem(IlrDefaultDiscMem discMem)
			{
				// Empty discrimination memories are skipped entirely.
				if (discMem.IsEmpty())
					return ;
				enclosingInstance.xout.Write(enclosingInstance.Indentation() + enclosingInstance.Referenceof(discMem) + ":  ");
				IlrCell cell = discMem.memory.Get();
				IlrInfo info;
				while (cell != null)
				{
					info = (IlrInfo) cell.value_ren;
					// The first pass prints only objects that are matchable for this memory.
					if (info.Matchable(discMem))
						enclosingInstance.xout.Write(ObjectDescription(info.obj0) + "  ");
					cell = cell.next;
				}
				// The "/" separates matchable objects from the rest. For fact memories nothing
				// follows it.
				enclosingInstance.xout.Write("/  ");
				// Non-matchable objects are listed only for event memories. The second pass walks
				// the same list again with the opposite test.
				if (discMem.isEventMem)
				{
					cell = discMem.memory.Get();
					while (cell != null)
					{
						info = (IlrInfo) cell.value_ren;
						if (!info.Matchable(discMem))
							enclosingInstance.xout.Write(ObjectDescription(info.obj0) + "  ");
						cell = cell.next;
					}
				}
				enclosingInstance.xout.WriteLine();
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessAlphaMem(IlrPlainAlphaMem alphaMem)
			{
				ProcessLeftMem(alphaMem);
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessAlphaMem(IlrNotAlphaMem alphaMem)
			{
				ProcessLeftMem(alphaMem);
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessJoinMem(IlrDefaultJoinMem joinMem)
			{
				// The non-empty sub-partial lists are collected first. This way a join memory
				// whose lists are all empty prints no header line at all.
				IList list = new ArrayList(1024);
				for (IlrPartial partial = joinMem.leftMem.memory; partial != null; partial = partial.next)
				{
					// Each left partial owns its own list of sub-partials for this join memory.
					IlrCell cell = partial.GetSubPartials(joinMem).Get();
					if (cell != null)
						Collections.Add(list, cell);
				}
				if (list.Count == 0)
					return ;
				enclosingInstance.xout.Write(enclosingInstance.Indentation() + enclosingInstance.Referenceof(joinMem) + ":  ");
				int eventMask = joinMem.eventMask;
				IIterator it = new IteratorAdapter(list.GetEnumerator());
				while (it.HasNext())
				{
					IlrCell cell = (IlrCell) it.Next();
					while (cell != null)
					{
						enclosingInstance.xout.Write(PartialDescription((IlrPartial) cell.value_ren, eventMask) + "  ");
						cell = cell.next;
					}
				}
				enclosingInstance.xout.WriteLine();
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrPlainBetaMem betaMem)
			{
				ProcessLeftMem(betaMem);
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrNotBetaMem betaMem)
			{
				ProcessLeftMem(betaMem);
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrExistsBetaMem betaMem)
			{
				ProcessLeftMem(betaMem);
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			internal void ProcessLeftMem(IlrLeftMem leftMem)
			{
				// A left memory with no partials prints nothing.
				if (leftMem.memory == null)
					return ;
				enclosingInstance.xout.Write(enclosingInstance.Indentation() + enclosingInstance.Referenceof(leftMem) + ":  ");
				int eventMask = leftMem.eventMask;
				IlrPartial partial = leftMem.memory;
				while (partial != null)
				{
					// Matchable partials come before the "/" and non-matchable ones after it, in
					// two passes over the same linked list.
					if (partial.Matchable())
						enclosingInstance.xout.Write(PartialDescription(partial, eventMask) + "  ");
					partial = partial.next;
				}
				enclosingInstance.xout.Write("/  ");
				partial = leftMem.memory;
				while (partial != null)
				{
					if (!partial.Matchable())
						enclosingInstance.xout.Write(PartialDescription(partial, eventMask) + "  ");
					partial = partial.next;
				}
				enclosingInstance.xout.WriteLine();
			}
			
			
                        /// <deftypetag category="internal"></deftypetag> 
			internal MemoriesPrinter(IlrContextTracer enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
		}
		#endregion
		#region Class IlrContextTracer.InfoClassSupport extends IlrClassSupport
		[Serializable]
                /// <deftypetag category="support"></deftypetag> 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal sealed class InfoClassSupport:IlrClassSupport
		{
			/// <summary>
			/// A single shared instance. The class has no state of its own.
			/// </summary>
			public static readonly InfoClassSupport DEFAULT = new InfoClassSupport();

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override bool IsDefault()
			{
				// Always reports itself as non-default.
				return false;
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override bool SameObject(object object1, object object2)
			{
				// Two entries count as the same when they wrap the identical object, compared by
				// reference and not by Equals.
				return ((IlrInfo) object1).obj0 == ((IlrInfo) object2).obj0;
			}
		}
		#endregion
		#region Class IlrContextTracer.MemoriesScanner extends IlrContextProcessor
                /// <deftypetag category="helper"></deftypetag> 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class MemoriesScanner:IlrContextProcessor
		{
			private void InitBlock(IlrContextTracer enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private IlrContextTracer enclosingInstance;

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal object target;

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessClassMem(IlrClassMem classMem)
			{
				// Event class memories are not searched. An event is reported only by the other
				// memory kinds.
				if (classMem.isEventMem)
					return ;
				IlrCell cell = classMem.memory.Get();
				while (cell != null)
				{
					object obj0 = ((IlrInfo) cell.value_ren).obj0;
					// Comparison is by reference. Only the first hit in a memory is reported, then
					// the method returns.
					if (obj0 == target)
					{
						enclosingInstance.xout.Write(enclosingInstance.Indentation() + enclosingInstance.Referenceof(classMem));
						enclosingInstance.xout.WriteLine(": found");
						return ;
					}
					cell = cell.next;
				}
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessDiscMem(IlrDefaultDiscMem discMem)
			{
				// After the loop, a non-null cell means the target was found and info holds its
				// entry.
				IlrCell cell;
				IlrInfo info = null;
				cell = discMem.memory.Get();
				while (cell != null)
				{
					info = (IlrInfo) cell.value_ren;
					if (info.obj0 == target)
						break;
					cell = cell.next;
				}
				if (cell != null)
				{
					System.String status;
					if (discMem.isEventMem)
					{
						// In event memories, a positive reference count for this memory means
						// matchable. A count of zero means it is held but not matchable.
						if (info.RefCount(discMem) > 0)
							status = "found as matchable";
						else
							status = "found as non matchable";
					}
					else
						status = "found";
					enclosingInstance.xout.WriteLine(enclosingInstance.Indentation() + enclosingInstance.Referenceof(discMem) + ": " + status);
				}
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessAlphaMem(IlrPlainAlphaMem alphaMem)
			{
				ScanLeftMemMemories(alphaMem);
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessAlphaMem(IlrNotAlphaMem alphaMem)
			{
				ScanLeftMemMemories(alphaMem);
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessJoinMem(IlrDefaultJoinMem joinMem)
			{
				int eventMask = joinMem.eventMask;
				// notFirst makes the header print once. Later hits in the same memory append ", in
				// [...]" on the same line.
				bool notFirst = false;
				for (IlrPartial partial = joinMem.leftMem.memory; partial != null; partial = partial.next)
				{
					IlrCell cell = partial.GetSubPartials(joinMem).Get();
					IlrPartial part;
					while (cell != null)
					{
						part = (IlrPartial) cell.value_ren;
						// Contains is applied to every sub-partial of every left partial, so one
						// object can be listed several times.
						if (part.Contains(target))
						{
							if (!notFirst)
							{
								enclosingInstance.xout.Write(enclosingInstance.Indentation() + enclosingInstance.Referenceof(joinMem));
								enclosingInstance.xout.Write(": found");
							}
							else
								enclosingInstance.xout.Write(",");
							enclosingInstance.xout.Write(" in " + PartialDescription(part, eventMask));
							notFirst = true;
						}
						cell = cell.next;
					}
				}
				// A line break is written only if something was printed.
				if (notFirst)
					enclosingInstance.xout.WriteLine();
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrPlainBetaMem betaMem)
			{
				ScanLeftMemMemories(betaMem);
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrNotBetaMem betaMem)
			{
				ScanLeftMemMemories(betaMem);
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrExistsBetaMem betaMem)
			{
				ScanLeftMemMemories(betaMem);
			}

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			internal void ScanLeftMemMemories(IlrLeftMem leftMem)
			{
				int eventMask = leftMem.eventMask;
				bool notFirst = false;
				IlrPartial partial = leftMem.memory;
				while (partial != null)
				{
					if (partial.Contains(target))
					{
						if (!notFirst)
						{
							enclosingInstance.xout.Write(enclosingInstance.Indentation() + enclosingInstance.Referenceof(leftMem));
							// The matchable status comes from the first matching partial only.
							// Later hits add their partial without a status.
							if (eventMask != 0)
								if (partial.refCount > 0)
									enclosingInstance.xout.Write(": found as matchable");
								else
									enclosingInstance.xout.Write(": found as non matchable");
							else
								enclosingInstance.xout.Write(": found");
						}
						else
							enclosingInstance.xout.Write(",");
						enclosingInstance.xout.Write(" in " + PartialDescription(partial, eventMask));
						notFirst = true;
					}
					partial = partial.next;
				}
				if (notFirst)
					enclosingInstance.xout.WriteLine();
			}
			
			
                        /// <deftypetag category="internal"></deftypetag> 
			internal MemoriesScanner(IlrContextTracer enclosingInstance, object target)
			{
				InitBlock(enclosingInstance);
				this.target = target;
			}
		}
		#endregion
		#region Class IlrContextTracer.ExpiryDelaysPrinter extends IlrContextProcessor
                /// <deftypetag category="helper"></deftypetag> 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class ExpiryDelaysPrinter:IlrContextProcessor
		{
			private void InitBlock(IlrContextTracer enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private IlrContextTracer enclosingInstance;

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessJoinMem(IlrDefaultJoinMem joinMem)
			{
				enclosingInstance.xout.Write(enclosingInstance.Referenceof(joinMem));
				enclosingInstance.xout.Write(": ");
				enclosingInstance.xout.WriteLine(enclosingInstance.ExpiryDelays(joinMem));
			}
			
			internal ExpiryDelaysPrinter(IlrContextTracer enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
		}
		#endregion
		#region Class IlrContextTracer.NodeReferenceTable extends IlrContextProcessor
                /// <deftypetag category="helper"></deftypetag> 
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal class NodeReferenceTable:IlrContextProcessor
		{
                        /// <deftypetag category="internal"></deftypetag> 
			internal System.Collections.IDictionary numbers;

                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			internal void Clear()
			{
				numbers.Clear();
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			internal int Size()
			{
				return numbers.Count;
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			internal int Numberof(object obj)
			{
				// Returns -1 when the object has no number. Unlike the other overload, it never
				// adds one.
				System.Int32? number = (System.Int32?) Collections.Get(numbers, obj);
				return (number != null)?number.Value:-1;
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			internal int Numberof(object obj, bool addIfAbsent)
			{
				System.Int32? number = (System.Int32?) Collections.Get(numbers, obj);
				if (addIfAbsent && (number == null))
				{
					// Numbers start at 1 and follow insertion order. For example, with three
					// entries already present, the next object gets 4.
					number = (System.Int32) (numbers.Count + 1);
					Collections.Put(numbers, obj, number);
				}
				return (number != null)?number.Value:-1;
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			internal int Remove(object obj)
			{
				System.Int32? number = (System.Int32?) Collections.Remove(numbers, obj);
				return (number != null)?number.Value:-1;
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			internal int Put(object obj)
			{
				return Numberof(obj, true);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessClassMem(IlrClassMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessDiscMem(IlrDefaultDiscMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessDiscMem(IlrSingleDiscMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessDiscMem(IlrArrayDiscMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessDiscMem(IlrCollectionDiscMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessDiscMem(IlrEnumDiscMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessAlphaMem(IlrPlainAlphaMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessAlphaMem(IlrNotAlphaMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessAlphaMem(IlrExistsAlphaMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessAlphaMem(IlrCollectAlphaMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrPlainBetaMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrNotBetaMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrExistsBetaMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessBetaMem(IlrCollectBetaMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessJoinMem(IlrDefaultJoinMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessJoinMem(IlrSingleJoinMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessJoinMem(IlrArrayJoinMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessJoinMem(IlrCollectionJoinMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessJoinMem(IlrEnumJoinMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessWatchMem(IlrWatchMem arg)
			{
				Put(arg);
			}
                        /// <deftypetag category="internal"></deftypetag> 
                        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
			public override void ProcessRuleMem(IlrRuleMem ruleMem)
			{
				Put(ruleMem);
			}
			
                        /// <deftypetag category="internal"></deftypetag> 
			internal NodeReferenceTable(RuleEngineBase context)
			{
				// The hashtable keys on the node objects themselves. Numbering must be complete
				// before any Referenceof call made by the printers.
				numbers = new System.Collections.Hashtable();
				ExploreContext(context);
			}
		}
		#endregion

                /// <summary>Prints the activation network into the xout stream.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public void PrintNetwork()
		{
			ResetIndentation();
			try
			{
				NetworkPrinter pr = new NetworkPrinter(this);
				pr.ExploreContext(context);
			}
			catch (System.NotSupportedException e)
			{
				// A NotSupportedException raised while exploring is printed inline instead of
				// propagating, so any partial output is kept.
				xout.WriteLine("\n ** " + e.Message);
			}
		}

                /// <summary>Prints the conditions of the activated rules, each followed by
		/// the network nodes that implement it.
		/// </summary>
                /// <deftypetag category="exe.method"></deftypetag>        
		public void PrintRuleConditions()
		{
			// NoCRRuleWriter drops line breaks so each condition prints on one line, followed by
			// its "// disc = …, join = …" note.
			IlrRuleWriter writer = new NoCRRuleWriter(xout);
                        RuleBase[] rules = context.InternalGetActivatedRules();
			int size = rules.Length;
			ResetIndentation();
			for (int i = 0;i < size;i++)
			{
				// The rule memory is looked up once per rule. PrintConditionNodes needs it to
				// locate the nodes for each condition index.
				IlrRuleMem ruleMem = context.engine.GetRuleMem((IlrRuleNode) rules[i].ruleNode);
				xout.WriteLine("rule " + rules[i].GetName() + " {");
				Indent();
				IlrCondition[] conditions = rules[i].MakeFactory().GetConditions();
				int n_conditions = conditions.Length;
				for (int j = 0;j < n_conditions;j++)
				{
					xout.Write(Indentation());
					conditions[j].ExploreCondition(writer);
					// Flushes so the condition text reaches xout before the trailing comment
					// written directly to xout.
					writer.Flush();
					xout.Write("  // ");
					PrintConditionNodes(ruleMem, j);
					xout.WriteLine();
				}
				Exdent();
				xout.WriteLine("}");
				// Rules are separated by a blank line, with none after the last rule.
				if (i + 1 < size)
					xout.WriteLine();
			}
		}
		/// <summary>Prints the content of activation network memories into the xout stream.</summary>
		/// <param name="message">A title to display before the contents.</param>
                /// <deftypetag category="exe.method"></deftypetag>       	
		public void PrintMemories(System.String message)
		{
			ResetIndentation();
			// The dump is indented one step only when there is a title, and the same condition
			// undoes it afterwards.
			if (message != null)
			{
				xout.WriteLine("-- printMemories: " + message);
				Indent();
			}
			try
			{
				MemoriesPrinter pr = new MemoriesPrinter(this);
				pr.ExploreContext(context);
			}
			catch (System.NotSupportedException e)
			{
				xout.WriteLine("\n ** " + e.Message);
			}
			if (message != null)
				Exdent();
		}
		/// <summary>Displays the memories that contain the given objects and the rules about to be
		/// executed.<br>
		/// The objects are compared by identity.</summary>
		/// <param name="target">The searched objects.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public void FindInMemories(object target)
		{
			ResetIndentation();
			System.String title = "looking for " + ObjectDescription(target);
			xout.WriteLine("-- " + title + " in memories:");
			// Two steps of indentation nest the results under the title line, and each pair is
			// undone before the next section.
			Indent();
			Indent();
			PrintObjectInMemories(target);
			Exdent();
			Exdent();
			// Three leading spaces line this title up under the "-- " prefix of the first title.
			xout.WriteLine("   " + title + " in agenda:");
			Indent();
			Indent();
			PrintObjectRuleInstances(target);
			Exdent();
			Exdent();
		}
		/// <summary>Prints the expiry delays of the join memories if any.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public void PrintExpiryDelays()
		{
			ResetIndentation();
			try
			{
				ExpiryDelaysPrinter pr = new ExpiryDelaysPrinter(this);
				pr.ExploreContext(context);
			}
			catch (System.NotSupportedException e)
			{
				xout.WriteLine("\n ** " + e.Message);
			}
		}

		internal void PrintConditionNodes(IlrRuleMem ruleMem, int condLevel)
		{
			IlrLeftMem mem = ruleMem.father;
			// Counts levels down from the rule memory's father. Condition index j therefore maps
			// to the memory at level j on the left-memory chain.
			int level = ruleMem.level - 1;
			// Walks up one join level for each step until the condition's level is reached. For
			// example, with ruleMem.level = 4 and condLevel = 1, level starts at 3 and the loop
			// steps up twice (3→2, 2→1). It stops when level equals condLevel.
			while ((level--) > condLevel)
				mem = ((IlrBetaMem)mem).joinMem.leftMem;
                        // Reaching an alpha memory means the condition is the first one in the
                        // chain, with no join. Only its discrimination memory is printed.
                        if (mem is IlrAlphaMem)
			{
				xout.Write("disc = " + Referenceof(((IlrAlphaMem) mem).discMem));
				return ;
			}
			IlrJoinMem jMem = ((IlrBetaMem) mem).joinMem;
			// Only default join memories carry a discrimination memory. Other join kinds print
			// only the join reference.
			if (jMem is IlrDefaultJoinMem)
			{
				IlrDiscMem discMem = ((IlrDefaultJoinMem) jMem).discMem;
				xout.Write("disc = " + Referenceof(discMem) + ", ");
			}
			xout.Write("join = " + Referenceof(jMem));
		}
		/// <summary>Prints the memories that contain the given object.</summary>
		/// <param name="target">The searched object.</param>
                /// <deftypetag category="exe.method"></deftypetag>        
		public void PrintObjectInMemories(System.Object target)
		{
			try
			{
				MemoriesScanner scan = new MemoriesScanner(this, target);
				scan.ExploreContext(context);
			}
			catch (System.NotSupportedException e)
			{
				xout.WriteLine("\n ** " + e.Message);
			}
		}
		/// <summary>Prints the rule instances that contain the given object.</summary>
		/// <param name="target">The searched object.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public void PrintObjectRuleInstances(object target)
		{
			for (RuleInstance instance = context.GetFirstInstance();instance != null;instance =instance.next)
			{
				IlrPartial partial = instance.partial;
				if (partial.Contains(target))
				{
					int eventMask = instance.ruleMem.GetEventMask();
					xout.Write(Indentation() + "Rule " + instance.GetRuleName() + " scheduled");
					xout.WriteLine(" on " + PartialDescription(partial, eventMask));
				}
			}
		}
		/// <summary>Returns the expiry delays column of the given join memory.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String ExpiryDelays(IlrDefaultJoinMem mem)
		{
			StringBuilder buf = new StringBuilder("[");
			// Delays are listed only for a join with a head event and tail events. Otherwise the
			// result is "[]".
			if (mem.isHeadEvent && mem.hasTailEvents)
			{
				IlrExecValue[] delays = mem.joinNode.collectorInfo.expiryDelays;
				int n = delays.Length;
				// The delays array is expected to hold level + 1 entries. A mismatch is only
				// reported on the error stream, and the delays are printed anyway.
				if (n != mem.level + 1)
					System.Console.Error.WriteLine("Bug in Tracer:desc(DJM)");
				// The first value is written without a comma and the rest with a leading comma,
				// giving for example "[d0,d1,d2]".
				buf.Append(ValueDescription(delays[0]));
				for (int i = 1; i < n; i++)
				{
					buf.Append(",");
					buf.Append(ValueDescription(delays[i]));
				}
			}
			buf.Append("]");
			return buf.ToString();
		}

                /// <summary>Returns a string of as many space characters as the current indentation.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String Indentation()
		{
			return indentBuffer.ToString();
		}
                /// <summary>Increases the indentation by one step.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public void Indent()
		{
			indent++;
			for (int i = 0; i < indentStep; i ++)
				indentBuffer.Append(' ');
		}
                /// <summary>Decreases the indentation by one step.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public void Exdent()
		{
			// The indent counter and indentBuffer must change together. Indentation() reads only
			// the buffer, so the counter alone has no effect on output.
			indent --;
			int length = indentBuffer.Length;
			// Removes exactly indentStep characters from the end. Each call must follow a matching
			// Indent, and indentStep must not change in between. If the buffer holds fewer than
			// indentStep characters, the start index is negative and StringBuilder.Remove throws.
			indentBuffer.Remove(length - indentStep, length - (length - indentStep));
		}
                /// <summary>Sets the indentation to 0.</summary>
                /// <deftypetag category="exe.method"></deftypetag> 
		public void ResetIndentation()
		{
			indent = 0;
			// Clearing the buffer and the counter together restores a consistent state even after
			// unbalanced Indent/Exdent calls.
			indentBuffer.Length = 0;
		}
		/// <summary>Returns the classname of an object without its full package name.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public static System.String ShortName(System.Type clazz)
		{ 
			if (clazz == null)
				return "null";
			// Arrays are named after their element type plus "[]", recursively. For example, an
			// int[][] gives "Int32[][]".
			if (clazz.IsArray)
				return ShortName(clazz.GetElementType()) + "[]";
			System.String name = clazz.FullName;
			// Keeps only the text after the last dot. For example, "System.String" gives "String".
			// A name without a dot is returned unchanged.
			int index = name.LastIndexOf('.');
			if (index == (- 1))
				return name;
			else
				return name.Substring(index + 1);
		}
		/// <summary>Returns the short class name of an object.</summary>
                /// <deftypetag category="exe.method"></deftypetag> 
		public static System.String ClassName(System.Object obj)
		{
			// A null object prints as "null".
			return ShortName((obj == null)?null:obj.GetType());
		}
		/// <summary>Returns the internal reference to the given object.</summary>
                /// <deftypetag category="exe.method"></deftypetag> 
		public System.String Referenceof(System.Object obj)
		{
			// Produces, for example, "IlrRuleMem[3]". An object not yet in the table is numbered
			// on the spot, so this call can grow the table.
			return ClassName(obj) + "[" + refs.Numberof(obj, true) + "]";
		}
		/// <summary>Returns the textual description of a timestamp.</summary>
                /// <deftypetag category="exe.method"></deftypetag> 
		public System.String TimeDescription()
		{ 
			// The prefix uses the context's current time, not the time carried by the event being
			// traced.
			return "At " + IlrTimestamp.ToString(context.Time()) + ": ";
		}
		/// <summary>Returns an string to designate an object as a fact or as an event.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public static System.String ObjectQualification(System.Object obj0, bool capitalize)
		{
			// A null object gets no qualifier at all; this is the empty string returned for null.
			if (obj0 == null)
				return "";
			else if (obj0 is IlrEvent)
				if (capitalize)
					return "Event ";
				else
					return "event ";
			else if (capitalize)
				return "Fact ";
			else
				return "fact ";
		}

		/// <summary>Returns a textual description of an object.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public static System.String ObjectDescription(System.Object obj0)
		{
			if (obj0 == null)
				return "null";
			// Non-event objects print through their own ToString().
			if (!(obj0 is IlrEvent))
				return obj0.ToString();
			IlrEvent evt = (IlrEvent) obj0;
			// A default event prints the object it wraps. The "@time" suffix still comes from the
			// event itself.
			if (obj0 is IlrDefaultEvent)
				obj0 = ((IlrDefaultEvent) obj0).obj0;
			return obj0.ToString() + "@" + IlrTimestamp.ToString(evt.Time());
		}
		/// <summary>Returns a textual description of a <i>partial</i>.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public static System.String PartialDescription(IlrPartial partial, int eventMask)
		{
			StringBuilder buf = new StringBuilder("[");
			buf.Append(ObjectDescription(partial.head));
			// Walks the tail chain to its end, so a three-element partial prints as "[a;b;c]".
			for (IlrPartial subpartial = partial.tail; subpartial != null; subpartial = subpartial.tail)
			{
				buf.Append(';');
				buf.Append(ObjectDescription(subpartial.head));
			}
			buf.Append(']');
			return buf.ToString();
		}
		/// <summary>Returns a textual description of the given test value.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String ValueDescription(IlrExecValue value_ren)
		{
                        return testTracer.ValueDescription(value_ren);
		}
		/// <summary>Returns a textual description of the given test.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String TestDescription(IlrExecTest test)
		{
			return testTracer.TestDescription(test);
		}
		/// <summary>Returns a textual description of a sequence of tests.</summary>
		/// <param name="tests">The array containing the test sequence.</param>
		/// <param name="separator">The string to insert between the test descriptions.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String TestsDescription(IlrExecTest[] tests, System.String separator)
		{
			return testTracer.TestsDescription(tests, separator);
		}
		/// <summary>Returns a textual description of a memory.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String Description(IlrClassMem mem)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(Referenceof(mem));
			buf.Append(" filtering ");
			if (mem.isEventMem)
				buf.Append("events ");
			
			IlrReflectClass clazz = mem.classNode.clazz;
			buf.Append(clazz.GetShortClassName());
			return buf.ToString();
		}
		/// <summary>Returns a textual description of a memory.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String Description(IlrDefaultDiscMem mem)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(Referenceof(mem));
			buf.Append(" filtering ");
                        IlrExecTest[] tests = ((IlrDefaultTester)mem.discNode.tester).tests;
			int l = tests.Length;
			// Without tests, the text reads "filtering all facts" or "filtering all events".
			if (l == 0)
				buf.Append("all ");
			if (mem.isEventMem)
				buf.Append("events");
			else
				buf.Append("facts");
			if (l != 0)
			{
				buf.Append(" such that ");
				buf.Append(TestsDescription(tests, " && "));
			}
			return buf.ToString();
		}
		/// <summary>Returns a textual description of a memory.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String Description(IlrPlainAlphaMem mem)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(Referenceof(mem));
			buf.Append(" wrapping ");
			IlrDiscMem disc = mem.discMem;
			buf.Append(disc.isEventMem?"events":"facts");
			buf.Append(" from ");
			buf.Append(Referenceof(disc));
			return buf.ToString();
		}
		/// <summary>Returns a textual description of a memory.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String Description(IlrNotAlphaMem mem)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(Referenceof(mem));
			buf.Append(" wrapping non-facts from ");
			buf.Append(Referenceof(mem.discMem));
			return buf.ToString();
		}
		/// <summary>Returns a textual description of a memory.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String Description(IlrDefaultJoinMem mem)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(Referenceof(mem));
                        IlrExecTest[] tests = mem.joinNode.execTests;
			buf.Append(" (eventMask=");
			// The event mask prints in base 2. For example, a mask of 5 shows as "101".
			buf.Append(IlNumber.ToString(mem.eventMask, 2));
			buf.Append(") filtering ");
			if (tests.Length == 0)
				buf.Append("all ");
			buf.Append("partials from ");
			buf.Append(Referenceof(mem.leftMem));
			// Says whether the right-hand side of the join supplies events or facts.
			buf.Append(mem.isHeadEvent?" and events from ":" and facts from ");
			buf.Append(Referenceof(mem.discMem));
			
			if (tests.Length != 0)
			{
				buf.Append(" such that ");
				buf.Append(TestsDescription(tests, " && "));
			}
			return buf.ToString();
		}
		/// <summary>Returns a textual description of a memory.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String Description(IlrPlainBetaMem mem)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(Referenceof(mem));
			buf.Append(" transmitting partials (eventMask=");
			buf.Append(IlNumber.ToString(mem.eventMask, 2));
			buf.Append(") from ");
			buf.Append(Referenceof(mem.joinMem));
			return buf.ToString();
		}
		/// <summary>Returns a textual description of a memory.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String Description(IlrNotBetaMem mem)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(Referenceof(mem));
			buf.Append(" transmitting partials (eventMask=");
			buf.Append(IlNumber.ToString(mem.eventMask, 2));
			buf.Append(") from ");
			buf.Append(Referenceof(mem.joinMem));
			return buf.ToString();
		}
		/// <summary>Returns a textual description of a memory.</summary>
                /// <deftypetag category="exe.method"></deftypetag>
		public System.String Description(IlrExistsBetaMem mem)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(Referenceof(mem));
			buf.Append(" transmitting partials (eventMask=");
			buf.Append(IlNumber.ToString(mem.eventMask, 2));
			buf.Append(") from ");
			buf.Append(Referenceof(mem.joinMem));
			return buf.ToString();
		}
		/// <summary>Returns a textual description of a memory.</summary>
                /// <deftypetag category="exe.method"></deftypetag> 
                public System.String Description(IlrRuleMem mem)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(Referenceof(mem));
			buf.Append(" implementing rule ");
			buf.Append(mem.ruleNode.rule.name);
			return buf.ToString();
		}
		#region IlrContextListener Members
		/// <summary>Callback after a modification of the current session timestamp.</summary>
		/// <param name="newTime">The modified timestamp.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void TimeChanged(long newTime)
		{
			xout.Write(TimeDescription());
			xout.Write("Time changed to ");
			xout.Write(IlrTimestamp.ToString(newTime));
			xout.WriteLine();
		}

                /// <summary>Callback after running a rule.</summary>
                /// <param name="mem">The mem node of the rule.</param>
                /// <param name="partial">The bound objects.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void FiringRule(IlrRuleMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write("Firing rule ");
			xout.Write(Referenceof(mem));
			xout.Write(" (");
			xout.Write(mem.ruleNode.rule.name);
			xout.Write(") on partial ");
			xout.Write(PartialDescription(partial, mem.GetEventMask()));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies a new object in working memory.</summary>
		/// <param name="obj0">The object asserted.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void AssertingObject(System.Object obj0)
		{
			xout.Write(TimeDescription());
			xout.Write("Asserted ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies a new object in a alpha memory.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="obj0">The object asserted.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void AddingObject(IlrDefaultDiscMem mem, System.Object obj0)
		{
			xout.Write(TimeDescription());
			xout.Write(ObjectQualification(obj0, true));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the storing of an object in an alpha memory.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="info"><see cref="IlrInfo"/> containing the stored object.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void ObjectAdded(IlrDefaultDiscMem mem, IlrInfo info)
		{
			System.Object obj0 = info.obj0;
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" stores the ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			// Only events report a primary memory and a reference count. Facts end after their
			// description.
			if (obj0 is IlrEvent)
			{
				xout.Write(" in its primary memory with reference count ");
				xout.Write(info.RefCount(mem));
			}
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the storing of an object in a secondary alpha memory.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="info"><see cref="IlrInfo"/> containing the stored object.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void ObjectAddedSecondary(IlrDefaultDiscMem mem, IlrInfo info)
		{
			System.Object obj0 = info.obj0;
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" stores the ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" in its secondary memory");
			xout.WriteLine();
		}
		/// <summary>Callback which notifies partial matching or not in the
		/// opposite alpha memory of a <see cref="IlrDefaultJoinNode"/>
		/// or a <see cref="IlrSingleJoinNode"/>.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="obj0">The object to match.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void AddingObject(IlrAlphaMem mem, System.Object obj0)
		{
			xout.Write(TimeDescription());
			xout.Write(ObjectQualification(obj0, true));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.discMem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies partial matching or not in the
		/// opposite beta memory of a <see cref="IlrDefaultJoinNode"/>
		/// or a <see cref="IlrSingleJoinNode"/>.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The partial to match.</param>
		/// <param name="mask">The bit mask corresponding to the event part of the partial.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void AddingPartial(IlrBetaMem mem, IlrPartial partial, int mask)
		{
			xout.Write(TimeDescription());
			System.Object obj0 = partial.GetMaskObject(mask);
			xout.Write(ObjectQualification(obj0, true));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.joinMem));
			xout.Write(" in the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the storing of partial after matching in an
		/// alpha memory of a <see cref="IlrDefaultJoinNode"/>
		/// or a <see cref="IlrSingleJoinNode"/>.</summary>
		/// <param name="mem">The beta memory where the partial has been stored.</param>
		/// <param name="partial">The partial stored.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void PartialAdded(IlrLeftMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" stores the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			// Reference counts are printed only for memories with a non-zero event mask.
			if (mem.eventMask != 0)
			{
				xout.Write(" in its primary memory with reference count ");
				xout.Write(partial.refCount);
			}
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the storing of partial after matching in a
		/// secondary alpha memory of a <see cref="IlrNotBetaNode"/> or
		/// <see cref="IlrDefaultJoinNode"/> node.</summary>
		/// <param name="mem">The beta memory where the partial has been stored.</param>
		/// <param name="partial">The partial stored.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void PartialAddedSecondary(IlrLeftMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" stores the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.Write(" in its secondary memory");
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the storing of partial after matching in the
		/// right beta memory of a <see cref="IlrNotBetaNode"/> node.</summary>
		/// <param name="mem">The beta memory where the partial has been stored.</param>
		/// <param name="partial">The partial stored.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void PartialAddedTernary(IlrNotBetaMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" stores the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.Write(" in its ternary memory");
			xout.WriteLine();
		}
		/// <summary>Callback which notifies partial matching or not in a beta memory of adefault node.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="obj0">The object processed.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void AddingObject(IlrDefaultJoinMem mem, System.Object obj0)
		{
			xout.Write(TimeDescription());
			xout.Write(ObjectQualification(obj0, true));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.discMem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies partial matching or not in a default node.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The partial to match.</param>
		/// <param name="mask">The bit mask corresponding to the event part of the partial.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void AddingPartial(IlrDefaultJoinMem mem, IlrPartial partial, int mask)
		{
			xout.Write(TimeDescription());
			System.Object obj0 = partial.GetMaskObject(mask);
			xout.Write(ObjectQualification(obj0, true));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.leftMem));
			xout.Write(" in the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the storing of partial after the matching of the
		/// head in a <see cref="IlrDefaultJoinNode"/> node.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The partial added.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void PartialAdded(IlrDefaultJoinMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" matches the ");
			xout.Write(ObjectQualification(partial.head, true));
			xout.Write(ObjectDescription(partial.head));
			xout.Write(" with the tail partial ");
			// The tail is described with the join memory's mask, the same mask used for the whole
			// partial.
			xout.Write(PartialDescription(partial.tail, mem.eventMask));
			xout.Write(" and stores the resulting partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the storing of partial after the matching of the
		/// event in a <see cref="IlrDefaultJoinNode"/> node.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The partial added.</param>
		/// <param name="mask">The bit mask corresponding to the event part of the partial.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void PartialAdded(IlrDefaultJoinMem mem, IlrPartial partial, int mask)
		{
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" matches the partial ");
			xout.Write(PartialDescription(partial.tail, mem.eventMask));
			xout.Write(" where the new object is the ");
			// The mask selects which element of the partial is the newly added object.
			System.Object obj0 = partial.GetMaskObject(mask);
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" with the head ");
                        xout.Write(ObjectQualification(partial.head, false));
			xout.Write(ObjectDescription(partial.head));
			xout.Write(" and stores the resulting partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the storing of a partial in a rule memory.</summary>
		/// <param name="mem">The rule memory.</param>
		/// <param name="partial">The partial stored.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void PartialAdded(IlrRuleMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write("Rule ");
			xout.Write(Referenceof(mem));
			xout.Write(" (");
			xout.Write(mem.ruleNode.rule.name);
			xout.Write(") scheduled on partial ");
			xout.Write(PartialDescription(partial, mem.GetEventMask()));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.father));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the updating of an object in alpha memories.</summary>
		/// <param name="obj0">The object updated.</param>
		/// <param name="refresh"><c>True</c> if the update is done
		/// under refresh option <c>True</c> otherwise <c>false</c>.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void UpdatingObject(System.Object obj0, bool refresh)
		{
			xout.Write(TimeDescription());
			xout.Write("Updated ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			// The flag prints as a single letter, "T" or "F".
			xout.Write(" (refresh=" + (refresh?'T':'F') + ')');
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the updating of an object in an alpha memory.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="obj0">The object updated.</param>
		/// <param name="refresh"><c>True</c> if the update is done
		/// under refresh option <c>True</c> otherwise <c>false</c>.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void UpdatingObject(IlrDefaultDiscMem mem, System.Object obj0, bool refresh)
		{
			xout.Write(TimeDescription());
			xout.Write(refresh?"Refresh-update":"Update");
			xout.Write(" of ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the updating of an object in a hashing alpha memory.</summary>
		/// <param name="mem">The hashing node.</param>
		/// <param name="obj0">The object updated.</param>
		/// <param name="refresh"><c>True</c> if the update is done
		/// under refresh option <c>True</c> otherwise <c>false</c>.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void UpdatingObject(IlrHashingDiscMem mem, System.Object obj0, bool refresh)
		{
			xout.Write(TimeDescription());
			xout.Write(refresh?"Refresh-update":"Update");
			xout.Write(" of ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the partial matching or not in opposite beta memories.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="obj0">The object updated.</param>
		/// <param name="refresh"><c>True</c> if the update is done
		/// under refresh option <c>True</c> otherwise <c>false</c>.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void UpdatingObject(IlrAlphaMem mem, System.Object obj0, bool refresh)
		{
			xout.Write(TimeDescription());
			xout.Write(refresh?"Refresh-update":"Update");
			xout.Write(" of ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.discMem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the partial matching or not in opposite alpha memories.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The updated partial.</param>
		/// <param name="refresh">if <c>True</c> if the update is done
		/// under refresh option <c>True</c> otherwise <c>false</c>.</param>
		/// <param name="mask">The bit mask corresponding to the event part of the partial.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void UpdatingPartial(IlrBetaMem mem, IlrPartial partial, bool refresh, int mask)
		{
			xout.Write(TimeDescription());
			xout.Write(refresh?"Refresh-update":"Update");
			xout.Write(" of ");
			System.Object obj0 = partial.GetMaskObject(mask);
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.joinMem));
			xout.Write(" in the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the partial matching or not in opposite alpha memories
		/// after an update.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="obj0">The object which updated the partial last time.</param>
		/// <param name="refresh">if <c>True</c> if the update is done
		/// under refresh option <c>True</c> otherwise <c>false</c>.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void UpdatingObject(IlrDefaultJoinMem mem, System.Object obj0, bool refresh)
		{
			xout.Write(TimeDescription());
			xout.Write(refresh?"Refresh-update":"Update");
			xout.Write(" of ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.discMem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the updating of a partial after an update.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The updated partial.</param>
		/// <param name="refresh">if <c>True</c> if the update is done
		/// under refresh option <c>True</c> otherwise <c>false</c>.</param>
		/// <param name="mask">The bit mask corresponding to the event part of the partial.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void UpdatingPartial(IlrDefaultJoinMem mem, IlrPartial partial, bool refresh, int mask)
		{
			xout.Write(TimeDescription());
			xout.Write(refresh?"Refresh-update":"Update");
			xout.Write(" of ");
			System.Object obj0 = partial.GetMaskObject(mask);
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.leftMem));
			xout.Write(" in the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the partial matching or not in opposite alpha memories.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The updated partial.</param>
		/// <param name="refresh">if <c>True</c> if the update is done
		/// under refresh option <c>True</c> otherwise <c>false</c>.</param>
		/// <param name="mask">The bit mask corresponding to the event part of the partial.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void UpdatingPartial(IlrRuleMem mem, IlrPartial partial, bool refresh, int mask)
		{
			xout.Write(TimeDescription());
			xout.Write(refresh?"Refresh-update":"Update");
			xout.Write(" of ");
			System.Object obj0 = partial.GetMaskObject(mask);
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.father));
			xout.Write(" in the partial ");
			xout.Write(PartialDescription(partial, mem.GetEventMask()));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the retraction of an object in working memory.</summary>
		/// <param name="obj0">The object deleted.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void RetractingObject(System.Object obj0)
		{
			xout.Write(TimeDescription());
			xout.Write("Retracted ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the retraction of an object in an alpha memory.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="obj0">The object deleted.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void RemovingObject(IlrDefaultDiscMem mem, System.Object obj0)
		{
			xout.Write(TimeDescription());
			xout.Write("Retract of ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the retraction of an object in a primary alpha memory.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="info"><see cref="IlrInfo"/> containing the deleted object.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void ObjectRemoved(IlrDefaultDiscMem mem, IlrInfo info)
		{
			System.Object obj0 = info.obj0;
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" removes the ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			if (obj0 is IlrEvent)
				xout.Write(" from its primary memory");
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the retraction of
		/// an object in a secondary alpha memory.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="info"><see cref="IlrInfo"/> containing the deleted object.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void ObjectRemovedSecondary(IlrDefaultDiscMem mem, IlrInfo info)
		{
			System.Object obj0 = info.obj0;
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" removes the ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" from its secondary memory");
			xout.WriteLine();
		}
		/// <summary>Callback which notifies unmatching or not in opposite beta memories.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="obj0">The object deleted.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void RemovingObject(IlrAlphaMem mem, System.Object obj0)
		{
			xout.Write(TimeDescription());
			xout.Write("Retract of ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.discMem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies unmatching or not in opposite alpha memories.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The deleted partial.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void RemovingPartial(IlrBetaMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write("Retract of partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.joinMem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the retraction of a partial in primary alpha memories.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The removed partial.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void PartialRemoved(IlrLeftMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" removes the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.WriteLine(" from its primary memory");
		}
		/// <summary>Callback which notifies the retraction of a partial in secondary alpha memories.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The removed partial.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void PartialRemovedSecondary(IlrLeftMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" removes the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.WriteLine(" from its secondary memory");
		}
		/// <summary>Callback which notifies the retraction of a partial in right beta memories.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The removed partial.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void PartialRemovedTernary(IlrNotBetaMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" removes the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.WriteLine(" from its ternary memory");
		}
		/// <summary>Callback which notifies unmatching or not in opposite beta memories.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="obj0">The object being processed.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void RemovingObject(IlrDefaultJoinMem mem, System.Object obj0)
		{
			xout.Write(TimeDescription());
			xout.Write("Retract of ");
			xout.Write(ObjectQualification(obj0, false));
			xout.Write(ObjectDescription(obj0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.discMem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies unmatching or not in opposite alpha memories.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The removed partial.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void RemovingPartial(IlrDefaultJoinMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write("Retract of partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.leftMem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the retraction of a partial in a beta memory.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The removed partial.</param>
                /// <deftypetag category="exe.method"></deftypetag> 
		public virtual void PartialRemoved(IlrDefaultJoinMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write(Referenceof(mem));
			xout.Write(" removes the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.WriteLine(" from its memory");
		}
		/// <summary>Callback which notifies the retraction of a partial in a rule memory.</summary>
		/// <param name="mem">The rule memory node.</param>
		/// <param name="partial">The removed partial.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void PartialRemoved(IlrRuleMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write("Cancelling rule ");
			xout.Write(Referenceof(mem));
			xout.Write(" (");
			xout.Write(mem.ruleNode.rule.name);
			xout.Write(") on partial ");
			xout.Write(PartialDescription(partial, mem.GetEventMask()));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.father));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies releasing of event from an alpha memory.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="info"><see cref="IlrInfo"/> containing the object which reference count is changing.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void ReleasingEvent(IlrDefaultDiscMem mem, IlrInfo info)
		{
			xout.Write(TimeDescription());
			xout.Write("The reference count of the event ");
			xout.Write(ObjectDescription(info.obj0));
			xout.Write(" in the match memory of ");
			xout.Write(Referenceof(mem));
			xout.Write(" decreases to ");
			// Prints one less than the current count. This assumes the callback runs before the
			// count is decremented.
			xout.Write(info.RefCount(mem) - 1);
			xout.WriteLine();
		}
		/// <summary>Callback which notifies releasing of partial from a beta memory.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The partial which reference count is changing.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void ReleasingPartial(IlrLeftMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write("The reference count of the partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.Write(" in the match memory of ");
			xout.Write(Referenceof(mem));
			xout.Write(" decreases to ");
			// Same rule as for events: the printed value is the current refCount minus one.
			xout.Write(partial.refCount - 1);
			xout.WriteLine();
		}
		#endregion
		#region IlrContextListener Timer Notifications
		/// <summary>Callback which notifies the posting of a timer for a partial
		/// or an event matching in a join memory.</summary>
		/// <param name="timerDate">The expiry date of the timer.</param>
		/// <param name="obj0">The object corresponding to the expiry.</param>
		/// <param name="joinMem">The memory node.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void TimerPosted(long timerDate, System.Object obj0, IlrJoinMem joinMem)
		{
			xout.Write(TimeDescription());
			xout.Write("Timer posted for ");
			xout.Write(Referenceof(joinMem));
			// obj0 is either a partial or an IlrInfo wrapping an event. Any other type fails the
			// cast in the else branch.
			if (obj0 is IlrPartial)
			{
				xout.Write(" on partial ");
				xout.Write(PartialDescription((IlrPartial) obj0, joinMem.eventMask));
			}
			else
			{
				xout.Write(" on event ");
				xout.Write(ObjectDescription(((IlrInfo) obj0).obj0));
			}
			xout.Write(" at ");
			xout.Write(IlrTimestamp.ToString(timerDate));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the cancellation of a timer
		/// in the context of a join memory.</summary>
		/// <param name="date">The expiry date of the timer.</param>
		/// <param name="obj0">The object port to the expiry.</param>
		/// <param name="joinMem">The memory node.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void TimerCancelled(long date, System.Object obj0, IlrJoinMem joinMem)
		{
			xout.Write(TimeDescription());
			xout.Write("Timer cancelled for ");
			xout.Write(Referenceof(joinMem));
			if (obj0 is IlrPartial)
			{
				xout.Write(" on partial ");
				xout.Write(PartialDescription((IlrPartial) obj0, joinMem.eventMask));
			}
			else
			{
				xout.Write(" on event ");
				xout.Write(ObjectDescription(((IlrInfo) obj0).obj0));
			}
			xout.Write(" at ");
			xout.Write(IlrTimestamp.ToString(date));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the expiry of a timer
		/// in the context of a join memory.</summary>
		/// <param name="timerDate">The expiry date of the timer.</param>
		/// <param name="obj0">The object port to the expiry.</param>
		/// <param name="joinMem">The memory node.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void FiringTimer(long timerDate, System.Object obj0, IlrJoinMem joinMem)
		{
			xout.Write(TimeDescription());
			xout.Write("Timer expired for ");
			xout.Write(Referenceof(joinMem));
			if (obj0 is IlrPartial)
			{
				xout.Write(" on partial ");
				xout.Write(PartialDescription((IlrPartial) obj0, joinMem.eventMask));
			}
			else
			{
				xout.Write(" on event ");
				xout.Write(ObjectDescription(((IlrInfo) obj0).obj0));
			}
			xout.Write(" at ");
			xout.Write(IlrTimestamp.ToString(timerDate));
			xout.WriteLine();
		}
		#endregion
		#region IlrContextListener EventCount Notifications
		/// <summary>Callback which notifies a modification of the event count information. </summary>
		/// <param name="evt0">The object for which the event count information is changing.</param>
		/// <param name="count"> The current event count value for this object.</param>
		/// <param name="change">the difference between the old value and the new one.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void EventCountChanged(System.Object evt0, int count, int change)
		{
			xout.Write(TimeDescription());
			// Steps of +1 and -1 get their own wording, and any other change prints its amount.
			// For example, a change of 3 gives "Changing (by 3)".
			switch (change)
			{
				
				case 1: 
                                        xout.Write("Incrementing");
					break;
				
				case - 1: 
                                        xout.Write("Decrementing");
					break;
				
				default: 
                                        xout.Write("Changing (by " + change + ")");
					break;
				
			}
			xout.Write(" the event count of event ");
			xout.Write(ObjectDescription(evt0));
			xout.Write(" to ");
			xout.Write(count);
			xout.WriteLine();
		}
		#endregion
		#region IlrContextListener EventCollection Notifications
		/// <summary>Callback which notifies the possible collection of an object
		/// without any matching partial.
		/// The collection occurs only if the object has to be retracted.</summary>
		/// <param name="evt0">The object eligible to collection.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void CollectingEvent(System.Object evt0)
		{
			xout.Write(TimeDescription());
			xout.Write("Auto-retracting event ");
			xout.Write(ObjectDescription(evt0));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the possible
		/// collection of an object without any matching partial in an alpha memory.
		/// The collection occurs only if the object has to be retracted.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="evt0">The object eligible to collection.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void CollectingEvent(IlrDefaultDiscMem mem, System.Object evt0)
		{
			xout.Write(TimeDescription());
			xout.Write("Auto-retract of event ");
			xout.Write(ObjectDescription(evt0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the possible
		/// collection of an object without any matching partial in a primary alpha memory.
		/// The collection occurs only if the object has to be retracted.</summary>
		/// <param name="mem">The alpha memory node.</param>
		/// <param name="evt0">The object eligible to collection.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void CollectingEvent(IlrAlphaMem mem, System.Object evt0)
		{
			xout.Write(TimeDescription());
			xout.Write("Auto-retract of event ");
			xout.Write(ObjectDescription(evt0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.discMem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the possible
		/// collection of an object without any matching partial in a beta memory.
		/// The collection occurs only if the object has to be retracted.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="evt0">The object eligible to collection.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void CollectingEvent(IlrDefaultJoinMem mem, System.Object evt0)
		{
			xout.Write(TimeDescription());
			xout.Write("Auto-retract of event ");
			xout.Write(ObjectDescription(evt0));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.discMem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the possible
		/// collection of a partial without any matching partial in an alpha memory.
		/// The collection occurs only if the partial has to be retracted.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The partial eligible for collection.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void CollectingPartial(IlrDefaultJoinMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write("Auto-retract of partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.leftMem));
			xout.WriteLine();
		}
		/// <summary>Callback which notifies the possible
		/// collection of a partial without any matching partial in a beta memory.
		/// The collection occurs only if the partial has to be retracted.</summary>
		/// <param name="mem">The beta memory node.</param>
		/// <param name="partial">The partial eligible for collection.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void CollectingPartial(IlrBetaMem mem, IlrPartial partial)
		{
			xout.Write(TimeDescription());
			xout.Write("Auto-retract of partial ");
			xout.Write(PartialDescription(partial, mem.eventMask));
			xout.Write(" submitted to ");
			xout.Write(Referenceof(mem));
			xout.Write(" from ");
			xout.Write(Referenceof(mem.joinMem));
			xout.WriteLine();
		}
		#endregion
		#region IlrContextListener Test Notifications
		/// <summary>Callback which notifies the result of matching in predicate alpha memories.</summary>
		/// <param name="mem">The predicate alpha memory node.</param>
		/// <param name="obj0">The object processed.</param>
		/// <param name="result">The result of the evaluation.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void TestEvaluated(IlrDiscMem mem, System.Object obj0, bool result)
		{
		}
		
		/// <summary>Callback which notifies the result of matching in predicate beta memories.</summary>
		/// <param name="mem">The predicate beta memory node.</param>
		/// <param name="head">The head of the partial processed.</param>
		/// <param name="tail">The tail of the partial processed.</param>
		/// <param name="result">The result of the evaluation.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void TestEvaluated(IlrJoinMem mem, System.Object head, IlrPartial tail, bool result)
		{
		}
		#endregion

                /// <summary>Callback after updating a deffact in working memory.</summary>
                /// <param name="mem">The class memory node.</param>
                /// <param name="info"><see cref="IlrInfo"/> containing the deffact which will be initialized just after.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void ObjectAdded(IlrClassMem mem, IlrInfo info)
		{
		}
                /// <summary>Callback after updating a deffact in working memory.</summary>
                /// <param name="mem">The class memory node.</param>
                /// <param name="info"><see cref="IlrInfo"/> containing the deffact which will be retracted just after.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void ObjectRemoved(IlrClassMem mem, IlrInfo info)
		{
		}
                /// <summary>Callback after updating a deffact in working memory.</summary>
                /// <param name="mem">The class memory node.</param>
                /// <param name="obj0">The deffact which will be updated just after.</param>
                /// <param name="refresh"><c>True</c> if the update is performed with
                /// refresh option.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void UpdatingObject(IlrClassMem mem, System.Object obj0, bool refresh)
		{
		}
                /// <summary>Callback after the storing of a primary <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing join memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="obj0">The primary value just stored.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void AddingObject(IlrHashingJoinMem mem, System.Object obj0)
		{
		}
                /// <summary>Callback after the storing of a secondary <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing join memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="partial">partial containing the secondary value just stored.</param>
                /// <param name="mask">The mask corresponding to the event part of the partial.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void AddingPartial(IlrHashingJoinMem mem, IlrPartial partial, int mask)
		{
		}
                /// <summary>Callback after the storing of a primary <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing join memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="partial">partial containing the primary value just stored.</param>
                /// <param name="mask">The mask corresponding to the event part of the partial.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void PartialAdded(IlrHashingJoinMem mem, IlrPartial partial, int mask)
		{
		}
                /// <summary>Callback after the storing of <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing join memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="partial">Partial containing the value just stored.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void PartialAdded(IlrHashingJoinMem mem, IlrPartial partial)
		{
		}
                /// <summary>Callback after the retraction of <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing join memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="partial">Partial containing the value just retracted.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void PartialRemoved(IlrHashingJoinMem mem, IlrPartial partial)
		{
		}
                /// <summary>Callback after the retraction of  <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing join memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="obj0">The primary value just retracted.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void RemovingObject(IlrHashingJoinMem mem, System.Object obj0)
		{
		}
                /// <summary>Callback after the retraction of  <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing join memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="partial">partial containing the secondary value just retracted.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void RemovingPartial(IlrHashingJoinMem mem, IlrPartial partial)
		{
		}
                /// <summary>Callback after the update of  <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing join memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="obj0">The primary value just updated.</param>
		/// <param name="refresh"><c>True</c> if the update is performed with
                /// refresh option.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void UpdatingObject(IlrHashingJoinMem mem, System.Object obj0, bool refresh)
		{
		}
                /// <summary>Callback after the update of  <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing join memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="partial">partial containing the secondary value just updated.</param>
                /// <param name="mask">The mask corresponding to the event part of the partial.</param>
		/// <param name="refresh"><c>True</c> if the update is performed with
                /// refresh option.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void UpdatingPartial(IlrHashingJoinMem mem, IlrPartial partial, bool refresh, int mask)
		{
		}
                /// <summary>Callback after the storing of <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing alpha memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="info"><see cref="IlrInfo"/> containing the value just added.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void ObjectAdded(IlrHashingDiscMem mem, IlrInfo info)
		{
		}
                /// <summary>Callback after the storing of <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing alpha memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="obj0">The value just added.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void AddingObject(IlrHashingDiscMem mem, System.Object obj0)
		{
		}
                /// <summary>Callback after the retraction of  <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing alpha memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="info"><see cref="IlrInfo"/> containing the value just retracted.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void ObjectRemoved(IlrHashingDiscMem mem, IlrInfo info)
		{
		}
                /// <summary>Callback after the retraction of  <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing alpha memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="obj0">The value just retracted.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void RemovingObject(IlrHashingDiscMem mem, System.Object obj0)
		{
		}
                /// <summary>Callback after the update of  <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing alpha memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="obj0">The value just updated.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public virtual void ObjectUpdated(IlrHashingDiscMem mem, System.Object obj0)
		{
		}
                /// <summary>Callback after the update of  <see cref="ILOG.CoreRuleEngine.Inset.IlrExecValue"/>
                /// in a hashing alpha memory.</summary>
                /// <param name="mem">The hashing node.</param>
                /// <param name="obj0">The value just updated.</param>
                /// <deftypetag category="exe.method"></deftypetag>
		public void UpdatingObject(IlrHashingDiscMem mem, System.Object obj0)
		{
		}
	}
}
