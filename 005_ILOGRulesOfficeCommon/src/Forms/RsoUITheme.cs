using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ILOG.Rules.Windows.Forms;
using Microsoft.Win32;
using ILOG.Rules;

namespace ILOG.Rules.Office.Common.Forms
{
	/// <summary>
	/// Implements Rule Studio UI theme. It provides programmatic access to Office-specific UI attributes (colors, fonts, etc.) 
	/// </summary>
	public static class RsoUITheme
	{
		/// <summary>
		/// Gets the toolTip gradient begin color.
		/// </summary>
		/// <value>The toolTip gradient begin color.</value>
		public static Color ToolTipGradientBegin
		{
			// In high contrast the system colour wins, so scheme resources never override
			// accessibility colours. The same rule applies to the other properties that test
			// HighContrast.
			get { return SystemInformation.HighContrast ? SystemColors.Info : GetSchemeColor("ToolTipGradientBegin", Color.White); }
		}
		/// <summary>
		/// Gets the toolTip gradient end color.
		/// </summary>
		/// <value>The toolTip gradient end color.</value>
		public static Color ToolTipGradientEnd
		{
			get { return SystemInformation.HighContrast ? SystemColors.Info : GetSchemeColor("ToolTipGradientEnd", Color.FromArgb(228, 228, 240)); }
		}
		/// <summary>
		/// Gets the toolTip border color.
		/// </summary>
		/// <value>The toolTip border color.</value>
		public static Color ToolTipBorder
		{
			get { return SystemInformation.HighContrast ? SystemColors.WindowFrame : GetSchemeColor("ToolTipBorder", Color.FromArgb(118, 118, 118)); }
		}
		/// <summary>
		/// Used as the fallback when no scheme resource supplies "DialogBackground".
		/// </summary>
		private static readonly Color DefaultDialogBackground = Color.FromArgb(233, 234, 238);
		/// <summary>
		/// Shared single instance that every caller receives. It is created once for the process.
		/// </summary>
		private static readonly Font DefaultDialogFont = new Font("Tahoma", 8.25f);
		/// <summary>
		/// Returns the font used in Studio dialog panes. 
		/// </summary>
		/// <value>The dialog font.</value>
        public static Font DialogFont
        {
            get { return DefaultDialogFont; }
        }
		/// <summary>
		/// Returns the background color used in Studio dialog panes.
		/// </summary>
		/// <value>The dialog background color.</value>
		public static Color DialogBackground
		{
			get { return SystemInformation.HighContrast ? SystemColors.Window : GetSchemeColor("DialogBackground", DefaultDialogBackground); }
		}
		/// <summary>
		/// Returns the foreground color used in panes. 
		/// </summary>
		/// <value>The pane foreground.</value>
        public static Color PaneForeground
        {
			get { return SystemInformation.HighContrast ? SystemColors.WindowText : GetSchemeColor("PaneForeground", Color.Black); }
        }
        /// <summary>
        /// Returns the background color used in panes. This color may slightly differ from <see cref="DialogBackground"/>.
        /// </summary>
		/// <value>The pane background.</value>
        public static Color PaneBackground
        {
			get { return SystemInformation.HighContrast ? SystemColors.Window : GetSchemeColor("PaneBackground", Color.FromArgb(227, 239, 255)); }
        }
        /// <summary>
        /// Returns the color to use for selection in grids and trees.
        /// </summary>
		/// <value>The color of the selection.</value>
        public static Color SelectionColor
        {
			get { return SystemInformation.HighContrast ? SystemColors.Highlight : GetSchemeColor("SelectionColor", Color.FromArgb(180, 201, 233)); }
        }
        /// <summary>
        /// Returns the color to use for ghost based selection in grids and trees.
        /// </summary>
		/// <value>The color of the selection ghost.</value>
        public static Color SelectionGhostColor
        {
            get { return SystemInformation.HighContrast ? SystemColors.Highlight : GetSchemeColor("SelectionGhostColor", Color.FromArgb(243, 247, 252)); }
        }
        /// <summary>
        /// Returns the begin color to use for the task panel's title bar.
        /// </summary>
		/// <value>The color of the task panel gradient begin.</value>
        public static Color TaskPanelGradientBegin
        {
			get { return SystemInformation.HighContrast ? SystemColors.Window : GetSchemeColor("TaskPanelGradientBegin", Color.FromArgb(227, 239, 255)); }
		}
		/// <summary>
		/// Returns the middle color to use for the task panel's title bar.
		/// </summary>
		/// <value>The color of the task panel gradient middle.</value>
        public static Color TaskPanelGradientMiddle
        {
			get { return SystemInformation.HighContrast ? SystemColors.Window : GetSchemeColor("TaskPanelGradientMiddle", Color.FromArgb(173, 204, 246)); }
		}
		/// <summary>
		/// Returns the end color to use for the task panel's title bar.
		/// </summary>
		/// <value>The color of the task panel gradient end.</value>
        public static Color TaskPanelGradientEnd
        {
			get { return SystemInformation.HighContrast ? SystemColors.Window : GetSchemeColor("TaskPanelGradientEnd", Color.FromArgb(142, 180, 231)); }
		}
		/// <summary>
		/// Returns the color to use for the task panel's border. 
		/// </summary>
		/// <value>The color of the task panel border.</value>
        public static Color TaskPanelBorderColor
        {
			get { return SystemInformation.HighContrast ? SystemColors.WindowFrame : GetSchemeColor("TaskPanelBorderColor", Color.White); }
        }
        /// <summary>
        /// Returns the border color to use for menus. 
        /// </summary>
		/// <value>The menu border.</value>
        public static Color MenuBorder
        {
			// There is no scheme lookup here. Outside high contrast the menu border is always this
			// fixed grey, whatever the Office scheme.
			get { return SystemInformation.HighContrast ? SystemColors.WindowFrame : Color.FromArgb(134, 134, 134); }
        }
        /// <summary>
        /// Returns the foreground color to use for menus. 
        /// </summary>
		/// <value>The menu foreground.</value>
        public static Color MenuForeground
        {
			get { return SystemInformation.HighContrast ? SystemColors.MenuText : GetSchemeColor("MenuForeground", Color.Black); }
        }
        /// <summary>
        /// Returns the background color to use for menus. 
        /// </summary>
		/// <value>The menu background.</value>
        public static Color MenuBackground
        {
            get { return SystemInformation.HighContrast ? SystemColors.Menu : Color.FromArgb(250, 250, 250); }
        }
        /// <summary>
        /// Returns the background color to use for the margin of context menus.
        /// </summary>
		/// <value>The color of the context menu margin.</value>
        public static Color ContextMenuMarginColor
        {
			get { return SystemInformation.HighContrast ? SystemColors.Menu : GetSchemeColor("ContextMenuMarginColor", Color.FromArgb(239, 239, 239)); }
        }
        /// <summary>
        /// Returns the color to use for the menu separator line. 
        /// </summary>
		/// <value>The color of the menu separator.</value>
        public static Color MenuSeparator
        {
			get { return SystemInformation.HighContrast ? SystemColors.WindowFrame : Color.FromArgb(197, 197, 197); }
        }
        /// <summary>
        /// Returns the color to use to draw selected menu items.
        /// </summary>
		/// <value>The color of the menu item selected.</value>
        public static Color MenuItemSelected
        {
			get { return SystemInformation.HighContrast ? SystemColors.MenuHighlight : Color.FromArgb(255, 235, 179); }
        }
		/// <summary>
		/// Returns the color to use to draw the border of selected menu items.
		/// </summary>
		/// <value>The color of the menu item border.</value>
        public static Color MenuItemBorder
        {
			get { return SystemInformation.HighContrast ? SystemColors.WindowFrame : Color.FromArgb(200, 180, 130); }
        }
		/// <summary>
		/// Returns the color to use for surrounding completion menu lists.
		/// </summary>
		public static Color CompletionMenuBorderColor
		{
			// This ignores both the scheme and high contrast, so completion menus keep this grey
			// in every mode.
			get { return Color.FromArgb(134, 134, 134); }
		}
		/// <summary>
		/// Returns the color to use for completion menu lists captions.
		/// </summary>
		public static Color CompletionMenuCaptionBackColor
		{
			get { return Color.FromArgb(239, 239, 239); }
		}

