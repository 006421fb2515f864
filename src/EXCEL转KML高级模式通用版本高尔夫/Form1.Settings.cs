/*
 * Sets up the main form and runs its settings and 3D-model KML features. On load, Form1_Load
 * starts the Google Earth application object, then checks registry subkey names against values
 * from sr to set isreg, is2 and is3. An unregistered copy counts launches in the HKLM value "cs"
 * and sets cantuse once 30 are reached, which blocks settings loading and model export. savetoini
 * and readfromini walk the control tree recursively and store each control's state in INI sections
 * keyed by control Name. CreatModelButton_Click builds model placemarks from grid rows on a worker
 * thread, and searthxlstokml walks folders for .xls files and runs the chosen KML generators on
 * each.
 */
#region

using System;
using System.Data;
using System.Linq;
using System.Management;
using System.IO;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using photo2kml;
using EARTHLib;
using Ionic.Zip;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.Net.NetworkInformation;
using 读取EXCEL;
using GMap;
#endregion
using Excel = Microsoft.Office.Interop.Excel;
namespace EXCEL转KML高级模式通用版本高尔夫
{
    public partial class Form1 : Form
    {
        #region  窗体载入事件

        /// <summary>
        /// The Earth object must exist before cameratonorth, GetRenderHwnd and ViewExtents run,
        /// because all three act on ge. The registration check that follows only ever sets isreg to
        /// true. Any launch that is not registered then goes through the launch counter.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            ge = new ApplicationGE();
            cameratonorth();
            gehandle = ge.GetRenderHwnd();
            geview = ge.ViewExtents;

            // Every subkey name of retkey is compared, so one match anywhere sets the flag.
            // Nothing here sets isreg back to false.
            foreach (string s in retkey.GetSubKeyNames())
            {
                if (s == sr.GetRNum1("3"))
                {
                    isreg = true;
                }
            }

