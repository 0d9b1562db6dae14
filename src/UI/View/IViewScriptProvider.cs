namespace CALRIBEX.LANVARO.UI.View
{
    /// <summary>
    /// Marks a view whose client script edits data that it commits back (see MutatableView).
    /// </summary>
    public interface IViewScriptProvider
    {
    }
}
