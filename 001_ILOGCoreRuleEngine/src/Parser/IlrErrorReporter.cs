/*
 * Collects parser errors and warnings, merges repeats of the same message text, and keeps each
 * list sorted by source position. Every insertion goes through InsertAtPosition. It registers the
 * first entry with a given message as the representative in a per-kind table and counts later
 * copies on that entry. It also appends every entry to one shared arrival-order list that holds
 * both errors and warnings. The InsertException and InsertWarning overloads build zones and source
 * supports from the parser's current definition. A set of seen exceptions keeps each
 * ParseException from being reported twice until Reset clears all state.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>Error reporter for generic parser.</summary>
    /// <remarks>Error reporter for generic parser.</remarks>
    /// <exclude></exclude>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrErrorReporter
    {
        /// <summary>The list of error messages.</summary>
        /// <remarks>The list of error messages.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.IList errors;

        /// <summary>The list of error messages, unsorted.</summary>
        /// <remarks>The list of error messages, unsorted.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.ArrayList orderedErrors;

        /// <summary>The list of warning messages.</summary>
        /// <remarks>The list of warning messages.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.IList warnings;

        /// <summary>The set of parsed exceptions.</summary>
        /// <remarks>The set of parsed exceptions.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.J2CsMapping.Collections.HashedSet exceptions;

        /// <summary>Hashtable of errors messages that have already been encountered.</summary>
        /// <remarks>Hashtable of errors messages that have already been encountered.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.IDictionary table;

        /// <summary>Hashtable of warnings messages that have already been encountered.</summary>
        /// <remarks>Hashtable of warnings messages that have already been encountered.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.IDictionary warningTable;

        /// <summary>
        /// True if we do not want to repeat same message several
        /// times.
        /// </summary>
        /// <remarks>
        /// True if we do not want to repeat same message several
        /// times.
        /// </remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool unique;

        /// <summary>True if errors and warnings are ordered.</summary>
        /// <remarks>True if errors and warnings are ordered.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool errorOrdering;

        /// <summary>
        /// The constructor, that initializes the tables to an empty
        /// state.
        /// </summary>
        /// <remarks>
        /// The constructor, that initializes the tables to an empty
        /// state.
        /// </remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrErrorReporter()
        {
            // With ordering on, each insertion is placed by begin line and column; turning it off
            // makes insertions append in arrival order.
            errorOrdering = true;
            unique = true;
            // Both tables map message text to the first entry seen with that text, one table for
            // warnings and one for errors.
            warningTable = new System.Collections.Hashtable();
            table = new System.Collections.Hashtable();
            exceptions = new ILOG.J2CsMapping.Collections.HashedSet();
            warnings = new System.Collections.ArrayList();
            orderedErrors = new System.Collections.ArrayList();
            errors = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Returns the current number of error messages that have been
        /// encountered.
        /// </summary>
        /// <remarks>
        /// Returns the current number of error messages that have been
        /// encountered.
        /// </remarks>
        /// <returns>The number of errors.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int GetErrorCount()
        {
            // Repeated messages are still inserted into the list, so this count includes the
            // copies marked with -1 occurrences.
            return errors.Count;
        }

        /// <summary>
        /// Returns the current number of warning messages that have been
        /// encountered.
        /// </summary>
        /// <remarks>
        /// Returns the current number of warning messages that have been
        /// encountered.
        /// </remarks>
        /// <returns>The number of warnings.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int GetWarningCount()
        {
            return warnings.Count;
        }

        /// <summary>Returns the array of error messages.</summary>
        /// <remarks>Returns the array of error messages.</remarks>
        /// <returns>The array of errors.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrParserError[] GetErrors()
        {
            int count = errors.Count;
            IlrParserError[] result = new IlrParserError[count];
            // Copies into a new array in the list's current order, so changes to the returned
            // array do not touch the reporter.
            return (IlrParserError[])(IlrParserError[])(ILOG.J2CsMapping.Collections.Collections.ToArray(errors, result));
        }

        /// <summary>Returns the array of unsorted error messages.</summary>
        /// <remarks>Returns the array of unsorted error messages.</remarks>
        /// <returns>The array of unsorted errors, as an array list.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal System.Collections.ArrayList GetOrderedErrors()
        {
            // Returns the field itself, holding errors and warnings in insertion order, so a
            // caller that changes it changes the reporter's state.
            return orderedErrors;
        }

        /// <summary>Returns the array of warning messages.</summary>
        /// <remarks>Returns the array of warning messages.</remarks>
        /// <returns>The array of warning.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrParserError[] GetWarnings()
        {
            int count = warnings.Count;
            IlrParserError[] result = new IlrParserError[count];
            return (IlrParserError[])(IlrParserError[])(ILOG.J2CsMapping.Collections.Collections.ToArray(warnings, result));
        }

        /// <summary>
        /// Reset the number of error messages to 0 and clears the error
        /// container.
        /// </summary>
        /// <remarks>
        /// Reset the number of error messages to 0 and clears the error
        /// container.
        /// </remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Reset()
        {
            // Be sure that previously stored information will be released.
            ILOG.J2CsMapping.Collections.Collections.Clear(errors);
            // Clearing the exception set lets a ParseException seen before the reset be reported
            // again.
            ILOG.J2CsMapping.Collections.Collections.Clear(exceptions);
            ILOG.J2CsMapping.Collections.Collections.Clear(orderedErrors);
            // Clearing the message tables means a message seen before the reset becomes a fresh
            // representative with no inherited count.
            this.table.Clear();
            ILOG.J2CsMapping.Collections.Collections.Clear(warnings);
            this.warningTable.Clear();
        }

        /// <summary>Insert an error in container of error messages.</summary>
        /// <remarks>Insert an error in container of error messages.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void InsertError(IlrParserError error)
        {
            // Errors use their own table, so a text reported both as an error and as a warning is
            // counted separately in each.
            InsertAtPosition(error, errors, table);
        }

        /// <summary>Insert a warning in container of warning messages.</summary>
        /// <remarks>Insert a warning in container of warning messages.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void InsertWarning(IlrParserError error)
        {
            InsertAtPosition(error, warnings, warningTable);
        }

        /// <summary>
        /// Shared insertion step. It first records or counts the message in theTable, then finds
        /// the sorted slot in msgs, and finally adds the entry both there and to orderedErrors.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void InsertAtPosition(IlrParserError error, System.Collections.IList msgs, System.Collections.IDictionary theTable)
        {
            IlrParserError oldError = null;
            // The Hashtable indexer yields null for a missing key, so null here means this is the
            // first entry with this exact message text, whatever its location.
            if (((oldError = (IlrParserError)theTable[error.message])) == null)
            {
                ILOG.J2CsMapping.Collections.Collections.Put(theTable, error.message, error);
            }
            else
            {
                // The new entry stays in the list but is marked as a copy with -1, and the count
                // lives on the representative.
                error.numberOccurrences = -1;
                oldError.numberOccurrences = oldError.numberOccurrences + 1;
            }
            int numErrors = msgs.Count;
            int pos = 0;
            if (!errorOrdering)
            {
                // Without ordering the slot is past the last entry, which appends.
                pos = numErrors;
            }
            else
            {
                // Moves past every entry that starts at or before the new one and stops at the
                // first that starts later, so entries at the same position keep arrival order. For
                // existing begins (3,5), (5,1), (7,2) and a new one at (5,1), pos ends at 2,
                // between (5,1) and (7,2).
                for (int i = 0; i < numErrors; i++)
                {
                    IlrParserError cur = (IlrParserError)msgs[i];
                    if (cur.zone.GetBeginLine() > error.zone.GetBeginLine() || (cur.zone.GetBeginLine() == error.zone.GetBeginLine() && cur.zone.GetBeginColumn() > error.zone.GetBeginColumn()))
                    {
                        break;
                    }
                    pos++;
                }
            }
            // Warnings also reach this line through InsertWarning, so orderedErrors mixes both
            // kinds.
            ILOG.J2CsMapping.Collections.Collections.Add(orderedErrors, error);
            msgs.Insert(pos, error);
        }

        /// <summary>
        /// Renames an error and repairs the error table, which is keyed by message text; warnings
        /// are not handled here. The lookups must use the old message, so error.message is only
        /// reassigned after the table work.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void UpdateErrorMessage(IlrParserError error, string newmsg)
        {
            // The error is the representative only if the table holds this exact object under its
            // current text, which is why the comparison is by reference.
            IlrParserError oldError = (IlrParserError)table[error.message];
            if ((object)oldError != error)
            {
                // The case where there are already errors with this message
                ILOG.J2CsMapping.Collections.Collections.Put(table, newmsg, error);
                error.numberOccurrences = 1;
                error.message = newmsg;
                if (oldError != null)
                {
                    // The previous representative loses the occurrence that moved away.
                    oldError.numberOccurrences = oldError.numberOccurrences - 1;
                }
            }
            else
            {
                // Here the error is the representative, so another entry with the same old text is
                // searched for to take over its place in the table.
                int n = errors.Count;
                bool replaced = false;
                for (int i = 0; i < n; i++)
                {
                    IlrParserError e = (IlrParserError)errors[i];
                    if ((object)e != error && e.message.Equals(error.message))
                    {
                        // The case where there is another non zero-ed error with the same message
                        // We select it for table
                        ILOG.J2CsMapping.Collections.Collections.Put(table, e.message, e);
                        // The new representative is given a count of 1 and the renamed error is
                        // stored under newmsg.
                        e.numberOccurrences = 1;
                        ILOG.J2CsMapping.Collections.Collections.Put(table, newmsg, error);
                        replaced = true;
                        break;
                    }
                }
                // The case where it is a unique representative of this error
                // We remove it
                if (!replaced)
                {
                    // No other entry shares the old text, so its key is dropped from the table.
                    ILOG.J2CsMapping.Collections.Collections.Remove(table, error.message);
                }
                error.message = newmsg;
                // The renamed error's own count is decremented once after the rename.
                error.numberOccurrences = error.numberOccurrences - 1;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static string prefix = ILOG.CoreRuleEngine.Util.IlrMeta.PARSER_PREFIX;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static string[] methodNames = new string[] { "ActionStatement", "SimpleStatement", "Expression", "RuleActions", "RuleConditions", "FirstPattern" };

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static string[] errorLocations = new string[] { "FunctionDefinition", "RuleDefinition", "TaskDefinition", "ImportDefinition", "UseDefinition", "PackageDefinition" };

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static string[] methodMessages = new string[] { "messages.Lexical.24", "messages.Lexical.24", "messages.Lexical.23", "messages.Lexical.22", "messages.Lexical.21", "messages.Lexical.20" };

        /// <summary>
        /// Converts a ParseException into one error entry at the offending token. It picks a
        /// message from the exception's expected-token info, and each exception object is handled
        /// only once.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void InsertException(IlrRulesetParser parser, ParseException ex)
        {
            // Adding to the set fails for an exception already seen, which turns the whole method
            // into a no-op; ComputeTaskErrorMessage adds to the same set.
            if (ILOG.J2CsMapping.Collections.Collections.Add(this.exceptions, ex))
            {
                ILOG.CoreRuleEngine.Data.IlrSourceSupport sourceSupport = null;
                if (parser.currentDefinition != null)
                {
                    // Without a current definition the error carries a null source support.
                    sourceSupport = parser.currentDefinition.MakeSupport(parser);
                }
                // The zone uses the token after currentToken when one exists, and otherwise
                // currentToken itself.
                Token t = ex.currentToken;
                if (t.next != null)
                {
                    t = t.next;
                }
                ILOG.CoreRuleEngine.Data.IlrSourceZone zone = parser.MakeSourceZone(t);
                if (!ex.specialConstructor)
                {
                    // An exception not built with the special constructor carries no
                    // expected-token data, so only its type name goes into the message.
                    string ms = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Misc.10", new object[] { ex.GetType().FullName });
                    this.InsertError(new IlrParserError(zone, ms, sourceSupport, parser.currentDefinition));
                    return;
                }
                ParseExceptionInfo info = ParseExceptionInfo.CreateInfo(ex);
                if (info == null)
                {
                    // When no info can be built, the message names end of input as the expected
                    // text next to the found token image.
                    string ms = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Lexical.28", new object[] { "\"<EOF>\"", '"' + t.image + '"' });
                    this.InsertError(new IlrParserError(zone, ms, sourceSupport, parser.currentDefinition));
                    return;
                }
                int size = info.sequences.Length;
                // Up to 20 alternatives are listed in full; larger sets fall through to the checks
                // below.
                if (size <= 20)
                {
                    string seq = ((string[])info.sequences[0])[0];
                    if (size > 1)
                    {
                        string m = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("messages.Lexical.29");
                        // Only the first string of each sequence is used. For three sequences "a",
                        // "b" and "c" and a separator text m, seq becomes "a m b m c".
                        for (int j = 1; j < size; j++)
                        {
                            seq += ' ';
                            seq += m;
                            seq += ' ';
                            seq += ((string[])info.sequences[j])[0];
                        }
                    }
                    string e = info.encountered;
                    string ms = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Lexical.27", new object[] { seq, e });
                    this.InsertError(new IlrParserError(zone, ms, sourceSupport, parser.currentDefinition));
                    return;
                }
                string expected = "\";\"";
                // With a large expected set, a missing semicolon among the alternatives is
                // reported as the single expected token.
                if (info.CheckExpected(expected))
                {
                    string e = info.encountered;
                    string ms = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Lexical.28", new object[] { expected, e });
                    this.InsertError(new IlrParserError(zone, ms, sourceSupport, parser.currentDefinition));
                    return;
                }
                // Fallback message that quotes only the image of the token found.
                string s = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Lexical.19", new object[] { '"' + t.image + '"' });
                string diagnosisMessage = this.FindDiagnosisMessage(ex);
                if (diagnosisMessage != null)
                {
                    string message = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage(diagnosisMessage);
                    s = s + " " + message;
                }
                this.InsertError(new IlrParserError(zone, s, sourceSupport, parser.currentDefinition));
                return;
            }
        }

        /// <summary>
        /// Reports a message at one token. Unlike the ParseException overload, it has no duplicate
        /// check on exceptions; only message-text merging applies.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void InsertException(IlrRulesetParser parser, Token t, string message)
        {
            ILOG.CoreRuleEngine.Data.IlrSourceSupport sourceSupport = null;
            if (parser.currentDefinition != null)
            {
                sourceSupport = parser.currentDefinition.MakeSupport(parser);
            }
            ILOG.CoreRuleEngine.Data.IlrSourceZone zone = parser.MakeSourceZone(t);
            InsertError(new IlrParserError(zone, message, sourceSupport, parser.currentDefinition));
        }

        /// <summary>
        /// Same as the single-token overload, but the zone spans from begin to end.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void InsertException(IlrRulesetParser parser, Token begin, Token end, string message)
        {
            ILOG.CoreRuleEngine.Data.IlrSourceSupport sourceSupport = null;
            if (parser.currentDefinition != null)
            {
                sourceSupport = parser.currentDefinition.MakeSupport(parser);
            }
            ILOG.CoreRuleEngine.Data.IlrSourceZone zone = parser.MakeSourceZone(begin, end);
            InsertError(new IlrParserError(zone, message, sourceSupport, parser.currentDefinition));
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void InsertWarning(IlrRulesetParser parser, Token t, string message)
        {
            ILOG.CoreRuleEngine.Data.IlrSourceZone zone = parser.MakeSourceZone(t);
            // The token and span overloads of InsertWarning both end in the zone overload below.
            InsertWarning(parser, zone, message);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void InsertWarning(IlrRulesetParser parser, Token begin, Token end, string message)
        {
            ILOG.CoreRuleEngine.Data.IlrSourceZone zone = parser.MakeSourceZone(begin, end);
            InsertWarning(parser, zone, message);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void InsertWarning(IlrRulesetParser parser, ILOG.CoreRuleEngine.Data.IlrSourceZone zone, string message)
        {
            ILOG.CoreRuleEngine.Data.IlrSourceSupport sourceSupport = null;
            if (parser.currentDefinition != null)
            {
                sourceSupport = parser.currentDefinition.MakeSupport(parser);
            }
            // Warnings use the five-argument IlrParserError constructor with true, while every
            // error path here uses the four-argument one.
            InsertWarning(new IlrParserError(zone, message, sourceSupport, true, parser.currentDefinition));
        }

        /// <summary>
        /// Builds, but does not insert, a message for a parse failure inside a task definition. The
        /// message joins the exception text with a sentence chosen by the keyword token t.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal string ComputeTaskErrorMessage(ParseException ex, Token t, string name)
        {
            // Registering the exception here makes a later InsertException call with the same
            // object do nothing.
            ILOG.J2CsMapping.Collections.Collections.Add(this.exceptions, ex);
            string msg = ex.Message;
            string ountext = string.Empty;
            if (ex.specialConstructor)
            {
                // For special-constructor exceptions the token object after currentToken is passed
                // to the format, not its image.
                msg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Lexical.19", new object[] { ex.currentToken.next });
            }
            // Each known keyword selects its own message key formatted with the task name. For
            // example, t.image "firing" selects messages.Task.45.
            if (t.image.Equals("body"))
            {
                ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.41", new object[] { name });
            }
            else
            {
                if (t.image.Equals("ordering"))
                {
                    ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.44", new object[] { name });
                }
                else
                {
                    if (t.image.Equals("firing"))
                    {
                        ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.45", new object[] { name });
                    }
                    else
                    {
                        if (t.image.Equals("firinglimit"))
                        {
                            ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.46", new object[] { name });
                        }
                        else
                        {
                            if (t.image.Equals("matchedclasses"))
                            {
                                ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.47", new object[] { name });
                            }
                            else
                            {
                                if (t.image.Equals("iterator"))
                                {
                                    ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.48", new object[] { name });
                                }
                                else
                                {
                                    if (t.image.Equals("algorithm"))
                                    {
                                        ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.49", new object[] { name });
                                    }
                                    else
                                    {
                                        if (t.image.Equals("agendafilter"))
                                        {
                                            ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.42", new object[] { name });
                                        }
                                        else
                                        {
                                            if (t.image.Equals("initialaction"))
                                            {
                                                ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.39", new object[] { name });
                                            }
                                            else
                                            {
                                                if (t.image.Equals("finalaction"))
                                                {
                                                    ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.40", new object[] { name });
                                                }
                                                else
                                                {
                                                    if (t.image.Equals("completionflag"))
                                                    {
                                                        ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.50", new object[] { name });
                                                    }
                                                    else
                                                    {
                                                        if (t.image.Equals("property"))
                                                        {
                                                            ountext = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format("messages.Task.43", new object[] { name });
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // An unrecognised keyword leaves ountext empty, so the result is msg followed by a
            // single space.
            return (msg + " " + ountext);
        }

        /// <summary>Prints the container of error messages.</summary>
        /// <remarks>Prints the container of error messages.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void PrintErrors(System.IO.TextWriter writer, string inputName)
        {
            PrintMessages(errors, writer, inputName);
        }

        /// <summary>Prints the container of warning messages.</summary>
        /// <remarks>Prints the container of warning messages.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void PrintWarnings(System.IO.TextWriter writer, string inputName)
        {
            PrintMessages(warnings, writer, inputName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void PrintMessages(System.Collections.IList msgs, System.IO.TextWriter writer, string inputName)
        {
            int n = msgs.Count;
            for (int i = 0; i < n; i++)
            {
                IlrParserError e = (IlrParserError)msgs[i];
                // Entries print in list order, which is source-position order while errorOrdering
                // is on; repeated copies are printed too.
                e.Print(writer, inputName, true);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private string FindDiagnosisMessage(ParseException ex)
        {
            return null;
        }
    }
}
