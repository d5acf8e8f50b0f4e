#region Using directives

using Microsoft.Office.Core;

#endregion

namespace ILOG.Rules.Office.Common
{
   /// <summary>
   /// Encapsulates integration capabilities with contextual help.
   /// </summary>
   public class RsoHelp
   {
      private IAssistance _assistance;
      private string _contextualHelpKeyword;

       /// <summary>
       /// Creates a new <see cref="RsoHelp"/> instance.
       /// </summary>
       /// <param name="assistance">the Office assistance object</param>
       public RsoHelp(IAssistance assistance)
       {
           _assistance = assistance;
       }

       /// <summary>
       /// Gets or sets the default contextual help keyword.
       /// </summary>
       public string ContextualHelpKeyword
       {
           get
           {
               return _contextualHelpKeyword;
           }
           set
           {
               // The old default context is cleared before the new one is set, so only one is
               // active; null clears it without setting another.
               if (_contextualHelpKeyword != null)
               {
                   _assistance.ClearDefaultContext(_contextualHelpKeyword);
               }
               _contextualHelpKeyword = value;
               if (_contextualHelpKeyword != null)
               {
                   _assistance.SetDefaultContext(_contextualHelpKeyword);
               }
           }
       }

       /// <summary>
       /// Shows the help for a given keyword.
       /// </summary>
       /// <param name="helpKeyword">the help keyword</param>
       public void ShowHelp(string helpKeyword)
      {
         // The first call, with an empty keyword and a fixed context, comes before the real
         // lookup; the order of the two calls is kept.
         _assistance.ShowHelp(string.Empty, "$ConnectionStateOffline");
         _assistance.ShowHelp(helpKeyword, null);
      }
   }
}