            int count;
            if (isreg)
            {
                MessageBox.Show("欢迎使用天下之大奇软件");
            }
            else
            {
                // Registry.GetValue returns null when the key is missing. Casting null to int then
                // throws, so on the first launch the catch runs and creates "cs" as a DWORD 0. A
                // value of another type also fails the cast and is reset to 0 the same way.
                try
                {
                    count = (int)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\yanxianluqugaochen", "cs", 0);
                    MessageBox.Show("您已经使用了" + count + "次！", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
                catch
                {
                    MessageBox.Show("欢迎使用本软件！", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\yanxianluqugaochen", "cs", 0, RegistryValueKind.DWord);
                }


                // The value is read again here so that count holds the stored number on both
                // paths. Trace: first launch writes 0, reads 0 and stores 1. A launch that reads
                // 29 stores 30 and still runs in full. The next launch reads 30 and goes to the
                // else branch, so launches 0 through 29 are allowed.
                count = (int)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\yanxianluqugaochen", "cs", 0);
                if (count < 30)
                {
                    int count1 = count + 1;
                    // An int passed without a value kind is stored as a DWORD, which matches the
                    // kind that the catch block creates.
                    Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\yanxianluqugaochen", "cs", count1);
                }
                else
                {
                    // cantuse is what button7_Click and CreatModelButton_Click test. It keeps its
                    // value for the rest of this run whatever Form2 does.
                    cantuse = true;
                    DialogResult result = MessageBox.Show("试用次数已到！您是否需要注册？", "信息", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                    if (result == DialogResult.Yes)
                    {
                        Form2 form2 = new Form2();
                        form2.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show("很抱歉，你使用的功能有限制，有你的支持，我们才能开发出更强大的软件,感谢长久以来对我们关注，你还可以继续使用部分功能！");
                    }
                }

            }


            // The icon shown in the form is loaded from the local icon folder. The Tag holds the
            // matching public URL, and that URL is what a KML href should point at. The local file
            // name and the URL file name must stay identical. Path.Combine puts a backslash
            // between the parts on Windows; the Replace turns it into the URL's forward slash.
            NormalIcon.BackgroundImage = Image.FromFile(Path.Combine(Application.StartupPath, "图标", "pushpin", "ylw-pushpin.png"));
            NormalIcon.BackgroundImage.Tag = Path.Combine(
                "http://maps.google.com/mapfiles/kml/pushpin", "ylw-pushpin.png").Replace('\\', '/');
            HiglightIcon.BackgroundImage = Image.FromFile(Path.Combine(Application.StartupPath, "图标", "pushpin", "red-pushpin.png"));
            HiglightIcon.BackgroundImage.Tag = Path.Combine(
                "http://maps.google.com/mapfiles/kml/pushpin", "red-pushpin.png").Replace('\\', '/');

            // The worker thread started by CreatModelButton_Click reads text boxes, combo boxes
            // and the grid, and it toggles CreatModelButton directly. With this check off,
            // WinForms does not throw its cross-thread InvalidOperationException for those calls.
            Control.CheckForIllegalCrossThreadCalls = false;


            // is3 is matched with the same key as isreg, so the two flags agree. is2 uses a second
            // key from sr.
            foreach (string s in retkey.GetSubKeyNames())
            {
                if (s == sr.GetRNum1("3"))
                {
                    is3 = true;
                }
                if (s == sr.GetRNum1("2"))
                {
                    is2 = true;
                }
            }
        }

        #endregion
        #region  保存、读取设置Ini

        /// <summary>
        /// Writes six color buttons as signed ARGB integers in section "color", then the grid
        /// header texts under "datacolumn" and their number under "datacolumncount". After that it
        /// records each control's state under its Name. The method calls itself for every
        /// container, so the color and column entries are written again on each nested call, with
        /// the same values.
        /// </summary>
        public void savetoini(Control cls, string iniFilePath)
        {
            INIClass mini = new INIClass(iniFilePath);
            mini.IniWriteValue("color", NormalIconColorButton8.Name, NormalIconColorButton8.BackColor.ToArgb().ToString());
            mini.IniWriteValue("color", NormalLabelColorbutton8.Name, NormalLabelColorbutton8.BackColor.ToArgb().ToString());
            mini.IniWriteValue("color", HiglightLabelColorbutton.Name, HiglightLabelColorbutton.BackColor.ToArgb().ToString());
            mini.IniWriteValue("color", HiglightIconColorButton.Name, HiglightIconColorButton.BackColor.ToArgb().ToString());
            mini.IniWriteValue("color", NormalLineColorButton8.Name, NormalLineColorButton8.BackColor.ToArgb().ToString());
            mini.IniWriteValue("color", HighLightLineColorbutton9.Name, HighLightLineColorbutton9.BackColor.ToArgb().ToString());

            // Trace: with three header texts, the keys "0", "1" and "2" hold the texts and "count"
            // holds 3. readfromini reads only this count back.
            for (int i = 0; i < DatagridViewHeadText.Count; i++)
            {
                mini.IniWriteValue("datacolumn", i.ToString(), DatagridViewHeadText[i].ToString());
            }
            mini.IniWriteValue("datacolumncount", "count", DatagridViewHeadText.Count.ToString());

            foreach (Control cm in cls.Controls)
            {
                // A NumericUpDown is itself a container with child controls, so it reaches this
                // branch and not the else. That is why its value is saved here after the recursion
                // into it.
                if (cm.HasChildren)
                {
                    savetoini(cm, iniFilePath);

                    if (cm.GetType() == typeof(NumericUpDown))
                    {
                        NumericUpDown numericupdown = cm as NumericUpDown;
                        mini.IniWriteValue("numberupdow", numericupdown.Name, numericupdown.Value.ToString());

                    }
                }
                else
                {
                    // GetType() == typeof(...) matches the exact type only. A subclass is not
                    // written, for example the TextBox-derived edit part inside a NumericUpDown.
                    // Controls are keyed by Name alone, so two controls with the same Name in
                    // different containers share one key, and the one visited last wins.
                    if (cm.GetType() == typeof(ComboBox))
                    {
                        ComboBox cb = cm as ComboBox;
                        // SelectedIndex is stored, not the text, so the entry is -1 when nothing
                        // is selected. The entry becomes stale if the item list changes before it
                        // is loaded.
                        mini.IniWriteValue("combox", cb.Name, cb.SelectedIndex.ToString());

                    }
                    if (cm.GetType() == typeof(TextBox))
                    {
                        TextBox txtb = cm as TextBox;
                        mini.IniWriteValue("textbox", txtb.Name, txtb.Text);
                    }
                    if (cm.GetType() == typeof(CheckedListBox))
                    {
                        // Checked positions are joined with a trailing comma. Trace: items 0 and 2
                        // checked gives "0,2,", and no checked items gives an empty string.
                        string itemchecklist = "";
                        CheckedListBox ckb = cm as CheckedListBox;
                        for (int i = 0; i < ckb.Items.Count; i++)
                        {
                            if (ckb.GetItemChecked(i))
                            {
                                itemchecklist = itemchecklist + i.ToString() + ",";
                            }
                        }
                        mini.IniWriteValue("checkedlistbox", ckb.Name, itemchecklist);
                    }
                }
            }
        }


        /// <summary>
        /// Reads back what savetoini wrote, in the same order: first the colors, then the column
        /// count, then the controls found by recursion. There is no error handling. Any value that
        /// Convert.ToInt32 or Convert.ToDecimal cannot parse throws a FormatException and stops the
        /// load part way, with the controls before it already changed.
        /// </summary>
        public void readfromini(Control cls, string iniFilePath1)
        {
            INIClass mini = new INIClass(iniFilePath1);

            NormalIconColorButton8.BackColor = Color.FromArgb(Convert.ToInt32(mini.IniReadValue("color", NormalIconColorButton8.Name)));
            NormalLabelColorbutton8.BackColor = Color.FromArgb(Convert.ToInt32(mini.IniReadValue("color", NormalLabelColorbutton8.Name)));
            HiglightLabelColorbutton.BackColor = Color.FromArgb(Convert.ToInt32(mini.IniReadValue("color", HiglightLabelColorbutton.Name)));
            HiglightIconColorButton.BackColor = Color.FromArgb(Convert.ToInt32(mini.IniReadValue("color", HiglightIconColorButton.Name)));
            NormalLineColorButton8.BackColor = Color.FromArgb(Convert.ToInt32(mini.IniReadValue("color", NormalLineColorButton8.Name)));
            HighLightLineColorbutton9.BackColor = Color.FromArgb(Convert.ToInt32(mini.IniReadValue("color", HighLightLineColorbutton9.Name)));

            // Only the count of header texts is restored here; the "datacolumn" texts themselves
            // are not read.
            columncount = Convert.ToInt32(mini.IniReadValue("datacolumncount", "count"));

            foreach (Control cm in cls.Controls)
            {
                if (cm.HasChildren)
                {
                    readfromini(cm, iniFilePath1);
                    if (cm.GetType() == typeof(NumericUpDown))
                    {
                        NumericUpDown numericupdown = cm as NumericUpDown;
                        // The Value setter throws ArgumentOutOfRangeException when the stored
                        // number lies outside the control's Minimum and Maximum at load time.
                        numericupdown.Value = Convert.ToDecimal(mini.IniReadValue("numberupdow", numericupdown.Name));

                    }
                }
                else
                {
                    if (cm.GetType() == typeof(ComboBox))
                    {
                        ComboBox cb = cm as ComboBox;
                        // -1 clears the selection. An index at or past the current item count
                        // throws ArgumentOutOfRangeException. Setting the index also raises
                        // SelectedIndexChanged, so any handler on that combo runs during loading.
                        cb.SelectedIndex = Convert.ToInt32(mini.IniReadValue("combox", cb.Name));

                    }
                    if (cm.GetType() == typeof(TextBox))
                    {
                        TextBox txtb = cm as TextBox;
                        txtb.Text = mini.IniReadValue("textbox", txtb.Name);

                    }
                    if (cm.GetType() == typeof(CheckedListBox))
                    {
                        CheckedListBox ckb = cm as CheckedListBox;
                        string[] str = null;
                        // Splitting "0,2," gives "0", "2" and an empty string. The empty entry
                        // matches no index, so the trailing comma does no harm.
                        str = mini.IniReadValue("checkedlistbox", ckb.Name).Split(',');
                        for (int i = 0; i < ckb.Items.Count; i++)
                        {
                            // Items in the saved set are checked and all others unchecked, so
                            // the loaded state matches the saved one.
                            if (str.Contains(i.ToString()))
                            {
                                ckb.SetItemChecked(i, true);
                            }
                            else
                            {
                                ckb.SetItemChecked(i, false);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Saves the state of the whole form, starting from this. Saving is open to everyone;
        /// loading in button7_Click is the part that checks cantuse.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {



            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {

                string ininame = saveFileDialog1.FileName;
                // The comparison ignores case, so "a.INI" is kept as it is. A
                // name with no extension gets ".ini" added.
                if (Path.GetExtension(ininame).ToLower() != ".ini")
                {
                    ininame = ininame + ".ini";
                }
                savetoini(this, ininame);
            }
        }
        private void button7_Click(object sender, EventArgs e)
        {
            if (cantuse)
            {
                MessageBox.Show("限止使用此功能,注册后才能使用");
                return;
            }
            // openFileDialog1 is shared with button9 (.dae) and button17 (.xls), so the filter
            // must be set again before each use.
            openFileDialog1.Filter = "ini文件|*.ini";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                readfromini(this, openFileDialog1.FileName);
            }
        }
        private void NormalLabelColorcomboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens the icon settings window without blocking and hands it this form through formaa1.
        /// NormalIcon is disabled so that more clicks do not open a second window.
        /// HiglightIcon_Click does the same for the highlight icon.
        /// </summary>
        private void NormalIcon_Click(object sender, EventArgs e)
        {
            KMLPOINTDIALOG.图标配制 tt = new KMLPOINTDIALOG.图标配制();
            tt.formaa1 = this;
            tt.Show();
            NormalIcon.Enabled = false;
        }
        private void HiglightIcon_Click(object sender, EventArgs e)
        {
            KMLPOINTDIALOG.图标配制 tt = new KMLPOINTDIALOG.图标配制();
            tt.formaa1 = this;
            tt.Show();
            HiglightIcon.Enabled = false;
        }
        /// <summary>
        /// The flag simply follows the check box; it is equivalent to IsShareIconMode =
        /// ShareIconCheckedBox.Checked.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (ShareIconCheckedBox.Checked)
                IsShareIconMode = true;
            else
                IsShareIconMode = false;
        }

        /// <summary>
        /// Each color button keeps its chosen color in its own BackColor, which is what savetoini
        /// writes and readfromini restores. Cancelling the dialog leaves the color unchanged. The
        /// next three handlers and the two line color handlers follow the same pattern.
        /// </summary>
        private void NormalLabelColorbutton8_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                NormalLabelColorbutton8.BackColor = colorDialog1.Color;
            }
        }
        private void NormalIconColorButton8_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                NormalIconColorButton8.BackColor = colorDialog1.Color;
            }
        }

        private void HiglightLabelColorbutton_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                HiglightLabelColorbutton.BackColor = colorDialog1.Color;
            }
        }

