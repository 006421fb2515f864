/*
 * Turns the rows of dataGridView1 into KML text. It can build point placemarks with per-row or
 * shared icon styles, or line placemarks joined by column, by row or as one path. Each entry point
 * first copies the selected combo-box indices and text-box row numbers into shared form fields. It
 * then collects the checked column indices of the list boxes into pointnamearray,
 * pointdescriptionarray and pointpicturearray, and only then walks the grid, so the per-row work
 * sees the current selections. Placemark bodies and style blocks are built as separate strings and
 * joined at the end, styles first, between the kmlstartconname header and the closing Document and
 * kml tags. ToHexColor turns button background colours into colour strings for the shared styles,
 * and cameratonorth zeroes the heading and tilt of the camera read from ge.
 */
using System;
using System.Drawing;
using System.IO;
using System.Management;
using System.Windows.Forms;

namespace EXCEL转KML高级模式通用版本高尔夫
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Builds one placemark for each grid row that has longitude and latitude, collects their
        /// style blocks, and writes header, styles, placemarks and footer to savefilename, adding
        /// .kml when needed. isok is false while the work runs and becomes true only after the file
        /// is written, so an exception from a cell, a conversion or the write leaves it false.
        /// </summary>
        public void createpoint(string savefilename)
        {
            isok = false;
            // Shows the target path in the window title while the file is produced.
            this.Text = savefilename;
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            // textBox6 holds a 1-based row number, and the loop below subtracts one more. A value
            // of 3 gives LonLatStartRow 2, so the walk starts at grid index 1. Convert.ToInt32
            // throws on non-numeric text before any list is reset.
            LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;
            // Each column setting is a combo box's SelectedIndex used directly as a grid column
            // index, so the combo items must follow the grid's column order; -1 means nothing is
            // selected.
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
            // The selection lists and the text accumulators are reset so a later call does not
            // carry over names, descriptions or styles from an earlier one.
            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();
            targetexcellist.Clear();

            description = "";
            yyfg = "";
            kmldata = "";
            IconSyle = "";
            plackname = "";

            //点装载入队列数据
            for (int i = 0; i < IconNameColumns.Items.Count; i++)
            {
                // Checked items are stored as their index in string form. Those strings are later
                // turned back into numbers with Convert.ToInt32 and used as grid column indices,
                // so the list items must match the grid's column order.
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

            for (int i = 0; i < targetexcelname.Items.Count; i++)
            {
                if (targetexcelname.GetItemChecked(i))
                {
                    // Target file selections are stored the same way, by index as a string.
                    targetexcellist.Add(i.ToString());
                }
            }

            //装载源终点坐标

            if (isconnectotherline.Checked)
            {
                // When connecting to other files, this records the output file's base name and the
                // coordinates of the first data row. That row has index LonLatStartRow - 1, the
                // same row the walk below starts on. These lists are only appended to in this
                // method.
                firstxlsname.Add(Path.GetFileNameWithoutExtension(savefilename).Trim());
                firstlon.Add(dataGridView1[LongitudeColumn, LonLatStartRow - 1].Value.ToString().Trim());
                firstlat.Add(dataGridView1[LatitudeColumn, LonLatStartRow - 1].Value.ToString().Trim());
            }

            //生成数据
            for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
            { 
                //历遍寻找终点
                if (isconnectotherline.Checked)
                {
                    // A row whose target-name cell is filled records its own coordinates and the
                    // trimmed target name. Each such row adds one entry to startlon, startlat and
                    // xlsnametag, so the three lists stay aligned by position.
                    if ((dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value != null) && (dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value.ToString().Trim() != ""))
                    {
                        startlon.Add(dataGridView1[LongitudeColumn, i].Value.ToString());
                        startlat.Add(dataGridView1[LatitudeColumn, i].Value.ToString());
                        xlsnametag.Add(dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value.ToString().Trim());
                    }
                }

                //创建每一个坐标点信息
                if ((dataGridView1[LongitudeColumn, i].Value != null) && (dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "") && (dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != ""))
                {
                    plackname = creatpointname(i);
                    // yyfg is the style id this placemark refers to. It must equal the id of a
                    // style built below: the suffixed name given to creatzdyiconfrom in highlight
                    // mode, the normal-suffixed name otherwise, or the shared id ABC. If it does
                    // not match, the placemark points at a style that is not in the file.
                    if (!IsShareIconMode)
                    {
                        yyfg = (isHightlightMode == true) ? plackname + "号塔" : plackname + "号塔正常"; //有无高亮区分
                    }
                    else
                    {
                        yyfg = "ABC"; //共享模式特殊标记
                    }
                    // The placemark is assembled from the template fields conplacemarkname,
                    // condescriptiontxt, cadathead, cadatend, yyyy and qjzbsj. The row's name,
                    // picture, description, style id and coordinates go between them in this fixed
                    // order.
                    kmldata += conplacemarkname + plackname + condescriptiontxt;
                    //创建图标中部信息
                    for (int j = 0; j < pointdescriptionarray.Count; j++)
                    {
                        // Each checked description column adds its header text, a colon and the
                        // row's cell text wrapped in hr tags. With columns 2 and 5 checked, each
                        // placemark gets two such pieces in that order.
                        description += "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                    }

                    // The advertisement text is appended unless isreg is true and checkBox1 is
                    // checked; both other combinations add it.
                    if (!isreg)
                    {
                        description += System.Environment.NewLine + advertisement;
                    }
                    else if (!checkBox1.Checked)
                    {
                        description += System.Environment.NewLine + advertisement;
                    }

                    // Coordinates are written as longitude,latitude taken verbatim from the cells,
                    // with no altitude and no number parsing.
                    kmldata += cadathead + creatpointinnerpicture(i) + "<br>" + description + cadatend + yyfg + yyyy + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + qjzbsj;
                    // Clearing description here keeps one row's text from flowing into the next
                    // placemark.
                    description = "";

                    //创建非共享单个点数据
                    if (!IsShareIconMode)
                    {
                        if (isHightlightMode) //有高亮
                        {
                            // Highlight mode adds three pieces. The first is the text from
                            // creatzdyiconfrom under the plain suffixed name, which yyfg refers
                            // to. The other two are a normal and a highlight style, each under its
                            // own suffixed name and built from the normal and highlight cells.
                            IconSyle += creatzdyiconfrom(plackname + "号塔") + creatzdyplacemarkstyle(plackname + "号塔正常"
                        , dataGridView1[NormalIconColor, i].Value.ToString()
                        , dataGridView1[NormalIconScal, i].Value.ToString()
                        , dataGridView1[NormalIconHref, i].Value.ToString()
                        , dataGridView1[NormalLabelColor, i].Value.ToString()
                        , dataGridView1[NormalLabelScal, i].Value.ToString()) + creatzdyplacemarkstyle(plackname + "号塔高亮"
                        , dataGridView1[HighlightIconColor, i].Value.ToString()
                        , dataGridView1[HighlightIconScale, i].Value.ToString()
                        , dataGridView1[HighlightIconHref, i].Value.ToString()
                        , dataGridView1[HighlightLabelColor, i].Value.ToString()
                        , dataGridView1[HighlightLabelScale, i].Value.ToString());
                        }
                        else
                        {
                            IconSyle += creatzdyplacemarkstyle(plackname + "号塔正常"
                        , dataGridView1[NormalIconColor, i].Value.ToString()
                        , dataGridView1[NormalIconScal, i].Value.ToString()
                        , dataGridView1[NormalIconHref, i].Value.ToString()
                        , dataGridView1[NormalLabelColor, i].Value.ToString()
                        , dataGridView1[NormalLabelScal, i].Value.ToString());
                        }
                    }
                    //共享模式用用户指定图片和样式
                }


                // Shared mode replaces IconSyle with one block under id ABC, built from the
                // buttons, numeric boxes and icon images. It runs on every row, placemark or not,
                // and since it assigns rather than appends, the output holds one copy. If the walk
                // covers no rows, IconSyle stays empty.
                if (IsShareIconMode)
                {
                    if (isHightlightMode)
                    {
                        // The icon href passed in is the Tag of the icon's background image.
                        // NormalIcon, and HiglightIcon in highlight mode, must therefore have an
                        // image with a Tag set.
                        IconSyle = cr.creatpointarraystyle("ABC"
                        , ToHexColor(NormalIconColorButton8.BackColor)
                        , NormalIconScale.Value.ToString()
                        , NormalIcon.BackgroundImage.Tag.ToString()
                        , ToHexColor(NormalLabelColorbutton8.BackColor)
                        , NormalLabelScale.Value.ToString()
                        , ToHexColor(HiglightIconColorButton.BackColor)
                        , HiglightIconScal.Value.ToString()
                        , HiglightIcon.BackgroundImage.Tag.ToString()
                        , ToHexColor(HiglightLabelColorbutton.BackColor)
                        , HiglightLabelScal.Value.ToString());
                    }
                    else
                    {
                        IconSyle = cr.creatzdyplacemarkstyle("ABC"
                        , ToHexColor(NormalIconColorButton8.BackColor)
                        , NormalIconScale.Value.ToString()
                        , NormalIcon.BackgroundImage.Tag.ToString()
                        , ToHexColor(NormalLabelColorbutton8.BackColor)
                        , NormalLabelScale.Value.ToString());
                    }
                }

            }
            // The document name comes from saveFileDialog1.FileName, not from the savefilename
            // parameter, so it shows the file last chosen in that dialog. Style blocks come before
            // the placemarks that refer to them.
            kmldata = kmlstartconname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + IconSyle + kmldata + "</Document></kml>";

            // The extension check ignores case, so "a.KML" is kept as it is.
            if (Path.GetExtension(savefilename).ToLower() != ".kml")
                savefilename += ".kml";

            // WriteAllText creates the file or overwrites an existing one.
            File.WriteAllText(savefilename, kmldata);
            isok = true;
        }

        /// <summary>
        /// Runs the same selection and per-row placemark and style building as createpoint, but
        /// writes no file. It returns styles followed by placemarks, without the KML header, name
        /// or closing tags, so a caller can place the text inside a larger document. It does not
        /// record the first-row coordinates, though rows with a target name still append to
        /// startlon, startlat and xlsnametag. isok is cleared here and not set again in this
        /// method.
        /// </summary>
        public string createpointreturn()
        {
            isok = false;

            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            // Same conversion from a 1-based row number as in createpoint; the loop subtracts one
            // more.
            LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;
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
            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();
            targetexcellist.Clear();

            description = "";
            yyfg = "";
            kmldata = "";
            IconSyle = "";
            plackname = "";

            //点装载入队列数据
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

            for (int i = 0; i < targetexcelname.Items.Count; i++)
            {
                if (targetexcelname.GetItemChecked(i))
                {
                    targetexcellist.Add(i.ToString());
                }
            }


            //生成数据
            for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
            {
                //历遍寻找终点
                if (isconnectotherline.Checked)
                {
                    // Rows with a target name append their coordinates and name here too, keeping
                    // startlon, startlat and xlsnametag aligned.
                    if ((dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value != null) && (dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value.ToString().Trim() != ""))
                    {
                        startlon.Add(dataGridView1[LongitudeColumn, i].Value.ToString());
                        startlat.Add(dataGridView1[LatitudeColumn, i].Value.ToString());
                        xlsnametag.Add(dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value.ToString().Trim());
                    }
                }

                //创建每一个坐标点信息
                if ((dataGridView1[LongitudeColumn, i].Value != null) && (dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "") && (dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != ""))
                {
                    plackname = creatpointname(i);
                    if (!IsShareIconMode)
                    {
                        // The style id must match the ids of the styles built for this row below,
                        // as in createpoint.
                        yyfg = (isHightlightMode == true) ? plackname +"号塔" : plackname +"号塔正常"; //有无高亮区分
                    }
                    else
                    {
                        yyfg = "ABC"; //共享模式特殊标记
                    }
                    kmldata += conplacemarkname + plackname + condescriptiontxt;
                    //创建图标中部信息
                    for (int j = 0; j < pointdescriptionarray.Count; j++)
                    {
                        description += "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                    }

                    // Same advertisement rule as createpoint: it is left out only when isreg is
                    // true and checkBox1 is checked.
                    if (!isreg)
                    {
                        description +=  System.Environment.NewLine + advertisement;
                    }
                    else if (!checkBox1.Checked)
                    {
                        description +=  System.Environment.NewLine + advertisement;
                    }

                    kmldata += cadathead + creatpointinnerpicture(i) + "<br>" + description + cadatend + yyfg + yyyy + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + qjzbsj;
                    // As in createpoint, the next point's description starts from empty.
                    description = "";

                    //创建非共享单个点数据
                    if (!IsShareIconMode)
                    {
                        if (isHightlightMode) //有高亮
                        {
                            IconSyle += creatzdyiconfrom(plackname + "号塔") + creatzdyplacemarkstyle(plackname + "号塔正常"
                            , dataGridView1[NormalIconColor, i].Value.ToString()
                            , dataGridView1[NormalIconScal, i].Value.ToString()
                            , dataGridView1[NormalIconHref, i].Value.ToString()
                            , dataGridView1[NormalLabelColor, i].Value.ToString()
                            , dataGridView1[NormalLabelScal, i].Value.ToString()) + creatzdyplacemarkstyle(plackname + "号塔高亮"
                            , dataGridView1[HighlightIconColor, i].Value.ToString()
                            , dataGridView1[HighlightIconScale, i].Value.ToString()
                            , dataGridView1[HighlightIconHref, i].Value.ToString()
                            , dataGridView1[HighlightLabelColor, i].Value.ToString()
                            , dataGridView1[HighlightLabelScale, i].Value.ToString());
                        }
                        else
                        {
                            IconSyle += creatzdyplacemarkstyle(plackname + "号塔正常"
                            , dataGridView1[NormalIconColor, i].Value.ToString()
                            , dataGridView1[NormalIconScal, i].Value.ToString()
                            , dataGridView1[NormalIconHref, i].Value.ToString()
                            , dataGridView1[NormalLabelColor, i].Value.ToString()
                            , dataGridView1[NormalLabelScal, i].Value.ToString());
                        }
                    }
                    //共享模式用用户指定图片和样式
                }

                // In shared mode the single ABC style block is reassigned on each row, so the
                // returned text holds it once, ahead of all placemarks.
                if (IsShareIconMode)
                {
                if (isHightlightMode)
                    {
                    IconSyle = cr.creatpointarraystyle("ABC"
                    , ToHexColor(NormalIconColorButton8.BackColor)
                    , NormalIconScale.Value.ToString()
                    , NormalIcon.BackgroundImage.Tag.ToString()
                    , ToHexColor(NormalLabelColorbutton8.BackColor)
                    , NormalLabelScale.Value.ToString()
                    , ToHexColor(HiglightIconColorButton.BackColor)
                    , HiglightIconScal.Value.ToString()
                    , HiglightIcon.BackgroundImage.Tag.ToString()
                    , ToHexColor(HiglightLabelColorbutton.BackColor)
                    , HiglightLabelScal.Value.ToString());
                    }
                else
                    {
                    IconSyle = cr.creatzdyplacemarkstyle("ABC"
                    , ToHexColor(NormalIconColorButton8.BackColor)
                    , NormalIconScale.Value.ToString()
                    , NormalIcon.BackgroundImage.Tag.ToString()
                    , ToHexColor(NormalLabelColorbutton8.BackColor)
                    , NormalLabelScale.Value.ToString());
                    }
                }
    
            }
            // Styles come first, then placemarks; the caller supplies the document wrapper.
            return IconSyle + kmldata;
        }

        //转换色彩
        private string ToHexColor(System.Drawing.Color color)
        {
            // Builds an 8-digit hex string in KML's aabbggrr order, with alpha fixed at ff and
            // color.A ignored. Each channel is padded to two lowercase digits. For R 255, G 0, B
            // 128 the result is ff8000ff.
            string A = Convert.ToString(255, 16);
            if (A.Length == 1)
                A = "0" + A;
            string R = Convert.ToString(color.R, 16);
            if (R.Length == 1)
                R = "0" + R;
            string G = Convert.ToString(color.G, 16);
            if (G.Length == 1)
                G = "0" + G;
            string B = Convert.ToString(color.B, 16);
            if (B.Length == 1)
                B = "0" + B;
            // Blue comes before red because KML colours run alpha, blue, green, red. Returning
            // A+R+G+B would swap red and blue in the output.
            return A + B + G + R;
        }

        private void textBox20_TextChanged(object sender, EventArgs e)
        {

        }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }



        /// <summary>
        /// Builds line placemarks from the grid according to the layout flags isSameColumn,
        /// isinsamexls and isSameRow, and collects their style blocks. It then asks for a file and
        /// writes header, styles, lines and footer. The button is disabled while this runs and
        /// re-enabled at the end, so an exception before that leaves it disabled.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            button4.Enabled = false;
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;
            LongitudeColumn = LongitudeColumncomboBox1.SelectedIndex;
            LatitudeColumn = LatitudeColumncomboBox1.SelectedIndex;
            // The end-point columns, the height column, the coordinate column and the
            // altitude-mode column are read only in this handler.
            endLongitudeColumn = LongitudeColumncomboBox2.SelectedIndex;
            endLatitudeColumn = LatitudeColumncomboBox2.SelectedIndex;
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
            LineHight = comboBoxLineHight.SelectedIndex;
            LonLatColumn = comboBox1LonLatarray.SelectedIndex;
            LineHightMode = comboBox1LineMode.SelectedIndex;
            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();
            kmldata = "";
            linecolcet = "";
            linestyletxt = "";
            sameicon = true;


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
            // This local description hides the form field of the same name. It starts with the
            // advertisement text only when isreg is false.
            string description = "";

            if (!isreg)
            {
                description += advertisement;
            }
            // Each row's description starts again from this text.
            string startdescription = description;


            //若单excel格式，以列连接
            if (isSameColumn)
            {
                // Column layout joins consecutive rows into two-point segments. The bound RowCount
                // - 2 stops short of the final row: with 10 rows, i runs up to 7 and the last
                // segment joins rows 7 and 8.
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 2; i++)
                {
                    // The test checks row i's longitude for null and the next row's coordinates
                    // for blank text. A segment is written only when the next row has both
                    // coordinates.
                    if ((dataGridView1[LongitudeColumn, i].Value != null) && (dataGridView1[LongitudeColumn, i + 1].Value.ToString().Trim() != "") && (dataGridView1[LatitudeColumn, i + 1].Value.ToString().Trim() != ""))
                    {
                        // Each segment is named from both row names with a fixed connector between
                        // them and uses the shared lineshare style. Its altitude mode comes from
                        // LineModecomboBox1's text, and both ends get the same height from
                        // LineHightNumbericUpdown. kmldata holds one segment at a time and
                        // linecolcet collects them.
                        kmldata = conplacemarkname + creatpointname(i) + "到" + creatpointname(i + 1) + condescriptiontxt + description + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " + dataGridView1[LongitudeColumn, i + 1].Value.ToString() + "," + dataGridView1[LatitudeColumn, i + 1].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + lineplaceend;
                        linecolcet += kmldata;
                    }

                }
            }

            //若单excel格式，以行连接
            if (isinsamexls)
            {
                // Row layout turns each row with a non-blank LonLatColumn cell into one line. The
                // line's coordinates are that cell's text as written, and the line has its own
                // style.
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                {
                    if ((dataGridView1[LonLatColumn, i].Value != null) && (dataGridView1[LonLatColumn, i].Value.ToString().Trim() != ""))
                    {
                        for (int j = 0; j < pointdescriptionarray.Count; j++)
                        {
                            // Each checked description column is appended to the row's text.
                            description += "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                        }
                        // The style id linestyle plus the row index is also referenced by the
                        // placemark below, so both use the same i. Colours and widths come from
                        // the row's line setting columns.
                        linestyletxt += cr.creatlinearraystyle("linestyle" + i.ToString()
                        , dataGridView1[NormalLineColor, i].Value.ToString()
                        , dataGridView1[NormalLineScale, i].Value.ToString()
                        , dataGridView1[HighlightLineColor, i].Value.ToString()
                        , dataGridView1[HighlightLineScale, i].Value.ToString());

                        // Altitude mode comes from the row's LineHightMode column, not from the
                        // shared combo box used by the column layout.
                        kmldata = conplacemarkname + creatpointname(i) + condescriptiontxt + description + "</description><styleUrl>#linestyle" + i.ToString()
                        + conattiduemode + dataGridView1[LineHightMode, i].Value.ToString() + linemodend + dataGridView1[LonLatColumn, i].Value.ToString() + lineplaceend;

                    linecolcet += kmldata;
                    }
                    // Resetting to startdescription on every row, blank or not, keeps one row's
                    // description columns out of the next row's text. The advertisement prefix is
                    // kept.
                    description = startdescription;
                }
            }

            //若单excel格式，建立指定终点行的连接线
            if (isSameRow)
            {
                
                // This layout builds no lines in this handler; it only enables timer1 to tick
                // every 4000 ms. The file below is written from linecolcet as it stands when the
                // dialog is confirmed.
                timer1.Interval = 4000;
                timer1.Enabled = true;
            }


            // The shared "lineshare" style is added after any per-row line styles built above.
            if (isSameColumn || isSameRow)
            {
                // Colours come from the buttons' background colours through ToHexColor, and widths
                // come from the numeric boxes.
                linestyletxt += cr.creatlinearraystyle("lineshare"
                            , ToHexColor(NormalLineColorButton8.BackColor)
                            , NormalLineScalnumericUpDown6.Value.ToString()
                            , ToHexColor(HighLightLineColorbutton9.BackColor)
                            , HighlighLineScalnumericUpDown8.Value.ToString());
            }

            // Cancelling the dialog discards the built text and writes nothing; the button is
            // still re-enabled.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {

                string savefilename = saveFileDialog1.FileName;
                if (Path.GetExtension(savefilename).ToLower() != ".kml")
                    savefilename += ".kml";

                // The document name uses the chosen file name without its extension, while the
                // written path may have .kml appended.
                File.WriteAllText(savefilename, kmlstartconname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + linestyletxt + linecolcet + "</Document></kml>");
            }
            button4.Enabled = true;
        }

        /// <summary>
        /// Writes savefilename as one KML line placemark that passes through every grid row with
        /// both coordinates, in grid order. The line uses a single style block under id ABC, built
        /// from the line colour buttons and width boxes. Unlike button5_Click, it shows no dialog
        /// and has no registration check. The placemark name comes from saveFileDialog1.FileName,
        /// while the document name comes from the path actually written.
        /// </summary>
        public void creatline(string savefilename)
        {
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;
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

            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();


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

            kmldata = "";
            linecolcet = "";
            linestyletxt = "";
            string locations = "";
            string description = "";

            // Only the advertisement goes into the description, and only when isreg is false; no
            // grid columns are added.
            if (!isreg)
            {
                description += advertisement;
            }

            // The walk stops before the last grid row. Each kept row adds lon,lat,height and a
            // line break: a row holding 120.1 and 30.2 with a height of 10 adds 120.1,30.2,10
            // followed by CR LF. All points share the same height.
            for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 1; i++)
            {
                if ((dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "") && (dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != ""))
                {
                    locations += dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                }
            }

            // The id ABC here must match the styleUrl written into the placemark below.
            linestyletxt = cr.creatlinearraystyle("ABC"
                        , ToHexColor(NormalLineColorButton8.BackColor)
                        , NormalLineScalnumericUpDown6.Value.ToString()
                        , ToHexColor(HighLightLineColorbutton9.BackColor)
                        , HighlighLineScalnumericUpDown8.Value.ToString());
            // Altitude mode comes from LineModecomboBox1's text, and the whole coordinate list
            // goes into one LineString.
            kmldata = conplacemarkname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + condescriptiontxt + description + "</description><styleUrl>#ABC</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend + locations + lineplaceend;

            string savefilenam = savefilename;
            if (Path.GetExtension(savefilenam).ToLower() != ".kml")
                savefilenam += ".kml";

             // Header, style, the single placemark and footer are written in one call, creating or
             // overwriting the file.
             File.WriteAllText(savefilenam, kmlstartconname + Path.GetFileNameWithoutExtension(savefilenam) + "</name>" + linestyletxt + kmldata + "</Document></kml>");
        }

        /// <summary>
        /// Interactive version of creatline. When cantuse is set it shows a message and stops;
        /// otherwise it builds the same single path, asks for a file and writes it. The button is
        /// disabled during the work, and cancelling the dialog writes nothing.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            // The check comes before the button is disabled, so the early return leaves the button
            // usable.
            if(cantuse) {
               MessageBox.Show("限止使用此功能,注册后才能使用");
               return;
            }
            button5.Enabled = false;
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;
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
            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();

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

            kmldata = "";
            linecolcet = "";
            linestyletxt = "";
            string locations = "";
            string description = "";

            if (!isreg)
            {
                description += advertisement;
            }

            // Same row walk as creatline: it stops before the last grid row, keeps rows whose
            // coordinate cells are non-blank, and gives every point the same height.
            for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 1; i++)
            {
                if ((dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "") && (dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != ""))
                {
                    locations += dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                }
            }
            // The style is built before the dialog opens, so it uses the button and numeric box
            // values as they are at the click.
            linestyletxt = cr.creatlinearraystyle("ABC"
                        , ToHexColor(NormalLineColorButton8.BackColor)
                        , NormalLineScalnumericUpDown6.Value.ToString()
                        , ToHexColor(HighLightLineColorbutton9.BackColor)
                        , HighlighLineScalnumericUpDown8.Value.ToString());

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The placemark is built only after a file is chosen, because its name is the
                // chosen file's base name.
                kmldata = conplacemarkname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + condescriptiontxt + description + "</description><styleUrl>#ABC</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend + locations + lineplaceend;

               string savefilename = saveFileDialog1.FileName;
               if (Path.GetExtension(savefilename).ToLower() != ".kml")
                   savefilename += ".kml";

               // The header name is taken from the dialog's file name, while the path written may
               // have .kml appended.
               File.WriteAllText(savefilename, kmlstartconname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + linestyletxt + kmldata + "</Document></kml>");
            }
            button5.Enabled = true;
        }

        /// <summary>
        /// Sets Azimuth and Tilt to 0 on the camera read from ge with argument 0, then passes it
        /// back to ge.SetCamera with the argument 5. Other camera properties keep the values that
        /// were read.
        /// </summary>
        public void cameratonorth()
        {
            camera = ge.GetCamera(0);
            camera.Azimuth = 0;
            camera.Tilt = 0;
            ge.SetCamera(camera, 5);
        }
    }
}
