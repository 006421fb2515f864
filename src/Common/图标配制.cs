/*
 * Lists every PNG under the 图标 folder beside the program, including subfolders. A double-click
 * assigns the chosen image to an icon button on whichever calling form was set. Pick loads the
 * image from disk, tags it with a web address built from the same relative path, enables the
 * button and closes the window.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace KMLPOINTDIALOG
{
    /// <summary>
    /// 图标配制窗口：列出程序目录下"图标"文件夹中的图标，选中的图标设为调用窗口的正常或高亮图标
    /// </summary>
    public class 图标配制 : Form
    {
        /// <summary>
        /// 通用版本的正常图标(forma1)和高亮图标(forma4)调用窗口
        /// </summary>
        public Form forma1;
        public Form forma4;
        /// <summary>
        /// 高尔夫版本的调用窗口，设置其中处于禁用状态的图标按钮
        /// </summary>
        public Form formaa1;
        public ListView listView1 = new ListView();
        string iconfolder = Path.Combine(Application.StartupPath, "图标");

        public 图标配制()
        {
            ClientSize = new Size(420, 320);
            listView1.Dock = DockStyle.Fill;
            listView1.View = View.List;
            listView1.DoubleClick += new EventHandler(listView1_DoubleClick);
            Controls.Add(listView1);
            if (Directory.Exists(iconfolder))
            {
                foreach (string file in Directory.GetFiles(iconfolder, "*.png", SearchOption.AllDirectories))
                {
                    // The item text is the path relative to the icon folder with '/' separators,
                    // such as "pal2/icon1.png". Pick reuses it for both the local file and the
                    // URL.
                    listView1.Items.Add(file.Substring(iconfolder.Length + 1).Replace('\\', '/'));
                }
            }
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                Pick(listView1.SelectedItems[0].Text);
            }
        }

        private static Button iconbutton(Form form, string name)
        {
            // Find searches child controls recursively. A null form yields null, so ?? can fall
            // through to the next form.
            return form == null ? null : (Button)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// 选定图标（相对"图标"文件夹的路径），其标签为同名的网上图标地址
        /// </summary>
        public void Pick(string relativepath)
        {
            // When both are set, forma1's normal icon button takes precedence over forma4's
            // highlight icon button.
            Button button = iconbutton(forma1, "NormalIcon") ?? iconbutton(forma4, "HiglightIcon");
            if (formaa1 != null)
            {
                button = iconbutton(formaa1, "NormalIcon");
                // For the golf form, the normal icon button is used while it is disabled;
                // otherwise the highlight button is used.
                if (button.Enabled) button = iconbutton(formaa1, "HiglightIcon");
            }
            button.BackgroundImage = Image.FromFile(Path.Combine(iconfolder, relativepath));
            // The tag holds a URL under the public Google Maps KML icon path, built from the same
            // relative path as the local file.
            button.BackgroundImage.Tag = "http://maps.google.com/mapfiles/kml/" + relativepath;
            button.Enabled = true;
            Close();
        }
    }
}