        private void HiglightIconColorButton_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                HiglightIconColorButton.BackColor = colorDialog1.Color;
            }
        }
        private void CreatModelButton_Click(object sender, EventArgs e)
        {
            if (cantuse)
            {
                MessageBox.Show("限止使用此功能,注册后才能使用");
                return;
            }
            // The work runs on a new thread, so the grid scan does not block the form. The thread
            // is set to STA because saveFileDialog1.ShowDialog is called from inside it, and the
            // common file dialogs throw ThreadStateException on a thread that is not STA.
            ThreadStart th = new ThreadStart(delegate()
                                       {
                                       try
                                       {
                                           // Disabling the button stops a second run from starting
                                           // while this one is still running. Both the normal path
                                           // and the catch path enable it again.
                                           CreatModelButton.Enabled = false;
                                           // Convert.ToInt32 throws FormatException for text that
                                           // is not a number, and the catch below reports it.
                                           TablehasLonStart = Convert.ToInt32(textBox1.Text);
                                           // The grid loop starts at LonLatStartRow - 1, which is
                                           // textBox6 minus 2. Trace: "3" gives LonLatStartRow 2,
                                           // so the first row index is 1. The text must be 2 or
                                           // more; "1" gives index -1, the grid indexer throws,
                                           // and the catch reports it.
                                           LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;
                                           // Each style field takes the SelectedIndex of its
                                           // combo, which is -1 when nothing is chosen. Of these
                                           // fields, only LongitudeColumn and LatitudeColumn are
                                           // used in the loop below.
                                           LongitudeColumn = LongitudeColumncomboBox1.SelectedIndex;
                                           LatitudeColumn = LatitudeColumncomboBox1.SelectedIndex;
                                           NormalIconColor = NormalIconColorcomboBox7.SelectedIndex;
                                           NormalIconScal = NormalIconScalcomboBox6.SelectedIndex;
                                           NormalIconHref = NormalIconHrefcomboBox5.SelectedIndex;

                                           HighlightIconColor = HighlightIconColorcomboBox9.SelectedIndex;
                                           HighlightIconScale = HighlightIconScalecomboBox8.SelectedIndex;
                                           HighlightIconHref = HighlightIconHrefcomboBox4.SelectedIndex;

                                           NormalLabelScal = NormalLabelScalcomboBox3.SelectedIndex;
                                           NormalLabelColor = NormalLabelColorcomboBox1.SelectedIndex;

                                           HighlightLabelScale = HighlightLabelScalecomboBox10.SelectedIndex;
                                           HighlightLabelColor = HighlightLabelColorcomboBox11.SelectedIndex;


                                           NormalLineColor = NormalLineColorcomboBox13.SelectedIndex;
                                           NormalLineScale = NormalLineScalecomboBox12.SelectedIndex;

                                           HighlightLineColor = HighlightLineColorcomboBox15.SelectedIndex;
                                           HighlightLineScale = HightlightLineScalecomboBox14.SelectedIndex;


                                           // The lists and the string accumulators are emptied so
                                           // that a second run does not carry anything over.
                                           // modelcollection in particular is built with +=.
                                           pointnamearray.Clear();

                                           pointdescriptionarray.Clear();

                                           pointpicturearray.Clear();

                                           description = "";
                                           yyfg = "";
                                           kmldata = "";

                                           IconSyle = "";
                                           modelcollection = "";

                                           plackname = "";

                                           // Each list gets the checked positions as strings.
                                           // Trace: items 1 and 3 checked adds "1" and "3".
                                           for (int i = 0; i < IconNameColumns.Items.Count; i++)
                                           {
                                               if (IconNameColumns.GetItemChecked(i))
                                               {
                                                   pointnamearray.Add(i.ToString());
                                               }
                                           }
                                           for (int i = 0; i < IconInnerTextColumns.Items.Count; i++)
                                           {
                                               if (IconInnerTextColumns.GetItemChecked(i))
                                               {
                                                   pointdescriptionarray.Add(i.ToString());
                                               }
                                           }
                                           for (int i = 0; i < IconInnerImageColumns.Items.Count; i++)
                                           {
                                               if (IconInnerImageColumns.GetItemChecked(i))
                                               {
                                                   pointpicturearray.Add(i.ToString());
                                               }
                                           }

                                           // A row is used only when its longitude cell holds
                                           // non-blank text and its model cell is not null; the
                                           // latitude cell is not tested. If no model column is
                                           // selected, the index is -1 and the indexer throws into
                                           // the catch.
                                           for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                                           {
                                               if (dataGridView1[LongitudeColumn, i].Value != null &&
                                                   (dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "") &&
                                                   dataGridView1[ModelColumnscomboBox1.SelectedIndex, i].Value != null
                                                   )
                                               {

                                                   // In shared mode every placemark points at the
                                                   // single .dae file chosen in button9. Otherwise the
                                                   // model path is the source folder joined with the
                                                   // file name taken from the row.
                                                   if (isShare3dModel)
                                                   {
                                                       modelforldertemp = ShareModePathtextBox2.Text;
                                                   }
                                                   else
                                                   {
                                                       // Trace: folder "D:\m" and cell "a.dae" give
                                                       // "D:\m\a.dae". A cell that already holds a rooted
                                                       // path is returned unchanged by Path.Combine.
                                                       modelforldertemp = Path.Combine(modelforlder, dataGridView1[ModelColumnscomboBox1.SelectedIndex, i].Value.ToString());
                                                   }

                                                   // The placemark name is creatpointname(i) with "模型"
                                                   // appended. Longitude and latitude are passed as the
                                                   // raw cell text, with no number check.
                                                   plackname = creatpointname(i);
                                                   modelcollection +=
                                                       km.creat3dplacemark(
                                                           plackname + "模型",
                                                           modelforldertemp,
                                                           dataGridView1[LongitudeColumn, i].Value.ToString(),
                                                           dataGridView1[LatitudeColumn, i].Value.ToString());



                                               }
                                           }



                                           // All rows are processed before this dialog appears, so
                                           // cancelling throws away the built placemarks and
                                           // writes nothing.
                                           if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                                           {

                                               string kmlname = saveFileDialog1.FileName;
                                               if (Path.GetExtension(kmlname).ToLower() != ".kml")
                                               {
                                                   kmlname = kmlname + ".kml";
                                               }

                                               // The document name is the chosen file name without
                                               // its extension, placed between km.modekmlhead and
                                               // "</name>", so the head must end inside an open
                                               // name element. Trace: choosing "C:\out\golf" writes
                                               // "C:\out\golf.kml" named "golf". WriteAllText
                                               // replaces any existing file.
                                               System.IO.File.WriteAllText(kmlname, km.modekmlhead + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + modelcollection + km.modekmlend);
                                           }
                                           CreatModelButton.Enabled = true;
                                       }
                                       catch (Exception ex)
                                       {
                                           // An exception left unhandled on this thread would end
                                           // the whole program: report it as a click on the form
                                           // would, and make the button usable again.
                                           MessageBox.Show(ex.Message);
                                           CreatModelButton.Enabled = true;
                                       }
                                       });
            // A new Thread is a foreground thread unless IsBackground is set, so the process keeps
            // running until this work ends, even after the form closes.
            Thread th1 = new Thread(th);
            th1.SetApartmentState(ApartmentState.STA);
            th1.Start();

        }


        /// <summary>
        /// The chosen folder is the base joined with each row's file name when shared-model mode is
        /// off.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                modelforlder = folderBrowserDialog1.SelectedPath;
                ModelSourceFoldertextBox2.Text = modelforlder;
            }
        }
        private void HighlightModeCheckedBox_CheckedChanged(object sender, EventArgs e)
        {
            if (HighlightModeCheckedBox.Checked)
                isHightlightMode = true;
            else
                isHightlightMode = false;
        }

        /// <summary>
        /// Only the text box is filled. CreatModelButton_Click reads ShareModePathtextBox2.Text
        /// when it runs, so a path typed in by hand is used just the same.
        /// </summary>
        private void button9_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = "dae模型|*.dae";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                ShareModePathtextBox2.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// The flag picks, per run, between the single shared .dae path and the per-row paths under
        /// modelforlder.
        /// </summary>
        private void ShareModelcheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (ShareModelcheckBox1.Checked)
            {
                isShare3dModel = true;
            }
            else
            {
                isShare3dModel = false;
            }
        }

        /// <summary>
        /// Checks every entry in IconNameColumns; button13 and button15 do the same for the text
        /// and image lists.
        /// </summary>
        private void button10_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < IconNameColumns.Items.Count; i++)
            {
                IconNameColumns.SetItemChecked(i, true);
            }
        }

        /// <summary>
        /// Flips each entry on its own. Trace: checked, unchecked, checked becomes unchecked,
        /// checked, unchecked. button12 and button14 do the same for the other two lists.
        /// </summary>
        private void button11_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < IconNameColumns.Items.Count; i++)
            {
                if (IconNameColumns.GetItemChecked(i))
                {
                    IconNameColumns.SetItemChecked(i, false);
                }
                else
                {
                    IconNameColumns.SetItemChecked(i, true);
                }
            }
        }

        private void button13_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < IconInnerTextColumns.Items.Count; i++)
            {
                IconInnerTextColumns.SetItemChecked(i, true);
            }
        }

        private void button12_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < IconInnerTextColumns.Items.Count; i++)
            {
                if (IconInnerTextColumns.GetItemChecked(i))
                {
                    IconInnerTextColumns.SetItemChecked(i, false);
                }
                else
                {
                    IconInnerTextColumns.SetItemChecked(i, true);
                }
            }
        }
        private void button15_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < IconInnerImageColumns.Items.Count; i++)
            {
                IconInnerImageColumns.SetItemChecked(i, true);
            }
        }

        private void button14_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < IconInnerImageColumns.Items.Count; i++)
            {
                if (IconInnerImageColumns.GetItemChecked(i))
                {
                    IconInnerImageColumns.SetItemChecked(i, false);
                }
                else
                {
                    IconInnerImageColumns.SetItemChecked(i, true);
                }
            }
        }

        /// <summary>
        /// Opens the About window without blocking, so the main form stays usable.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            KML处理专家.关于 t = new KML处理专家.关于();
            t.Show();
        }

        /// <summary>
        /// Runs on every change in both directions, so a registered user also sees the message when
        /// unchecking. For an unregistered user, setting Checked to false raises this event again
        /// from inside this call. That inner call runs the else branch before the outer call shows
        /// its own message.
        /// </summary>
        private void checkBox1_CheckedChanged_1(object sender, EventArgs e)
        {
            if (isreg)
            {
                MessageBox.Show("已经去除广告");
            }
            else
            {
                checkBox1.Checked = false;
                MessageBox.Show("无法去除广告，只有注册版本才能生成不带广告的kml文件");
            }
        }

        /// <summary>
        /// Radio buttons in one group raise CheckedChanged both on the one being checked and on the
        /// one being cleared, so each flag follows its own button. InSameRowradioButton2 and
        /// radioButton1isinsamexls work the same way.
        /// </summary>
        private void InSameColumnradioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (InSameColumnradioButton.Checked)
            {
                isSameColumn = true;
            }
            else
                isSameColumn = false;
        }

        private void InSameRowradioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (InSameRowradioButton2.Checked)
                isSameRow = true;
            else
                isSameRow = false;
        }

        private void radioButton1isinsamexls_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton1isinsamexls.Checked)
                isinsamexls = true;
            else
                isinsamexls = false;
        }

        private void button16_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                searthxlstokml(folderBrowserDialog1.SelectedPath);
            }

        }
        /// <summary>
        /// Goes depth-first: it handles the files in a folder before it descends into each
        /// subfolder. Only names ending in ".xls", in any letter case, are handled, so ".xlsx"
        /// files are skipped. GetFiles and GetDirectories throw for a folder that cannot be read,
        /// which stops the whole walk.
        /// </summary>
        public void searthxlstokml(string filefoldera)
        {
            DirectoryInfo theFolder = new DirectoryInfo(filefoldera);

            FileInfo[] xlsfiles = theFolder.GetFiles();

            foreach (FileInfo NextFile in xlsfiles)
            {

                if (NextFile.FullName.ToLower().EndsWith(".xls"))
                {
                    // openxls must load the workbook before any generator runs, because each
                    // generator for this file works on what was just loaded.
                    openxls(NextFile.FullName);
                    if (checkBox2.Checked)
                        createpoint(Path.ChangeExtension(NextFile.FullName, ".kml"));
                    if (isconnectotherline.Checked)
                        createbridge(Path.GetDirectoryName(NextFile.FullName));

                    if (checkBox4.Checked)
                        createlinesegment(Path.GetDirectoryName(NextFile.FullName) + "//" + Path.GetFileNameWithoutExtension(NextFile.FullName) + "线段.kml");

                    if (checkBox3.Checked)
                        creatline(Path.GetDirectoryName(NextFile.FullName) + "//" + Path.GetFileNameWithoutExtension(NextFile.FullName) + "线条.kml");

                    // xlscount is not reset here, so the button text shows a running total across
                    // every walk started in this run.
                    xlscount = xlscount + 1;
                    button16.Text = xlscount.ToString();

                }
            }

            DirectoryInfo[] dir = theFolder.GetDirectories();

            foreach (DirectoryInfo NextFolder in dir)
            {
                searthxlstokml(NextFolder.FullName);
            }


        }

        /// <summary>
        /// Loads one workbook and then fills targetexcelnamecomboBox1 with the grid's header texts
        /// in column order. A column whose header value is null makes ToString throw.
        /// </summary>
        private void button17_Click(object sender, EventArgs e)
        {
            listBox1.Items.Clear();
            openFileDialog1.Filter = "EXCEL文件|*.xls";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                filename = openFileDialog1.FileName;
                openxlsbuttonclic(filename);
                targetexcelnamecomboBox1.Items.Clear();
                for (int i = 0; i < dataGridView1.Columns.Count; i++)
                {
                    targetexcelnamecomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                }
            }
        }
        private void NormalLineColorButton8_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                NormalLineColorButton8.BackColor = colorDialog1.Color;
            }

        }
        private void HighLightLineColorbutton9_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                HighLightLineColorbutton9.BackColor = colorDialog1.Color;
            }
        }

        private void LatitudeColumncomboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        #region 多边形绘制


        /// <summary>
        /// Values are inserted verbatim. KML expects colors as aabbggrr hex text, so callers must
        /// pass that form already, for example "7f00ff00" for half-transparent green; the width is
        /// in pixels.
        /// </summary>
        public string creatpolygonStyle(string id, string linecolor, string linewidth, string polystylecolor)
        {
            return string.Format("<Style id=\"{0}\">" +
                                    "<LineStyle>" +
                                        "<color>{1}</color>" +
                                        "<width>{2}</width>" +
                                    "</LineStyle>" +
                                    "<PolyStyle>" +
                                        "<color>{3}</color>" +
                                    "</PolyStyle>" +
                                "</Style>", id, linecolor, linewidth, polystylecolor);
        }

        /// <summary>
        /// The "#" is added here, so styleurl must be the bare id used in creatpolygonStyle. The
        /// coordinates text goes in unchanged and must hold space-separated "lon,lat[,alt]" tuples.
        /// Under KML, the ring needs at least four tuples with the last equal to the first. Name
        /// and description are not escaped, so callers must escape "&amp;" and "&lt;".
        /// </summary>
        public string creatpolygonplacemark(string pname, string pdesc, string styleurl, string altmode, string coordnates)
        {
            return string.Format("<Placemark>" +
                                        "<name>{0}</name>" +
                                        "<description>{1}</description>" +
                                        "<styleUrl>#{2}</styleUrl>" +
                                        "<Polygon>" +
                                            "<extrude>1</extrude>" +
                                            "<tessellate>1</tessellate>" +
                                            "<altitudeMode>{3}</altitudeMode>" +
                                            "<outerBoundaryIs>" +
                                                "<LinearRing>" +
                                                    "<coordinates>" +
                                                        "{4}" +
                                                    "</coordinates>" +
                                                "</LinearRing>" +
                                            "</outerBoundaryIs>" +
                                        "</Polygon>" +
                                    "</Placemark>", pname, pdesc, styleurl, altmode, coordnates);
        }
        #endregion


        public void getcoordinatesfromgrid(DataGridView dgv, int row)
        {
        }




    }


}
