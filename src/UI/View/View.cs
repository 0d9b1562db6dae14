/*
 * Provides the abstract base for views in this document, with defaults that accept any pointer and
 * supply no context.
 */
using CALRIBEX.ASF;
using CALRIBEX.LANVARO.UI.Control;

namespace CALRIBEX.LANVARO.UI.View
{
    public abstract class View : View<ViewRequestData, ViewResponseData>
    {
        public override bool Validate(ContentPointer pointer)
        {
            return true;
        }
        
        public override object GetContext(ContentPointer pointer)
        {
            return null;
        }
    }
}
