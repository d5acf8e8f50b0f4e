/*
 * Turns characters read from an IlrCharStream into Token objects, one per GetNextToken call,
 * across four lexical states: DEFAULT and the three comment states named in lexStateNames. In the
 * default state, JjMoveStringLiteralDfa0_0 and its chained steps _1 to _4 match fixed literals
 * (punctuation, "null", "true", "false") one character at a time. They hand off to the
 * table-driven automaton JjMoveNfa_0 when the literal path fails or a longer match may follow, and
 * the comment states use their own small matchers. All matchers share curChar, jjmatchedKind and
 * jjmatchedPos, which GetNextToken resets before each attempt and reads afterwards to back up the
 * stream and classify the match through the jjtoToken, jjtoSkip and jjtoSpecial bit sets. An
 * instance keeps all of this per-scan state in fields, so it scans one stream at a time, and
 * ReInit prepares it for another.
 */
using ILOG.J2CsMapping.Util;
using System;
using System.ComponentModel;
using System.Text;
using Token = ILOG.CoreRuleEngine.Parser.Token;
using TokenMgrError = ILOG.CoreRuleEngine.Parser.TokenMgrError;

namespace ILOG.CoreRuleEngine.Util.Resources
{
    
    /// <summary>Token Manager. </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrTokenManager : IlrConstants
    {
        /// <summary>
        /// Called when the literal path stops after reading pos + 1 characters. active0 holds one
        /// bit per literal kind still possible (bit k for kind k). The result is the automaton
        /// state from which JjMoveNfa_0 should continue, or -1 for none. For partial "null", "true"
        /// or "false" prefixes (bits 13 to 15, mask 0xe000) it also records kind 24 at position
        /// pos, so a keyword prefix that stops early still counts as a match of that length.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjStopStringLiteralDfa_0(int pos, long active0)
        {
            switch (pos)
            {
                
                // After one character: bits 13 to 15 are the three keyword literals, bit 35
                // (0x800000000) is the "." literal, and bits 6 and 8 (0x140) are the literals that
                // JjMoveStringLiteralDfa0_0 passes as 320 for a leading '/'.
                case 0: 
                    if ((active0 & 0xe000L) != 0L)
                    {
                        jjmatchedKind = 24;
                        // jjmatchedPos is left alone here because GetNextToken already set it to
                        // 0, which is the position of this single character.
                        return 24;
                    }
                    // A lone "." resumes in state 8, the same state JjMoveStringLiteralDfa0_0
                    // hands to JjStartNfaWithStates_0 for '.', where the automaton may extend the
                    // match.
                    if ((active0 & 0x800000000L) != 0L)
                        return 8;
                    // A '/' that was not followed by '*' or '/' resumes in state 2, which in
                    // JjMoveNfa_0 queues state 0 only on '*'.
                    if ((active0 & 0x140L) != 0L)
                        return 2;
                    return - 1;
                
                // At positions 1 to 3 only keyword prefixes still record kind 24, now with an
                // explicit jjmatchedPos because the prefix is longer than one character.
                case 1: 
                    if ((active0 & 0x100L) != 0L)
                        return 0;
                    if ((active0 & 0xe000L) != 0L)
                    {
                        jjmatchedKind = 24;
                        jjmatchedPos = 1;
                        return 24;
                    }
                    return - 1;
                
                case 2: 
                    if ((active0 & 0xe000L) != 0L)
                    {
                        jjmatchedKind = 24;
                        jjmatchedPos = 2;
                        return 24;
                    }
                    return - 1;
                
                case 3: 
                    // At position 3 the "null" and "true" bits resume state 24 without recording a
                    // kind, while the "false" bit (0x8000) still records kind 24 for its
                    // four-character prefix.
                    if ((active0 & 0x6000L) != 0L)
                        return 24;
                    if ((active0 & 0x8000L) != 0L)
                    {
                        jjmatchedKind = 24;
                        jjmatchedPos = 3;
                        return 24;
                    }
                    return - 1;
                
                // No literal is longer than five characters, so nothing past position 3 has a
                // resume state.
                default: 
                    return - 1;
                
            }
        }
        /// <summary>
        /// Leaves the literal path. The resume state is run by JjMoveNfa_0 on the character already
        /// in curChar, which sits at position pos + 1. With state -1 no case applies and nothing is
        /// queued, so JjMoveNfa_0 returns pos + 2 after one round and whatever match was already
        /// recorded stands.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjStartNfa_0(int pos, long active0)
        {
            return JjMoveNfa_0(JjStopStringLiteralDfa_0(pos, active0), pos + 1);
        }
        /// <summary>
        /// Ends a literal match whose last character is at pos and returns the count of characters
        /// consumed. Because that count equals pos + 1, GetNextToken has nothing to back up.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjStopAtPos(int pos, int kind)
        {
            jjmatchedKind = kind;
            jjmatchedPos = pos;
            return pos + 1;
        }
        /// <summary>
        /// Records a complete literal of the given kind ending at pos, then reads one more
        /// character and lets JjMoveNfa_0 continue from state, so a longer match can replace it.
        /// After "true" (kind 14) the run continues in state 24, and if state 24 accepts the next
        /// character a kind-24 match at position 4 replaces the literal, because jjmatchedPos only
        /// moves forward.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjStartNfaWithStates_0(int pos, int kind, int state)
        {
            jjmatchedKind = kind;
            jjmatchedPos = pos;
            try
            {
                curChar = input_stream.ReadChar();
            }
            catch (System.IO.IOException e)
            {
                // At end of input the literal just recorded stands, with pos + 1 characters
                // consumed.
                return pos + 1;
            }
            return JjMoveNfa_0(state, pos + 1);
        }
        /// <summary>
        /// Entry of the DEFAULT state, dispatching on the first character already in curChar.
        /// Single-character literals finish at once. Characters that may start a longer literal
        /// pass a bit set of candidate kinds to the next step. Anything else starts the automaton
        /// in state 3.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveStringLiteralDfa0_0()
        {
            switch (curChar)
            {
                
                // Characters 9, 10, 12, 13 and 32 give kinds 2, 3, 5, 4 and 1, all of which
                // jjtoSkip marks as dropped.
                case (char) (9): 
                    return JjStopAtPos(0, 2);
                
                case (char) (10): 
                    return JjStopAtPos(0, 3);
                
                case (char) (12): 
                    return JjStopAtPos(0, 5);
                
                case (char) (13): 
                    return JjStopAtPos(0, 4);
                
                case (char) (32): 
                    return JjStopAtPos(0, 1);
                
                case (char) (40): 
                    return JjStopAtPos(0, 27);
                
                case (char) (41): 
                    return JjStopAtPos(0, 28);
                
                // '+' may start the literal with image "++". 0x2000000000 is bit 37, and
                // jjstrLiteralImages[37] is "++"; '-' does the same with bit 38 for "--".
                case (char) (43): 
                    return JjMoveStringLiteralDfa1_0(0x2000000000L);
                
                case (char) (44): 
                    return JjStopAtPos(0, 34);
                
                case (char) (45): 
                    return JjMoveStringLiteralDfa1_0(0x4000000000L);
                
                // "." is the kind-35 literal, but scanning continues in state 8, so the automaton
                // can still produce a longer match starting with it.
                case (char) (46): 
                    return JjStartNfaWithStates_0(0, 35, 8);
                
                // '/' may begin the kind-6 or kind-8 literal. 320 is 0x140, bits 6 and 8.
                case (char) (47): 
                    return JjMoveStringLiteralDfa1_0(320L);
                
                case (char) (59): 
                    return JjStopAtPos(0, 33);
                
                case (char) (61): 
                    return JjStopAtPos(0, 39);
                
                case (char) (63): 
                    return JjStopAtPos(0, 36);
                
                case (char) (91): 
                    return JjStopAtPos(0, 31);
                
                case (char) (93): 
                    return JjStopAtPos(0, 32);
                
                // 'f', 'n' and 't' may begin "false", "null" and "true", whose kinds 15, 13 and 14
                // are bits 0x8000, 0x2000 and 0x4000.
                case (char) (102): 
                    return JjMoveStringLiteralDfa1_0(0x8000L);
                
                case (char) (110): 
                    return JjMoveStringLiteralDfa1_0(0x2000L);
                
                case (char) (116): 
                    return JjMoveStringLiteralDfa1_0(0x4000L);
                
                case (char) (123): 
                    return JjStopAtPos(0, 29);
                
                case (char) (125): 
                    return JjStopAtPos(0, 30);
                
                // Every other first character begins the automaton in state 3 at position 0, which
                // also handles characters that start no literal.
                default: 
                    return JjMoveNfa_0(3, 0);
                
            }
        }
        /// <summary>
        /// Second literal step: reads the next character and keeps only candidates from active0
        /// that can continue with it. Every path that fails the literal hands over to JjStartNfa_0
        /// with position 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveStringLiteralDfa1_0(long active0)
        {
            try
            {
                curChar = input_stream.ReadChar();
            }
            catch (System.IO.IOException e)
            {
                // At end of input after one character, any kind-24 prefix is recorded at position
                // 0 (the returned state is not needed), and 1 is returned as the number of
                // characters consumed.
                JjStopStringLiteralDfa_0(0, active0);
                return 1;
            }
            switch (curChar)
            {
                
                // '*' completes the kind-8 literal only if it followed '/'. The automaton then
                // continues in state 0 so a further '*' can be examined; otherwise the break falls
                // through to the automaton.
                case (char) (42): 
                    if ((active0 & 0x100L) != 0L)
                        return JjStartNfaWithStates_0(1, 8, 0);
                    break;
                
                case (char) (43): 
                    if ((active0 & 0x2000000000L) != 0L)
                        return JjStopAtPos(1, 37);
                    break;
                
                case (char) (45): 
                    if ((active0 & 0x4000000000L) != 0L)
                        return JjStopAtPos(1, 38);
                    break;
                
                case (char) (47): 
                    if ((active0 & 0x40L) != 0L)
                        return JjStopAtPos(1, 6);
                    break;
                
                // 'a', 'r' and 'u' pass the bit of the one keyword each could continue.
                // JjMoveStringLiteralDfa2_0 intersects that bit with active0, so '+' followed by
                // 'a' ends with an empty set and leaves the literal path.
                case (char) (97): 
                    return JjMoveStringLiteralDfa2_0(active0, 0x8000L);
                
                case (char) (114): 
                    return JjMoveStringLiteralDfa2_0(active0, 0x4000L);
                
                case (char) (117): 
                    return JjMoveStringLiteralDfa2_0(active0, 0x2000L);
                
                default: 
                    return JjStartNfa_0(0, active0);
                
            }
            // Reached when a case matched the character but its literal was not a candidate, such
            // as '-' followed by '+'. The automaton decides, with the second character at position
            // 1.
            return JjStartNfa_0(0, active0);
        }
        /// <summary>
        /// Third literal step. The &amp;= keeps only candidates common to both sets; if none remain
        /// it falls back with the earlier set old0, so JjStopStringLiteralDfa_0 can still record a
        /// prefix of those earlier candidates.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveStringLiteralDfa2_0(long old0, long active0)
        {
            // For "na", old0 is 0x2000 ("null") and active0 is 0x8000 ("false"). The intersection
            // is 0, so "n" is recorded as kind 24 through JjStartNfa_0(0, 0x2000), and state 24
            // examines 'a' at position 1.
            if (((active0 &= old0)) == 0L)
                return JjStartNfa_0(0, old0);
            try
            {
                curChar = input_stream.ReadChar();
            }
            catch (System.IO.IOException e)
            {
                // At end of input after two characters, a two-character keyword prefix is recorded
                // at position 1 and 2 is returned.
                JjStopStringLiteralDfa_0(1, active0);
                return 2;
            }
            switch (curChar)
            {
                
                // As the third character, 'l' keeps "null" and "false" (0xa000 is bits 13 and 15),
                // and 'u' keeps "true".
                case (char) (108): 
                    return JjMoveStringLiteralDfa3_0(active0, 0xa000L);
                
                case (char) (117): 
                    return JjMoveStringLiteralDfa3_0(active0, 0x4000L);
                
                default: 
                    return JjStartNfa_0(1, active0);
                
            }
        }
        /// <summary>
        /// Fourth step: 'e' completes "true" and 'l' completes "null", each recorded at position 3
        /// with state 24 continuing, while 's' carries "false" to the fifth step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveStringLiteralDfa3_0(long old0, long active0)
        {
            if (((active0 &= old0)) == 0L)
                return JjStartNfa_0(1, old0);
            try
            {
                curChar = input_stream.ReadChar();
            }
            catch (System.IO.IOException e)
            {
                // End of input after three characters records a three-character prefix at position
                // 2.
                JjStopStringLiteralDfa_0(2, active0);
                return 3;
            }
            switch (curChar)
            {
                
                case (char) (101): 
                    if ((active0 & 0x4000L) != 0L)
                        return JjStartNfaWithStates_0(3, 14, 24);
                    break;
                
                case (char) (108): 
                    if ((active0 & 0x2000L) != 0L)
                        return JjStartNfaWithStates_0(3, 13, 24);
                    break;
                
                case (char) (115): 
                    return JjMoveStringLiteralDfa4_0(active0, 0x8000L);
                
                default: 
                    return JjStartNfa_0(2, active0);
                
            }
            // A character with a case here whose keyword is no longer a candidate, such as 'e'
            // after "nul", sends the three-character prefix to the automaton as kind 24 at
            // position 2.
            return JjStartNfa_0(2, active0);
        }
        /// <summary>
        /// Fifth step, reached only for "fals": 'e' completes "false" (kind 15) at position 4, and
        /// state 24 may extend it further.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveStringLiteralDfa4_0(long old0, long active0)
        {
            if (((active0 &= old0)) == 0L)
                return JjStartNfa_0(2, old0);
            try
            {
                curChar = input_stream.ReadChar();
            }
            catch (System.IO.IOException e)
            {
                // End of input after "fals" records the four-character prefix as kind 24 at
                // position 3.
                JjStopStringLiteralDfa_0(3, active0);
                return 4;
            }
            switch (curChar)
            {
                
                case (char) (101): 
                    if ((active0 & 0x8000L) != 0L)
                        return JjStartNfaWithStates_0(4, 15, 24);
                    break;
                
                default: 
                    return JjStartNfa_0(3, active0);
                
            }
            return JjStartNfa_0(3, active0);
        }
        /// <summary>
        /// Queues state for the next character unless it was already queued in this round.
        /// jjrounds[state] holds the round that last queued it, so each state enters the next set
        /// at most once per character without the array being cleared.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void  JjCheckNAdd(int state)
        {
            if (jjrounds[state] != jjround)
            {
                jjstateSet[jjnewStateCnt++] = state;
                jjrounds[state] = jjround;
            }
        }
        /// <summary>
        /// Appends the jjnextStates entries from start to end inclusive, with no duplicate check;
        /// e.g. JjAddStates(10, 11) queues states 14 and 16. The do-while always adds at least one
        /// entry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void  JjAddStates(int start, int end)
        {
            do 
            {
                jjstateSet[jjnewStateCnt++] = jjnextStates[start];
            }
            while (start++ != end);
        }
        /// <summary>
        /// Queues two explicit states with the per-round duplicate check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void  JjCheckNAddTwoStates(int state1, int state2)
        {
            JjCheckNAdd(state1);
            JjCheckNAdd(state2);
        }
        /// <summary>
        /// Same inclusive range as JjAddStates, but each entry goes through JjCheckNAdd. For
        /// example, (7, 9) queues states 19, 20 and 22, the states that handle a double-quoted run.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void  JjCheckNAddStates(int start, int end)
        {
            do 
            {
                JjCheckNAdd(jjnextStates[start]);
            }
            while (start++ != end);
        }
        /// <summary>
        /// Two-entry form: queues jjnextStates[start] and the entry after it, each with the
        /// duplicate check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void  JjCheckNAddStates(int start)
        {
            JjCheckNAdd(jjnextStates[start]);
            JjCheckNAdd(jjnextStates[start + 1]);
        }
        /// <summary>
        /// Flattened successor lists. Callers name a list by its first and last index: (0, 6) is
        /// 27, 28, 33, 34, 37, 38, 12; (12, 14) is 42, 44, 6; and (15, 17) is 8, 9, 12.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly int[] jjnextStates = new int[]{27, 28, 33, 34, 37, 38, 12, 19, 20, 22, 14, 16, 42, 44, 6, 8, 9, 12, 29, 30, 12, 37, 38, 12, 10, 11, 31, 32, 35, 36, 39, 40};
        /// <summary>Token literal values. </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly System.String[] jjstrLiteralImages = new System.String[]{"", null, null, null, null, null, null, null, null, null, null, null, null, "null", "true", "false", null, null, null, null, null, null, null, null, null, null, null, "(", ")", "{", "}", "[", "]", ";", ",", ".", "?", "++", "--", "=", null};
        /// <summary>Lexer state names. </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly System.String[] lexStateNames = new System.String[]{"DEFAULT", "IN_SINGLE_LINE_COMMENT", "IN_FORMAL_COMMENT", "IN_MULTI_LINE_COMMENT"};
        /// <summary>Lex State array. </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly int[] jjnewLexState = new int[]{- 1, - 1, - 1, - 1, - 1, - 1, 1, 2, 3, 0, 0, 0, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1, - 1};
        /// <summary>
        /// Bit k of word k &gt;&gt; 6 is set when kind k is returned to the caller as a token.
        /// GetNextToken tests this set first, before skip and special.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjtoToken = new long[]{0x1fff9d1e001L};
        /// <summary>
        /// Kinds that are dropped instead of returned. 0xe3e sets bits 1 to 5 (the whitespace kinds
        /// chosen in JjMoveStringLiteralDfa0_0) and bits 9 to 11.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjtoSkip = new long[]{0xe3eL};
        /// <summary>
        /// Skipped kinds that are still built into Token objects and chained as special tokens.
        /// 0xe00 is bits 9, 10 and 11, the same kinds that jjnewLexState sends back to lexical
        /// state 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjtoSpecial = new long[]{0xe00L};
        /// <summary>
        /// Kinds that neither finish nor skip a token: their characters stay part of the current
        /// token and scanning goes on. 0x11c0 is bits 6, 7, 8 and 12. Per jjnewLexState, kinds 6 to
        /// 8 enter states 1 to 3, and 12 is the fallback kind those states give a single unmatched
        /// character.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjtoMore = new long[]{0x11c0L};
        /// <summary>
        /// Source of all characters. Every matcher reads ahead from it and GetNextToken backs it
        /// up, so it changes only through the constructors or ReInit.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrCharStream input_stream;
        /// <summary>
        /// Round stamps for JjCheckNAdd, one per automaton state 0 to 44 of JjMoveNfa_0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private readonly int[] jjrounds = new int[45];
        /// <summary>
        /// Two halves of 45 entries: JjMoveNfa_0 reads the current states from one half while
        /// appending the next character's states to the other, then swaps halves. JjMoveNfa_1 uses
        /// indices 0 to 5 the same way with halves of 3.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private readonly int[] jjstateSet = new int[90];
        
        /// <summary>
        /// Text collected for a lexical action. GetNextToken sets it to null at the start of each
        /// token, and the actions build it from the stream suffix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal System.Text.StringBuilder image;
        /// <summary>
        /// Characters already consumed by "more" matches of the current token. It is added to the
        /// final match length when an action asks the stream for the token's full suffix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int jjimageLen;
        /// <summary>
        /// Length of the final match alone, stored by the lexical actions as jjmatchedPos + 1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int lengthOfMatch;
        /// <summary>
        /// Character currently under examination. Each matcher reads ahead into it, and the value
        /// left here is the one GetNextToken reports in a lexical error.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal char curChar;
        /// <summary>Lexical state. </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int curLexState = 0;
        /// <summary>Default lexical state. </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int defaultLexState = 0;
        /// <summary>
        /// Write index into jjstateSet for states queued for the next character; the automata also
        /// swap it with startsAt when changing halves.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int jjnewStateCnt;
        /// <summary>
        /// Round number, raised once per character by the automata and compared with jjrounds to
        /// spot states already queued.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int jjround;
        /// <summary>
        /// Zero-based position, counted from the token start, of the last character of the best
        /// match so far.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int jjmatchedPos;
        /// <summary>
        /// Kind of the best match so far. 0x7fffffff (int.MaxValue) means none, which GetNextToken
        /// treats as a lexical error unless a comment state turns it into kind 12.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int jjmatchedKind;
        /// <summary>
        /// Low-byte table used by JjCanMove_0 when the high byte is 0. Words 0 and 1 are empty and
        /// words 2 and 3 are all ones, so every character from 128 to 255 passes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec2 = new long[]{0x0L, 0x0L, - 1L, - 1L};
        /// <summary>
        /// High-byte table used by JjCanMove_0. Every bit except bit 0 is set, so every character
        /// with a nonzero high byte passes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec0 = new long[]{unchecked((long) (0xfffffffffffffffeL)), unchecked((long) (0xffffffffffffffffL)), unchecked((long) (0xffffffffffffffffL)), unchecked((long) (0xffffffffffffffffL))};
        /// <summary>
        /// Lexical state 3 has one literal: '*' followed by '/', kind 11. Any other first character
        /// returns 1 with no kind, and GetNextToken turns that into kind 12 for that one character.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveStringLiteralDfa0_3()
        {
            switch (curChar)
            {
                
                case (char) (42): 
                    return JjMoveStringLiteralDfa1_3(0x800L);
                
                default: 
                    return 1;
                
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveStringLiteralDfa1_3(long active0)
        {
            try
            {
                curChar = input_stream.ReadChar();
            }
            catch (System.IO.IOException e)
            {
                // End of input right after '*' counts only the '*', again as kind 12.
                return 1;
            }
            switch (curChar)
            {
                
                case (char) (47): 
                    if ((active0 & 0x800L) != 0L)
                        return JjStopAtPos(1, 11);
                    break;
                
                default: 
                    return 2;
                
            }
            return 2;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveStringLiteralDfa0_2()
        {
            switch (curChar)
            {
                
                case (char) (42): 
                    return JjMoveStringLiteralDfa1_2(0x400L);
                
                default: 
                    return 1;
                
            }
        }
        /// <summary>
        /// Same scheme as JjMoveStringLiteralDfa1_3: '/' after '*' gives kind 10 at position 1, and
        /// any other character returns 2 so that only the '*' is consumed as kind 12.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveStringLiteralDfa1_2(long active0)
        {
            try
            {
                curChar = input_stream.ReadChar();
            }
            catch (System.IO.IOException e)
            {
                return 1;
            }
            switch (curChar)
            {
                
                case (char) (47): 
                    if ((active0 & 0x400L) != 0L)
                        return JjStopAtPos(1, 10);
                    break;
                
                default: 
                    return 2;
                
            }
            return 2;
        }
        /// <summary>
        /// Lexical state 1 has no literals, so it goes straight to JjMoveNfa_1 from state 0 at
        /// position 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveStringLiteralDfa0_1()
        {
            return JjMoveNfa_1(0, 0);
        }
        /// <summary>
        /// Three-state automaton for lexical state 1 that recognises only kind 9. State 0 accepts
        /// characters in mask 0x2400 as kind 9 and, on character 13, also queues state 1, so a
        /// following character 10 extends the match to two characters. If nothing matches,
        /// GetNextToken's kind-12 fallback consumes the character.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveNfa_1(int startState, int curPos)
        {
            int startsAt = 0;
            // The next-state half starts at index 3, while the current half holds only the start
            // state at index 0.
            jjnewStateCnt = 3;
            int i = 1;
            jjstateSet[0] = startState;
            int kind = 0x7fffffff;
            for (; ; )
            {
                // The stamps are reset before the round counter reaches int.MaxValue rather than
                // letting it overflow and collide with old stamps.
                if (++jjround == 0x7fffffff)
                    ReInitRounds();
                // Below 64, bit c of a mask stands for character c. No state in this automaton has
                // transitions for characters 64 and up, so those rounds only drain the current
                // set.
                if (curChar < 64)
                {
                    long l = (long) (1L << curChar);
                    do 
                    {
                        // Current states are consumed from the top of the current half down to
                        // startsAt.
                        switch (jjstateSet[--i])
                        {
                            
                            case 0: 
                                if ((0x2400L & l) != 0L)
                                {
                                    if (kind > 9)
                                        kind = 9;
                                }
                                if (curChar == 13)
                                    jjstateSet[jjnewStateCnt++] = 1;
                                break;
                            
                            case 1: 
                                if (curChar == 10 && kind > 9)
                                    kind = 9;
                                break;
                            
                            case 2: 
                                if (curChar == 13)
                                    jjstateSet[jjnewStateCnt++] = 1;
                                break;
                            }
                    }
                    while (i != startsAt);
                }
                else if (curChar < 128)
                {
                    do 
                    {
                        switch (jjstateSet[--i])
                        {
                            
                            default: 
                                break;
                            }
                    }
                    while (i != startsAt);
                }
                else
                {
                    do 
                    {
                        switch (jjstateSet[--i])
                        {
                            
                            default: 
                                break;
                            }
                    }
                    while (i != startsAt);
                }
                // A kind accepted at this character becomes the best match at curPos, so later
                // characters can only lengthen it; kind is then reset for the next round.
                if (kind != 0x7fffffff)
                {
                    jjmatchedKind = kind;
                    jjmatchedPos = curPos;
                    kind = 0x7fffffff;
                }
                // curPos now counts the characters consumed so far, which is the value returned.
                ++curPos;
                // Swaps halves: i takes the end of the newly queued states, jjnewStateCnt restarts
                // at the old startsAt, and startsAt becomes 3 minus that (0 and 3 alternate). If
                // no state was queued, i equals the new startsAt and scanning stops.
                if ((i = jjnewStateCnt) == (startsAt = 3 - (jjnewStateCnt = startsAt)))
                    return curPos;
                try
                {
                    curChar = input_stream.ReadChar();
                }
                catch (System.IO.IOException e)
                {
                    // End of input keeps whatever match was recorded.
                    return curPos;
                }
            }
        }
        /// <summary>
        /// Membership test for characters from 128 up, split as in JjMoveNfa_0: i1 and l1 pick the
        /// word and bit for the high byte, i2 and l2 those for the low byte. With these two tables
        /// it returns true for every such character: high byte 0 means a low byte of 128 to 255,
        /// covered by jjbitVec2, and any other high byte hits a set bit of jjbitVec0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool JjCanMove_0(int hiByte, int i1, int i2, long l1, long l2)
        {

            int tmp1 = hiByte;
            if (tmp1 == 0)
                return !((jjbitVec2[i2] & l2) == 0L);
            else
            {

                if ((jjbitVec0[i1] & l1) != 0L)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Two-level test. For each high byte listed in the switch, a 256-bit table for that block
        /// is indexed by the low byte. Every other high byte falls through to jjbitVec3, indexed by
        /// the high byte itself; since jjbitVec3[0] is 0, an unlisted high byte below 64 (such as 7
        /// or 20) always fails.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool JjCanMove_1(int hiByte, int i1, int i2, long l1, long l2)
        {

            int tmp1 = hiByte;
            // The split at 49 only divides the switch in two; each listed case returns directly,
            // and only unlisted values reach the fallback.
            if (tmp1 <= 49)
            {
                switch (tmp1)
                {
                    
                    case 0:  {
                        return !((jjbitVec4[i2] & l2) == 0L);
                    }

                    case 1:  {
                        return !((jjbitVec5[i2] & l2) == 0L);
                    }

                    case 2:  {
                        return !((jjbitVec6[i2] & l2) == 0L);
                    }

                    case 3:  {
                        return !((jjbitVec7[i2] & l2) == 0L);
                    }

                    case 4:  {
                        return !((jjbitVec8[i2] & l2) == 0L);
                    }

                    case 5:  {
                        return !((jjbitVec9[i2] & l2) == 0L);
                    }

                    case 6:  {
                        return !((jjbitVec10[i2] & l2) == 0L);
                    }

                    case 9:  {
                        return !((jjbitVec11[i2] & l2) == 0L);
                    }

                    case 10:  {
                        return !((jjbitVec12[i2] & l2) == 0L);
                    }

                    case 11:  {
                        return !((jjbitVec13[i2] & l2) == 0L);
                    }

                    case 12:  {
                        return !((jjbitVec14[i2] & l2) == 0L);
                    }

                    case 13:  {
                        return !((jjbitVec15[i2] & l2) == 0L);
                    }

                    case 14:  {
                        return !((jjbitVec16[i2] & l2) == 0L);
                    }

                    case 15:  {
                        return !((jjbitVec17[i2] & l2) == 0L);
                    }

                    case 16:  {
                        return !((jjbitVec18[i2] & l2) == 0L);
                    }

                    case 17:  {
                        return !((jjbitVec19[i2] & l2) == 0L);
                    }

                    case 30:  {
                        return !((jjbitVec20[i2] & l2) == 0L);
                    }

                    case 31:  {
                        return !((jjbitVec21[i2] & l2) == 0L);
                    }

                    case 32:  {
                        return !((jjbitVec22[i2] & l2) == 0L);
                    }

                    case 33:  {
                        return !((jjbitVec23[i2] & l2) == 0L);
                    }

                    case 48:  {
                        return !((jjbitVec24[i2] & l2) == 0L);
                    }

                    case 49:  {
                        return !((jjbitVec25[i2] & l2) == 0L);
                    }
                }
            }
            else
            {
                switch (tmp1)
                {
                    
                    case 159:  {
                        return !((jjbitVec26[i2] & l2) == 0L);
                    }

                    case 215:  {
                        return !((jjbitVec27[i2] & l2) == 0L);
                    }

                    case 250:  {
                        return !((jjbitVec28[i2] & l2) == 0L);
                    }

                    case 251:  {
                        return !((jjbitVec29[i2] & l2) == 0L);
                    }

                    case 253:  {
                        return !((jjbitVec30[i2] & l2) == 0L);
                    }

                    case 254:  {
                        return !((jjbitVec31[i2] & l2) == 0L);
                    }

                    case 255:  {
                        return !((jjbitVec32[i2] & l2) == 0L);
                    }

                    default:  {
                        break;
                    }
                }
            }
            if ((jjbitVec3[i1] & l1) != 0L)
                return true;
            return false;
        }
        /// <summary>
        /// Same scheme and fallback as JjCanMove_1, but for high bytes 0, 3 to 6, 9 to 15, 32, 48,
        /// 251 and 254 it uses different tables, so the set it accepts can differ. In JjMoveNfa_0
        /// only state 24 uses it, while states 3 and 23 use JjCanMove_1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool JjCanMove_2(int hiByte, int i1, int i2, long l1, long l2)
        {

            int tmp1 = hiByte;
            if (tmp1 <= 49)
            {
                switch (tmp1)
                {
                    
                    case 0:  {
                        return !((jjbitVec33[i2] & l2) == 0L);
                    }

                    case 1:  {
                        return !((jjbitVec5[i2] & l2) == 0L);
                    }

                    case 2:  {
                        return !((jjbitVec6[i2] & l2) == 0L);
                    }

                    case 3:  {
                        return !((jjbitVec34[i2] & l2) == 0L);
                    }

                    case 4:  {
                        return !((jjbitVec35[i2] & l2) == 0L);
                    }

                    case 5:  {
                        return !((jjbitVec36[i2] & l2) == 0L);
                    }

                    case 6:  {
                        return !((jjbitVec37[i2] & l2) == 0L);
                    }

                    case 9:  {
                        return !((jjbitVec38[i2] & l2) == 0L);
                    }

                    case 10:  {
                        return !((jjbitVec39[i2] & l2) == 0L);
                    }

                    case 11:  {
                        return !((jjbitVec40[i2] & l2) == 0L);
                    }

                    case 12:  {
                        return !((jjbitVec41[i2] & l2) == 0L);
                    }

                    case 13:  {
                        return !((jjbitVec42[i2] & l2) == 0L);
                    }

                    case 14:  {
                        return !((jjbitVec43[i2] & l2) == 0L);
                    }

                    case 15:  {
                        return !((jjbitVec44[i2] & l2) == 0L);
                    }

                    case 16:  {
                        return !((jjbitVec18[i2] & l2) == 0L);
                    }

                    case 17:  {
                        return !((jjbitVec19[i2] & l2) == 0L);
                    }

                    case 30:  {
                        return !((jjbitVec20[i2] & l2) == 0L);
                    }

                    case 31:  {
                        return !((jjbitVec21[i2] & l2) == 0L);
                    }

                    case 32:  {
                        return !((jjbitVec45[i2] & l2) == 0L);
                    }

                    case 33:  {
                        return !((jjbitVec23[i2] & l2) == 0L);
                    }

                    case 48:  {
                        return !((jjbitVec46[i2] & l2) == 0L);
                    }

                    case 49:  {
                        return !((jjbitVec25[i2] & l2) == 0L);
                    }
                }
            }
            else
            {
                switch (tmp1)
                {
                    
                    case 159:  {
                        return !((jjbitVec26[i2] & l2) == 0L);
                    }

                    case 215:  {
                        return !((jjbitVec27[i2] & l2) == 0L);
                    }

                    case 250:  {
                        return !((jjbitVec28[i2] & l2) == 0L);
                    }

                    case 251:  {
                        return !((jjbitVec47[i2] & l2) == 0L);
                    }

                    case 253:  {
                        return !((jjbitVec30[i2] & l2) == 0L);
                    }

                    case 254:  {
                        return !((jjbitVec48[i2] & l2) == 0L);
                    }

                    case 255:  {
                        return !((jjbitVec32[i2] & l2) == 0L);
                    }

                    default:  {
                        break;
                    }
                }
            }
            if ((jjbitVec3[i1] & l1) != 0L)
                return true;
            return false;
        }
        /// <summary>
        /// Main automaton of lexical state 0, run on the character in curChar at position curPos.
        /// Each round applies every current state to that character, keeps the smallest kind number
        /// accepted there, queues successor states, and records that kind at curPos. The return
        /// value is the number of characters consumed; the best match may end earlier, and
        /// GetNextToken backs up the surplus. Because any later acceptance replaces jjmatchedKind
        /// and jjmatchedPos, the longest match wins, and among kinds accepted at the same length
        /// the smaller number wins.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int JjMoveNfa_0(int startState, int curPos)
        {
            int startsAt = 0;
            // Next states go into the upper half from index 45, while the current half holds only
            // startState at index 0.
            jjnewStateCnt = 45;
            int i = 1;
            jjstateSet[0] = startState;
            // int.MaxValue marks that nothing was accepted at this character; the "if (kind > k)
            // kind = k" tests throughout keep the smallest kind.
            int kind = 0x7fffffff;
            for (; ; )
            {
                if (++jjround == 0x7fffffff)
                    ReInitRounds();
                // Three encodings by range: below 64, bit c of a mask is character c; from 64 to
                // 127, bit c - 64; from 128 up, the JjCanMove tests look the character up in
                // two-level tables.
                if (curChar < 64)
                {
                    long l = (long) (1L << curChar);
                    do 
                    {
                        switch (jjstateSet[--i])
                        {
                            
                            // State 3 is the start for characters no literal claimed. Its tests
                            // are independent, so one character can both record kinds and queue
                            // several branches at once, for example the (0, 6) list together with
                            // states 5 and 6 when both numeric masks match.
                            case 3: 
                                if ((-6053027436092719105L & l) != 0L)
                                {
                                    if (kind > 40)
                                        kind = 40;
                                }
                                else if (curChar == 47)
                                    jjstateSet[jjnewStateCnt++] = 2;
                                // The opening character picks a branch: 36 starts the kind-24 run
                                // in state 24, a double quote (34) queues states 19, 20 and 22, a
                                // single quote (39) queues 14 and 16, and '.' (46) queues state 8.
                                if ((0x3ff000000000000L & l) != 0L)
                                    JjCheckNAddStates(0, 6);
                                else if (curChar == 36)
                                {
                                    if (kind > 24)
                                        kind = 24;
                                    JjCheckNAdd(24);
                                }
                                else if (curChar == 34)
                                    JjCheckNAddStates(7, 9);
                                else if (curChar == 39)
                                    JjAddStates(10, 11);
                                else if (curChar == 46)
                                    JjCheckNAdd(8);
                                // Kind 16 can start in two ways: from mask 0x3fe000000000000L,
                                // continuing in states 5 and 6, or from character 48, continuing
                                // in the (12, 14) list, which is states 42, 44 and 6.
                                if ((0x3fe000000000000L & l) != 0L)
                                {
                                    if (kind > 16)
                                        kind = 16;
                                    JjCheckNAddTwoStates(5, 6);
                                }
                                else if (curChar == 48)
                                {
                                    if (kind > 16)
                                        kind = 16;
                                    JjCheckNAddStates(12, 14);
                                }
                                break;
                            
                            // States 2, 0 and 1 form a chain after '/': state 2 queues 0 on '*',
                            // state 0 queues 1 on another '*', and state 1 records kind 7 for the
                            // next character if its mask, range rule or JjCanMove_0 allows it.
                            case 0: 
                                if (curChar == 42)
                                    jjstateSet[jjnewStateCnt++] = 1;
                                break;
                            
                            case 1: 
                                if ((-140737488355329L & l) != 0L && kind > 7)
                                    kind = 7;
                                break;
                            
                            case 2: 
                                if (curChar == 42)
                                    jjstateSet[jjnewStateCnt++] = 0;
                                break;
                            
                            // States 4 and 5 continue the kind-16 run that state 3 started,
                            // recording kind 16 for each accepted character and re-queueing 5 and
                            // 6 each time.
                            case 4: 
                                if ((0x3fe000000000000L & l) != 0L)
                                {
                                    if (kind > 16)
                                        kind = 16;
                                    JjCheckNAddTwoStates(5, 6);
                                }
                                break;
                            
                            case 5: 
                                if ((0x3ff000000000000L & l) != 0L)
                                {
                                    if (kind > 16)
                                        kind = 16;
                                    JjCheckNAddTwoStates(5, 6);
                                }
                                break;
                            
                            // State 7 leads to state 8 on '.'. State 8 records kind 20 for a
                            // character of its mask and queues the (15, 17) list, which is states
                            // 8, 9 and 12, so the run can repeat or branch.
                            case 7: 
                                if (curChar == 46)
                                    JjCheckNAdd(8);
                                break;
                            
                            case 8: 
                                if ((0x3ff000000000000L & l) != 0L)
                                {
                                    if (kind > 20)
                                        kind = 20;
                                    JjCheckNAddStates(15, 17);
                                }
                                break;
                            
                            // State 9 queues states 10 and 11 through the (24, 25) list. State 10
                            // takes one character of mask 0x280000000000L, or the run passes
                            // straight to state 11, which records kind 20 and loops on itself or
                            // moves to state 12.
                            case 10: 
                                if ((0x280000000000L & l) != 0L)
                                    JjCheckNAdd(11);
                                break;
                            
                            case 11: 
                                if ((0x3ff000000000000L & l) != 0L)
                                {
                                    if (kind > 20)
                                        kind = 20;
                                    JjCheckNAddTwoStates(11, 12);
                                }
                                break;
                            
                            case 13: 
                                if (curChar == 39)
                                    JjAddStates(10, 11);
                                break;
                            
                            // States 14 to 17 handle a single-quoted item. State 14 takes one
                            // character its masks allow, state 16 takes a backslash (92) and state
                            // 17 the character after it, and both paths lead to state 15, which
                            // records kind 22 on a closing single quote (39).
                            case 14: 
                                if ((-549755823105L & l) != 0L)
                                    JjCheckNAdd(15);
                                break;
                            
                            case 15: 
                                if (curChar == 39 && kind > 22)
                                    kind = 22;
                                break;
                            
                            case 17: 
                                if ((0x8400000000L & l) != 0L)
                                    JjCheckNAdd(15);
                                break;
                            
                            case 18: 
                                if (curChar == 34)
                                    JjCheckNAddStates(7, 9);
                                break;
                            
                            // States 19 to 22 handle a double-quoted run. State 19 takes an
                            // allowed character, states 20 and 21 take a backslash and the
                            // character after it, and each re-queues the whole 19, 20, 22 list, so
                            // any number of characters may come before the closing double quote
                            // that state 22 records as kind 23.
                            case 19: 
                                if ((-17179878401L & l) != 0L)
                                    JjCheckNAddStates(7, 9);
                                break;
                            
                            case 21: 
                                if ((0x8400000000L & l) != 0L)
                                    JjCheckNAddStates(7, 9);
                                break;
                            
                            case 22: 
                                if (curChar == 34 && kind > 23)
                                    kind = 23;
                                break;
                            
                            case 23: 
                                if (curChar == 36)
                                {
                                    if (kind > 24)
                                        kind = 24;
                                    JjCheckNAdd(24);
                                }
                                break;
                            
                            // State 24 loops on itself and records kind 24 for each accepted
                            // character, so the run goes on as far as its masks, or JjCanMove_2
                            // from 128 up, allow.
                            case 24: 
                                if ((287948970162897407L & l) != 0L)
                                {
                                    if (kind > 24)
                                        kind = 24;
                                    JjCheckNAdd(24);
                                }
                                break;
                            
                            case 25: 
                                if ((-6053027436092719105L & l) != 0L && kind > 40)
                                    kind = 40;
                                break;
                            
                            case 26: 
                                if ((0x3ff000000000000L & l) != 0L)
                                    JjCheckNAddStates(0, 6);
                                break;
                            
                            // States 27 to 40 come from the (0, 6) list queued by state 3. They
                            // form three parallel paths (27/28, 33/34 and 37/38), each with an
                            // optional 0x280000000000L step (31, 35, 39), and each can reach kind
                            // 20 directly or through state 12.
                            case 27: 
                                if ((0x3ff000000000000L & l) != 0L)
                                    JjCheckNAddTwoStates(27, 28);
                                break;
                            
                            case 28: 
                                if (curChar == 46)
                                {
                                    if (kind > 20)
                                        kind = 20;
                                    JjCheckNAddStates(18, 20);
                                }
                                break;
                            
                            case 29: 
                                if ((0x3ff000000000000L & l) != 0L)
                                {
                                    if (kind > 20)
                                        kind = 20;
                                    JjCheckNAddStates(18, 20);
                                }
                                break;
                            
                            case 31: 
                                if ((0x280000000000L & l) != 0L)
                                    JjCheckNAdd(32);
                                break;
                            
                            case 32: 
                                if ((0x3ff000000000000L & l) != 0L)
                                {
                                    if (kind > 20)
                                        kind = 20;
                                    JjCheckNAddTwoStates(32, 12);
                                }
                                break;
                            
                            case 33: 
                                if ((0x3ff000000000000L & l) != 0L)
                                    JjCheckNAddTwoStates(33, 34);
                                break;
                            
                            case 35: 
                                if ((0x280000000000L & l) != 0L)
                                    JjCheckNAdd(36);
                                break;
                            
                            case 36: 
                                if ((0x3ff000000000000L & l) != 0L)
                                {
                                    if (kind > 20)
                                        kind = 20;
                                    JjCheckNAddTwoStates(36, 12);
                                }
                                break;
                            
                            case 37: 
                                if ((0x3ff000000000000L & l) != 0L)
                                    JjCheckNAddStates(21, 23);
                                break;
                            
                            case 39: 
                                if ((0x280000000000L & l) != 0L)
                                    JjCheckNAdd(40);
                                break;
                            
                            case 40: 
                                if ((0x3ff000000000000L & l) != 0L)
                                    JjCheckNAddTwoStates(40, 12);
                                break;
                            
                            case 41: 
                                if (curChar == 48)
                                {
                                    if (kind > 16)
                                        kind = 16;
                                    JjCheckNAddStates(12, 14);
                                }
                                break;
                            
                            // States 42 to 44 follow a leading character 48. State 42 (in the 64
                            // to 127 range) checks mask 72057594054705152L before state 43, which
                            // loops with kind 16; state 44 loops with kind 16 over
                            // 0xff000000000000L. Both also queue state 6, which can add one more
                            // character to kind 16.
                            case 43: 
                                if ((0x3ff000000000000L & l) != 0L)
                                {
                                    if (kind > 16)
                                        kind = 16;
                                    JjCheckNAddTwoStates(43, 6);
                                }
                                break;
                            
                            case 44: 
                                if ((0xff000000000000L & l) != 0L)
                                {
                                    if (kind > 16)
                                        kind = 16;
                                    JjCheckNAddTwoStates(44, 6);
                                }
                                break;
                            }
                    }
                    while (i != startsAt);
                }
                else if (curChar < 128)
                {
                    // From 64 to 127 the mask is indexed by the low six bits, so bit 0 stands for
                    // character 64.
                    long l = (long) (1L << (curChar & 0x3f));
                    do 
                    {
                        switch (jjstateSet[--i])
                        {
                            
                            case 1: 
                                if (kind > 7)
                                    kind = 7;
                                break;
                            
                            // In this range state 3 accepts every character as kind 40, and a
                            // character in mask 576460745995190270L also starts the state-24 run.
                            // Since 24 is less than 40, such a character is reported as kind 24.
                            case 3: 
                                if (kind > 40)
                                    kind = 40;
                                if ((576460745995190270L & l) != 0L)
                                {
                                    if (kind > 24)
                                        kind = 24;
                                    JjCheckNAdd(24);
                                }
                                break;
                            
                            // State 6 ends a kind-16 run by accepting one more character from its
                            // mask and queues nothing.
                            case 6: 
                                if ((17592186048512L & l) != 0L && kind > 16)
                                    kind = 16;
                                break;
                            
                            case 9: 
                                if ((137438953504L & l) != 0L)
                                    JjAddStates(24, 25);
                                break;
                            
                            // State 12 records kind 20 for one final character from its mask and
                            // queues nothing.
                            case 12: 
                                if ((343597383760L & l) != 0L && kind > 20)
                                    kind = 20;
                                break;
                            
                            case 14: 
                                if ((-268435457L & l) != 0L)
                                    JjCheckNAdd(15);
                                break;
                            
                            case 16: 
                                if (curChar == 92)
                                    jjstateSet[jjnewStateCnt++] = 17;
                                break;
                            
                            case 17: 
                                if ((5700160604602368L & l) != 0L)
                                    JjCheckNAdd(15);
                                break;
                            
                            case 19: 
                                if ((-268435457L & l) != 0L)
                                    JjCheckNAddStates(7, 9);
                                break;
                            
                            case 20: 
                                if (curChar == 92)
                                    jjstateSet[jjnewStateCnt++] = 21;
                                break;
                            
                            case 21: 
                                if ((5700160604602368L & l) != 0L)
                                    JjCheckNAddStates(7, 9);
                                break;
                            
                            case 23: 
                                if ((576460745995190270L & l) != 0L)
                                {
                                    if (kind > 24)
                                        kind = 24;
                                    JjCheckNAdd(24);
                                }
                                break;
                            
                            case 24: 
                                if ((-8646911290859585538L & l) != 0L)
                                {
                                    if (kind > 24)
                                        kind = 24;
                                    JjCheckNAdd(24);
                                }
                                break;
                            
                            case 25: 
                                if (kind > 40)
                                    kind = 40;
                                break;
                            
                            case 30: 
                                if ((137438953504L & l) != 0L)
                                    JjAddStates(26, 27);
                                break;
                            
                            case 34: 
                                if ((137438953504L & l) != 0L)
                                    JjAddStates(28, 29);
                                break;
                            
                            case 38: 
                                if ((137438953504L & l) != 0L)
                                    JjAddStates(30, 31);
                                break;
                            
                            case 42: 
                                if ((72057594054705152L & l) != 0L)
                                    JjCheckNAdd(43);
                                break;
                            
                            case 43: 
                                if ((541165879422L & l) != 0L)
                                {
                                    if (kind > 16)
                                        kind = 16;
                                    JjCheckNAddTwoStates(43, 6);
                                }
                                break;
                            
                            default: 
                                break;
                            }
                    }
                    while (i != startsAt);
                }
                else
                {
                    // For curChar 0x0130, hiByte is 1, i1 is 0 and l1 is 1 << 1; the low byte 0x30
                    // gives i2 = 0 and l2 = 1 << 48.
                    int hiByte = (int) (curChar >> 8);
                    int i1 = hiByte >> 6;
                    long l1 = (long) (1L << (hiByte & 0x3f));
                    int i2 = (curChar & 0xff) >> 6;
                    long l2 = (long) (1L << (curChar & 0x3f));
                    do 
                    {
                        switch (jjstateSet[--i])
                        {
                            
                            // State 3 may record both kind 24 (through JjCanMove_1) and kind 40
                            // (through JjCanMove_0, which accepts every such character); when both
                            // apply, 24 wins as the smaller kind.
                            case 3: 
                                if (JjCanMove_1(hiByte, i1, i2, l1, l2))
                                {
                                    if (kind > 24)
                                        kind = 24;
                                    JjCheckNAdd(24);
                                }
                                if (JjCanMove_0(hiByte, i1, i2, l1, l2))
                                {
                                    if (kind > 40)
                                        kind = 40;
                                }
                                break;
                            
                            case 1: 
                                if (JjCanMove_0(hiByte, i1, i2, l1, l2))
                                {
                                    if (kind > 7)
                                        kind = 7;
                                }
                                break;
                            
                            case 14: 
                                if (JjCanMove_0(hiByte, i1, i2, l1, l2))
                                    jjstateSet[jjnewStateCnt++] = 15;
                                break;
                            
                            case 19: 
                                if (JjCanMove_0(hiByte, i1, i2, l1, l2))
                                    JjAddStates(7, 9);
                                break;
                            
                            case 23: 
                                if (JjCanMove_1(hiByte, i1, i2, l1, l2))
                                {
                                    if (kind > 24)
                                        kind = 24;
                                    JjCheckNAdd(24);
                                }
                                break;
                            
                            case 24: 
                                if (JjCanMove_2(hiByte, i1, i2, l1, l2))
                                {
                                    if (kind > 24)
                                        kind = 24;
                                    JjCheckNAdd(24);
                                }
                                break;
                            
                            case 25: 
                                if (JjCanMove_0(hiByte, i1, i2, l1, l2))
                                {
                                    if (kind > 40)
                                        kind = 40;
                                }
                                break;
                            
                            default: 
                                break;
                            }
                    }
                    while (i != startsAt);
                }
                // The best kind at this character is recorded at curPos and cleared for the next
                // round.
                if (kind != 0x7fffffff)
                {
                    jjmatchedKind = kind;
                    jjmatchedPos = curPos;
                    kind = 0x7fffffff;
                }
                ++curPos;
                // Swaps halves of 45: after the first round, i becomes 45 plus the number of
                // states queued, jjnewStateCnt becomes 0 and startsAt becomes 45. If no state was
                // queued, i equals startsAt and the scan ends.
                if ((i = jjnewStateCnt) == (startsAt = 45 - (jjnewStateCnt = startsAt)))
                    return curPos;
                try
                {
                    curChar = input_stream.ReadChar();
                }
                catch (System.IO.IOException e)
                {
                    // End of input ends the scan through the same return as an exhausted state
                    // set.
                    break;
                }
            }
            return curPos;
        }
        /// <summary>Constructor. </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTokenManager(IlrCharStream stream)
        {
            // The stream is stored as given, and the lexical state keeps its field default of 0.
            input_stream = stream;
        }
        /// <summary>Constructor. </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTokenManager(IlrCharStream stream, int lexState):this(stream)
        {
            // SwitchTo runs after the stream is stored and throws for a state outside 0 to 3.
            SwitchTo(lexState);
        }
        /// <summary>Reinitialise parser. </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void  ReInit(IlrCharStream stream)
        {
            // Clears the match bookkeeping, returns to defaultLexState, and resets the round
            // stamps, so no stamp from earlier scanning makes a state look already queued.
            jjmatchedPos = jjnewStateCnt = 0;
            curLexState = defaultLexState;
            input_stream = stream;
            ReInitRounds();
        }
        /// <summary>
        /// Sets every stamp to int.MinValue and the round to int.MinValue + 1. Whether the round is
        /// used as is or raised first, it differs from every stamp, so no state looks already
        /// queued.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void  ReInitRounds()
        {
            int i;
            jjround = unchecked((int) (0x80000001));
            for (i = 45; i-- > 0; )
                jjrounds[i] = unchecked((int) (0x80000000));
        }
        /// <summary>Reinitialise parser. </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void  ReInit(IlrCharStream stream, int lexState)
        {
            // ReInit runs first, so the reset to defaultLexState is then overridden by lexState.
            ReInit(stream);
            SwitchTo(lexState);
        }
        /// <summary>Switch to specified lex state. </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void  SwitchTo(int lexState)
        {
            // Valid states are 0 to 3, matching the four entries of lexStateNames. An invalid
            // value throws and curLexState keeps its old value.
            if (lexState >= 4 || lexState < 0)
                throw new TokenMgrError("Error : Ignoring invalid lexical state : " + lexState + ". State unchanged.", TokenMgrError.INVALID_LEXICAL_STATE);
            else
                curLexState = lexState;
        }
        /// <summary>
        /// Builds a token for jjmatchedKind. A kind with a non-null jjstrLiteralImages entry gets
        /// that fixed text, and a kind with a null entry gets the stream's current image. Kind 0
        /// has the entry "", so the end-of-input token has an empty image.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Token JjFillToken()
        {
            Token t = Token.NewToken(jjmatchedKind);
            t.kind = jjmatchedKind;
            System.String im = jjstrLiteralImages[jjmatchedKind];
            t.image = (im == null)?input_stream.GetImage():im;
            t.beginLine = input_stream.GetBeginLine();
            t.beginColumn = input_stream.GetBeginColumn();
            t.endLine = input_stream.GetEndLine();
            t.endColumn = input_stream.GetEndColumn();
            return t;
        }
        /// <summary>Get the next Token. </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token GetNextToken()
        {
            // specialToken holds the newest special token seen since the last returned token, and
            // the returned token points at it.
            Token specialToken = null;
            Token matchedToken;
            int curPos = 0;
            
            // The outer loop runs once per match that starts a new token, so skipped matches loop
            // back here.
            for (; ; )
            {
                try
                {
                    // BeginToken marks the start of a new token. An IOException here means no
                    // input remains, so kind 0 is returned with any pending special tokens.
                    curChar = input_stream.BeginToken();
                }
                catch (System.IO.IOException e)
                {
                    jjmatchedKind = 0;
                    matchedToken = JjFillToken();
                    matchedToken.specialToken = specialToken;
                    return matchedToken;
                }
                // A new token starts with no collected text and no "more" length.
                image = null;
                jjimageLen = 0;
                
                // The inner loop repeats for "more" kinds, which extend the same token without
                // calling BeginToken again.
                for (; ; )
                {
                    switch (curLexState)
                    {
                        
                        case 0: 
                            jjmatchedKind = 0x7fffffff;
                            jjmatchedPos = 0;
                            curPos = JjMoveStringLiteralDfa0_0();
                            break;
                        
                        // In the comment states, failing to match anything still consumes one
                        // character as kind 12 at position 0, so comment text is taken one
                        // character at a time instead of raising an error.
                        case 1: 
                            jjmatchedKind = 0x7fffffff;
                            jjmatchedPos = 0;
                            curPos = JjMoveStringLiteralDfa0_1();
                            if (jjmatchedPos == 0 && jjmatchedKind > 12)
                            {
                                jjmatchedKind = 12;
                            }
                            break;
                        
                        case 2: 
                            jjmatchedKind = 0x7fffffff;
                            jjmatchedPos = 0;
                            curPos = JjMoveStringLiteralDfa0_2();
                            if (jjmatchedPos == 0 && jjmatchedKind > 12)
                            {
                                jjmatchedKind = 12;
                            }
                            break;
                        
                        case 3: 
                            jjmatchedKind = 0x7fffffff;
                            jjmatchedPos = 0;
                            curPos = JjMoveStringLiteralDfa0_3();
                            if (jjmatchedPos == 0 && jjmatchedKind > 12)
                            {
                                jjmatchedKind = 12;
                            }
                            break;
                        }
                    if (jjmatchedKind != 0x7fffffff)
                    {
                        // Characters read past the match are returned to the stream: curPos counts
                        // characters consumed and the match covers jjmatchedPos + 1. For ".x",
                        // curPos is 2 and jjmatchedPos is 0, so one character goes back.
                        if (jjmatchedPos + 1 < curPos)
                            input_stream.Backup(curPos - jjmatchedPos - 1);
                        // For a token kind, the token action runs first (it may rewrite the
                        // image), then any state change from jjnewLexState applies, so the change
                        // takes effect for the next call.
                        if ((jjtoToken[jjmatchedKind >> 6] & (1L << (jjmatchedKind & 0x3f))) != 0L)
                        {
                            matchedToken = JjFillToken();
                            matchedToken.specialToken = specialToken;
                            TokenLexicalActions(matchedToken);
                            if (jjnewLexState[jjmatchedKind] != - 1)
                                curLexState = jjnewLexState[jjmatchedKind];
                            return matchedToken;
                        }
                        else if ((jjtoSkip[jjmatchedKind >> 6] & (1L << (jjmatchedKind & 0x3f))) != 0L)
                        {
                            // Special skipped kinds are chained: the first becomes specialToken,
                            // each later one points back to the previous through specialToken and
                            // is linked forward through next, and specialToken then moves to the
                            // newest.
                            if ((jjtoSpecial[jjmatchedKind >> 6] & (1L << (jjmatchedKind & 0x3f))) != 0L)
                            {
                                matchedToken = JjFillToken();
                                if (specialToken == null)
                                    specialToken = matchedToken;
                                else
                                {
                                    matchedToken.specialToken = specialToken;
                                    specialToken = (specialToken.next = matchedToken);
                                }
                                SkipLexicalActions(matchedToken);
                            }
                            else
                                SkipLexicalActions(null);
                            // A skipped kind can still change lexical state; kinds 9 to 11 return
                            // to state 0 this way.
                            if (jjnewLexState[jjmatchedKind] != - 1)
                                curLexState = jjnewLexState[jjmatchedKind];
                            // The break leaves the inner loop, so the outer loop starts a fresh
                            // token with BeginToken.
                            break;
                        }
                        // What remains is a "more" kind. Its length joins jjimageLen, the state
                        // may change (kinds 6 to 8 enter the comment states), and scanning resumes
                        // with the next character as part of the same token.
                        jjimageLen += jjmatchedPos + 1;
                        if (jjnewLexState[jjmatchedKind] != - 1)
                            curLexState = jjnewLexState[jjmatchedKind];
                        curPos = 0;
                        jjmatchedKind = 0x7fffffff;
                        // If this read fails, control falls into the error report below even
                        // though a match was made.
                        try
                        {
                            curChar = input_stream.ReadChar();
                            continue;
                        }
                        catch (System.IO.IOException e1)
                        {
                        }
                    }
                    // Lexical error: the reported position starts from the stream's end position
                    // and is moved on by one when input has ended.
                    int error_line = input_stream.GetEndLine();
                    int error_column = input_stream.GetEndColumn();
                    System.String error_after = null;
                    bool EOFSeen = false;
                    try
                    {
                        // Peeks one character to learn whether input has ended; the read is undone
                        // at once.
                        input_stream.ReadChar(); input_stream.Backup(1);
                    }
                    catch (System.IO.IOException e1)
                    {
                        EOFSeen = true;
                        // error_after is empty when at most one character was consumed.
                        error_after = curPos <= 1?"":input_stream.GetImage();
                        // At end of input the error is placed after the last character, on the
                        // next line if that character was a line break.
                        if (curChar == '\n' || curChar == '\r')
                        {
                            error_line++;
                            error_column = 0;
                        }
                        else
                            error_column++;
                    }
                    if (!EOFSeen)
                    {
                        // When input remains, the stream steps back once more before the text so
                        // far is taken as error_after.
                        input_stream.Backup(1);
                        error_after = curPos <= 1?"":input_stream.GetImage();
                    }
                    throw new TokenMgrError(EOFSeen, curLexState, error_line, error_column, error_after, curChar, TokenMgrError.LEXICAL_ERROR);
                }
            }
        }
        /// <summary>
        /// Runs the action of a skipped kind, and only kind 10 has one. Because kind 10 is in
        /// jjtoSpecial, GetNextToken always passes a real token for it, never null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void  SkipLexicalActions(Token matchedToken)
        {
            int jjmatchedKind_1 = jjmatchedKind;
            switch (jjmatchedKind_1)
            {
                
                case 10: 
                    // The full text since BeginToken is jjimageLen characters of "more" matches
                    // plus this match's jjmatchedPos + 1. GetSuffix of that length either starts
                    // image or is appended to it.
                    if (image == null)
                        image = new System.Text.StringBuilder(ILOG.J2CsMapping.Util.StringUtil.NewString(input_stream.GetSuffix(jjimageLen + (lengthOfMatch = jjmatchedPos + 1))));
                    else
                        image.Append(input_stream.GetSuffix(jjimageLen + (lengthOfMatch = jjmatchedPos + 1)));
                    System.String s = image.ToString();
                    int i = s.Length;
                    matchedToken.image = s.Substring(3, (i - 2) - 3);
                    break;
                
                default: 
                    break;
                
            }
        }
        /// <summary>
        /// Token actions for kinds 22 and 23 replace the image with the collected text minus its
        /// first and last character, the opening and closing quotes recognised by states 15 and 22.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void  TokenLexicalActions(Token matchedToken)
        {
            int jjmatchedKind_1 = jjmatchedKind;
            switch (jjmatchedKind_1)
            {
                
                case 22: 
                    // The suffix length covers the whole token, including any "more" prefix
                    // counted in jjimageLen.
                    if (image == null)
                        image = new System.Text.StringBuilder(ILOG.J2CsMapping.Util.StringUtil.NewString(input_stream.GetSuffix(jjimageLen + (lengthOfMatch = jjmatchedPos + 1))));
                    else
                        image.Append(input_stream.GetSuffix(jjimageLen + (lengthOfMatch = jjmatchedPos + 1)));
                    {
                        System.String s = image.ToString();
                        int i = s.Length;
                        // For a single-quoted a, the text has length 3 and Substring(1, 1) gives
                        // a; an escaped item such as a backslash and n in quotes, length 4, keeps
                        // both middle characters.
                        matchedToken.image = s.Substring(1, (i - 1) - 1);
                    }
                    break;
                
                case 23: 
                    if (image == null)
                        image = new System.Text.StringBuilder(ILOG.J2CsMapping.Util.StringUtil.NewString(input_stream.GetSuffix(jjimageLen + (lengthOfMatch = jjmatchedPos + 1))));
                    else
                        image.Append(input_stream.GetSuffix(jjimageLen + (lengthOfMatch = jjmatchedPos + 1)));
                    {
                        System.String s = image.ToString();
                        int i = s.Length;
                        // For "hi" with its double quotes, length 4, Substring(1, 2) gives hi; for
                        // an empty pair of quotes, length 2, the result is empty.
                        matchedToken.image = s.Substring(1, (i - 1) - 1);
                    }
                    break;
                
                default: 
                    break;
                
            }
        }
        /// <summary>
        /// Fallback table for JjCanMove_1 and JjCanMove_2. Unlike the per-block tables below, it is
        /// indexed by the high byte (i1 picks the word, l1 the bit) rather than by the low byte.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec3 = new long[]{0L, -16384L, -17590038560769L, 1297036692691091455L};
        /// <summary>
        /// jjbitVec4 to jjbitVec32 are JjCanMove_1's per-high-byte tables, each four 64-bit words
        /// covering the 256 low-byte values. jjbitVec5, 6, 18 to 21, 23, 25 to 28, 30 and 32 are
        /// shared with JjCanMove_2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec4 = new long[]{0L, 0L, 297242231151001600L, -36028797027352577L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec5 = new long[]{-1L, -1L, -1L, -270215977642229761L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec6 = new long[]{16777215L, -65536L, -432624840181022721L, 133144182787L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec7 = new long[]{0L, 288230376151711744L, -17179879616L, 4503588160110591L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec8 = new long[]{-8194L, -536936449L, -65533L, 234134404065073567L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec9 = new long[]{-562949953421312L, -8547991553L, 255L, 1979120929931264L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec10 = new long[]{576460743713488896L, -562949953419265L, 9007199254740991999L, 412319973375L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec11 = new long[]{2594073385365405664L, 17163091968L, 271902628478820320L, 4222140488351744L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec12 = new long[]{247132830528276448L, 7881300924956672L, 2589004636761075680L, 4294967296L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec13 = new long[]{2579997437506199520L, 15837691904L, 270153412153034720L, 0L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec14 = new long[]{283724577500946400L, 12884901888L, 283724577500946400L, 13958643712L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec15 = new long[]{288228177128316896L, 12884901888L, 0L, 0L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec16 = new long[]{-9219572124669181954L, 127L, 2309621682768192918L, 805306463L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec17 = new long[]{0L, 4398046510847L, 0L, 0L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec18 = new long[]{0L, 0L, -4294967296L, 36028797018898495L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec19 = new long[]{-1L, -2080374785L, -1065151889409L, 288230376151711743L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec20 = new long[]{-1L, -1L, -4026531841L, 288230376151711743L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec21 = new long[]{-3233808385L, 4611686017001275199L, 6908521828386340863L, 2295745090394464220L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec22 = new long[]{-9223372036854775808L, -9223372036854775807L, 35180077121536L, 0L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec23 = new long[]{142986334291623044L, -4294967296L, 7L, 0L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec24 = new long[]{17455838012637344L, -2L, -6574571521L, 8646911284551352319L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec25 = new long[]{-527765581332512L, -1L, 32767L, 0L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec26 = new long[]{-1L, -1L, 274877906943L, 0L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec27 = new long[]{-1L, -1L, 68719476735L, 0L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec28 = new long[]{70368744177663L, 0L, 0L, 0L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec29 = new long[]{6881498029467631743L, -37L, 1125899906842623L, -524288L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec30 = new long[]{4611686018427387903L, -65536L, -196609L, 1152640029630136575L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec31 = new long[]{6755399441055744L, -11538275021824000L, -1L, 2305843009213693951L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec32 = new long[]{-8646911293141286896L, -274743689218L, 9223372036854775807L, 13371243772L};
        /// <summary>
        /// jjbitVec33 to jjbitVec44 replace JjCanMove_1's tables in JjCanMove_2 for high byte 0 and
        /// high bytes 3 to 6 and 9 to 15, in that order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec33 = new long[]{0L, 0L, 297242235445968895L, -36028797027352577L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec34 = new long[]{-1L, 288230389036613695L, -17179879616L, 4503588160110591L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec35 = new long[]{-8194L, -536936449L, -65413L, 234134404065073567L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec36 = new long[]{-562949953421312L, -8547991553L, -4899916411759099649L, 1979120929931286L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec37 = new long[]{576460743713488896L, -277081224642561L, 9007199254740991999L, 288017069284229119L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec38 = new long[]{-864691128455135250L, 281268803485695L, -3186861885341720594L, 4503392135166367L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec39 = new long[]{-3211631683292264476L, 9006925953907079L, -869759877059465234L, 281204393786303L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec40 = new long[]{-878767076314341394L, 281215949093263L, -4341532606274353172L, 280925229301191L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec41 = new long[]{-4327961440926441490L, 281212990012895L, -4327961440926441492L, 281214063754719L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec42 = new long[]{-4323457841299070996L, 281212992110031L, 0L, 0L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec43 = new long[]{-8647052022039707650L, 67076095L, 4323293666156225942L, 872365919L};
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec44 = new long[]{-4422530440275951616L, -558551906910465L, 215680200883507167L, 0L};
        /// <summary>
        /// Used by JjCanMove_2 for high byte 251 in place of jjbitVec29.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec47 = new long[]{6881498030541373567L, -37L, 1125899906842623L, -524288L};
        /// <summary>
        /// Used by JjCanMove_2 for high byte 254 in place of jjbitVec31.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec48 = new long[]{6755463865565184L, -11538275021824000L, -1L, -6917529027641081857L};
        /// <summary>
        /// Used by JjCanMove_2 for high byte 32 in place of jjbitVec22.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec45 = new long[]{-9223235697412870144L, -9223094959924576255L, 35180077121536L, 9126739968L};
        /// <summary>
        /// Used by JjCanMove_2 for high byte 48 in place of jjbitVec24.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly long[] jjbitVec46 = new long[]{17732914942836896L, -2L, -6473908225L, 8646911284551352319L};
    }
}
