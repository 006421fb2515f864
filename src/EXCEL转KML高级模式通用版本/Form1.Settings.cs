/*
 * Saves and restores the form's settings through an INI file, builds a zipped KMZ of 3D model
 * placemarks from grid rows, and handles the buttons, check boxes and color pickers that set the
 * form's shared fields. savetoini and readfromini walk the control tree recursively. Each writes
 * or reads fixed colors, icon tags and header data, then visits each child control by its exact
 * type. button17_Click loads a spreadsheet or CSV into dataGridView1, appends a "无" column and
 * fills the column pickers with the headers, selecting that last column; it also rebuilds
 * DatagridViewHeadText, which savetoini stores. CreatModelButton_Click reads the pickers into
 * fields, collects placemark text and model paths, writes a KML, zips it with the models and
 * deletes the KML. The folder searches recurse through subdirectories, opening each matching file
 * and calling the enabled generators in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EXCEL转KML高级模式通用版本
{
    public partial class Form1 : Form
    {
        //保存界面上所有控件到指定的ini文件
        public void savetoini(Control cls, string iniFilePath)
        {
            // These fixed writes come before the control loop, so every recursive call, one per
            // container control, repeats them with the same values.
            读取EXCEL.INIClass inifile = new 读取EXCEL.INIClass(iniFilePath);
            // Colors are stored as signed ARGB integers from ToArgb. For example, opaque red
            // (0xFFFF0000) is written as the text -65536, and readfromini turns it back with
            // Convert.ToInt32 and Color.FromArgb.
            inifile.IniWriteValue("color", NormalIconColorButton8.Name, NormalIconColorButton8.BackColor.ToArgb().ToString());
            inifile.IniWriteValue("color", NormalLabelColorbutton8.Name, NormalLabelColorbutton8.BackColor.ToArgb().ToString());
            inifile.IniWriteValue("color", HiglightLabelColorbutton.Name, HiglightLabelColorbutton.BackColor.ToArgb().ToString());
            inifile.IniWriteValue("color", HiglightIconColorButton.Name, HiglightIconColorButton.BackColor.ToArgb().ToString());
            inifile.IniWriteValue("color", NormalLineColorButton8.Name, NormalLineColorButton8.BackColor.ToArgb().ToString());
            inifile.IniWriteValue("color", HighLightLineColorbutton9.Name, HighLightLineColorbutton9.BackColor.ToArgb().ToString());
            // Both background images must exist and carry a Tag here, or the ToString call throws.
            // readfromini splits this tag on '/' and uses its last two parts to reload the image.
            inifile.IniWriteValue("normalicon", "tag", NormalIcon.BackgroundImage.Tag.ToString());//tag
            inifile.IniWriteValue("higlighticon", "tag", HiglightIcon.BackgroundImage.Tag.ToString());
            // Headers go under keys "0", "1", … in the datacolumn section, and their number goes
            // under a separate key. With three headers, keys 0 to 2 are written and count is 3.
            // readfromini reads that count into columncount.
            for (int x = 0; x < DatagridViewHeadText.Count; x++)
            {
                      inifile.IniWriteValue("datacolumn",x.ToString(), DatagridViewHeadText[x].ToString());
            }
            inifile.IniWriteValue("datacolumncount", "count", DatagridViewHeadText.Count.ToString());

            // Controls with children are recursed into first. A NumericUpDown has child controls
            // of its own, so it is saved in that branch. Leaf controls are matched by exact type,
            // so a subclass of ComboBox, TextBox and so on is not saved.
            foreach (Control ctl in cls.Controls)
            {

                // xx starts at 0 for each control visited, so the test below is true for every
                // ComboBox. Each one rewrites comboxcount and the comboxtext keys with its own
                // items.
                int xx = 0;
                if (ctl.HasChildren)//如果当前控件含有子控件
                {
                    savetoini(ctl, iniFilePath);
                    // Value is written with ToString under the current culture, and readfromini
                    // parses it with Convert.ToDecimal under the same culture.
                    if (ctl.GetType() == typeof(NumericUpDown))
                    {


                        NumericUpDown myctl = ctl as NumericUpDown;
                        inifile.IniWriteValue("numberupdow", myctl.Name, myctl.Value.ToString());

                    }
                }
                else
                {

                    if (ctl.GetType() == typeof(ComboBox))
                    {
                        ComboBox myctl = ctl as ComboBox;
                        // SelectedIndex is stored as is, so a box with no selection writes -1.
                        inifile.IniWriteValue("combox", myctl.Name, myctl.SelectedIndex.ToString());
                        if (xx == 0)
                        {
                            inifile.IniWriteValue("comboxcount","count",myctl.Items.Count.ToString());
                            for (int j = 0; j < myctl.Items.Count; j++)
                            {
                                inifile.IniWriteValue("comboxtext",j.ToString(), myctl.Items[j].ToString());
                            }
                        }
                        xx++;


                    }
                    if (ctl.GetType() == typeof(TextBox))
                    {
                        TextBox myctl = ctl as TextBox;
                        // The text is written unchanged under the control's Name, so two TextBoxes
                        // with the same Name share one key.
                        inifile.IniWriteValue("textbox", myctl.Name, myctl.Text);

                    }
                    if (ctl.GetType() == typeof(CheckedListBox))
                    {
                        // Checked item indexes are joined with a trailing comma. With items 0 and
                        // 2 checked, the result is "0,2,". readfromini splits this on ',' and
                        // tests membership, so the empty last piece never matches an index. With
                        // nothing checked, an empty string is written.
                        string strxx = "";
                        CheckedListBox myctl = ctl as CheckedListBox;
                        for (int j = 0; j < myctl.Items.Count; j++)
                        {
                            if (myctl.GetItemChecked(j))
                            {

                                strxx += j.ToString() + ",";
                            }
                        }
                       
                        inifile.IniWriteValue("checkedlistbox", myctl.Name, strxx);

                    }
                    if (ctl.GetType() == typeof(CheckBox))
                    {
                        CheckBox myctl = ctl as CheckBox;
                        // Only checked boxes write a value. readfromini treats anything other than
                        // "true" as unchecked.
                        if (myctl.Checked)
                        {
                            inifile.IniWriteValue("checkbox", myctl.Name, "true");
                        }

                    }
                }
            }
        }

        //从指定的ini文件中读取界面上所有的控件内容
        public void readfromini(Control cls, string iniFilePath1)
        {
            // The file should come from savetoini. Each color value must parse as an integer, or
            // Convert.ToInt32 throws and the rest of the load stops.
            读取EXCEL.INIClass inifile = new 读取EXCEL.INIClass(iniFilePath1);
             NormalIconColorButton8.BackColor = Color.FromArgb(Convert.ToInt32(inifile.IniReadValue("color",NormalIconColorButton8.Name)));
             NormalLabelColorbutton8.BackColor = Color.FromArgb(Convert.ToInt32(inifile.IniReadValue("color", NormalLabelColorbutton8.Name)));
             HiglightLabelColorbutton.BackColor = Color.FromArgb(Convert.ToInt32(inifile.IniReadValue("color", HiglightLabelColorbutton.Name)));
             HiglightIconColorButton.BackColor = Color.FromArgb(Convert.ToInt32(inifile.IniReadValue("color", HiglightIconColorButton.Name)));
             NormalLineColorButton8.BackColor = Color.FromArgb(Convert.ToInt32(inifile.IniReadValue("color", NormalLineColorButton8.Name)));
             HighLightLineColorbutton9.BackColor = Color.FromArgb(Convert.ToInt32(inifile.IniReadValue("color", HighLightLineColorbutton9.Name)));
             // The Tag is set on the current image so it can be split below. The image is then
             // replaced by one loaded from the startup folder's icon directory, which gets the same Tag.
             NormalIcon.BackgroundImage.Tag=inifile.IniReadValue("normalicon", "tag");
             HiglightIcon.BackgroundImage.Tag=inifile.IniReadValue("higlighticon", "tag");
             // Only the last two pieces of the tag are used, as subfolder and file name under the
             // startup folder's 图标 directory. For example, a tag "x/y/sub/pin.png" loads
             // StartupPath\图标\sub\pin.png. A tag with fewer than two pieces makes the index
             // negative and throws.
             string[] normaliconurl = NormalIcon.BackgroundImage.Tag.ToString().Split(new char[] { '/' });
             NormalIcon.BackgroundImage = Image.FromFile(Path.Combine(Application.StartupPath, "图标", normaliconurl[normaliconurl.Length - 2], normaliconurl[normaliconurl.Length - 1]));
             // Splitting and rejoining on the same separator rebuilds the exact tag that was read,
             // so a later save writes it back unchanged.
             NormalIcon.BackgroundImage.Tag = string.Join("/", normaliconurl);
             string[] higliticonurl = HiglightIcon.BackgroundImage.Tag.ToString().Split(new char[] { '/' });
             HiglightIcon.BackgroundImage = Image.FromFile(Path.Combine(Application.StartupPath, "图标", higliticonurl[higliticonurl.Length - 2], higliticonurl[higliticonurl.Length - 1]));
             HiglightIcon.BackgroundImage.Tag = string.Join("/", higliticonurl);
            // columncount sets how many comboxtext entries each ComboBox and CheckedListBox
            // receives below.
            columncount=Convert.ToInt32(inifile.IniReadValue("datacolumncount","count"));
            // The traversal mirrors savetoini: containers are recursed into, NumericUpDown is
            // restored in the container branch, and leaf controls are matched by exact type.
            foreach (Control ctl in cls.Controls)
            {

                if (ctl.HasChildren)//如果当前控件含有子控件
                {
                    readfromini(ctl, iniFilePath1);
                    if (ctl.GetType() == typeof(NumericUpDown))
                    {
                        NumericUpDown myctl = ctl as NumericUpDown;
                        // A value outside the control's Minimum to Maximum range makes the Value
                        // setter throw ArgumentOutOfRangeException.
                        myctl.Value = Convert.ToDecimal(inifile.IniReadValue("numberupdow", myctl.Name));
                    }
                }
                else
                {
                   
                    if (ctl.GetType() == typeof(ComboBox))
                    {
                        ComboBox myctl = ctl as ComboBox;
                        // Every ComboBox is rebuilt from the same shared comboxtext list, so all
                        // of them end up with identical items whatever they held before.
                        myctl.Items.Clear();
                        for (int j = 0; j < columncount; j++)
                        {
                            myctl.Items.Add(inifile.IniReadValue("comboxtext",j.ToString()));
                        }
                        // Clear leaves the box unselected. The stored index is restored only when
                        // there are at least two items. The index must be -1 or within the item
                        // range, or the setter throws.
                        if (myctl.Items.Count > 1)
                        {
                            myctl.SelectedIndex =Convert.ToInt32(inifile.IniReadValue("combox",myctl.Name));
                        }

                    }
                    if (ctl.GetType() == typeof(TextBox))
                    {
                        TextBox myctl = ctl as TextBox;
                        myctl.Text =inifile.IniReadValue("textbox",myctl.Name);

                    }
                    if (ctl.GetType() == typeof(CheckedListBox))
                    {
                        CheckedListBox myctl = ctl as CheckedListBox;
                        // The CheckedListBox also takes its items from comboxtext, then re-checks
                        // the stored indexes. Stored indexes at or beyond the item count are
                        // ignored because the loop runs over the items.
                        myctl.Items.Clear();
                        for (int j = 0; j < columncount; j++)
                        {
                            myctl.Items.Add(inifile.IniReadValue("comboxtext", j.ToString()));
                        }
                        string[] indexlist;
                        indexlist =inifile.IniReadValue("checkedlistbox", myctl.Name).Split(new char[] { ',' });
                        for (int j = 0; j < myctl.Items.Count; j++)
                        {
                            if (indexlist.Contains(j.ToString()))
                            {
                                myctl.SetItemChecked(j, true);
                            }
                        }

                    }
                    if (ctl.GetType() == typeof(CheckBox))
                    {
                        CheckBox myctl = ctl as CheckBox;
                        // The box is set in both directions, so a box that was checked before the
                        // load becomes unchecked unless the file says "true".
                        if (inifile.IniReadValue("checkbox", myctl.Name) == "true")
                        {

                            myctl.Checked = true;

                        }
                        else
                        {
                            myctl.Checked = false;
                        }

                    }
                }
            }
        }
        #region 保存配置按钮，用于保存界面上所有配置
        /// <summary>
        /// The walk starts at the form itself, so every control on it is visited.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            saveFileDialog1.Filter = "INI配置文件|*.ini";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string ss = saveFileDialog1.FileName;
                // ".ini" is appended only when the extension, compared ignoring case, differs.
                // "cfg" becomes "cfg.ini", while "cfg.INI" is kept as is.
                if (Path.GetExtension(ss).ToLower() != ".ini")
                {
                    ss += ".ini";
                }
                   savetoini(this, ss);
            }
        }
        #endregion

        #region 读取配置按钮，用于读取上次保存的配置
        private void button7_Click(object sender, EventArgs e)
        {
            // When cantuse is set, loading stops with a message. The save handler above has no
            // such check.
            if (cantuse)
            {
                MessageBox.Show("限止使用此功能,注册后才能使用");
                return;
            }
            openFileDialog1.Filter = "ini文件|*.ini";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {

                string ss = openFileDialog1.FileName;


                // Any exception from a malformed or partial file propagates out of this handler,
                // and controls already restored keep their new values.
                readfromini(this,ss);
            }
        }
        #endregion
        private void NormalLabelColorcomboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        #region 选择正常图标按钮，弹出图标配制窗体用于选择图标
        /// <summary>
        /// The picker dialog gets this form through forma1 and is shown modeless. The icon button
        /// is disabled so it cannot open a second dialog, and nothing in this handler enables it
        /// again.
        /// </summary>
        private void NormalIcon_Click(object sender, EventArgs e)
        {
            //点击后弹出图标选择菜单--KMLPOINTDIALOG.图标配制
            KMLPOINTDIALOG.图标配制  f1 = new KMLPOINTDIALOG.图标配制();
            f1.forma1 = this;
            f1.Text = "正常显示时的图标";
            f1.Show();

            NormalIcon.Enabled = false;
        }
        #endregion
        #region 选择高亮图标按钮，弹出图标配制窗体用于选择图标
        /// <summary>
        /// Same flow as the normal icon, but the form is passed through forma4 and HiglightIcon is
        /// the button disabled.
        /// </summary>
        private void HiglightIcon_Click(object sender, EventArgs e)
        {
            //点击后弹出图标选择菜单--KMLPOINTDIALOG.图标配制
            KMLPOINTDIALOG.图标配制 f4 = new KMLPOINTDIALOG.图标配制();
            f4.forma4 = this;
            f4.Text = "高亮显示时的图标";
            f4.Show();

            HiglightIcon.Enabled = false;
        }
        #endregion

        #region 共用模式启用勾选框
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The result is the same as assigning ShareIconCheckedBox.Checked to IsShareIconMode,
            // whichever box raised the event.
            if (ShareIconCheckedBox.Checked)
            {
                IsShareIconMode = true;
            }
            else
            {
                IsShareIconMode = false;
            }
        }
        #endregion
        #region 正常模式时的标注颜色选择
        /// <summary>
        /// The chosen color is kept only in the button's BackColor. savetoini persists it from
        /// there, and cancelling the dialog keeps the old color.
        /// </summary>
        private void NormalLabelColorbutton8_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                NormalLabelColorbutton8.BackColor = colorDialog1.Color;
            }
        }
        #endregion
        #region 正常模式时的图标颜色选择
        /// <summary>
        /// As with the label color, the icon color lives in this button's BackColor and is saved
        /// under the button's Name.
        /// </summary>
        private void NormalIconColorButton8_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                NormalIconColorButton8.BackColor = colorDialog1.Color;
            }
        }
        #endregion
        #region 高亮模式时的标注颜色选择
        /// <summary>
        /// Cancelling the dialog leaves the highlight label color unchanged.
        /// </summary>
        private void HiglightLabelColorbutton_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                HiglightLabelColorbutton.BackColor = colorDialog1.Color;
            }
        }
        #endregion
        /// <summary>
        /// The highlight icon color is stored only in this button's BackColor and is saved by
        /// savetoini.
        /// </summary>
        private void HiglightIconColorButton_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                HiglightIconColorButton.BackColor = colorDialog1.Color;
            }
        }
        #region 生成3d图标模型按钮按下，生成kml文件
        private void CreatModelButton_Click(object sender, EventArgs e)
        {


            // This check runs before the button is disabled, so returning here leaves the button
            // usable.
            if (cantuse)
            {
                MessageBox.Show("限止使用此功能,注册后才能使用");
                return;
            }
            // The button is disabled before the try block, so the finally block below is the only
            // place that enables it again.
            CreatModelButton.Enabled = false;
            try
            {
            // Both boxes must hold integers, or Convert.ToInt32 throws out of the handler. For
            // example, textBox6 holding "3" sets LonLatStartRow to 2.
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;

            // Each index is -1 when nothing is selected. After a file is opened it defaults to the
            // appended "无" column.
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
            HighlightLabelColor= HighlightLabelColorcomboBox11.SelectedIndex;

            NormalLineColor= NormalLineColorcomboBox13.SelectedIndex;
            NormalLineScale = NormalLineScalecomboBox12.SelectedIndex;
            HighlightLineColor= HighlightLineColorcomboBox15.SelectedIndex;
            HighlightLineScale= HightlightLineScalecomboBox14.SelectedIndex;

            // The lists and accumulated strings are emptied so that a second run does not carry
            // placemarks or model paths from the first. modelist collects the model paths and, at
            // the end, the KML path.
            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();



            
            description = "";
            yyfg = "";
            kmldata = "";
            IconSyle = "";
            plackname = "";
            modelcollection = "";
            modelist.Clear();



                // Checked column indexes are stored as strings. Checking columns 0 and 3 adds "0"
                // and "3". These lists are filled before the row loop that calls creatpointname.
                for (int k = 0; k < IconNameColumns.Items.Count; k++)
                {
                    if (IconNameColumns.GetItemChecked(k))
                    {
                        pointnamearray.Add(k.ToString());
                    }
                }
                for (int m = 0; m < IconInnerTextColumns.Items.Count; m++)
                {
                    if (IconInnerTextColumns.GetItemChecked(m))
                    {
                        pointdescriptionarray.Add(m.ToString());
                    }
                 
                }
                for (int n = 0; n < IconInnerImageColumns.Items.Count; n++)
                {
                    if (IconInnerImageColumns.GetItemChecked(n))
                    {
                        pointpicturearray.Add(n.ToString());
                    }

                }



            





                // A row is used only when its longitude cell is non-empty and, unless one model is
                // shared, its model cell is non-empty. Other rows are skipped silently.
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                {
                    // The first row read is LonLatStartRow - 1, which is two below the number
                    // typed in textBox6. Typing 3 starts at grid index 1, and a typed value below
                    // 2 gives a negative index that the cell indexer rejects.
                    if (dataGridView1[LongitudeColumn, i].Value != null)
                    {
                        // Convert.ToString turns a null model cell into "", so a missing value
                        // counts as empty. When one model is shared, the || short-circuits and the
                        // model cell is not read.
                        if (dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "" && (isShare3dModel || Convert.ToString(dataGridView1[ModelColumnscomboBox1.SelectedIndex, i].Value).Trim() != ""))
                        {

                            if (isShare3dModel)
                            { 
                                // In shared mode, the placemark refers only to the .dae file name.
                                // The full path is added to modelist once, however many rows use
                                // it.
                                modelforldertemp = Path.GetFileName(ShareModePathtextBox2.Text);
                                if (!modelist.Contains(ShareModePathtextBox2.Text))
                                {
                                    modelist.Add(ShareModePathtextBox2.Text);
                                }

                            }
                            else
                            {
                                // The cell names a folder under modelforlder, and that full folder
                                // path is added to modelist once. The placemark gets only the last
                                // segment: root "…\m" with cell "tower" adds "…\m\tower" and
                                // passes "tower".
                                modelforldertemp = Path.Combine(modelforlder, dataGridView1[ModelColumnscomboBox1.SelectedIndex, i].Value.ToString());//这是一个模型的目录
                                if (!modelist.Contains(modelforldertemp))
                                {
                                    modelist.Add(modelforldertemp);
                                }
                                modelforldertemp = Path.GetFileName(modelforldertemp);
                            }


                            // Each placemark's name is creatpointname's result for this row with
                            // "模型" appended.
                            plackname = creatpointname(i);
                            // Longitude and latitude cells are passed as text unless the
                            // degrees–minutes box is checked. In that case PTKdmf2d is used first
                            // if its box is checked, then RTKdmf2d, otherwise dmf2d.
                            if (!checkBox5DMS.Checked)
                            {
                                modelcollection += km.creat3dplacemark(plackname + "模型", modelforldertemp, dataGridView1[LongitudeColumn, i].Value.ToString(), dataGridView1[LatitudeColumn,i].Value.ToString());
                            }
                            else
                            { //当处理的是PTK生成时的度分形式时，调用PTKdmf2d转换类，当处理的是RTK时的度分形式时，则使用RTKdmf2d转换   
                                if (PTKcheckBox5.Checked)
                                {
                                    modelcollection += km.creat3dplacemark(plackname + "模型", modelforldertemp, PTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()), PTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()));
                                }
                                else if(RTKcheckBox5.Checked)
                                {
                                    modelcollection += km.creat3dplacemark(plackname + "模型", modelforldertemp, RTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()), RTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()));
                                }
                                else
                                {
                                    modelcollection += km.creat3dplacemark(plackname + "模型", modelforldertemp, dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()), dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()));
                                
                                }
                            }
                        }
                        
                    }
                }

                string kmlfullname=null;
                saveFileDialog1.Filter = "KML文件|*.kml";
                // Cancelling skips writing, and the collected placemarks are dropped because the
                // next run clears them.
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                   kmlfullname = saveFileDialog1.FileName;
                    // The extension test ignores case, so "site.KML" is kept, while "site" becomes
                    // "site.kml".
                    if (Path.GetExtension(kmlfullname).ToLower() != ".kml")
                    {
                        kmlfullname += ".kml";
                    }


                    // The document title comes from the dialog's name without extension, placed
                    // before a literal closing name tag. For example, "site.txt" gives the title
                    // "site" but the file "site.txt.kml".
                    string newkml = km.modekmlhead + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + modelcollection + km.modekmlend;

                    File.WriteAllText(kmlfullname, newkml);
                    // The KML path is added last so the archive holds it alongside every collected
                    // model path, all placed at the archive root by the empty directory argument.
                    modelist.Add(kmlfullname);
                    Ionic.Zip.ZipFile zipf = new Ionic.Zip.ZipFile();
                    IEnumerable<string> filenames = modelist.OfType<string>();
                    zipf.AddFiles(filenames, "");
                    // The archive is written next to the KML with the extension changed to .kmz.
                    // The KML is deleted only after a successful save, so an exception here leaves
                    // it on disk.
                    zipf.Save(Path.ChangeExtension(kmlfullname, ".kmz"));
                    File.Delete(kmlfullname);//删除kml文件

                    
                }
            }
            finally
            {
                // The button is re-enabled whether or not the save dialog was confirmed, and also
                // when a step above fails.
                CreatModelButton.Enabled = true;
            }
        }
        #endregion


        private void button8_Click(object sender, EventArgs e)//选择模型根目录的文件夹
        {
           if( folderBrowserDialog1.ShowDialog()== DialogResult.OK)
            {
                // This folder is the base that per-row model cell values are combined with when
                // models are not shared.
                modelforlder=folderBrowserDialog1.SelectedPath;
                ModelSourceFoldertextBox2.Text = modelforlder;
            }
        }

        private void HighlightModeCheckedBox_CheckedChanged(object sender, EventArgs e)//是否在高亮模式时使用另一个3d模型
        {
            // isHightlightMode simply follows the box's Checked state.
            if (HighlightModeCheckedBox.Checked)
            {
                isHightlightMode = true;
            }
            else
            {
                isHightlightMode = false;
            }
        }

        private void button9_Click(object sender, EventArgs e)//共用3d模型的模型路径
        {
            // The chosen path is read from ShareModePathtextBox2 in the row loop when
            // isShare3dModel is set.
            openFileDialog1.Filter = "dae模型|*.dae";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                ShareModePathtextBox2.Text = openFileDialog1.FileName;
            }
        }
        private void ShareModelcheckBox1_CheckedChanged(object sender, EventArgs e)//是否共用一个3d模型
        {
            // isShare3dModel decides whether rows need a model cell and which path goes into
            // modelist.
            if (ShareModelcheckBox1.Checked)
            {
                isShare3dModel = true;
            }
            else
            {
                isShare3dModel = false;
            }
        }
        #region 按钮全选图标名称需要保留哪些列的信息
        private void button10_Click(object sender, EventArgs e)
        {
             // Checks every item. With no file loaded the list is empty and nothing happens.
             for (int i = 0; i < IconNameColumns.Items.Count; i++)
             {
                          IconNameColumns.SetItemChecked(i, true);
             }
        }
        #endregion
        #region 按钮反选图标名称需要保留哪些列的信息
        private void button11_Click(object sender, EventArgs e)
        {
             // Inverts each item: with items 0 and 2 of four checked, items 1 and 3 end up
             // checked.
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
        #endregion
        #region 按钮全选图标文字描述中需要保留哪些列的信息
        private void button13_Click(object sender, EventArgs e)
        {
            // Checks every description column.
            for (int i = 0; i < IconInnerTextColumns.Items.Count; i++)
            {
                IconInnerTextColumns.SetItemChecked(i, true);
            }
        }
        #endregion
        #region 按钮反选图标文字描述中需要保留哪些列的信息
        private void button12_Click(object sender, EventArgs e)
        {
            // Inverts each description column's check, item by item.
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
        #endregion
        #region 按钮全选图标图片描述中需要保留哪些列的信息
        private void button15_Click(object sender, EventArgs e)
        {
            // Checks every picture column.
            for (int i = 0; i < IconInnerImageColumns.Items.Count; i++)
            {
                IconInnerImageColumns.SetItemChecked(i, true);
            }
        }
        #endregion
        #region 按钮反选图标图片描述中需要保留哪些列的信息
        private void button14_Click(object sender, EventArgs e)
        {
            // Inverts each picture column's check, item by item.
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
        #endregion

        private void button1_Click_1(object sender, EventArgs e)
        {
            // A new modeless window is created on each click, so repeated clicks open several.
            KML处理专家.关于 f = new KML处理专家.关于();
            f.Show();
        }

        private void checkBox1_CheckedChanged_1(object sender, EventArgs e)
        {
            // Every change to the box runs this handler, including unchecking. When isreg is
            // false, the box is forced back to unchecked before the message is shown.
            if (isreg)
            {
                MessageBox.Show("已经去除广告");
            }
            else
            {
                 checkBox1.Checked=false;                
                 MessageBox.Show("无法去除广告，只有注册版本才能生成不带广告的kml文件");
            }
     
        }
        #region 按照列高度投影
        private void InSameColumnradioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Each flag follows only its own radio button's Checked state.
            if (InSameColumnradioButton.Checked)
            {
                isSameColumn = true;
            }
            else
            {
                isSameColumn = false;
            }
        }
        #endregion
        #region 按照列高度及名称相同投影
        private void InSameColumnradioButtonAndName_CheckedChanged(object sender, EventArgs e)
        {
            // isSameColumAndName follows this button alone.
            if (InSameColumnradioButtonAndName.Checked)
            {
                isSameColumAndName = true;
            }
            else
            {
                isSameColumAndName = false;
            }
        }
        #endregion
        #region 按照行高度投影
        private void InSameRowradioButton2_CheckedChanged(object sender, EventArgs e)//投影高度从一行中的某列获取
        {
            // isSameRow follows this button alone.
            if (InSameRowradioButton2.Checked)
            {
                isSameRow = true;
            }
            else
            {
                isSameRow = false;
            }
        }
        #endregion

        #region 是否在同一个xls中
        private void radioButton1isinsamexls_CheckedChanged(object sender, EventArgs e)
        {
            // isinsamexls follows this button alone.
            if (radioButton1isinsamexls.Checked)
            {
                isinsamexls = true;
            }
            else
            {
                isinsamexls = false;
            }
        }
        #endregion

        #region 开始转换按钮
        private void button16_Click(object sender, EventArgs e)
        {           
           
            // The chosen folder goes to the CSV search. searthxlstokml is not called from this
            // handler.
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                searthcsvtokml(folderBrowserDialog1.SelectedPath);
           }

        }
        #endregion

        #region 查找XLS文件并执行转换
        public void searthxlstokml(string filefoldera)
        {
            // The search is depth-first: files in this folder are handled before any subfolder is
            // visited. xlscount keeps counting across calls and is shown on button16.
            DirectoryInfo dir = new DirectoryInfo(filefoldera);        //dir存储着指定路径下的信息 

            FileInfo[] files = dir.GetFiles();                    //将文件存储在FileInfo中 
            foreach (FileInfo file in files)
            {
                // Lowercasing before EndsWith makes "A.XLS" match, while ".xlsx" does not.
                if (file.FullName.ToLower().EndsWith(".xls"))
                {
                    // openxls loads the file before the generators run, so each generator works on
                    // this file's data.
                    openxls(file.FullName);
                    if (checkBox2.Checked)
                    {
                        createpoint(Path.ChangeExtension(file.FullName, ".kml"));
                     }
                    if (isconnectotherline.Checked)
                    {
                        createbridge(Path.GetDirectoryName(file.FullName));


                    }
                    if (checkBox4.Checked)
                    {
                        // For "a.xls" in folder d, the segment file is d + "//" + "a线段.kml", and
                        // the line file is named the same way with 线条.
                        createlinesegment(Path.GetDirectoryName(file.FullName) + "//" + Path.GetFileNameWithoutExtension(file.FullName) + "线段" + ".kml");
                    }
                    if (checkBox3.Checked)
                    {
                        creatline(Path.GetDirectoryName(file.FullName) + "//" + Path.GetFileNameWithoutExtension(file.FullName) + "线条" + ".kml");
                    }
                    xlscount++;
                    button16.Text = xlscount.ToString();
                }
            }
            DirectoryInfo[] subdir = dir.GetDirectories();         //用于遍历子目录 
            foreach (DirectoryInfo d in subdir)
            {
                searthxlstokml(d.FullName);
            }
        }
        #endregion

         #region 查找CSV文件并执行转换
        public void searthcsvtokml(string filefoldera)
        {
            // Same flow as the XLS search, but it opens files ending in ".csv" with opencsv and
            // shares the same xlscount.
            DirectoryInfo dir = new DirectoryInfo(filefoldera);        //dir存储着指定路径下的信息 

            FileInfo[] files = dir.GetFiles();                    //将文件存储在FileInfo中 
            foreach (FileInfo file in files)
            {
                if (file.FullName.ToLower().EndsWith(".csv"))
                {
                    // opencsv loads the file before the enabled generators run, in the same order
                    // as the XLS search.
                    opencsv(file.FullName);
                    if (checkBox2.Checked)
                    {
                        createpoint(Path.ChangeExtension(file.FullName, ".kml"));
                    }
                    if (isconnectotherline.Checked)
                    {
                        createbridge(Path.GetDirectoryName(file.FullName));


                    }
                    if (checkBox4.Checked)
                    {
                        // Output names follow the XLS search: the base name plus 线段 or 线条 and
                        // ".kml", in the CSV's folder.
                        createlinesegment(Path.GetDirectoryName(file.FullName) + "//" + Path.GetFileNameWithoutExtension(file.FullName) + "线段" + ".kml");
                    }
                    if (checkBox3.Checked)
                    {
                        creatline(Path.GetDirectoryName(file.FullName) + "//" + Path.GetFileNameWithoutExtension(file.FullName) + "线条" + ".kml");
                    }
                    xlscount++;
                    button16.Text = xlscount.ToString();
                }
            }
            DirectoryInfo[] subdir = dir.GetDirectories();         //用于遍历子目录 
            foreach (DirectoryInfo d in subdir)
            {
                searthcsvtokml(d.FullName);
            }
        }
        #endregion
        #region 打开EXCEL（.'xls'或者'csv'）按钮
        private void button17_Click(object sender, EventArgs e)
        {
            // listBox1 is cleared even if the dialog is then cancelled.
            listBox1.Items.Clear();

             
                openFileDialog1.Filter = "EXCEL文件|*.xls|CSV文件|*.csv";

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    filename = openFileDialog1.FileName;

                    // The extension check ignores case, as the folder search does.
                    if (filename.ToLower().EndsWith(".xls"))
                    {
                        // The XLS or CSV loader is expected to set dataGridView1.DataSource to a
                        // DataTable, since the "无" column is then added through that cast.
                        GetDataFromExcelWithAppointSheetName(filename);//读入datatable1
                    }
                    else if(filename.ToLower().EndsWith(".csv"))
                    {
                        GetDataSetFromCSV(Directory.GetParent(filename).ToString(), Path.GetFileName(filename));//读入datatable2
                    }



                     ((DataTable)dataGridView1.DataSource).Columns.Add("无");

                // Every picker is emptied before being refilled from the headers, so opening
                // another file does not add to the old lists.
                NormalIconScalcomboBox6.Items.Clear();
                NormalIconColorcomboBox7.Items.Clear();
                NormalIconHrefcomboBox5.Items.Clear();
                NormalLabelColorcomboBox1.Items.Clear();
                NormalLabelScalcomboBox3.Items.Clear();
                NormalLineColorcomboBox13.Items.Clear();
                NormalLineColorcomboBox13.Items.Clear();
                NormalLineScalecomboBox12.Items.Clear();

                HighlightIconColorcomboBox9.Items.Clear();
                HighlightIconHrefcomboBox4.Items.Clear();
                HighlightIconScalecomboBox8.Items.Clear();
                HighlightLabelColorcomboBox11.Items.Clear();
                HighlightLabelScalecomboBox10.Items.Clear();
                HighlightLineColorcomboBox15.Items.Clear();
                HightlightLineScalecomboBox14.Items.Clear();

                targetexcelnamecomboBox1.Items.Clear();
                LatitudeColumncomboBox1.Items.Clear();
                LongitudeColumncomboBox1.Items.Clear();
                LatitudeColumncomboBox2.Items.Clear();
                LongitudeColumncomboBox2.Items.Clear();

                IconNameColumns.Items.Clear();
                IconInnerTextColumns.Items.Clear();
                IconInnerImageColumns.Items.Clear();

                ModelColumnscomboBox1.Items.Clear();


           // DatagridViewHeadText is rebuilt from the grid headers, which include the appended
           // column. A five-column source gives six headers, with index 5 being "无". savetoini
           // stores this list.
           DatagridViewHeadText.Clear();
           for (int i = 0; i < dataGridView1.Columns.Count; i++)
           {
                DatagridViewHeadText.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalIconScalcomboBox6.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalIconColorcomboBox7.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalIconHrefcomboBox5.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalLabelColorcomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalLabelScalcomboBox3.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalLineColorcomboBox13.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalLineScalecomboBox12.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                HighlightIconColorcomboBox9.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HighlightIconHrefcomboBox4.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HighlightIconScalecomboBox8.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HighlightLabelColorcomboBox11.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HighlightLabelScalecomboBox10.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HighlightLineColorcomboBox15.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HightlightLineScalecomboBox14.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                targetexcelnamecomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                LatitudeColumncomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                LongitudeColumncomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                LatitudeColumncomboBox2.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                LongitudeColumncomboBox2.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());


                IconNameColumns.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                IconInnerTextColumns.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                IconInnerImageColumns.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());//显示标注的描述中加载图片


                ModelColumnscomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());


            }
           



           





            // Count - 1 selects the appended "无" column in each picker. With six columns, that is
            // index 5. The second latitude and longitude pickers and targetexcelnamecomboBox1 are
            // filled but not given a selection here.
            LatitudeColumncomboBox1.SelectedIndex = dataGridView1.Columns.Count - 1;
            LongitudeColumncomboBox1.SelectedIndex =  dataGridView1.Columns.Count - 1;
            NormalIconColorcomboBox7.SelectedIndex =dataGridView1.Columns.Count - 1;
            NormalIconHrefcomboBox5.SelectedIndex =dataGridView1.Columns.Count - 1;
            NormalIconScalcomboBox6.SelectedIndex =dataGridView1.Columns.Count - 1;
            NormalLabelColorcomboBox1.SelectedIndex =dataGridView1.Columns.Count - 1;
            NormalLabelScalcomboBox3.SelectedIndex = dataGridView1.Columns.Count - 1;


            HighlightIconColorcomboBox9.SelectedIndex = dataGridView1.Columns.Count - 1;
            HighlightIconHrefcomboBox4.SelectedIndex = dataGridView1.Columns.Count - 1;
            HighlightIconScalecomboBox8.SelectedIndex = dataGridView1.Columns.Count - 1;
            HighlightLabelColorcomboBox11.SelectedIndex = dataGridView1.Columns.Count - 1;
            HighlightLabelScalecomboBox10.SelectedIndex = dataGridView1.Columns.Count - 1;

            NormalLineColorcomboBox13.SelectedIndex = dataGridView1.Columns.Count - 1;
            NormalLineScalecomboBox12.SelectedIndex = dataGridView1.Columns.Count - 1;

            HighlightLineColorcomboBox15.SelectedIndex = dataGridView1.Columns.Count - 1;
            HightlightLineScalecomboBox14.SelectedIndex = dataGridView1.Columns.Count - 1;
            ModelColumnscomboBox1.SelectedIndex = dataGridView1.Columns.Count - 1;
            // The line, polygon and sector pickers list the same headers, "无" selected.
            foreach (ComboBox cb in new ComboBox[] { comboBox1LonLatarray, comboBoxLineHight, comboBox1LineMode, comboBox1PolygonName, comboBox1PolygonDes, comboBox2PolygonOuter, comboBox3PolygonOutColor, comboBox4PolygonAltitude, comboBox5PolyonLineWidth, comboBox6PolorFillColor, comboBox1半径, comboBox2高度, comboBox3方向角, comboBox4半功率角, comboBox5倾角 })
            {
                cb.Items.Clear();
                for (int i = 0; i < dataGridView1.Columns.Count; i++) cb.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                // Items.Count - 1 equals the column count minus one, so these pickers also default
                // to the appended column.
                cb.SelectedIndex = cb.Items.Count - 1;
            }

           
               
                // The flag is set only after a confirmed dialog. Cancelling leaves it and the
                // pickers as they were.
                isXlsFileOpen = true;
            }

        }
        #endregion
        #region 正常模式时的线条颜色选择
        private void NormalLineColorButton8_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                // The line color lives in the button's BackColor, and savetoini stores it from
                // there.
                NormalLineColorButton8.BackColor = colorDialog1.Color;
            }
        }
        #endregion
        #region 高亮模式时的线条颜色选择
        private void HighLightLineColorbutton9_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                // Cancelling the dialog keeps the previous highlight line color.
                HighLightLineColorbutton9.BackColor = colorDialog1.Color;
            }
        }
        #endregion

        private void LatitudeColumncomboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        public string creatpolygonStyle(string id, string linecolor, string linewidth,string polystylecolor)
        {
            // Values are inserted unescaped, so text containing < or & must already be
            // XML-escaped. KML colors are hexadecimal in aabbggrr order: "ff0000ff" is opaque red.
            return string.Format("<Style id=\"{0}\"><LineStyle><color>{1}</color><width>{2}</width></LineStyle><PolyStyle><color>{3}</color></PolyStyle></Style>", id, linecolor, linewidth, polystylecolor);
        }
        public string creatpolygonplacemark(string pname, string pdesc,string styleurl,string altmode, string coordnates)//polystylecolor十六进制颜色值
        {
            // styleurl gets "#" prepended, so pass the bare id given to creatpolygonStyle: id "p1"
            // becomes "#p1". coordnates goes into the outer LinearRing as whitespace-separated
            // lon,lat[,alt] tuples, closed by repeating the first point. extrude and tessellate
            // are always 1.
            return string.Format("<Placemark><name>{0}</name><description>{1}</description><styleUrl>#{2}</styleUrl><Polygon><extrude>1</extrude><tessellate>1</tessellate><altitudeMode>{3}</altitudeMode><outerBoundaryIs><LinearRing><coordinates>{4}</coordinates></LinearRing></outerBoundaryIs></Polygon></Placemark>", pname, pdesc, styleurl, altmode, coordnates);
        
        }
    }
}
