/*
 * Callbacks a host receives for document edits, executed commands and help requests, plus culture.
 */
using ILOG.Rules.Commands;
using System.Globalization;

namespace ILOG.Rules.Office.Excel
{
  public interface IDocumentModifier
  {
    void DocumentModified();

    void CommandExecuted(ICommand command);

    CultureInfo Culture { get;}

    void HelpRequested(string helpKeyword);
  }
}
