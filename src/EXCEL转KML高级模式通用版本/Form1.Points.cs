/*
 * Turns the rows of dataGridView1 into KML point placemarks, reading every setting from the form's
 * controls on each call. createpoint and createpointreturn follow the same per-row path. They pick
 * rows from the start-row box and skip rows without coordinates. For each remaining row they build
 * the placemark's name, description and coordinates, and collect icon and label styles either once
 * per point or as one shared set named "ABC". Both build their text in shared Form1 fields
 * (kmldata, IconSyle, description and the column-index lists), which each call resets first.
 * createpoint wraps the result in a KML document and writes it to disk; createpointreturn returns
 * the styles and placemarks as a bare fragment. ToHexColor turns a form colour into KML's aabbggrr
 * text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using System.Data.OleDb;
using GMap.NET;
using System.Drawing.Drawing2D;


namespace EXCEL转KML高级模式通用版本
{
public partial class Form1 : System.Windows.Forms.Form
{

        /// <summary>
        /// Builds the whole KML document from the grid and writes it to savefilename. The window
        /// title shows the target path while it runs, and isok becomes true only once the write has
        /// finished.
        /// </summary>
        public void createpoint(string savefilename)
        {
            isok = false;
            this.Text = savefilename;
            TablehasLonStart = Convert.ToInt32(this.textBox1.Text);//表格第几行存在经纬度数据
            // The box holds a 1-based row number, and the loop below subtracts one more. For
            // example, "3" gives LonLatStartRow 2, and the first row read is grid index 1.
            // Non-numeric text makes Convert.ToInt32 throw before anything is reset.
            LonLatStartRow = Convert.ToInt32(this.textBox6.Text) - 1;
            LongitudeColumn = this.LongitudeColumncomboBox1.SelectedIndex;//第几个列为经度(编号系统为0为第一列)
            LatitudeColumn = this.LatitudeColumncomboBox1.SelectedIndex;//第几个列为纬度(编号系统为0为第一列)
            // Each SelectedIndex kept here is later used directly as a dataGridView1 column index,
            // unless the matching combo shows "无".
            NormalIconColor = this.NormalIconColorcomboBox7.SelectedIndex;
            NormalIconScal = this.NormalIconScalcomboBox6.SelectedIndex;
            NormalIconHref = this.NormalIconHrefcomboBox5.SelectedIndex;
            HighlightIconColor = this.HighlightIconColorcomboBox9.SelectedIndex;
            HighlightIconScale = this.HighlightIconScalecomboBox8.SelectedIndex;
            HighlightIconHref = this.HighlightIconHrefcomboBox4.SelectedIndex;
            NormalLabelScal = this.NormalLabelScalcomboBox3.SelectedIndex;
            NormalLabelColor = this.NormalLabelColorcomboBox1.SelectedIndex;
            HighlightLabelScale = this.HighlightLabelScalecomboBox10.SelectedIndex;
            HighlightLabelColor = this.HighlightLabelColorcomboBox11.SelectedIndex;
            NormalLineColor = this.NormalLineColorcomboBox13.SelectedIndex;
            NormalLineScale = this.NormalLineScalecomboBox12.SelectedIndex;
            HighlightLineColor = this.HighlightLineColorcomboBox15.SelectedIndex;
            HighlightLineScale = this.HightlightLineScalecomboBox14.SelectedIndex;
    

            // The index lists are rebuilt from the current checks on every call; without the
            // Clear, columns checked in an earlier run would still be used.
            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();
            targetexcellist.Clear();
            // These fields are built by appending, so they must start empty; otherwise text from a
            // previous run would be written again.
            this.description = "";
            this.yyfg = "";
            this.kmldata = "";
            this.IconSyle = "";
            this.plackname = "";


            // The position of each checked item is stored as text and later turned back into a
            // column number with Convert.ToInt32. The list items must therefore stay in the same
            // order as the grid columns.
            for (int i = 0; i < this.IconNameColumns.Items.Count; i++)
            {
                if (this.IconNameColumns.GetItemChecked(i))
                {
                    pointnamearray.Add(i.ToString());

                }
            }
            for (int i = 0; i < this.IconInnerTextColumns.Items.Count; i++)
            {
                if (this.IconInnerTextColumns.GetItemChecked(i))
                {
                    pointdescriptionarray.Add(i.ToString());

                }
            }
            for (int i = 0; i < this.IconInnerImageColumns.Items.Count; i++)
            {
                if (this.IconInnerImageColumns.GetItemChecked(i))
                {
                    pointpicturearray.Add(i.ToString());

                }
            }
            for (int i = 0; i < this.targetexcelname.Items.Count; i++)
            {
                if (this.targetexcelname.GetItemChecked(i))
                {
                    targetexcellist.Add(i.ToString());

                }
            }
            // firstxlsname, firstlon and firstlat are not cleared here, so each call with line
            // linking checked adds one more entry. The first data row must hold values in both
            // coordinate columns.
            if (isconnectotherline.Checked)
            {
                firstxlsname.Add(Path.GetFileNameWithoutExtension(savefilename).Trim());
                firstlon.Add(dataGridView1[LongitudeColumn, LonLatStartRow - 1].Value.ToString().Trim());
                firstlat.Add(dataGridView1[LatitudeColumn, LonLatStartRow - 1].Value.ToString().Trim());
            }

            // Runs to the last grid row. Rows before the start row are never read, even if they
            // hold coordinates.
            for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
            {
                // When line linking is on, any row whose target-name cell is not blank adds its
                // raw coordinates and trimmed name to startlon, startlat and xlsnametag. These
                // lists are not cleared in this method, so they grow across calls.
                if (isconnectotherline.Checked && dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value != null && dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value.ToString().Trim() != "")
                {
                    startlon.Add(dataGridView1[LongitudeColumn, i].Value.ToString());
                    startlat.Add(dataGridView1[LatitudeColumn, i].Value.ToString());
                    xlsnametag.Add(dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value.ToString().Trim());

                }
                // Only rows with a non-blank longitude and latitude become placemarks. A row with
                // an empty longitude produces neither a placemark nor a per-point style.
                if (dataGridView1[LongitudeColumn, i].Value != null && dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != "")
                {
                    this.plackname = creatpointname(i);
                    // The style reference must match the style ids built below. In highlight mode
                    // it is name+"号塔" (the id passed to creatzdyiconfrom); otherwise it is
                    // name+"号塔正常". In shared mode it is "ABC", the name of the single shared
                    // style.
                    if (!IsShareIconMode) { if (isHightlightMode) { this.yyfg = this.plackname + "号塔"; } else { this.yyfg = this.plackname + "号塔正常"; } }
                    else
                    {

                        yyfg = "ABC";
                    }
                    // Both buffers get the same placemark opening. kmldata is written to the file,
                    // while kmldata2 differs only in its picture helper and is never reset in this
                    // method, so it keeps text from earlier calls.
                    this.kmldata = this.kmldata + conplacemarkname + plackname + condescriptiontxt;
                    kmldata2 = kmldata2 + conplacemarkname + plackname + condescriptiontxt;
                    // Each checked description column adds one header:value pair. For example, a
                    // column headed 高度 with cell 30 adds "<hr>高度:30</hr>".
                    for (int j = 0; j < pointdescriptionarray.Count; j++)
                    {
                        this.description = this.description + "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                    }
                    #region  是否显示广告
                    // The advertisement is left out only when isreg is true and checkBox1 is
                    // checked; every other combination appends it after a line break.
                    if (!isreg ) { this.description = this.description + Environment.NewLine + advertisement; } else { if (!this.checkBox1.Checked) { this.description = this.description + Environment.NewLine + advertisement; } }
                    #endregion 
                    // Only one conversion applies, in the order DMS, PTK, RTK, then the cell text
                    // as it is, even when several boxes are checked. The pair is always written
                    // longitude first, as KML coordinates require.
                    if (this.checkBox5DMS.Checked)
                    {
                        this.kmldata = this.kmldata + cadathead + creatpointinnerpictureforkmz(i) + "<br>" + this.description + cadatend + this.yyfg + yyyy + dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + qjzbsj;
                        kmldata2 = kmldata2 + cadathead + creatpointinnerpicture(i) + "<br>" + this.description + cadatend + this.yyfg + yyyy + dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + qjzbsj;
                    }
                    else
                    {
                        if (this.PTKcheckBox5.Checked)
                        {
                            this.kmldata = this.kmldata + cadathead + creatpointinnerpictureforkmz(i) + "<br>" + this.description + cadatend + this.yyfg + yyyy + PTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + PTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + qjzbsj;
                            kmldata2 = kmldata2 + cadathead + creatpointinnerpicture(i) + "<br>" + this.description + cadatend + this.yyfg + yyyy + PTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + PTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + qjzbsj;
                        }
                        else
                        {
                            if (this.RTKcheckBox5.Checked)
                            {
                                this.kmldata = this.kmldata + cadathead + creatpointinnerpictureforkmz(i) + "<br>" + this.description + cadatend + this.yyfg + yyyy + RTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + RTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + qjzbsj;
                                kmldata2 = kmldata2 + cadathead + creatpointinnerpicture(i) + "<br>" + this.description + cadatend + this.yyfg + yyyy + RTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + RTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + qjzbsj;
                            }
                            else
                            {
                               
                                this.kmldata = this.kmldata + cadathead + creatpointinnerpictureforkmz(i) + "<br>" + this.description + cadatend + this.yyfg + yyyy + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + qjzbsj;
                                kmldata2 = kmldata2 + cadathead + creatpointinnerpicture(i) + "<br>" + this.description + cadatend + this.yyfg + yyyy + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + qjzbsj;
                            }
                        }
                    }

                    // The description is built by appending, so without this reset each placemark
                    // would also carry the text of every earlier row.
                    this.description = "";
                    // "无" means the value comes from the form control. Any other choice reads this
                    // row's cell in the chosen column and uses its text unconverted, so a
                    // column-based colour must already be in KML colour form.
                    if (this.NormalIconColorcomboBox7.Text == "无") { this.NormalIconColord = ToHexColor(this.NormalIconColorButton8.BackColor); } else { this.NormalIconColord = dataGridView1[NormalIconColor, i].Value.ToString(); }
                    if (this.NormalIconScalcomboBox6.Text == "无") { this.NormalIconScald = this.NormalIconScale.Value.ToString(); } else { this.NormalIconScald = dataGridView1[NormalIconScal, i].Value.ToString(); }
                    // The icon reference is taken from the Tag of the button's background image,
                    // so that Tag must be set whenever "无" is chosen.
                    if (this.NormalIconHrefcomboBox5.Text == "无") { this.NormalIconHrefd = this.NormalIcon.BackgroundImage.Tag.ToString(); } else { this.NormalIconHrefd = dataGridView1[NormalIconHref, i].Value.ToString(); }
                    if (this.NormalLabelColorcomboBox1.Text == "无") { this.NormalLabelColord = ToHexColor(this.NormalLabelColorbutton8.BackColor); } else { this.NormalLabelColord = dataGridView1[NormalLabelColor, i].Value.ToString(); }
                    if (this.NormalLabelScalcomboBox3.Text == "无") { this.NormalLabelScald = this.NormalLabelScale.Value.ToString(); } else { this.NormalLabelScald = dataGridView1[NormalLabelScal, i].Value.ToString(); }
                    if (this.HighlightIconColorcomboBox9.Text == "无") { this.HighlightIconColord = ToHexColor(this.HiglightIconColorButton.BackColor); } else { this.HighlightIconColord = dataGridView1[HighlightIconColor, i].Value.ToString(); }
                    if (this.HighlightIconScalecomboBox8.Text == "无") { this.HighlightIconScaled = this.HiglightIconScal.Value.ToString(); } else { this.HighlightIconScaled = dataGridView1[HighlightIconScale, i].Value.ToString(); }
                    if (this.HighlightIconHrefcomboBox4.Text == "无") { this.HighlightIconHrefd = this.HiglightIcon.BackgroundImage.Tag.ToString(); } else { this.HighlightIconHrefd = dataGridView1[HighlightIconHref, i].Value.ToString(); }
                    if (this.HighlightLabelColorcomboBox11.Text == "无") { this.HighlightLabelColord = ToHexColor(this.HiglightLabelColorbutton.BackColor); } else { this.HighlightLabelColord = dataGridView1[HighlightLabelColor, i].Value.ToString(); }
                    if (this.HighlightLabelScalecomboBox10.Text == "无") { this.HighlightLabelScaled = this.HiglightLabelScal.Value.ToString(); } else { this.HighlightLabelScaled = dataGridView1[HighlightLabelScale, i].Value.ToString(); }
                    // In per-point mode every placemark row appends its own styles. For example,
                    // ten valid rows in highlight mode add ten sets of three blocks.
                    if (!IsShareIconMode)
                    {
                        if (isHightlightMode)
                        {
                            // The three blocks use the ids name+"号塔", name+"号塔正常" and name+"号塔高亮".
                            // The first is the id that yyfg points to in highlight mode, so
                            // renaming any suffix breaks the link.
                            this.IconSyle = this.IconSyle + this.creatzdyiconfrom(plackname + "号塔") + this.creatzdyplacemarkstyle(plackname + "号塔正常", NormalIconColord, NormalIconScald, NormalIconHrefd, NormalLabelColord, NormalLabelScald) + this.creatzdyplacemarkstyle(plackname + "号塔高亮", HighlightIconColord, HighlightIconScaled, HighlightIconHrefd, HighlightLabelColord, HighlightLabelScaled);
                        }
                        else
                        {
                            IconSyle = IconSyle + this.creatzdyplacemarkstyle(plackname + "号塔正常", NormalIconColord, NormalIconScald, NormalIconHrefd, NormalLabelColord, NormalLabelScald);
                        }
                    }
                }
                // This runs for every grid row in the loop, including rows skipped above. It
                // assigns rather than appends, so IconSyle ends as one result built only from the
                // form controls. The per-row cell choices above have no effect in this mode.
                if (IsShareIconMode)
                {
                    if (isHightlightMode)
                    {
                        IconSyle = cr.creatpointarraystyle("ABC", ToHexColor(this.NormalIconColorButton8.BackColor), this.NormalIconScale.Value.ToString(), this.NormalIcon.BackgroundImage.Tag.ToString(), ToHexColor(this.NormalLabelColorbutton8.BackColor), this.NormalLabelScale.Value.ToString(),
                             ToHexColor(this.HiglightIconColorButton.BackColor), this.HiglightIconScal.Value.ToString(), this.HiglightIcon.BackgroundImage.Tag.ToString(), ToHexColor(this.HiglightLabelColorbutton.BackColor), this.HiglightLabelScal.Value.ToString());
                    }
                    else
                    {
                        IconSyle = cr.creatzdyplacemarkstyle("ABC", ToHexColor(this.NormalIconColorButton8.BackColor), this.NormalIconScale.Value.ToString(), this.NormalIcon.BackgroundImage.Tag.ToString(), ToHexColor(this.NormalLabelColorbutton8.BackColor), this.NormalLabelScale.Value.ToString());
                    }
                }
            }
            // Styles come before placemarks inside the Document. The document name is taken from
            // saveFileDialog1.FileName, not from savefilename, so the two can differ when another
            // path is passed in.
            this.kmldata = kmlstartconname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + this.IconSyle + this.kmldata + "</Document></kml>";
            // The comparison ignores case, so a name ending in ".KML" keeps it.
            if (!Path.GetExtension(savefilename).Equals(".kml", StringComparison.OrdinalIgnoreCase)) { savefilename = savefilename + ".kml"; }
            // WriteAllText replaces any existing file and writes UTF-8 without a byte order mark.
            File.WriteAllText(savefilename, this.kmldata);
            // Any exception earlier in the method skips this line, so isok stays false.
            isok = true;
        }
        /// <summary> 
        /// 生成并返回部分的KML结构
        /// </summary>
        /// <returns></returns>
        public string createpointreturn()
        {
            // Follows the same per-row rules as createpoint, with four differences. It does not
            // set the window title or record the first row for line linking. It does not fill
            // kmldata2, and it writes no file.
            isok = false;
            TablehasLonStart = Convert.ToInt32(this.textBox1.Text);//表格第几行存在经纬度数据
            LonLatStartRow = Convert.ToInt32(this.textBox6.Text) - 1;
            LongitudeColumn = this.LongitudeColumncomboBox1.SelectedIndex;//第几个列为经度(编号系统为0为第一列)
            LatitudeColumn = this.LatitudeColumncomboBox1.SelectedIndex;//第几个列为纬度(编号系统为0为第一列)
            NormalIconColor = this.NormalIconColorcomboBox7.SelectedIndex;
            NormalIconScal = this.NormalIconScalcomboBox6.SelectedIndex;
            NormalIconHref = this.NormalIconHrefcomboBox5.SelectedIndex;
            HighlightIconColor = this.HighlightIconColorcomboBox9.SelectedIndex;
            HighlightIconScale = this.HighlightIconScalecomboBox8.SelectedIndex;
            HighlightIconHref = this.HighlightIconHrefcomboBox4.SelectedIndex;
            NormalLabelScal = this.NormalLabelScalcomboBox3.SelectedIndex;
            NormalLabelColor = this.NormalLabelColorcomboBox1.SelectedIndex;
            HighlightLabelScale = this.HighlightLabelScalecomboBox10.SelectedIndex;
            HighlightLabelColor = this.HighlightLabelColorcomboBox11.SelectedIndex;
            NormalLineColor = this.NormalLineColorcomboBox13.SelectedIndex;
            NormalLineScale = this.NormalLineScalecomboBox12.SelectedIndex;
            HighlightLineColor = this.HighlightLineColorcomboBox15.SelectedIndex;
            HighlightLineScale = this.HightlightLineScalecomboBox14.SelectedIndex;
            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();
            targetexcellist.Clear();
            this.description = "";
            this.yyfg = "";
            this.kmldata = "";
            this.IconSyle = "";
            this.plackname = "";

            for (int i = 0; i < this.IconNameColumns.Items.Count; i++)
            {
                if (this.IconNameColumns.GetItemChecked(i))
                {
                    pointnamearray.Add(i.ToString());

                }
            }
            for (int i = 0; i < this.IconInnerTextColumns.Items.Count; i++)
            {
                if (this.IconInnerTextColumns.GetItemChecked(i))
                {
                    pointdescriptionarray.Add(i.ToString());

                }
            }
            for (int i = 0; i < this.IconInnerImageColumns.Items.Count; i++)
            {
                if (this.IconInnerImageColumns.GetItemChecked(i))
                {
                    pointpicturearray.Add(i.ToString());

                }
            }
            for (int i = 0; i < this.targetexcelname.Items.Count; i++)
            {
                if (this.targetexcelname.GetItemChecked(i))
                {
                    targetexcellist.Add(i.ToString());

                }
            }


            // As in createpoint, the loop starts one row above LonLatStartRow, so a start box of
            // "3" reads from grid index 1.
            for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
            {
                // These lists are shared with createpoint and are not cleared here, so link
                // entries from both methods pile up together.
                if (isconnectotherline.Checked && dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value != null && dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value.ToString().Trim() != "")
                {
                    startlon.Add(dataGridView1[LongitudeColumn, i].Value.ToString());
                    startlat.Add(dataGridView1[LatitudeColumn, i].Value.ToString());
                    xlsnametag.Add(dataGridView1[targetexcelnamecomboBox1.SelectedIndex, i].Value.ToString().Trim());

                }
                // Rows with a blank longitude or latitude are skipped and produce neither a
                // placemark nor a per-point style.
                if (dataGridView1[LongitudeColumn, i].Value != null && dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != "")
                {
                    this.plackname = creatpointname(i);
                   
                    // The style reference follows the same pairing as the style ids built below:
                    // name+"号塔" for highlight, name+"号塔正常" for normal, and "ABC" when icons are
                    // shared.
                    if (!IsShareIconMode) { if (isHightlightMode) { this.yyfg = this.plackname + "号塔"; } else { this.yyfg = this.plackname + "号塔正常"; } }
                    else
                    {
                        
                        yyfg = "ABC";
                    }
                    // Only kmldata is filled here; createpoint also writes the same text into
                    // kmldata2.
                    this.kmldata = this.kmldata + conplacemarkname + plackname + condescriptiontxt;
                    // Each checked description column adds "<hr>header:value</hr>" for this row.
                    for (int j = 0; j < pointdescriptionarray.Count; j++)
                    {
                        this.description = this.description + "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                    }
                    #region  是否显示广告
                    // The advertisement is omitted only when isreg is true and checkBox1 is
                    // checked.
                    if (!isreg) { this.description = this.description + Environment.NewLine + advertisement; } else { if (!this.checkBox1.Checked) { this.description = this.description + Environment.NewLine + advertisement; } }
                    #endregion 
                    // The same coordinate conversion as in createpoint applies: DMS, else PTK, else
                    // RTK, else the cell text as it is.
                    string lon = dataGridView1[LongitudeColumn, i].Value.ToString(), lat = dataGridView1[LatitudeColumn, i].Value.ToString();
                    if (this.checkBox5DMS.Checked) { lon = dmf2d(lon); lat = dmf2d(lat); } else if (this.PTKcheckBox5.Checked) { lon = PTKdmf2d(lon); lat = PTKdmf2d(lat); } else if (this.RTKcheckBox5.Checked) { lon = RTKdmf2d(lon); lat = RTKdmf2d(lat); }
                    // The picture part comes from creatpointinnerpicture, the same helper
                    // createpoint uses for kmldata2, not the kmz variant.
                    this.kmldata = this.kmldata + cadathead + creatpointinnerpicture(i) + "<br>" + this.description + cadatend + this.yyfg + yyyy + lon + "," + lat + qjzbsj;
                    // As in createpoint, the next placemark's description starts from empty.
                    this.description = "";
                    // As in createpoint, "无" takes the value from the form control, any other
                    // choice the cell of that column in this row.
                    if (this.NormalIconColorcomboBox7.Text == "无") { this.NormalIconColord = ToHexColor(this.NormalIconColorButton8.BackColor); } else { this.NormalIconColord = dataGridView1[NormalIconColor, i].Value.ToString(); }
                    if (this.NormalIconScalcomboBox6.Text == "无") { this.NormalIconScald = this.NormalIconScale.Value.ToString(); } else { this.NormalIconScald = dataGridView1[NormalIconScal, i].Value.ToString(); }
                    if (this.NormalIconHrefcomboBox5.Text == "无") { this.NormalIconHrefd = this.NormalIcon.BackgroundImage.Tag.ToString(); } else { this.NormalIconHrefd = dataGridView1[NormalIconHref, i].Value.ToString(); }
                    if (this.NormalLabelColorcomboBox1.Text == "无") { this.NormalLabelColord = ToHexColor(this.NormalLabelColorbutton8.BackColor); } else { this.NormalLabelColord = dataGridView1[NormalLabelColor, i].Value.ToString(); }
                    if (this.NormalLabelScalcomboBox3.Text == "无") { this.NormalLabelScald = this.NormalLabelScale.Value.ToString(); } else { this.NormalLabelScald = dataGridView1[NormalLabelScal, i].Value.ToString(); }
                    if (this.HighlightIconColorcomboBox9.Text == "无") { this.HighlightIconColord = ToHexColor(this.HiglightIconColorButton.BackColor); } else { this.HighlightIconColord = dataGridView1[HighlightIconColor, i].Value.ToString(); }
                    if (this.HighlightIconScalecomboBox8.Text == "无") { this.HighlightIconScaled = this.HiglightIconScal.Value.ToString(); } else { this.HighlightIconScaled = dataGridView1[HighlightIconScale, i].Value.ToString(); }
                    if (this.HighlightIconHrefcomboBox4.Text == "无") { this.HighlightIconHrefd = this.HiglightIcon.BackgroundImage.Tag.ToString(); } else { this.HighlightIconHrefd = dataGridView1[HighlightIconHref, i].Value.ToString(); }
                    if (this.HighlightLabelColorcomboBox11.Text == "无") { this.HighlightLabelColord = ToHexColor(this.HiglightLabelColorbutton.BackColor); } else { this.HighlightLabelColord = dataGridView1[HighlightLabelColor, i].Value.ToString(); }
                    if (this.HighlightLabelScalecomboBox10.Text == "无") { this.HighlightLabelScaled = this.HiglightLabelScal.Value.ToString(); } else { this.HighlightLabelScaled = dataGridView1[HighlightLabelScale, i].Value.ToString(); }
                    // Per-point mode appends one style block, or three in highlight mode, for
                    // every placemark row.
                    if (!IsShareIconMode)
                    {
                        if (isHightlightMode)
                        {
                            this.IconSyle = this.IconSyle + this.creatzdyiconfrom(plackname + "号塔") + this.creatzdyplacemarkstyle(plackname + "号塔正常", NormalIconColord, NormalIconScald, NormalIconHrefd, NormalLabelColord, NormalLabelScald) + this.creatzdyplacemarkstyle(plackname + "号塔高亮", HighlightIconColord, HighlightIconScaled, HighlightIconHrefd, HighlightLabelColord, HighlightLabelScaled);
                        }
                        else
                        {
                            IconSyle = IconSyle + this.creatzdyplacemarkstyle(plackname + "号塔正常", NormalIconColord, NormalIconScald, NormalIconHrefd, NormalLabelColord, NormalLabelScald);
                        }
                    }
                }
                // Shared mode replaces IconSyle on every loop pass, so only the last assignment
                // survives, built from form controls alone.
                if (IsShareIconMode)
                {
                    if (isHightlightMode)
                    {
                        IconSyle = cr.creatpointarraystyle("ABC", ToHexColor(this.NormalIconColorButton8.BackColor), this.NormalIconScale.Value.ToString(), this.NormalIcon.BackgroundImage.Tag.ToString(), ToHexColor(this.NormalLabelColorbutton8.BackColor), this.NormalLabelScale.Value.ToString(),
                             ToHexColor(this.HiglightIconColorButton.BackColor), this.HiglightIconScal.Value.ToString(), this.HiglightIcon.BackgroundImage.Tag.ToString(), ToHexColor(this.HiglightLabelColorbutton.BackColor), this.HiglightLabelScal.Value.ToString());
                    }
                    else
                    {
                        IconSyle = cr.creatzdyplacemarkstyle("ABC", ToHexColor(this.NormalIconColorButton8.BackColor), this.NormalIconScale.Value.ToString(), this.NormalIcon.BackgroundImage.Tag.ToString(), ToHexColor(this.NormalLabelColorbutton8.BackColor), this.NormalLabelScale.Value.ToString());
                    }
                }
            }
            
                // The result has no KML header, document name or closing tags, so the caller must
                // wrap it. isok is left false on return.
                return this.IconSyle + this.kmldata;
        }
        /// <summary>
        /// Builds KML's aabbggrr colour text. For example, R=0x12, G=0x34, B=0x56 gives "ff563412".
        /// </summary>
        private string ToHexColor(System.Drawing.Color color)
        {
            // The alpha is fixed at 255, which is "ff", so every colour comes out fully opaque and
            // color.A is ignored.
            String alpha = Convert.ToString(255, 16);
            if (alpha == "0") { alpha = "00"; }
            // Convert.ToString with base 16 gives lowercase digits without padding. PadLeft keeps
            // two digits per channel, so 5 becomes "05".
            String red = Convert.ToString(color.R, 16); red = red.PadLeft(2, '0');
            String green = Convert.ToString(color.G, 16); green = green.PadLeft(2, '0');
            String blue = Convert.ToString(color.B, 16); blue = blue.PadLeft(2, '0');
            // Blue comes before red here because KML reverses the usual RGB order.
            return alpha + blue + green + red;
        }

        private void textBox20_TextChanged(object sender, EventArgs e)
        {
        }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }


    }
}
