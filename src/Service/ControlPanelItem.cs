/*
 * Plain data holder for a control panel entry: label, description, artwork and type, all strings,
 * with no logic.
 */
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Resources;
using CALRIBEX.ASF.Utility;
using System;

namespace CALRIBEX.LANVARO.Service
{
    public class ControlPanelItem
    {
        public string Label { get; set; }
        public string Description { get; set; }
        public string Artwork { get; set; }

        public string Type { get; set; }
    }
}
