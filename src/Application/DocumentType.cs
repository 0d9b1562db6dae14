/*
 * Names the two document type declarations a page writer can emit.
 */
using CALRIBEX.LANVARO.Config;
using CALRIBEX.LANVARO.Application.Handler;
using CALRIBEX.ASF.Module.Endpoint;

namespace CALRIBEX.LANVARO.Application
{
    public enum DocumentType
    {
        Xhtml1 = 0,
        Strict = 1,
    };
}
