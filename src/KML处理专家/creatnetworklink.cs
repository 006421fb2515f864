using System;
using System.Windows.Forms;
using System.IO;

namespace KML处理专家
{
	/// <summary>
	/// Description of creatnetworklink.
	/// </summary>
	public partial class creatnetworklink : Form
	{
		public creatnetworklink()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		void button1_Click(object sender, EventArgs e)
		{
			//创建打开文件对话框
            OpenFileDialog openFileDialog = new OpenFileDialog();
            //文件必须存在
            openFileDialog.CheckFileExists = true;
            openFileDialog.Filter = "KML files (*.kml)|*.kml";
            //不允许多选
            openFileDialog.Multiselect = false;
            //保持默认目录不变
            openFileDialog.RestoreDirectory = true;
            DialogResult result = openFileDialog.ShowDialog();
            // Cancelling keeps any path already in the box.
            if (result == DialogResult.OK)
            {
            	textBox1.Text = openFileDialog.FileName;
				return;
			}
		}
		void button2_Click(object sender, EventArgs e)
		{
            读取EXCEL.creatsimplepointarray cr = new 读取EXCEL.creatsimplepointarray();
		    // The interval goes as decimal text, so 5 becomes "5". The combo box text is passed as
		    // shown, whether typed or picked.
		    string networklink = cr.creatnetworklink("test", textBox1.Text, comboBox1.Text, numericUpDown1.Value.ToString());
		    
            
            // Nothing is written if this dialog is cancelled.
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The check ignores case: "map.KML" is kept as it is, and a name with no
                // extension gets ".kml" added. An existing file is overwritten.
                if (System.IO.Path.GetExtension(saveFileDialog1.FileName).ToLower() != ".kml")
                {
                    string wenjianming = saveFileDialog1.FileName + ".kml";
                    File.WriteAllText(wenjianming, networklink);
                }
                else
                {
                    File.WriteAllText(saveFileDialog1.FileName, networklink);
                }
            }
		}
		void creatnetworklink_Load(object sender, EventArgs e)
		{
			
		}
	}
}
