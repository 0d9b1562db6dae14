/*
 * An APIHandler subclass that reports Get as its single supported method.
 */
using CALRIBEX.ASF.API;
using CALRIBEX.ASF.API.Handler;
using CALRIBEX.ASF.API.Request;

namespace CALRIBEX.LANVARO.Service
{
    public class MXMSAPI : APIHandler
    {
        protected override void ProcessRequestInternal(IAPIContext context)
        {
        }

        /// <summary>
        /// Returns Get for every context; the context argument is never read.
        /// </summary>
        public override APIMethod GetSupportedMethods(IAPIContext context)
        {
            return APIMethod.Get;
        }

    }
}
