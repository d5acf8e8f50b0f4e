/*
 * Reports model messages by writing one line per call to standard error, using the message's
 * element display name and text; nothing is stored, counted or thrown.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using System;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDummyMessageHandler : IlrModelMessageHandler
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Warning(IlrModelMessage message)
        {
            // For element "Customer" with text "bad type", this prints: Warning in 'Customer': bad
            // type
            System.Console.Error.WriteLine("Warning in '" + message.GetElementDisplayName() + "': " + message.GetMessage());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Error(IlrModelMessage message)
        {
            System.Console.Error.WriteLine("Error in '" + message.GetElementDisplayName() + "': " + message.GetMessage());
        }
    }
}
