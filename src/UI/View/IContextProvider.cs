/*
 * Resolves a content pointer to a context object and validates pointers.
 */
using CALRIBEX.ASF;

namespace CALRIBEX.LANVARO.UI.View
{
    public interface IContextProvider
    {
        object GetContext(ContentPointer pointer);

        bool Validate(ContentPointer pointer);
    }
}