		/// <summary>
		/// Returns the border color to use for highlighted formula bar areas.
		/// </summary>
		/// <value>The color of the formula bar highlight border.</value>
        public static Color FormulaBarHighlightBorder
        {
			// The formula bar colours do not check high contrast. They come only from the scheme
			// resources or these defaults.
			get { return GetSchemeColor("FormulaBarHighlightBorder", Color.FromArgb(104, 140, 175)); }
		}
		/// <summary>
		/// Returns the begin color to use for the formula bar's gradient.
		/// </summary>
		/// <value>The formula bar gradient begin color.</value>
        public static Color FormulaBarGradientBegin
        {
			get { return GetSchemeColor("FormulaBarGradientBegin", Color.White); }
		}
		/// <summary>
		/// Returns the middle color to use for the formula bar's gradient.
		/// </summary>
		/// <value>The formula bar gradient middle color.</value>
        public static Color FormulaBarGradientMiddle
        {
			get { return GetSchemeColor("FormulaBarGradientMiddle", Color.FromArgb(192, 216, 240)); }
		}
		/// <summary>
		/// Returns the end color to use for the formula bar's gradient.
		/// </summary>
		/// <value>The formula bar gradient end color.</value>
        public static Color FormulaBarGradientEnd
        {
			get { return GetSchemeColor("FormulaBarGradientEnd", Color.FromArgb(228, 236, 247)); }
		}
		/// <summary>
		/// Returns the begin color to use for the formula bar's highlight gradient.
		/// </summary>
		/// <value>The formula bar highlight gradient begin color.</value>
        public static Color FormulaBarHighlightGradientBegin
        {
			get { return GetSchemeColor("FormulaBarHighlightGradientBegin", Color.FromArgb(212, 225, 243)); }
		}
		/// <summary>
		/// Returns the end color to use for the formula bar's highlight gradient.
		/// </summary>
		/// <value>The formula bar highlight gradient end color.</value>
        public static Color FormulaBarHighlightGradientEnd
        {
			get { return GetSchemeColor("FormulaBarHighlightGradientEnd", Color.FromArgb(153, 186, 233)); }
		}

