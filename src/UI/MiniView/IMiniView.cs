/*
 * An empty marker interface; IView.Validate takes it as an argument.
 */
namespace CALRIBEX.LANVARO.UI.MiniView
{
    public interface IMiniView
    {
    }
}
