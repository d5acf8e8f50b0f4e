/*
 * Declares a one-method conversion from one object to another, with null handling and failure
 * behavior left to each implementation.
 */
using System;
namespace ILOG.CoreRuleEngine.Engine.Util
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrConverter
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object Convert(object input);

    }
}
