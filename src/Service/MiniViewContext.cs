/*
 * Holds a list of mini view configurations that starts empty; the setter replaces the whole list
 * and accepts any value, null included.
 */
using System.Collections.Generic;
using CALRIBEX.LANVARO.UI.Component;


namespace CALRIBEX.LANVARO.Service
{
    public class MiniViewContext
    {
        private List<MiniViewConfiguration> _types = new List<MiniViewConfiguration>();

        public List<MiniViewConfiguration> Types
        {
            get { return _types; }
            set { _types = value; }
        }
    }
}
