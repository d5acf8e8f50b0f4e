using System;
using System.Windows.Forms;

namespace ILOG.Rules.TeamServer.Office2007
{
/// <summary>
    /// The trace box exposes methods to display progress messages in a rich text box.
    /// </summary>
    public class Trace 
    {
        /// <summary>
        /// Every message goes to this single box, which is cleared when the trace is created.
        /// </summary>
        private readonly RichTextBox textBox;

        /// <summary>
        /// Trace
        /// </summary>
        /// <param name="theBox">The box where the trace will be displayed </param>
        public Trace(RichTextBox theBox)
        {
            textBox = theBox;
            // Clearing first means each new trace starts with only its own init line.
            textBox.Clear();
            textBox.AppendText("Init ...                       Ok !" + Environment.NewLine);
        }

        /// <summary>
        /// Appends a text
        /// </summary>
        /// <param name="theText">The text to be appended</param>
        public void AppendText(string theText)
        {
            // Null or empty text is ignored rather than passed to the box.
            if (!String.IsNullOrEmpty(theText))
                textBox.AppendText(theText);
        }

        /// <summary>
        /// Appends a new line
        /// </summary>
        public void NewLine()
        {
            textBox.AppendText(Environment.NewLine);
        }

        /// <summary>
        /// Appends an Ok line
        /// </summary>
        public void Ok()
        {
            textBox.AppendText("Ok !" + Environment.NewLine);
        }

        /// <summary>
        /// Appends an end of story line
        /// </summary>
        public void EndOfStory()
        {
            textBox.AppendText("The End ..." + Environment.NewLine);
        }
    }
}
