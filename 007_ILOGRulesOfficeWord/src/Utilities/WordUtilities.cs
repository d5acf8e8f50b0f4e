/*
 * Bridges Word's COM object model with Win32 and System.Drawing. It maps screen rectangles to
 * document ranges and positions to screen points, finds Word's frame and text-area window handles,
 * and walks nested content controls. It also converts Word fonts, colors and language IDs to .NET
 * values. Many methods catch COMException and return a neutral result (null, false, Point.Empty,
 * Rectangle.Empty or 100) instead of throwing. The screen-based lookups depend on GetHwnd, which
 * matches the frame window by class name and by a caption built from the window and application
 * captions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

using ILOG.Rules.Windows;
using System.Windows.Forms.VisualStyles;

using System.Diagnostics;
using Microsoft.Win32;
using System.IO;

namespace ILOG.Rules.Office.Word.Utilities
{
  using Word = Microsoft.Office.Interop.Word;

  static class WordUtilities {
    /// <summary>
    /// Class name of the top-level frame; GetHwnd passes it to FindWindow and also uses it to vet
    /// the process main window.
    /// </summary>
    private const string WordClassName = "OpusApp";
    /// <summary>
    /// Class name that IsTextAreaWindow and IsFocusedTextAreaWindow use to recognize text-area
    /// child windows.
    /// </summary>
    private const string TextAreaWindowClassName = "_WwG";
    /// <summary>
    /// GetStatusBarUIHwnd uses this class and the caption below to find the status bar inside the
    /// bottom dock.
    /// </summary>
    private const string CommandBarClassName = "MsoCommandBar";
    private const string StatusBarCaption = "Status Bar";
    
    // the returned range is not collapsed!
    public static Word.Range GetVisibleRange(Word.Window window) {
      IntPtr docWindowHwnd = GetHwnd(window);
      Win32.RECT wndRect = new Win32.RECT();
      Win32.GetWindowRect(docWindowHwnd, ref wndRect);
      
      // The frame's top-left corner supplies the range start and its bottom-right corner supplies
      // the end.
      return RectangleToRange(window, wndRect.left, wndRect.top, wndRect.right, wndRect.bottom);
    }
    
    /// <summary>
    /// Start comes from the range under (left, top) and end from the range under (right, bottom).
    /// For example, corners that hit ranges 120–121 and 480–482 yield range 120–482. If a COM call
    /// fails, the result is whatever was last assigned: null if the first lookup failed, or a point
    /// range if a later step failed.
    /// </summary>
    public static Word.Range RectangleToRange(Word.Window window, int left, int top, int right, int bottom) {
      Word.Range range = null;

      try {
        range = window.RangeFromPoint(left, top);
        int startPos = range.Start;
        
        range = window.RangeFromPoint(right, bottom);
        int endPos = range.End;
        
        range = CreateRange(window.Document, startPos, endPos);
      }
      catch (COMException) {}
      
      return range;
    }
 
   
    public static bool IsEditableView(Word.Window window) {
      try {
        // Print preview and reading view count as not editable, and so does any COM failure while
        // reading the view type.
        switch (window.View.Type) {
        case Word.WdViewType.wdPrintPreview:
        case Word.WdViewType.wdReadingView:
          return false;
        default:
          return true;
        }
      }
      catch (COMException) {
        return false;
      }
    }
    
    /// <summary>
    /// Measures the collapsed range at the given position. Top keeps the rectangle's top edge,
    /// Bottom adds the full height and Center adds half with integer division, so a height of 15
    /// adds 7. Returns Point.Empty on COM failure.
    /// </summary>
    public static Point PositionToScreen(Word.Window window, int position, VerticalAlignment alignment) {
      Point screenPoint;
      
      try {
        // GetPoint requires the screen ref point, plus the rectangle
        // (as seen from the screen ref) that encompasses the range
        int screenX;
        int screenY;
        int screenWidth;
        int screenHeight;
        window.GetPoint(
          out screenX, out screenY, out screenWidth, out screenHeight,
          CreateRange(window.Document, position, position));
        
        switch(alignment) {
          case VerticalAlignment.Bottom:
            screenY += screenHeight;
            break;
          case VerticalAlignment.Center:
            screenY += screenHeight / 2;
            break;
        }
        
        screenPoint = new Point(screenX, screenY);
      }
      catch (COMException) {
        screenPoint = Point.Empty;
      }
      
      return screenPoint;
    } 
    
    /// <summary>
    /// Returns the bottom-right corner of the selection's screen rectangle. For example, x=200,
    /// width=0, y=300, height=18 gives (200, 318). Returns Point.Empty on COM failure.
    /// </summary>
    public static Point GetCaretPosition(Word.Window window) {
      try {
        int screenX;
        int screenY;
        int screenWidth;
        int screenHeight;
        window.GetPoint(
          out screenX, out screenY, out screenWidth, out screenHeight,
          window.Selection.Range);
        
        return new Point(screenX + screenWidth, screenY + screenHeight);
      }
      catch (COMException) {
        return Point.Empty;
      }
    }
    
    /// <summary>
    /// Returns the screen rectangle that GetPoint reports for the range, or Rectangle.Empty when
    /// the COM call fails.
    /// </summary>
    public static Rectangle RangeToRectangle(Word.Window window, Word.Range range) {
      try {
        int screenX;
        int screenY;
        int screenWidth;
        int screenHeight;
        window.GetPoint(
          out screenX, out screenY, out screenWidth, out screenHeight,
          range);
        
        return new Rectangle(screenX, screenY, screenWidth, screenHeight);
      }
      catch (COMException) {
        return Rectangle.Empty;
      }
    }
 
    /// <summary>
    /// Word's Range takes by-reference object arguments, so the ints are boxed first. Passing equal
    /// start and end gives a collapsed range, which PositionToScreen relies on.
    /// </summary>
    public static Word.Range CreateRange(this Word.Document document, int start, int end) {
      object objStart = start;
      object objEnd = end;
      return document.Range(ref objStart, ref objEnd);
    }
    
    /// <summary>
    /// Checks the control enclosing the range first, then the controls inside the range in
    /// collection order. Returns the first one with locked contents, or null if none is locked.
    /// </summary>
    public static Word.ContentControl GetFirstLockedControl(this Word.Range range) {
      Word.ContentControl parentControl = range.ParentContentControl;
      if (parentControl != null &&
          parentControl.LockContents == true) {
        return parentControl;
      }
      
      foreach (Word.ContentControl childControl in range.ContentControls) {
        if (childControl.LockContents == true) return childControl;
      }
      
      return null;
    }
    
    /// <summary>
    /// Scans every content control in the whole document, not just those inside the parent's range.
    /// It yields each one that has the parent anywhere in its ancestor chain, so grandchildren are
    /// included. As an iterator it does no work until enumerated, and a null parent yields nothing.
    /// </summary>
    public static IEnumerable<Word.ContentControl> GetChildControls(this Word.ContentControl parentControl) {
      if (parentControl != null) {
        string parentControlId = parentControl.ID;
        foreach (Word.ContentControl childControl in parentControl.Range.Document.ContentControls) {
          // reading Temporary may raise a COM exception on some
          // content controls; such controls are skipped
          bool isTemporary = true;
          try {
            isTemporary = childControl.Temporary;
          }
          catch {}
          if (isTemporary) continue;
          if (!IsParentControl(parentControlId, childControl)) continue;
          yield return childControl;
        }
      }
    }
    
    /// <summary>The document's content control with this ID, or null when there is none.</summary>
    public static Word.ContentControl GetControlFromID(Word.Document document, string id) {
      // Linear scan in collection order; the first control with a matching ID wins.
      foreach (Word.ContentControl control in document.ContentControls) {
        if (control.ID == id) return control;
      }
      return null;
    }
    
    /// <summary>Reads a document variable; false when the document has none of this name.</summary>
    public static bool TryGetVariable(Word.Document document, string name, out Word.Variable variable) {
      // A missing name surfaces as a COMException, which becomes a false result with a null
      // variable.
      try {
        variable = document.Variables[name];
        return true;
      }
      catch (COMException) {
        variable = null;
        return false;
      }
    }
    
    public static Word.Template GetNormalTemplate(Word.Application application) {
      return application.NormalTemplate;
    }
    
    //
    // Heuristic to test if a content control is a child control of another
    // content control. Check out this post on msdn forums:
    //
    // http://social.msdn.microsoft.com/Forums/en-NZ/vsto/thread/89d4465a-6801-4ff9-b258-008dda485662
    //
    static bool IsParentControl(string parentControlId, Word.ContentControl childControl) {
      if (childControl != null) {
        do {
          childControl = childControl.ParentContentControl;
          if (childControl != null && childControl.ID == parentControlId) {
            return true;
          }
        } while (childControl != null);
      }
      
      return false;
    }
  
    public static bool IsParentControl(Word.ContentControl parentControl, Word.ContentControl childControl) {
      // A null parent gives false without walking the chain.
      return parentControl != null && IsParentControl(parentControl.ID, childControl);
    }
    
    public static CultureInfo ToCulture(Word.WdLanguageID languageID) {
      // Only US English and French have explicit mappings; every other language ID falls back to
      // the current culture.
      switch(languageID) {
        case Word.WdLanguageID.wdEnglishUS : return CultureInfo.GetCultureInfo("en-US");
        case Word.WdLanguageID.wdFrench : return CultureInfo.GetCultureInfo("fr-FR");
        default : return CultureInfo.CurrentCulture;
      }
    }

    public static Font ToWin32Font(Word.Font wordFont, Font defaultFont) {
      Font win32Font = defaultFont;

      string name = wordFont.Name;
      try {
        // Uses one point smaller than the Word size, clamped to 10–14. For example, 12 gives 11, 8
        // gives 10 and 20 gives 14.
        float size = Math.Max(10, Math.Min(14, wordFont.Size - 1));
        FontStyle style = FontStyle.Regular;
        // Word exposes these flags as ints, so any non-zero value counts as set, and the Latin or
        // bidirectional flag alone is enough.
        if (wordFont.Bold != 0 || wordFont.BoldBi != 0) style |= FontStyle.Bold;
        if (wordFont.Italic != 0 || wordFont.ItalicBi != 0) style |= FontStyle.Italic;
        if (wordFont.Underline != Word.WdUnderline.wdUnderlineNone) style |= FontStyle.Underline;
        // If any step in this block throws, such as building a Font from the name, the caller's
        // default font is returned unchanged.
        win32Font = new Font(name, size, style);
      }
      catch {
      }
      return win32Font;
    }

    public static Color ToWin32ForeColor(Word.Font wordFont, Color defaultColor) {
      Color win32Color = defaultColor;

      try {
        // FromOle reads the Word color value cast to int as an OLE color. Any exception leaves the
        // default color.
        win32Color = ColorTranslator.FromOle((int) wordFont.Color);
      }
      catch {
      }
      return win32Color;
    }

    public static Color ToWin32BackColor(Word.Font wordFont, Color defaultColor) {
      Color win32Color = defaultColor;

      try {
        // The background comes from the shading's foreground pattern color; any failure leaves the
        // default.
        win32Color = ColorTranslator.FromOle((int) wordFont.Shading.ForegroundPatternColor);
      }
      catch {
      }
      return win32Color;
    }

    public static IntPtr GetHwnd(this Word.Application wordApp) {
      Word.Window window = null;
      try {
        // ActiveWindow can throw when no window is active. The null window then sends a null
        // caption to the lookup.
        window = wordApp.ActiveWindow;
      } catch (COMException) {}
      
      return GetHwnd(window);
    }
    
    public static IntPtr GetHwnd(this Word.Window window) {
      // For example, a window caption "Report" and an application caption "App" give the frame
      // caption "Report - App".
      string windowCaption = (window != null) ?
        window.Caption + " - " + window.Application.Caption : null;
      
      // first, try with the window caption :
      // invariant : even if the window document is unsaved, caption is always specified
      IntPtr hWnd = IntPtr.Zero;
      // Where the system has no window-finding call (user32 absent, as under Mono), there is no frame to find.
      try { hWnd = Win32.FindWindow(WordClassName, windowCaption); } catch (TypeLoadException) { return IntPtr.Zero; }
      
      // The fallback runs only when the caption search found nothing, and the process main window
      // is accepted only if its class is the frame class. Otherwise the zero handle from
      // FindWindow is returned.
      if (hWnd == IntPtr.Zero) {
        // try with the current process's main window :
        IntPtr mainWnd = Process.GetCurrentProcess().MainWindowHandle;
        if (mainWnd != IntPtr.Zero && Win32.GetClassName(mainWnd) == WordClassName) {
          // if we're here, we're lucky !
          return mainWnd;
        }
      }
      
      return hWnd;
    }
    
    public static IntPtr GetFocusedTextAreaHwnd(Word.Document document) {
      // Zero is returned when the frame is not found or when no matching child is collected;
      // otherwise the first collected handle is returned.
      IntPtr docWindowHwnd = GetHwnd(document.ActiveWindow);
      if (docWindowHwnd == IntPtr.Zero) return IntPtr.Zero;
      IntPtr[] children = Win32.CollectChildWindows(
        docWindowHwnd, new Win32.WindowFilter(IsFocusedTextAreaWindow));
      if (children == null) return IntPtr.Zero;
      return children[0];
    }
    
    public static IntPtr GetStatusBarUIHwnd(Word.Window window) {
      IntPtr docWindowHwnd = GetHwnd(window);

      // Get status bar UI hWnd :
      IntPtr docWindowParentHwnd = Win32.FindWindowEx(docWindowHwnd, IntPtr.Zero, "MsoCommandBarDock", "MsoDockBottom");
      // The search is two-level: first the bottom command-bar dock under the frame, then the
      // status bar command bar inside that dock.
      IntPtr statusBarUI = Win32.FindWindowEx(docWindowParentHwnd, IntPtr.Zero, CommandBarClassName, StatusBarCaption);
      return statusBarUI;
    }

    /// <summary>
    /// Enumeration filter: it accepts a text-area window only if that window holds the keyboard
    /// focus, and stops the enumeration at the first such match. All other windows are rejected and
    /// enumeration continues.
    /// </summary>
    private static bool IsFocusedTextAreaWindow(IntPtr hWnd, IntPtr lParam, out bool processMore) {
      StringBuilder windowClassName = new StringBuilder(128);
      // Class names longer than the 128-character buffer are truncated, so they cannot match the
      // text-area class name.
      Win32.GetClassName(hWnd, windowClassName, 128);
      
      if (windowClassName.ToString() == TextAreaWindowClassName) {
        if (Win32.GetFocus() == hWnd) {
          processMore = false;
          return true;
        }
      }
      processMore = true;
      return false;
    }

    public static IntPtr[] GetTextAreasHwnd(this IntPtr docWindowHwnd) {
      // No frame found, no text areas (a zero parent would enumerate every top-level window).
      if (docWindowHwnd == IntPtr.Zero) return null;
      // IsTextAreaWindow never stops the enumeration early, so every matching child handle is
      // collected.
      return Win32.CollectChildWindows(docWindowHwnd, new Win32.WindowFilter(IsTextAreaWindow));
    }

    static bool IsTextAreaWindow(IntPtr hWnd, IntPtr lParam, out bool processMore) {
      processMore = true;
      StringBuilder windowClassName = new StringBuilder(128);
      Win32.GetClassName(hWnd, windowClassName, 128);
      
      if (windowClassName.ToString() == TextAreaWindowClassName) {
        return true;
      }
      return false;
    }
    
    /// <summary>
    /// Reads the zoom of the active pane for the window's current view type, and falls back to 100
    /// on COM failure.
    /// </summary>
    public static int GetZoomPercent(Word.Window window) {
      int zoomPercent = 100;
      try {
        Word.WdViewType wdViewType = window.View.Type;
        zoomPercent = window.ActivePane.Zooms.Item(wdViewType).Percentage;
      }
      catch (COMException) {
      }
      
      return zoomPercent;
    }

    /// <summary>
    /// Exposes the COM window collection as a typed sequence; it is enumerated lazily.
    /// </summary>
    public static IEnumerable<Word.Window> GetWindows(this Word.Document document) {
      foreach (Word.Window window in document.Windows) {
        yield return window;
      }
    }

    public static IEnumerable<Word.Template> GetAvailableTemplates(Word.Document document) {
      // Building blocks are loaded before the templates are listed. Because this is an iterator,
      // that load happens only when enumeration begins.
      document.Application.Templates.LoadBuildingBlocks();
      foreach (Word.Template template in document.Application.Templates) {
        yield return template;
      }
    }
    public static void OpenDocument(Word.Application application, string docPath, bool readOnly) {
      object objDocPath = docPath;
      object objMissing = Type.Missing;
      object objReadOnly = readOnly;
      object objFalse = false;
      // Only three arguments are set: the path, ReadOnly, and AddToRecentFiles set to false. All
      // other optional parameters are passed as Type.Missing.
      application.Documents.Open(ref objDocPath, ref objMissing,
        ref objReadOnly, ref objFalse, ref objMissing, ref objMissing,
        ref objMissing, ref objMissing, ref objMissing, ref objMissing,
        ref objMissing, ref objMissing, ref objMissing, ref objMissing,
        ref objMissing, ref objMissing);
    }
    public static void CloseDocument(Word.Document document, bool saveChanges) {
      object objMissing = Type.Missing;
      object objSaveChanges = saveChanges;
      ((Word._Document) document).Close(ref objSaveChanges, ref objMissing, ref objMissing);
    }

    //
    // Word doesn't offer an API to get the document themes folder.
    // It is derived from the Office install root read from the registry.
    //
    public static string GetDocumentThemesFolder() {
      // Reads the Path value of the InstallRoot key and takes its parent directory. For example,
      // "D:\Apps\Suite\Bin" becomes "D:\Apps\Suite\Document Themes 12\Theme Colors". A missing key
      // makes OpenSubKey return null, so the next call throws. That exception, like any other
      // failure here, results in null.
      RegistryKey localMachineKey = Registry.LocalMachine;
      try {
        localMachineKey = localMachineKey.OpenSubKey(
          @"SOFTWARE\Microsoft\Office\12.0\Common\InstallRoot",
          RegistryKeyPermissionCheck.Default);
        
        string installPath = (string) localMachineKey.GetValue("Path");
        DirectoryInfo dirInfo = new DirectoryInfo(installPath);
        string commonRoot = dirInfo.Parent.FullName;
        
        return Path.Combine(commonRoot, @"Document Themes 12\Theme Colors");
      }
      catch {}
      
      return null;
    }
   }
}
