/*
 * COM-visible dual interface of ribbon callbacks, each given the IRibbonControl being asked about.
 * It covers visibility, including a separate check for built-in controls, along with enabled and
 * pressed state, label, screentip, supertip and image. It also covers click and toggle actions.
 * RibbonInvalidated lets the handler signal that its answers changed, so the ribbon can query them
 * again.
 */
using System.Runtime.InteropServices;
using stdole;
using Microsoft.Office.Core;

namespace ILOG.Rules.Office.Common
{
    /// <summary>
    /// Interface that you must implement to support the ribbon.
    /// </summary>
    [ComVisible(true)]
    [Guid("E2D50388-9837-4d9d-A98D-AC087F90344C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRsoRibbonHandler
    {
        bool GetVisible(IRibbonControl control);

        bool GetMsoVisible(IRibbonControl control);

        bool GetEnabled(IRibbonControl control);

        bool GetPressed(IRibbonControl control);

        string GetLabel(IRibbonControl control);

        string GetScreentip(IRibbonControl control);

        string GetSupertip(IRibbonControl control);

        IPictureDisp GetImage(IRibbonControl control);

        void OnToggleAction(IRibbonControl control, bool isPressed);

        void OnAction(IRibbonControl control);

        event RsoRibbonInvalidatedEventHandler RibbonInvalidated;
    }
}
