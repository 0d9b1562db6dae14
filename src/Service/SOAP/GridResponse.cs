/*
 * Holds a page of EntityData rows with a total item count and the page's start index.
 */
using System.Collections.Generic;

namespace CALRIBEX.LANVARO.Service.SOAP
{
  public class GridResponse
  {
    public List<EntityData> Items { get; set; }
    public long VirtualItemCount { get; set; }
    public int StartIndex { get; set; }
  }
}
