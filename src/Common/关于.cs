/*
 * Shows a fixed-size About window, centred on its parent, holding a single centred label that
 * names the converter and says it turns table coordinates and columns into KML/KMZ files.
 */
using System.Drawing;
using System.Windows.Forms;

namespace KML处理专家
{
    /// <summary>
    /// 关于窗口
    /// </summary>
    public class 关于 : Form
    {
        public 关于()
        {
            Text = "关于";
            ClientSize = new Size(360, 120);
            StartPosition = FormStartPosition.CenterParent;
            Label label1 = new Label();
            label1.Dock = DockStyle.Fill;
            label1.TextAlign = ContentAlignment.MiddleCenter;
            label1.Text = "EXCEL转KML高级模式通用版本\r\n把表格中的经纬度和各列信息转换为KML/KMZ文件";
            Controls.Add(label1);
        }
    }
}
