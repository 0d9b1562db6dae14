/*
 * Distinguishes header entries from ordinary item entries in a script view.
 */
namespace CALRIBEX.LANVARO.UI.View
{
    public enum ScriptViewItemType
    {
        Header,
        Item
    }
}
