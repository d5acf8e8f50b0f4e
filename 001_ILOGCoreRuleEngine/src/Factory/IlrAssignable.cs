/*
 * Declares something a value can be assigned to. It is reported as a reflected class and as a
 * System.Type, can be asked whether it accepts a given IlrValue, and can be handed to a factory
 * explorer.
 */
using System;
namespace ILOG.CoreRuleEngine.Factory
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrAssignable
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrReflectClass GetReflectType();

        /// <summary>
        /// This GetType matches object.GetType exactly, so an implementing class already satisfies
        /// it through the inherited object method unless it implements it explicitly.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.Type GetType();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool IsAssignableFrom(IlrValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreAssignable(IlrFactoryExplorer explorer);

    }
}
