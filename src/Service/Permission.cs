/*
 * Plain data holder for a permission's path, identifier and label, with no behaviour.
 */
namespace CALRIBEX.LANVARO.Service
{
    public class Permission
    {
        public string Path
        {
            get;
            set;
        }

        public string ID
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }
    }
}
