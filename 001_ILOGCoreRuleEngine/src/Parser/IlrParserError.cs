using System;
using System.ComponentModel;
using System.IO;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser
{
	
	/// <summary> This class is hiding the Exceptions, it regroups all kind of
	/// errors/warings in one class.
    /// all errors are matched with a column of the input column enabling the
    /// interface to provide the user with a clickable message such that he has
    /// immediate feedback for his error.
	/// 
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrParserError : IlrError
	{
		/// <summary>Convenience contant indicating parsing error in condition part (WHEN clause) </summary>
		public const int CONDITION_PART = 0;
		/// <summary>Convenience contant indicating parsing error in action part (THEN clause) </summary>
		public const int ACTION_PART = 1;
		/// <summary>Convenience contant indicating parsing error in initial-action clause </summary>
		public const int INITIAL_ACTION = 2;
		/// <summary>Convenience contant indicating parsing error in body clause </summary>
		public const int BODY = 3;
		/// <summary>Convenience contant indicating parsing error in agenda-filter clause </summary>
		public const int AGENDA_FILTER = 4;
		/// <summary>Convenience contant indicating parsing error in property clause </summary>
		public const int PROPERTY = 5;
		/// <summary>Convenience contant indicating parsing error in ordering clause </summary>
		public const int ORDERING = 6;
		/// <summary>Convenience contant indicating parsing error in firing clause </summary>
		public const int FIRING = 7;
		/// <summary>Convenience contant indicating parsing error in firing-limit clause </summary>
		public const int FIRING_LIMIT = 8;
		/// <summary>Convenience contant indicating parsing error in matched-classes clause </summary>
		public const int MATCHED_CLASSES = 9;
		/// <summary>Convenience contant indicating parsing error in iterator clause </summary>
		public const int ITERATOR = 10;
		/// <summary>Convenience contant indicating parsing error in completion-flag clause </summary>
		public const int COMPLETION_FLAG = 11;
		/// <summary>Convenience contant indicating parsing error in function argument </summary>
		public const int FUNCTION_ARGUMENT = 12;
		/// <summary>Convenience contant indicating parsing error ixbelix priority clause </summary>
		public const int RULE_PRIORITY = 13;
		/// <summary>Convenience contant indicating parsing error in scope clause </summary>
		public const int SCOPE = 14;
		/// <summary>Convenience contant indicating parsing error in final-action clause </summary>
		public const int FINAL_ACTION = 15;
		/// <summary>Source zone where the error in found </summary>		
		internal IlrSourceZone zone;
		/// <summary>Message to be displayed for the error</summary>
		internal System.String message;
		/// <summary>If multiple occurrences are found it is set to one value to avoid printing
		/// the same error message multiple times.
		/// </summary>
		internal int numberOccurrences = 1;
		/// <summary>Contextual information in which a parsing error is produced.</summary>
		internal IlrSourceSupport support;
		/// <summary>Indicates whether the diagnostic is a warning. If false, the diagnostic is an error. </summary>
		internal bool warning = false;
		/// <summary>Input text being parsed.</summary>
		internal System.String errorInput;
		/// <summary>Definition currently being parsed when the parsing error is produced.
		/// For instance, when unparsing a rule and an error is produced, this attribute contains the rule.
		/// </summary>
		internal IlrDefinition sourceDefinition;
		/// <summary>Position in {@code errorInput} where the parsing error was produced.</summary>
		/// <since>5.6</since>
		internal int errorPlace;
		
		/// <summary> Constructor</summary>
		/// <param name="zone">Source zone containing the error
		/// </param>
		/// <param name="message">Error message
		/// </param>
		/// <param name="support">Context in which the error was raised
		/// </param>
		internal IlrParserError(IlrSourceZone zone, System.String message, IlrSourceSupport support) : this(zone, message, support, null)
		{
		}
		
		/// <summary> Constructor</summary>
		/// <param name="zone">Source zone containing the error
		/// </param>
		/// <param name="message">Error message
		/// </param>
		/// <param name="support">Context in which the error was raised
		/// </param>
		internal IlrParserError(IlrSourceZone zone, System.String message, IlrSourceSupport support, IlrDefinition source)
		{
			// The warning flag is left at its field default of false, so this overload always
			// builds an error.
			this.zone = zone;
			this.message = message;
			this.support = support;
			sourceDefinition = source;
		}
		
		
		/// <summary> Constructor</summary>
		/// <param name="zone">Source zone containing the error
		/// </param>
		/// <param name="message">Error message
		/// </param>
		/// <param name="support">Context in which the error was raised
		/// </param>
		/// <param name="warning">Indicates whether it is a warning
		/// </param>
		internal IlrParserError(IlrSourceZone zone, System.String message, IlrSourceSupport support, bool warning) : this(zone, message, support, warning, null)
		{
		}
		
		
		/// <summary> Constructor</summary>
		/// <param name="zone">Source zone containing the error
		/// </param>
		/// <param name="message">Error message
		/// </param>
		/// <param name="support">Context in which the error was raised
		/// </param>
		/// <param name="warning">Indicates whether it is a warning
		/// </param>
		internal IlrParserError(IlrSourceZone zone, System.String message, IlrSourceSupport support, bool warning, IlrDefinition source)
		{
			// Unlike the overload above, the caller chooses whether this diagnostic is a warning.
			this.zone = zone;
			this.message = message;
			this.support = support;
			this.warning = warning;
			sourceDefinition = source;
		}
		
		/// <summary>Answer the line and column information of the error</summary>
		public IlrSourceZone GetZone()
		{
			// May be null; ComposeMessage then falls back to message keys with no line number.
			return zone;
		}
		
		
		/// <summary> Answer the error message for this error</summary>
		/// <returns>String
		/// </returns>
		public System.String Message
		{
			get
			{
				// Raw message passed at construction, without input name, line number or
				// occurrence count; use ComposeMessage for the user-facing text.
				return message;
			}
			
		}
		
		/// <summary>{@code setErrorInput} keep in mind what part of
		/// the source text generate that exception.
		/// 
		/// </summary>
		/// <param name="source">Source text that caused the parsing error
		/// </param>
		public void  SetErrorInput(System.String source)
		{
			// Stored only; nothing in this type reads errorInput except GetErrorInput.
			errorInput = source;
		}


        /// <summary>This "get" function returns the now <code>errorInput</code> as a String Object </summary>
        /// <returns>String errorInput</returns>
        public String GetErrorInput()
        {
            return errorInput;
        }

        /// <summary>Fetches the source definition (such as rule or function) out of which the error
        /// was produced.
        /// </summary>
        /// <returns>IlrDefinition sourceDefinition</returns>
        public IlrDefinition GetSourceDefinition()
        {
            return sourceDefinition;
        }

        /// <summary>Returns the input position in {@code errorInput} where the parsing error was produced.</summary>
        /// <returns>the position in {@code errorInput}</returns>
        /// <since>5.6</since>
        public int GetErrorPlace()
        {
            // Nothing in this type assigns errorPlace, so it stays 0 unless set elsewhere in the
            // assembly.
            return errorPlace;
        }


        /// <summary>This method is here to tell whether the parsing error is
        /// actually anerror({@code false})or a warning ({@code true}).
        /// 
        /// </summary>
        /// <returns>boolean that is {@code true} when the Exception
        /// is a warning and {@code false} when the object is handling
        /// an error
        /// </returns>
        public bool IsWarning()
        {
            return warning;
        }


        /// <summary>Answer the {@link IlrSourceSupport error support}</summary>
        public IlrSourceSupport GetSupport()
        {
            return support;
        }

        /// <summary>Returns the number of occurences this error was seen</summary>
        /// <since>5.7</since>
        public int GetOccurrenceNumber()
        {
            // Starts at 1. Print treats -1 as a duplicate that should be hidden, and
            // ComposeMessage adds a count to the text only when the value is above 1.
            return numberOccurrences;
        }


        /// <summary> Compose a warning/error message from source file
        /// name and line number information of this exception and the message
        /// passed at the construction
        /// 
        /// </summary>
        /// <param name="inputName">Name containing the error.
        /// </param>
        /// <returns>The warning message
        /// </returns>
        public System.String ComposeMessage(System.String inputName)
        {
            // Always asks for the deduplicating form, so a count above 1 is folded into one
            // message that names the number of times.
            return ComposeMessage(inputName, true);
        }


        /// <summary> Compose a warning/error message from source file
        /// name and line number information of this exception and the message
        /// passed at the construction
        /// 
        /// </summary>
        /// <param name="inputName">Name containing the error.</param>
        /// <param name="unique">{@code true} to filter the duplicate errors.</param>
        /// <returns>The warning or error message as one string</returns>
        private String ComposeMessage(String inputName, bool unique)
        {
            // A count of 1 or less, or unique set to false, falls through to the single-occurrence
            // message. A count of -1 reaching here with unique true still yields the plain
            // message, because Print is what filters -1.
            if (unique && numberOccurrences > 1)
            {
                // The line comes from the start of the zone, so a diagnostic that spans several
                // lines names only its first line.
                if (zone != null)
                {
                    // The arguments are input name, line, count and message, in that order; the
                    // localized templates rely on this position order.
                    String m = warning ? "messages.Parsing.WarningTimes" : "messages.Parsing.ErrorTimes";
                    return IlrMessages.GetMessage(m, new Object[] { inputName, zone.GetBeginLine(), numberOccurrences, message });
                }
                else
                {
                    // This branch always uses the warning key even when the diagnostic is an
                    // error.
                    return IlrMessages.GetMessage("messages.Parsing.WarningTimesNoLine", new Object[] { inputName, numberOccurrences, message });
                }
            }
            if (zone != null)
            {
                String m = warning ? "messages.Parsing.Warning" : "messages.Parsing.Error";
                // Single-occurrence text is built with Format, while the counted text above uses
                // GetMessage; both take the same argument array shape minus the count.
                return IlrMessages.Format(m, new Object[] { inputName, zone.GetBeginLine(), message });
            }
            // Reached when there is no zone; like the counted no-line case, it uses the warning
            // key whatever the warning flag holds.
            return IlrMessages.Format("messages.Parsing.WarningNoLine", new Object[] { inputName, message });
        }

        /// <summary> Compose a warning/error message from source file
        /// name and line number information of this exception and the message
        /// passed at the construction and print that warning message to the
        /// given writer 
        /// 
        /// </summary>
        /// <param name="writer">Stream instance that the error is printed in.</param>
        /// <param name="inputName">Name containing the error.</param>
        public void Print(TextWriter writer, String inputName, bool unique)
        {
            // Always ends the output with a line terminator.
            Print(writer, inputName, unique, true);
        }

        /// <summary> Compose a warning/error message from source file
        /// name and line number information of this exception and the message
        /// passed at the construction and print that warning message to the
        /// given writer 
        /// 
        /// </summary>
        /// <param name="writer">Stream instance that the error is printed in.</param>
        /// <param name="inputName">Name containing the error.</param>
        /// <param name="unique">{@code true} to filter the duplicate errors.</param>
        public void Print(TextWriter writer, String inputName, bool unique, bool newLine)
        {
            // A count of -1 marks a duplicate that has already been reported; with unique set it
            // prints nothing at all, not even an empty line.
            if (unique && numberOccurrences == -1)
                return;
            // With newLine false, several diagnostics written in a row run together unless the
            // caller adds separators.
            if (newLine)
            {
                writer.WriteLine(ComposeMessage(inputName, unique));
            }
            else
            {
                writer.Write(ComposeMessage(inputName, unique));
            }
        }
	}
}
