/*
 * Walks a rule engine's memory network depth first, starting at the class mems of a context and
 * going down through discrimination, alpha, join and beta mems to rule and watch mems. Each
 * Explore method first calls the matching Process hook for its node. For nodes with children, it
 * then wraps the child walk in EnterScope and ExitScope and calls each child's Explore with this
 * processor. The hooks and scope methods have empty bodies here, so any work done at a node comes
 * from a derived type overriding the virtual ones. A join mem can be reached along more than one
 * path, and a per-exploration count lets only the first arrival process it and walk its beta mems.
 */
namespace ILOG.CoreRuleEngine.Engine
{
	using System.ComponentModel;
	using System.Collections;
	using ILOG.Rules;
	using Collections = ILOG.J2CsMapping.Collections.Collections;
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.Util;


	/// <summary>
	/// Implements IlrContextExplorer; the table of join mem counts is the only state it keeps
	/// during an exploration.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrContextProcessor:IlrContextExplorer{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrContextProcessor(){
			// Keys are join mem objects and values are boxed counts; a Hashtable matches keys
			// through their Equals and GetHashCode.
			joinMemOccurrences=new Hashtable();
		}


		/// <summary>
		/// Called once per ExploreContext, after the counts are reset and before any class mem is
		/// walked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ProcessContext(RuleEngineBase context){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessClassMem(IlrClassMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessDiscMem(IlrDefaultDiscMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ProcessDiscMem(IlrHashingDiscMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessDiscMem(IlrSingleDiscMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessDiscMem(IlrArrayDiscMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessDiscMem(IlrCollectionDiscMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessDiscMem(IlrEnumDiscMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessAlphaMem(IlrPlainAlphaMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessAlphaMem(IlrNotAlphaMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessAlphaMem(IlrExistsAlphaMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessAlphaMem(IlrCollectAlphaMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool ProcessJoinMem(IlrDefaultJoinMem arg
			,int occurrence){
			// Only the first arrival, occurrence 1, is processed and allowed to go deeper. For a
			// join mem reached from two alpha mems, the first ExploreJoinMem passes 1 and gets
			// true; the second passes 2 and gets false, so the beta mems under it are not walked
			// twice.
			if(occurrence == 1){
				ProcessJoinMem(arg);
				return true;
			}
			return false;
		}


		/// <summary>
		/// Same first-occurrence rule as the IlrDefaultJoinMem overload, but this overload is not
		/// virtual, so a derived type cannot override it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ProcessJoinMem(IlrHashJoinMem arg
			,int occurrence){
			if(occurrence == 1){
				ProcessJoinMem(arg);
				return true;
			}
			return false;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ProcessJoinMem(IlrStaticJoinMem arg
			,int occurrence){
			if(occurrence == 1){
				ProcessJoinMem(arg);
				return true;
			}
			return false;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ProcessJoinMem(IlrSingleJoinMem arg
			,int occurrence){
			if(occurrence == 1){
				ProcessJoinMem(arg);
				return true;
			}
			return false;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ProcessJoinMem(IlrArrayJoinMem arg
			,int occurrence){
			if(occurrence == 1){
				ProcessJoinMem(arg);
				return true;
			}
			return false;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ProcessJoinMem(IlrCollectionJoinMem arg
			,int occurrence){
			if(occurrence == 1){
				ProcessJoinMem(arg);
				return true;
			}
			return false;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ProcessJoinMem(IlrEnumJoinMem arg
			,int occurrence){
			if(occurrence == 1){
				ProcessJoinMem(arg);
				return true;
			}
			return false;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ProcessJoinMem(IlrHashingJoinMem arg
			,int occurrence){
			if(occurrence == 1){
				ProcessJoinMem(arg);
				return true;
			}
			return false;
		}


		/// <summary>
		/// Per-node hook, reached only on a first occurrence through the overload that takes the
		/// count.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessJoinMem(IlrDefaultJoinMem arg
			){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ProcessJoinMem(IlrHashJoinMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ProcessJoinMem(IlrStaticJoinMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessJoinMem(IlrSingleJoinMem arg
			){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessJoinMem(IlrArrayJoinMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessJoinMem(IlrCollectionJoinMem arg
			){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessJoinMem(IlrEnumJoinMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ProcessJoinMem(IlrHashingJoinMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessBetaMem(IlrPlainBetaMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessBetaMem(IlrNotBetaMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessBetaMem(IlrExistsBetaMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessBetaMem(IlrCollectBetaMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessWatchMem(IlrWatchMem arg){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ProcessRuleMem(IlrRuleMem ruleMem){
		}
		/// <summary>
		/// How many times each join mem has been reached in the current exploration; a missing key
		/// means zero. StartExploration clears it and AddJoinMemOccurrence fills it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IDictionary joinMemOccurrences;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void StartExploration(){
			// Clearing here makes the counts per exploration. Without it, a second ExploreContext
			// would see counts above 1 and skip every join mem it had already met.
			joinMemOccurrences.Clear();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public void StopExploration(){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void EnterScope(){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExitScope(){
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int GetJoinMemOccurrences(IlrJoinMem mem){
			// A missing key comes back as null and is read as zero; otherwise the stored boxed int
			// is unboxed.
			object occurrences=Collections.Get(joinMemOccurrences,mem);
			if(occurrences == null){
				return 0;
			}
			return ((int)occurrences);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int AddJoinMemOccurrence(IlrJoinMem mem){
			// Read, add one, store: the first call for a mem stores and returns 1, the second
			// returns 2. The count still rises on later arrivals, even though those arrivals are
			// not processed.
			int occurrences=1 + GetJoinMemOccurrences(mem);
			Collections.Put(joinMemOccurrences,mem,occurrences);
			return occurrences;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreContext(RuleEngineBase context){
			// The counts are reset before ProcessContext runs and before any class mem is
			// explored.
			StartExploration();
			ProcessContext(context);
			// Class mems are walked in vector order, from index 0 up to a size read once before
			// the loop.
			IlrVector classMems=context.engine.classMems;
			int nbClassMems=classMems.Size();
			for(int i=0; i < nbClassMems; i++){
				IlrClassMem classMem=(IlrClassMem)classMems.ElementAt(i);
				classMem.Explore(this);
			}
			StopExploration();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreClassMem(IlrClassMem arg){
			// The class mem is processed before its scope is entered, so a hook sees a parent
			// before any of its children.
			ProcessClassMem(arg);
			EnterScope();
			IlrVector discMems=arg.discMems;
			int nbDiscMems=discMems.Size();
			for(int idx=0; idx < nbDiscMems; idx++){
				IlrDiscMem discMem=(IlrDiscMem)discMems.ElementAt(idx);
				discMem.Explore(this);
			}
			ExitScope();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrDefaultDiscMem arg){
			ProcessDiscMem(arg);
			EnterScope();
			// infoMems is read through an IIterator adapter over its enumerator; each element must
			// be a left mem or a join mem.
			IIterator it=new IteratorAdapter(arg.infoMems.GetEnumerator());
			while(it.HasNext()){
				IlrInfoMem infoMem=(IlrInfoMem)it.Next();
				if(infoMem is IlrLeftMem){
					((IlrLeftMem)infoMem).Explore(this);
				}
				else if(infoMem is IlrJoinMem){
					((IlrJoinMem)infoMem).Explore(this);
				}
				else{
					// Any other kind stops the walk with NotSupportedException, leaving before
					// ExitScope here and before StopExploration in ExploreContext.
					throw new System.NotSupportedException("Unexpected class: "
						 + infoMem.GetType().FullName);
				}
			}
			ExitScope();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrSingleDiscMem arg){
			// This disc mem kind, like the hashing, array, collection and enum kinds below, is
			// processed but not entered: no scope is opened and no children are explored.
			ProcessDiscMem(arg);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrHashingDiscMem arg){
			ProcessDiscMem(arg);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrArrayDiscMem arg){
			ProcessDiscMem(arg);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrCollectionDiscMem arg){
			ProcessDiscMem(arg);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrEnumDiscMem arg){
			ProcessDiscMem(arg);
		}


		/// <summary>
		/// User disc mems get neither a Process hook call nor a descent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrUserDiscMem arg
			){
		}


		/// <summary>
		/// Shared by every alpha and beta overload: walks the partial mems in vector order and
		/// hands join mems and rule mems to their own Explore.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ExplorePartialMems(IlrVector mems){
			int nbMems=mems.Size();
			for(int i=0; i < nbMems; i++){
				IlrPartialMem mem=(IlrPartialMem)mems.ElementAt(i);
				if(mem is IlrJoinMem){
					((IlrJoinMem)mem).Explore(this);
				}
				else if(mem is IlrRuleMem){
					((IlrRuleMem)mem).Explore(this);
				}
				else{
					// Any other partial mem kind stops the walk with NotSupportedException, before
					// the caller's ExitScope.
					throw new System.NotSupportedException("Unexpected class: "
						 + mem.GetType().FullName);
				}
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrPlainAlphaMem arg
			){
			// Each alpha mem kind follows the same pattern: process the node, then walk its
			// partial mems inside one scope.
			ProcessAlphaMem(arg);
			EnterScope();
			ExplorePartialMems(arg.partialMems);
			ExitScope();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrNotAlphaMem arg){
			ProcessAlphaMem(arg);
			EnterScope();
			ExplorePartialMems(arg.partialMems);
			ExitScope();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrExistsAlphaMem arg
			){
			ProcessAlphaMem(arg);
			EnterScope();
			ExplorePartialMems(arg.partialMems);
			ExitScope();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrCollectAlphaMem arg
			){
			ProcessAlphaMem(arg);
			EnterScope();
			ExplorePartialMems(arg.partialMems);
			ExitScope();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrPlainBetaMem arg){
			// Beta mems follow the alpha pattern, so a join mem found among a beta mem's partial
			// mems goes through the same occurrence count as any other.
			ProcessBetaMem(arg);
			EnterScope();
			ExplorePartialMems(arg.partialMems);
			ExitScope();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrNotBetaMem arg){
			ProcessBetaMem(arg);
			EnterScope();
			ExplorePartialMems(arg.partialMems);
			ExitScope();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrExistsBetaMem arg
			){
			ProcessBetaMem(arg);
			EnterScope();
			ExplorePartialMems(arg.partialMems);
			ExitScope();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrCollectBetaMem arg
			){
			ProcessBetaMem(arg);
			EnterScope();
			ExplorePartialMems(arg.partialMems);
			ExitScope();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrDefaultJoinMem arg
			){
			// The count is raised before the decision, so ProcessJoinMem receives this arrival's
			// number.
			int occurrence=AddJoinMemOccurrence(arg);
			if(ProcessJoinMem(arg,occurrence)){
				// The scope and the beta mem walk happen only when ProcessJoinMem returns true; on
				// a later arrival it returns false, because those beta mems were already reached
				// on the first.
				EnterScope();
				IlrVector betaMems=arg.betaMems;
				int nbBetaMems=betaMems.Size();
				for(int i=0; i < nbBetaMems; i++){
					((IlrBetaMem)betaMems.ElementAt(i)).Explore(this);
				}
				ExitScope();
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrHashJoinMem arg){
			// Same count-then-decide steps as the IlrDefaultJoinMem overload.
			int occurrence=AddJoinMemOccurrence(arg);
			if(ProcessJoinMem(arg,occurrence)){
				EnterScope();
				IlrVector betaMems=arg.betaMems;
				int nbBetaMems=betaMems.Size();
				for(int i=0; i < nbBetaMems; i++){
					((IlrBetaMem)betaMems.ElementAt(i)).Explore(this);
				}
				ExitScope();
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrHashingJoinMem arg){
			// Same count-then-decide steps; the count for this kind goes to its own non-virtual
			// ProcessJoinMem overload.
			int occurrence=AddJoinMemOccurrence(arg);
			if(ProcessJoinMem(arg,occurrence)){
				EnterScope();
				IlrVector betaMems=arg.betaMems;
				int nbBetaMems=betaMems.Size();
				for(int i=0; i < nbBetaMems; i++){
					((IlrBetaMem)betaMems.ElementAt(i)).Explore(this);
				}
				ExitScope();
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrStaticJoinMem arg
			){
			int occurrence=AddJoinMemOccurrence(arg);
			if(ProcessJoinMem(arg,occurrence)){
				EnterScope();
				IlrVector betaMems=arg.betaMems;
				int nbBetaMems=betaMems.Size();
				for(int i=0; i < nbBetaMems; i++){
					((IlrBetaMem)betaMems.ElementAt(i)).Explore(this);
				}
				ExitScope();
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrSingleJoinMem arg){
			int occurrence=AddJoinMemOccurrence(arg);
			if(ProcessJoinMem(arg,occurrence)){
				EnterScope();
				IlrVector betaMems=arg.betaMems;
				int nbBetaMems=betaMems.Size();
				for(int i=0; i < nbBetaMems; i++){
					((IlrBetaMem)betaMems.ElementAt(i)).Explore(this);
				}
				ExitScope();
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrArrayJoinMem arg){
			int occurrence=AddJoinMemOccurrence(arg);
			if(ProcessJoinMem(arg,occurrence)){
				EnterScope();
				IlrVector betaMems=arg.betaMems;
				int nbBetaMems=betaMems.Size();
				for(int i=0; i < nbBetaMems; i++){
					((IlrBetaMem)betaMems.ElementAt(i)).Explore(this);
				}
				ExitScope();
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrCollectionJoinMem arg
			){
			int occurrence=AddJoinMemOccurrence(arg);
			if(ProcessJoinMem(arg,occurrence)){
				EnterScope();
				IlrVector betaMems=arg.betaMems;
				int nbBetaMems=betaMems.Size();
				for(int i=0; i < nbBetaMems; i++){
					((IlrBetaMem)betaMems.ElementAt(i)).Explore(this);
				}
				ExitScope();
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrEnumJoinMem arg){
			int occurrence=AddJoinMemOccurrence(arg);
			if(ProcessJoinMem(arg,occurrence)){
				EnterScope();
				IlrVector betaMems=arg.betaMems;
				int nbBetaMems=betaMems.Size();
				for(int i=0; i < nbBetaMems; i++){
					((IlrBetaMem)betaMems.ElementAt(i)).Explore(this);
				}
				ExitScope();
			}
		}


		/// <summary>
		/// Watch mems are leaves here: only the hook is called, with no scope and no children.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreWatchMem(IlrWatchMem arg){
			ProcessWatchMem(arg);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ExploreRuleMem(IlrRuleMem ruleMem){
			// Rule mems are also leaves; they are reached from ExplorePartialMems.
			ProcessRuleMem(ruleMem);
		}
	}
}
