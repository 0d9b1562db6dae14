/*
 * A data contract carrying an artwork's location and file name, serialized under these member
 * names.
 */
namespace CALRIBEX.LANVARO.Service.SOAP
{
    [System.Runtime.Serialization.DataContractAttribute]
    public class Artwork
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Location { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public string FileName { get; set; }
    }
}
