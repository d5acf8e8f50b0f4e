/*
 * COM-visible dual interface through which an add-in answers whether a ProgID may connect, looks
 * up services by type, and exposes its ribbon UI.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using IRibbonUI=Microsoft.Office.Core.IRibbonUI;

namespace ILOG.Rules.Office.Common
{
    [ComVisible(true)]
    [Guid("00167818-A64F-4847-95BE-B022B6B71568")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRsoAddInHandle
    {
        bool AllowConnect(string progId);

        object GetService(Type serviceType);

        IRibbonUI RibbonUI { get; }
    }
}
