/*
 * Pairs a list of key/value items with a separate long count, which nothing here ties to the
 * list's length.
 */
using System.Web;
using System.Collections.Generic;
using CALRIBEX.ASF.Model;

namespace CALRIBEX.LANVARO.Service.SOAP {
  public class KeyValueResponse {

    public List<KeyValueItem> Items {
      get;
      set;
    }

    public long VirtualItemCount {
      get;
      set;
    }
  }
}
