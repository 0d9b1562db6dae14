/*
 * A view answers data requests and checks a content pointer against a mini-view.
 */
using CALRIBEX.ASF;
using CALRIBEX.LANVARO.UI.MiniView;

namespace CALRIBEX.LANVARO.UI.View
{
    public interface IView : IContextProvider
    {
        ViewResponseData GetData(ViewRequestData request);

        bool Validate(ContentPointer pointer, IMiniView miniview);
    }
}
