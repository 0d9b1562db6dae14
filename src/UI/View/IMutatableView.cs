/*
 * Declares a partial interface whose implementers must accept a content pointer plus view commit
 * data and return nothing.
 */
using System.Web.UI;
using CALRIBEX.ASF;
using CALRIBEX.ASF.UI;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.UI.View;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.ASF.Diagnostics;
using CALRIBEX.LANVARO.UI;

namespace CALRIBEX.LANVARO.UI.View
{
    public partial interface IMutatableView
    {
        void Commit(ContentPointer pointer, ViewCommitData data);
    }
}
