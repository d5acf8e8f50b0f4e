using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;

namespace ILOG.CoreRuleEngine.Util.Prefs
{
	/// <summary>
	/// A holder of preferences, accessible as a singleton object per process.
	/// <br />
	/// It gets its content from a property file.
	/// </summary>
	/// <seealso cref="IlrPropertyBundle" />
	/// <seealso cref="IlrPropertyManager" />
	/// <since>Ilog CoreRuleEngine 1.2</since>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrPreferences : IlrPropertyManager
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static IlrPreferences preferences;

		/// <summary>
		/// Returns the singleton containing the preferences.
		/// </summary>
		/// <returns> A <code>IlrPreferences</code> instance. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IlrPreferences GetPreferences()
		{
			// The unlocked null check keeps the common path free of the lock; Init repeats the
			// check under the lock, so two racing first callers still build only one instance.
			if (preferences == null)
			{
				Init();
			}
			return preferences;
		}


		/// <summary>
		/// Create the singleton for preferences.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		private static void Init()
		{
			// This second check is needed because another thread may have finished Init while this
			// one waited for the lock.
			if (preferences == null)
			{
				preferences = new IlrPreferences();
				// Two prefixes are set, "ilog.rules" and the empty string, so a key can be matched
				// with or without that prefix; the exact lookup order is decided by
				// IlrPropertyManager.
				preferences.SetPrefixes(new string[]{"ilog.rules","",});
				preferences.SetSuffixes(new string[]{""});
			}
		}
		
