/*
 * Marks a view as a detail view or a collection view.
 */
using CALRIBEX.ASF;

namespace CALRIBEX.LANVARO.UI.View
{
    public enum ViewType
    {
        Detail = 0,
        Collection = 1
    }
}
