/*
 * Looks up localized strings and bitmaps for the Excel add-in in one embedded resource set,
 * through a single ResourceProvider created on first use. Ribbon lookups build a
 * "controlId#resourceName" key and, for the Insert tab decision table controls listed in the alias
 * table, look up a different key instead. The formatting overload returns the unformatted pattern
 * when the arguments don't fit it. Every lookup passes the static Culture along.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Office.Excel
{

    internal class ExcelAddInResources
    {
        /// <summary>
        /// Maps ribbon keys to the resource keys looked up in their place; filled once in the
        /// static constructor and only read afterwards.
        /// </summary>
        private static readonly Dictionary<String, String> ResourcesAliases;

        private static ResourceProvider _provider;

		/// <summary>
		/// Runs once before the class is first used, so the alias table is complete before any
		/// GetRibbonResource call.
		/// </summary>
		static ExcelAddInResources()
        {
            ResourcesAliases = new Dictionary<string, string>();
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.Default#Label"] = "Rso.Excel.InsertDecisionTable.Default#Label";
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.Default#Screentip"] = "Rso.Excel.InsertDecisionTable.Default#Screentip";
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.Default#Supertip"] = "Rso.Excel.InsertDecisionTable.Default#Supertip";
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.Menu.Default#Label"] = "Rso.Excel.InsertDecisionTable.Menu.Default#Label";
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.Menu.Default#Screentip"] = "Rso.Excel.InsertDecisionTable.Menu.Default#Screentip";
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.Menu.Default#Supertip"] = "Rso.Excel.InsertDecisionTable.Menu.Default#Supertip";
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.Menu.FromTemplate#Label"] = "Rso.Excel.InsertDecisionTable.Menu.FromTemplate#Label";
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.Menu.FromTemplate#Screentip"] = "Rso.Excel.InsertDecisionTable.Menu.FromTemplate#Screentip";
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.Menu.FromTemplate#Supertip"] = "Rso.Excel.InsertDecisionTable.Menu.FromTemplate#Supertip";
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.CopyDTTo#Label"] = "Rso.Excel.InsertDecisionTable.CopyDTTo#Label";
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.CopyDTTo#Screentip"] = "Rso.Excel.InsertDecisionTable.CopyDTTo#Screentip";
            ResourcesAliases["TabInsert.Rules.InsertDecisionTable.CopyDTTo#Supertip"] = "Rso.Excel.InsertDecisionTable.CopyDTTo#Supertip";
        }

		private static ResourceProvider Provider
		{
			get
			{
				// Double-checked locking: the outer test skips the lock once the provider exists,
				// and the inner test stops two threads that both saw null from each creating a
				// provider.
				if ( _provider == null )
				{
					Type type = typeof( ExcelAddInResources );
					lock ( type )
					{
						if ( _provider == null )
						{
							// The base name is the namespace plus ".ExcelAddInResources", i.e.
							// "ILOG.Rules.Office.Excel.ExcelAddInResources", searched in this
							// class's assembly.
							_provider = new ResourceProvider( type.Namespace + ".ExcelAddInResources", type.Assembly );
						}
					}
				}
				return _provider;
			}
		}

        /// <summary>
        /// Passed unchanged to every string and bitmap lookup.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        internal static CultureInfo Culture { get; set; }

        public static string GetString( String name )
        {
			return Provider.GetString(Culture, name);
        }

        public static string GetString(string name, params Object[] args)
        {
            string str = GetString(name);
            // Formatting is skipped when the string is missing or no arguments are given, so a
            // pattern containing braces comes back as stored.
            if (str != null && args != null && args.Length > 0)
            {
                try
                {
                    // A mismatch such as "{1}" with one argument throws FormatException, and the
                    // unformatted pattern is returned instead.
                    str = String.Format(str, args);
                }
                catch (FormatException)
                {
                    //IGNORED
                    return str;
                }
            }
            return str;
        }

        public static Bitmap GetBitmap( String bitmapName )
        {
			Object bitmap = Provider.GetObject(bitmapName, Culture);
            // A resource that isn't a Bitmap makes the cast throw; a null result stays null.
            return (Bitmap)bitmap;
        }

        public static string GetRibbonResource(string controlId, string resourceName)
        {
            // Example: "TabInsert.Rules.InsertDecisionTable.Default" with "Label" gives
            // "TabInsert.Rules.InsertDecisionTable.Default#Label", which the alias table turns
            // into "Rso.Excel.InsertDecisionTable.Default#Label"; keys not in the table are looked
            // up as built.
            string key = String.Format(CultureInfo.InvariantCulture, "{0}#{1}", controlId, resourceName);

            string newKey;
            if (!ResourcesAliases.TryGetValue(key, out newKey))
            {
                return GetString(key);
            }

            return GetString(newKey);
        }
    }


}