		/// <summary>
		/// Creates a new <code>IlrPreferences</code> instance.
		/// Do not call this constructor.
		/// </summary>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrPreferences()
			: base()
		{
		}
		
		
		/// <summary>
		/// Returns the class simple name of this instance.
		/// </summary>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override string GetBaseClassName()
		{
			return "preferences";
		}
		
		
		/// <summary>
		/// Returns the value of a single element preference, or <code>null</code> if it is not found.
		/// </summary>
		/// <param name="key"> The property key. </param>
		/// <returns> The property value. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(PropertyBundle, String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetString(string key)
		{
			// The cast picks the bundle overload, since a bare null would make the call ambiguous
			// between the two-string and the bundle-and-string overloads.
			return GetString((IlrPropertyBundle) null, key);
		}
		
		        
		/// <summary>
		/// Returns the value of a single element preference, or <code>defaultString</code> if it is not found.
		/// </summary>
		/// <param name="key"> The property key. </param>
		/// <param name="defaultString"> The default value. </param>
		/// <returns> The property value. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(PropertyBundle, String, String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetString(string key, string defaultString)
		{
			return GetString(null, key, defaultString);
		}
		
		        
		/// <summary>
		/// Returns the value of a single element property, or <code>null</code> if it is not found.
		/// This method is an alias of <code>PropertyBundle.getString(String key)</code>.
		/// </summary>
		/// <param name="bundle"> The bundle to look up (may be <code>null</code>). </param>
		/// <param name="key"> The property key. </param>
		/// <returns> The property value. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="IlrPropertyBundle#getString(String)" />
		/// <seealso cref="IlrPrefs#getPreferences()" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetString(IlrPropertyBundle bundle, string key)
		{
			return GetPreferenceString(bundle, key);
		}
		
		        
		/// <summary>
		/// Returns the value of a single element property, or <code>defaultString</code> if it is not found.
		/// This method is an alias of <code>PropertyBundle.getString(String key, String defaultString)</code>.
		/// </summary>
		/// <param name="bundle"> The bundle to look up (may be <code>null</code>). </param>
		/// <param name="key"> The property key. </param>
		/// <param name="defaultString"> The default value. </param>
		/// <returns> The property value. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="IlrPropertyBundle#getString(String,String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetString(IlrPropertyBundle bundle, string key, string defaultString)
		{
			// Only a null lookup result falls back to the default; an empty string value is
			// returned as it is.
			string value_ = GetString(bundle, key);
			if (value_ == null)
				return defaultString;
			return value_;
		}
		
		        
		/// <summary>
		/// Returns an array of strings corresponding to a property, or <code>null</code> if it is not found.
		/// <br />
		/// This method is an alias of <code>PropertyBundle.getStringArray(String key, String separators, String prefix)</code>
		/// with " \t\n\r\f," as separators and no prefix.
		/// </summary>
		/// <param name="key"> The property key. </param>
		/// <returns> The property value, or <code>null</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(IlrPreferences, String)" />
		/// <seealso cref="IlrPropertyBundle#tokenize(String,String,String)" />
		/// <seealso cref="#getStringArray(IlrPreferences, String,String,String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string[] GetStringArray(string key)
		{
			// Passing a null bundle makes the lookup go to the process-wide preferences.
			return GetStringArray((IlrPropertyBundle) null, key);
		}
		
		        
		/// <summary>
		/// Returns an array of strings corresponding to a single element property, or <code>null</code> if it is not found.
		/// <br />
		/// This method is an alias of <code>PropertyBundle.getStringArray(String key, String separators, String prefix)</code>.
		/// </summary>
		/// <param name="key"> The property key. </param>
		/// <param name="separators"> The array value separators. </param>
		/// <param name="prefix"> The array value prefix. </param>
		/// <returns> The property value, or <code>null</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(IlrPreferences, String)" />
		/// <seealso cref="IlrPropertyBundle#tokenize(String,String,String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string[] GetStringArray(string key, string separators, string prefix)
		{
			// This overload always reads the process-wide preferences and never a bundle.
			string value_ = GetPreferenceString(null, key);
			if (value_ == null)
				return null;
			return IlrPropertyBundle.Tokenize(value_, separators, prefix);
		}
		
		        
		/// <summary>
		/// Returns an array of strings corresponding to a single element property, or <code>null</code> if it is not found.
		/// <br />
		/// This method is an alias of <code>PropertyBundle.getStringArray(String key, String separators, String prefix)</code>
		/// with " \t\n\r\f," as separators and no prefix.
		/// </summary>
		/// <param name="bundle"> The bundle to look up (may be <code>null</code>). </param>
		/// <param name="key"> The property key. </param>
		/// <returns> The property value, or <code>null</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="IllrPropertyBundle#getStringArray(String,String,String)" />
		/// <seealso cref="IlrPrefs#getPreferences()" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string[] GetStringArray(IlrPropertyBundle bundle, string key)
		{
			string value_ = GetPreferenceString(bundle, key);
			if (value_ == null)
				return null;
			// Uses the tokenizer's own default separators, while the prefix overloads below pass "
			// \t\n\r\f,;" explicitly.
			return IlrPropertyBundle.Tokenize(value_);
		}
		
		        
		/// <summary>
		/// Returns an array of strings corresponding to the specified single element property, or <code>null</code> if it is not found.
		/// <br />
		/// This method is an alias of <code>PropertyBundle.getStringArray(String key, String separators, String prefix)</code>
		/// with " \t\n\r\f,;" as separators.
		/// </summary>
		/// <param name="key"> The property key. </param>
		/// <param name="prefix"> The array value prefix. </param>
		/// <returns> The property value, or <code>null</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(IlrPreferences, String)" />
		/// <seealso cref="IlrPropertyBundle#tokenize(String,String)" />
		/// <seealso cref="#getStringArray(IlrPreferences, String,String,String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string[] GetStringArray(string key, string prefix)
		{
			return GetStringArray((IlrPropertyBundle) null, key, prefix);
		}
		
		        
		/// <summary>
		/// Returns an array of strings corresponding to a single element property, or <code>null</code> if it is not found.
		/// <br />
		/// This method is an alias of <code>PropertyBundle.getStringArray(String key, String separators, String prefix)</code>
		/// with " \t\n\r\f,;" as separators.
		/// </summary>
		/// <param name="bundle"> The bundle to look up (may be <code>null</code>). </param>
		/// <param name="key"> The property key. </param>
		/// <param name="prefix"> The array value prefix. </param>
		/// <returns> The property value, or <code>null</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="IlrPropertyBundle#getStringArray(String,String,String)" />
		/// <seealso cref="IlrPrefs#getPreferences()" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string[] GetStringArray(IlrPropertyBundle bundle, string key, string prefix)
		{
			string value_ = GetPreferenceString(bundle, key);
			if (value_ == null)
				return null;
			// Semicolon is a separator here as well as comma, so "a;b,c" yields three items.
			return IlrPropertyBundle.Tokenize(value_, " \t\n\r\f,;", prefix);
		}

		        
		/// <summary>
		/// Returns the value (<code>true</code> or <code>false</code>) of a single element property, or <code>defaultValue</code> if it is not specified or invalid.
		/// This method is an alias of <code>PropertyBundle.getBoolean(String key, boolean defaultValue)</code>
		/// </summary>
		/// <param name="key"> The property key. </param>
		/// <param name="defaultValue"> The default value. </param>
		/// <returns> The property value, or <code>defaultValue</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(IlrPreferences, String)" />
		/// <seealso cref="IlrPropertyBundle#tokenize(String)" />
		/// <seealso cref="#getStringArray(IlrPreferences, String,String,String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool GetBoolean(string key, bool defaultValue)
		{
			return GetBoolean(null, key, defaultValue);
		}
		
		        
		/// <summary>
		/// Returns the value (<code>true</code> or <code>false</code>) of a single element property,
		/// or <code>defaultValue</code> if it is not specified or invalid.
		/// <br />
		/// This method is an alias of <code>PropertyBundle.getBoolean(String key, boolean defaultValue)</code>.
		/// </summary>
		/// <param name="bundle"> The bundle to look up (may be <code>null</code>). </param>
		/// <param name="key"> The property key. </param>
		/// <param name="defaultValue"> The default value. </param>
		/// <returns> The property value, or <code>defaultValue</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(IlrPreferences, String)" />
		/// <seealso cref="IlrPropertyBundle#getBoolean(PropertyBundle,String,boolean)" />
		/// <seealso cref="IlrPrefs#getPreferences()" />
		/// <seealso cref="#getStringArray(IlrPreferences, String,String,String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool GetBoolean(IlrPropertyBundle bundle, string key, bool defaultValue)
		{
			string value_ = GetPreferenceString(bundle, key);
			if (value_ == null)
				return defaultValue;
			bool bool_;
			// bool.TryParse accepts only "true" or "false", ignoring case and surrounding white
			// space; values such as "yes" or "1" give the default.
			if (!bool.TryParse(value_, out bool_))
				return defaultValue;
			return bool_;
		}
		
		        
		/// <summary>
		/// Returns the value (the first character) of a single element property,
		/// or <code>defaultValue</code> if it is not specified or invalid.
		/// <br />
		/// This method is an alias of <code>PropertyBundle.getChar(String key, char defaultValue)</code>.
		/// </summary>
		/// <param name="key"> The property key. </param>
		/// <param name="defaultValue"> The default value. </param>
		/// <returns> The property value, or <code>defaultValue</code> if it is <code>null</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(IlrPreferences, String)" />
		/// <seealso cref="IlrPropertyBundle#getChar(PropertyBundle,String,char)" />
		/// <seealso cref="IlrPrefs#getPreferences()" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static char GetChar(string key, char defaultValue)
		{
			return GetChar(null, key, defaultValue);
		}
		
		        
		/// <summary>
		/// Returns the value (the first character) of a single element property,
		/// or <code>defaultValue</code> if it is not specified.
		/// <br />
		/// This method is an alias of <code>PropertyBundle.getChar(String key, char defaultValue)</code>.
		/// </summary>
		/// <param name="bundle"> The bundle to look up (may be <code>null</code>). </param>
		/// <param name="key"> The property key. </param>
		/// <param name="defaultValue"> The default value. </param>
		/// <returns> The property value, or <code>defaultValue</code> if it is <code>null</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(IlrPreferences, String)" />
		/// <seealso cref="IlrPropertyBundle#getChar(PropertyBundle,String,char)" />
		/// <seealso cref="IlrPrefs#getPreferences()" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static char GetChar(IlrPropertyBundle bundle, string key, char defaultValue)
		{
			string value_ = GetPreferenceString(bundle, key);
			// An empty value counts as unset, so indexing the first character cannot go out of
			// range.
			if (value_ == null || value_.Length == 0)
				return defaultValue;
			return value_[0];
		}
		
		        
		/// <summary>
		/// Returns the value (integer) of a single element property, or <code>defaultValue</code> if it is not specified.
		/// This method is an alias of <code>PropertyBundle.getInt(String key, int defaultValue)</code>.
		/// </summary>
		/// <param name="key"> The property key. </param>
		/// <param name="defaultValue"> The default value. </param>
		/// <returns> The property value, or <code>defaultValue</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(IlrPreferences, String)" />
		/// <seealso cref="IlrPropertyBundle#tokenize(String)" />
		/// <seealso cref="#getStringArray(IlrPreferences, String,String,String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int GetInt(string key, int defaultValue)
		{
			return GetInt(null, key, defaultValue);
		}
		
		        
		/// <summary>
		/// Returns the value (integer) of a single element property, or <code>defaultValue</code> if it is not specified.
		/// <br />
		/// This method is an alias of <code>PropertyBundle.getInt(String key, int defaultValue)</code>.
		/// </summary>
		/// <param name="bundle"> The bundle to look up (may be <code>null</code>). </param>
		/// <param name="key"> The property key. </param>
		/// <param name="defaultValue"> The default value. </param>
		/// <returns> The property value, or <code>defaultValue</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(IlrPreferences, String)" />
		/// <seealso cref="IlrPropertyBundle#getInt(PropertyBundle,String,int)" />
		/// <seealso cref="IlrPrefs#getPreferences()" />
		/// <seealso cref="#getStringArray(IlrPreferences, String,String,String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int GetInt(IlrPropertyBundle bundle, string key, int defaultValue)
		{
			string value_ = GetPreferenceString(bundle, key);
			if (value_ == null)
				return defaultValue;
			try
			{
				// Only FormatException is caught, so a value beyond the int range throws
				// OverflowException to the caller; a null value never gets here.
				return System.Int32.Parse(value_);
			}
			catch  (System.FormatException)
			{
				return defaultValue;
			}
		}
		
		        
		/// <summary>
		/// Returns the value (float) of a single element property, or <code>defaultValue</code> if it is not specified.
		/// This method is an alias of <code>PropertyBundle.getFloat(String key, float defaultValue)</code>.
		/// </summary>
		/// <param name="key"> The property key. </param>
		/// <param name="defaultValue"> The default value. </param>
		/// <returns> The property value, or <code>defaultValue</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(IlrPreferences, String)" />
		/// <seealso cref="IlrPropertyBundle#tokenize(String)" />
		/// <seealso cref="#getStringArray(IlrPreferences, String,String,String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static float GetFloat(string key, float defaultValue)
		{
			return GetFloat(null, key, defaultValue);
		}
		
		        
		/// <summary>
		/// Returns the value (float) of a single element preference, or <code>defaultValue</code> if it is not specified.
		/// <br />
		/// This method is an alias of <code>PropertyBundle.getFloat(String key, float defaultValue)</code>.
		/// </summary>
		/// <param name="bundle"> The bundle to look up (may be <code>null</code>). </param>
		/// <param name="key"> The property key. </param>
		/// <param name="defaultValue"> The default value. </param>
		/// <returns> The property value, or <code>defaultValue</code>. </returns>
		/// <since>Ilog CoreRuleEngine 1.2</since>
		/// <seealso cref="#getString(IlrPreferences, String)" />
		/// <seealso cref="IlrPropertyBundle#getFloat(PropertyBundle,String,float)" />
		/// <seealso cref="IlrPrefs#getPreferences()" />
		/// <seealso cref="#getStringArray(IlrPreferences, String,String,String)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static float GetFloat(IlrPropertyBundle bundle, string key, float defaultValue)
		{
		    // Like the other typed getters, a null bundle reads the process-wide preferences.
		    string value_ = GetPreferenceString(bundle, key);
			if (value_ == null)
			{
				return defaultValue;
			}
			try
			{
				 // Parsing uses a fixed number format instead of the current culture, so "1.5"
				 // means the same on every locale.
				 object float_ = float.Parse(value_, ILOG.J2CsMapping.Util.NumberFormatProvider.NumberFormat);
				return (float) float_;
			}
			catch (System.FormatException)
			{
				return defaultValue;
			}
		}
		
		/// <summary>
		/// Returns the value of the preference for a given key.It is different from GetString,
		/// which may return a value from a given bundle.
		/// For internal use.
		/// </summary>
		/// <param name="bundle">the bundle. May be null.</param>
		/// <param name="key">the key.</param>
		/// <returns>the value of the preference.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal static string GetPreferenceString(IlrPropertyBundle bundle, string key)
		{
			// A null bundle means the singleton preferences, which are built on first use.
			if(bundle == null)
			    return GetPreferences().GetValue(key);
			return bundle.GetString(key);
		}
	}
}
