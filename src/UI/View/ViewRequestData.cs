/*
 * Defines the data contracts for view requests, responses and commits. A request carries a view
 * name and a serialized content pointer, parsed on demand.
 */
using CALRIBEX.ASF;
using System.Runtime.Serialization;

namespace CALRIBEX.LANVARO.UI.View
{    
    [DataContract]
    public abstract class ViewCommitData
    {
    }

    [DataContract]
    public abstract class ViewResponseData
    {
    }

    [DataContract]
    public class ViewRequestData
    {
        [DataMember]
        public string ViewName { get; set; }

        [DataMember]
        protected string PointerString { get; set; }

        /// <summary>
        /// Caches the parsed pointer after the first read, so later changes to PointerString are
        /// not seen. A null parse result is retried on each access.
        /// </summary>
        private ContentPointer _pointer;
        public ContentPointer Pointer
        {
            get
            {
                if (_pointer == null)
                {
                    _pointer = ContentPointer.Parse(PointerString);
                }

                return _pointer;
            }
        }
    }
}