        /// <summary>
        /// Returns the background color to use for the Studio completion list and details.
        /// </summary>
		/// <value>The Studio completion background color.</value>
        public static Color XlDeskBackround
        {
			get { return SystemInformation.HighContrast ? SystemColors.Window : GetSchemeColor("XlDeskBackround", Color.FromArgb(164, 195, 235)); }
        }
        /// <summary>
        /// Returns the border color to use for the Studio content controls.
        /// </summary>
		/// <value>The content control border color.</value>
        public static Color ContentControlBorder
        {
			get { return SystemInformation.HighContrast ? SystemColors.WindowFrame : GetSchemeColor("ContentControlBorder", Color.FromArgb(98, 154, 231)); }
        }
        /// <summary>
        /// Returns the background color to use for the Studio content controls.
        /// </summary>
		/// <value>The content control background color.</value>
        public static Color ContentControlBackground
        {
			get { return SystemInformation.HighContrast ? SystemColors.Window : GetSchemeColor("ContentControlBackground", Color.FromArgb(221, 226, 248)); }
		}
		
		/// <summary>
		/// This is a snapshot of the system high-contrast flag. OnUserPreferenceChanged compares
		/// against it to detect a real change.
		/// </summary>
		private static bool HighContrast { get; set; }

		static RsoUITheme()
		{
			HighContrast = SystemInformation.HighContrast;
		}

		/// <summary>
		/// This stays Unknown until InitializeTheme runs. While Unknown, CurrentColorScheme is
		/// Unknown, ResourceManager stays null, and every GetSchemeColor call returns its default.
		/// </summary>
		static RsoOfficeVersion _officeVersion = RsoOfficeVersion.Unknown;

		/// <summary>
		/// Initializes the theme.
		/// </summary>
		/// <param name="officeVersion">The office version.</param>
		public static void InitializeTheme(RsoOfficeVersion officeVersion)
		{
			_officeVersion = officeVersion;
			// The handler is attached on every call, so calling this twice raises ThemeChanged
			// twice per preference change.
			SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
		}

		private static ResourceManager _resourceManager = null;

		private static ResourceManager ResourceManager
		{
			get
			{
				// The manager is built lazily, only once a scheme is known. After that the cached
				// instance is returned on every later call.
				RsoOfficeColorScheme scheme = CurrentColorScheme;
				if (_resourceManager == null && scheme != RsoOfficeColorScheme.Unknown)
				{
					String resourceName = GetColorSchemeResourceName(CurrentColorScheme);
					_resourceManager = new ResourceManager(resourceName, typeof(RsoUITheme).Assembly);
				}
                return _resourceManager;
			}
		}

		private static string ResourceNamespace
		{
			get { return typeof(RsoUITheme).Namespace; }
		}

