/*
 * Declares a hidden visitor contract over an engine context and its memory nodes. One entry point
 * takes a Rules.RuleEngineBase, and every other method takes a single node. The overloads are
 * grouped by name into discrimination, alpha, join and beta families, plus class, watch and rule
 * memories. C# picks an overload at compile time from the declared type of the argument.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrContextExplorer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreContext(Rules.RuleEngineBase context);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreClassMem(IlrClassMem arg);

		/// <summary>
		/// ExploreDiscMem has seven overloads, one per discrimination memory type. A call compiles
		/// only if the argument's declared type matches or converts to one of them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreDiscMem(IlrHashingDiscMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreDiscMem(IlrDefaultDiscMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreDiscMem(IlrSingleDiscMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreDiscMem(IlrArrayDiscMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreDiscMem(IlrCollectionDiscMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreDiscMem(IlrEnumDiscMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreDiscMem(IlrUserDiscMem arg);

		/// <summary>
		/// These four alpha overloads (plain, not, exists, collect) mirror the four ExploreBetaMem
		/// overloads further down.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreAlphaMem(IlrPlainAlphaMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreAlphaMem(IlrNotAlphaMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreAlphaMem(IlrExistsAlphaMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreAlphaMem(IlrCollectAlphaMem arg);

		/// <summary>
		/// ExploreJoinMem has eight overloads. IlrHashJoinMem and IlrHashingJoinMem are distinct
		/// types, and each has its own overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreJoinMem(IlrDefaultJoinMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreJoinMem(IlrHashJoinMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreJoinMem(IlrStaticJoinMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreJoinMem(IlrSingleJoinMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreJoinMem(IlrArrayJoinMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreJoinMem(IlrCollectionJoinMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreJoinMem(IlrEnumJoinMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreJoinMem(IlrHashingJoinMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreBetaMem(IlrPlainBetaMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreBetaMem(IlrNotBetaMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreBetaMem(IlrExistsBetaMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreBetaMem(IlrCollectBetaMem arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreWatchMem(IlrWatchMem arg);

		/// <summary>
		/// Only this method names its parameter ruleMem; the others name it arg.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ExploreRuleMem(IlrRuleMem ruleMem);
	}
}
