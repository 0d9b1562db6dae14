/*
 * Serializes a Model of the mappings, the navigation structure and an empty list of virtual
 * mappings into a script that assigns CALRIBEX.LANVARO.Model.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.API;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Module.Endpoint;
using CALRIBEX.ASF.Security;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace CALRIBEX.LANVARO.Application.Handler
{
    /// <summary>
    /// The model of the loaded mapping for the caller, as CALRIBEX.LANVARO.Model.
    /// </summary>
    public class ModelDataHandler : UIHandler
    {
        public override void ProcessRequest(IAPIContext context)
        {
            Model model = new Model();
            model.Mappings = MappingStore.GetModel();
            model.NavigationStructure = SecurityContext.GetNavigationStructure(null);
            model.VirtualMappings = new List<VirtualEnvironment>();

            using (MemoryStream memoryStream = new MemoryStream())
            {
                byte[] start = Encoding.UTF8.GetBytes(ConfigurationDataHandler.ClientNamespace + "CALRIBEX.LANVARO.Model = ");
                memoryStream.Write(start, 0, start.Length);
                // The JSON goes into the same stream right after the prefix, and ';' closes the
                // statement; the prefix reuses ConfigurationDataHandler's namespace setup.
                new DataContractJsonSerializer(typeof(Model)).WriteObject(memoryStream, model);
                memoryStream.WriteByte((byte)';');
                context.Response.WriteBinary(memoryStream.ToArray(), "text/javascript");
            }
        }
    }
}
