/*
 * Maps a string to a content type string through GetContentTypeFor.
 */
namespace ILOG.CoreRuleEngine.XML {
    public interface FileNameMap {
        string GetContentTypeFor(string s);
    }
}
