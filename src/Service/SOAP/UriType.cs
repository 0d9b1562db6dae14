/*
 * Defines five URI kinds; None is listed first, so it is the zero value and the default for any
 * unset UriType field.
 */
using System.IO;
using System.Web;
using CALRIBEX.ASF.Diagnostics;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.StorageProvider.File;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Channels;

namespace CALRIBEX.LANVARO.Service.SOAP
{
    public enum UriType
    {
        None,
        File,
        Page,
        Navigate,
        Redirect
    }
}