		private static RsoOfficeColorScheme CurrentColorScheme
		{
			get
			{
				if (_officeVersion == RsoOfficeVersion.Unknown)
				{
					return RsoOfficeColorScheme.Unknown;
				}
				else
				{
				    // This is the fallback when the registry gives nothing: Office 2007 gets Blue,
				    // and any other known version gets Silver.
				    RsoOfficeColorScheme scheme = _officeVersion == RsoOfficeVersion.Office2007 ? RsoOfficeColorScheme.Blue : RsoOfficeColorScheme.Silver;
                    try
                    {
                        // Office 2007 reads the 12.0 key, and every other known version reads the
                        // 14.0 key.
                        string regKey = "Software\\Microsoft\\Office\\{0}\\Common".FormatString(_officeVersion == RsoOfficeVersion.Office2007 ? "12.0" : "14.0");
                        RegistryKey office12Key = Registry.CurrentUser.OpenSubKey(regKey, false);
                        if (office12Key != null)
                        {
                            // The stored value is unboxed straight to the enum. A value of another
                            // type throws, and the empty catch below keeps the version fallback.
                            // Registry access errors are swallowed the same way.
                            object value = office12Key.GetValue("Theme");
                            if (value != null)
                                scheme = (RsoOfficeColorScheme)value;
                        }
                    }
                    catch { }
                    return scheme;
				}
			}
		}

		private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
		{
			// This reacts to any accessibility category change, or to any category if the
			// high-contrast flag differs from the snapshot.
			if (e.Category == UserPreferenceCategory.Accessibility ||
				HighContrast != SystemInformation.HighContrast)
			{
				HighContrast = SystemInformation.HighContrast;
				// The delegate is copied to a local first, so a handler removed between the null
				// check and the call cannot cause a null invocation.
				EventHandler handler = ThemeChanged;
				if (handler != null)
				{
					// The sender is null because the theme is static and there is no instance to
					// pass.
					handler(null, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Occurs when the theme changed.
		/// </summary>
		public static EventHandler ThemeChanged;
		
		/// <summary>
		/// Create a message box, initialized with RO theme (background color and dialog font).
		/// </summary>
		public static RichMessageBox CreateMessageBox()
		{
            // Each call returns a new box. The font instance is the shared DialogFont.
            RichMessageBox messageBox = new RichMessageBox
			{
				Font = DialogFont,
				BackColor = DialogBackground,
			};
			return messageBox;
		}

		/// <summary>
		/// Gets the color for a given scheme.
		/// </summary>
		/// <param name="colorName">colorName.</param>
		/// <param name="defaultColor">defaultColor.</param>
		/// <returns>Color returned.</returns>
		public static Color GetSchemeColor(String colorName, Color defaultColor)
		{
			// If there is no manager (scheme Unknown), the default is returned without any
			// resource lookup.
			Object resourceColor = ResourceManager != null ? ResourceManager.GetObject(colorName) : null;
			// A missing entry, or one that is not a boxed Color, falls back to the default. For
			// example, GetSchemeColor("X", Color.White) with no "X" resource gives White.
			if (resourceColor == null || !(resourceColor is Color))
			{
				return defaultColor;
			}
			return (Color)resourceColor;
		}

		private static String GetColorSchemeResourceName(RsoOfficeColorScheme scheme)
		{
			// The name is built as namespace + scheme + optional version suffix. For example,
			// Silver under Office 2010 gives
			// "ILOG.Rules.Office.Common.Forms.SilverColorScheme.2010".
			System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
			sb.Append(ResourceNamespace);
			switch (scheme)
			{
				case RsoOfficeColorScheme.Black:
					sb.Append(".BlackColorScheme");
					break;
				case RsoOfficeColorScheme.Silver:
					sb.Append(".SilverColorScheme");
					break;
				case RsoOfficeColorScheme.Blue:
				// Blue, and any value without its own case, map to the Blue resource set.
				default:
					sb.Append(".BlueColorScheme");
					break;

			}
			// Only Office 2010 gets the ".2010" suffix. Office 2007 uses the unsuffixed set.
			if (_officeVersion == RsoOfficeVersion.Office2010)
			{
				sb.Append(".2010");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Create a toolstrip renderer that blends with the color table.
		/// </summary>
		/// <returns>ToolStripProfessionalRenderer.</returns>
		public static ToolStripProfessionalRenderer CreateFlatRenderer()
		{
			// Passing PaneBackground for both colours gives no gradient, and RoundedEdges off
			// gives square corners. Together they keep the strip flat against the pane.
			ToolStripProfessionalRenderer toolStripRenderer = new ToolStripProfessionalRenderer(new FlatToolStripColors(PaneBackground, PaneBackground)) { RoundedEdges = false };
			return toolStripRenderer;
		}
	}
}
