/*
 * Keeps one shared, lazily created instance that maps language names to arrays of keywords. The
 * constructor registers "IRL" and "JOM" from the public static arrays below. SetLanguageKeywords
 * adds further languages, GetLanguageKeywords looks up one language by name, and GetLanguages
 * lists every registered name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Util
{
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrLanguageDescription {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IlrLanguageDescription instance = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Hashtable languageToKeywords;
    // IRL
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String[] irl = new String[] { 
        "event", "rule", "function" };
    // JOM
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String[] jom = new String[] { 
        "class", "package", "public" };

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static IlrLanguageDescription GetInstance() {
        // The instance is created on the first call, and later calls return that same object.
        if (instance == null) {
            instance = new IlrLanguageDescription();
        }
        return instance;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrLanguageDescription() { // Internal
        languageToKeywords = new Hashtable();
        SetLanguageKeywords("IRL", irl);
        SetLanguageKeywords("JOM", jom);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetLanguageKeywords(String language, String[] keywords) {
        ILOG.J2CsMapping.Collections.Collections.Put(languageToKeywords, language, keywords);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public String[] GetLanguageKeywords(String language) {
        return (String[])ILOG.J2CsMapping.Collections.Collections.Get(languageToKeywords, language);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public String[] GetLanguages() {
        // The array is sized from the table's Count, and the iterator writes one key into it per
        // pass.
        String[] result = new String[languageToKeywords.Count];
        IIterator it = new IteratorAdapter(new ListSet(languageToKeywords.Keys).GetEnumerator());
        int index = 0;
        while (it.HasNext())
        {
            result[index++] = (String) it.Next();
        }
        return result;
    }
}
}
