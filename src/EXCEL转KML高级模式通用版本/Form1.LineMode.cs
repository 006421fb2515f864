/*
 * Declares a form-private enum of three altitude modes, named as in KML altitudeMode values.
 */
using System.Windows.Forms;

namespace EXCEL转KML高级模式通用版本
{
    public partial class Form1 : Form
    {
        private enum LineMode
        {
            clampToSeaFloor,
            relativeToGround,
            relativeToSeaFloor
        }
    }
}
