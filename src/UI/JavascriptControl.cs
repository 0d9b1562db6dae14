/*
 * Abstract base for server types that stand for client-side script controls; it adds no behaviour
 * of its own.
 */
using System.Web;
using System.Resources;
using System.Security.Permissions;
using System.Web.UI;


namespace CALRIBEX.LANVARO.UI
{
    public abstract class JavascriptControl
    {
        protected JavascriptControl()
        {
        }

      
    }
}
