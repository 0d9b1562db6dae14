/*
 * Runs the application's startup initialization when the web host preloads the application, before
 * it serves requests.
 */
using System.Web.Hosting;
using System.Web;
namespace CALRIBEX.LANVARO
{
    public class LANVAROPreloader : IProcessHostPreloadClient
    {
        
        public void Preload(string[] parameters)
        {
            CALRIBEX.ASF.Application.Initialize();
        }

    }
}
