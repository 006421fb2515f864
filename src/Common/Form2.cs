/*
 * Derives a machine code from the computer name, user name and processor count, and shows it in a
 * dialog where the user types a registration code. SoftReg hashes text with MD5 into uppercase
 * hex. A registration code is a slice of the hash of a fixed prefix, the machine code and a level.
 * A typed code that matches either of two levels is stored as a subkey name under the registry
 * key.
 */
using System;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace photo2kml
{
    /// <summary>
    /// 软件注册：本机机器码，以及与本机机器码对应的注册码
    /// </summary>
    public class SoftReg
    {
        /// <summary>
        /// 注册表中保存注册信息的键，其子键名为已注册的注册码
        /// </summary>
        public static RegistryKey RegKey()
        {
            // CreateSubKey opens the key, creating it if it is absent. Writing under
            // HKEY_LOCAL_MACHINE normally needs administrator rights.
            return Registry.LocalMachine.CreateSubKey(@"SOFTWARE\photo2kml\register");
        }

        private static string hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                // The result is 32 uppercase hex characters with the dashes removed.
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
            }
        }

        /// <summary>
        /// 机器码：由计算机名、用户名和处理器数得出
        /// </summary>
        public string GetMNum()
        {
            // This keeps the first 24 of the 32 hex characters. The same machine name, user name
            // and processor count always give the same code.
            return hash(Environment.MachineName + "|" + Environment.UserName + "|" + Environment.ProcessorCount).Substring(0, 24);
        }

        /// <summary>
        /// 本机指定级别的注册码
        /// </summary>
        public string GetRNum1(string level)
        {
            // This takes hash characters 4 through 27, so each level gives a different
            // 24-character code on the same machine.
            return hash("天下之大奇" + GetMNum() + level).Substring(4, 24);
        }
    }

    /// <summary>
    /// 注册窗口：显示本机机器码，输入注册码，只有与本机相符的注册码才能注册
    /// </summary>
    public class Form2 : Form
    {
        SoftReg sr = new SoftReg();
        public TextBox textBox1 = new TextBox();
        public TextBox textBox2 = new TextBox();
        public Button button1 = new Button();

        public Form2()
        {
            Text = "软件注册";
            ClientSize = new Size(340, 110);
            Label label1 = new Label { Text = "机器码", Location = new Point(10, 13), AutoSize = true };
            Label label2 = new Label { Text = "注册码", Location = new Point(10, 43), AutoSize = true };
            textBox1.SetBounds(70, 10, 260, 21);
            textBox1.ReadOnly = true;
            textBox1.Text = sr.GetMNum();
            textBox2.SetBounds(70, 40, 260, 21);
            button1.SetBounds(130, 75, 80, 25);
            button1.Text = "注册";
            button1.Click += new EventHandler(button1_Click);
            Controls.AddRange(new Control[] { label1, label2, textBox1, textBox2, button1 });
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string code = textBox2.Text.Trim();
            // Only levels "3" and "2" are accepted. Surrounding spaces in the typed code are
            // ignored because of the Trim above.
            if (code == sr.GetRNum1("3") || code == sr.GetRNum1("2"))
            {
                // The code itself becomes the subkey name, so registering the same code twice
                // leaves a single subkey.
                SoftReg.RegKey().CreateSubKey(code);
                MessageBox.Show("注册成功，重新启动软件后生效！");
                Close();
            }
            else
            {
                MessageBox.Show("注册码错误！");
            }
        }
    }
}
