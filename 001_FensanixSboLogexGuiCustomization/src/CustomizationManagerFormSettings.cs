/*
 * Plain settings object holding a form size and a splitter distance as public fields, with an
 * empty parameterless constructor.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Fensanix.Sbo.Logex.Data;

namespace Fensanix.Sbo.Logex.Gui.CustomizationManager
{
    public class CustomizationManagerFormSettings
    {
        public Point FormSize;
        public int SplitterDistance;

        public CustomizationManagerFormSettings()
        {
        }
    }
}
