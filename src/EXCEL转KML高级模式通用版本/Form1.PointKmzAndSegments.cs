/*
 * Turns the rows of dataGridView1 into KML. button3_Click writes point placemarks with icon and
 * label styles into a KMZ archive and into a loose KML file. The two line builders write or return
 * LineString placemarks. All three first copy the form's combo indexes into fields that serve as
 * grid column indexes, then walk the grid from the start row, building text in shared string
 * fields such as kmldata, linecolcet, linestyletxt and IconSyle. Styles are built alongside the
 * placemarks but placed before them in the output, and placemarks refer to them by id. The line
 * builders share three modes and the common "lineshare" style; one saves the document, the other
 * returns its inner text.
 */
namespace EXCEL转KML高级模式通用版本
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Builds the point KML from the grid rows. It writes two texts: one for the KMZ package,
        /// whose pictures point inside the archive, and one for the loose KML file. Button3 stays
        /// disabled while this runs, and is turned back on when it ends, also after an error.
        /// </summary>
        public void button3_Click(object sender, EventArgs e)
        {
            // When cantuse is set a notice is shown, and the export below still runs after it is
            // closed.
            if (this.cantuse)
            {
                MessageBox.Show("限止使用此功能,注册后才能使用,如果是度分秒格式或者其它不规则的经纬度格式，转换后数据可能出错");
            }
            // Disabled before the try so the finally can turn it back on in every outcome,
            // including a FormatException thrown by Convert.ToInt32 on the two text boxes below.
            this.button3.Enabled = false;
            try
            {
            this.TablehasLonStart = Convert.ToInt32(this.textBox1.Text);
            // Trace: textBox6 holding "3" gives LonLatStartRow 2, and the row loop starts at
            // LonLatStartRow - 1, so the first row read is index 1.
            this.LonLatStartRow = Convert.ToInt32(this.textBox6.Text) - 1;
            // Both coordinate columns must be chosen; "无" in either combo shows a message,
            // re-enables the button and writes nothing.
            if (this.LongitudeColumncomboBox1.Text == "无")
            {
                MessageBox.Show("开什么完笑，地球这么大，经度都没有怎么定位,请设置经度及纬度所在列，其它可根据需要转换的情况设置！");
                this.button3.Enabled = true;
            }
            else
            {
                if (this.LatitudeColumncomboBox1.Text == "无")
                {
                    this.button3.Enabled = true;
                    MessageBox.Show("开什么完笑，地球这么大，经纬度都没有怎么定位,请设置经度及纬度所在列，其它可根据需要转换的情况设置！");
                }
                else
                {
                    // Each combo's SelectedIndex is kept as a grid column index and used directly
                    // in dataGridView1[column, row] below; the style indexes are only read when
                    // their combo does not show "无".
                    this.LongitudeColumn = this.LongitudeColumncomboBox1.SelectedIndex;
                    this.LatitudeColumn = this.LatitudeColumncomboBox1.SelectedIndex;
                    this.NormalIconColor = this.NormalIconColorcomboBox7.SelectedIndex;
                    this.NormalIconScal = this.NormalIconScalcomboBox6.SelectedIndex;
                    this.NormalIconHref = this.NormalIconHrefcomboBox5.SelectedIndex;
                    this.HighlightIconColor = this.HighlightIconColorcomboBox9.SelectedIndex;
                    this.HighlightIconScale = this.HighlightIconScalecomboBox8.SelectedIndex;
                    this.HighlightIconHref = this.HighlightIconHrefcomboBox4.SelectedIndex;
                    this.NormalLabelScal = this.NormalLabelScalcomboBox3.SelectedIndex;
                    this.NormalLabelColor = this.NormalLabelColorcomboBox1.SelectedIndex;
                    this.HighlightLabelScale = this.HighlightLabelScalecomboBox10.SelectedIndex;
                    this.HighlightLabelColor = this.HighlightLabelColorcomboBox11.SelectedIndex;
                    this.NormalLineColor = this.NormalLineColorcomboBox13.SelectedIndex;
                    this.NormalLineScale = this.NormalLineScalecomboBox12.SelectedIndex;
                    this.HighlightLineColor = this.HighlightLineColorcomboBox15.SelectedIndex;
                    this.HighlightLineScale = this.HightlightLineScalecomboBox14.SelectedIndex;
                    // These lists and text fields are shared with the other builders and keep
                    // their values between runs, so they are emptied first; otherwise text from
                    // the previous export would be carried into this one.
                    this.pointnamearray.Clear();
                    this.pointdescriptionarray.Clear();
                    this.pointpicturearray.Clear();
                    this.targetexcellist.Clear();
                    this.description = "";
                    this.yyfg = "";
                    this.kmldata = "";
                    this.kmldata2 = "";
                    this.IconSyle = "";
                    this.plackname = "";
                    // The checked item positions are stored as strings; the description loop
                    // converts them back with Convert.ToInt32 to get the column to read.
                    for (int i = 0; i < this.IconNameColumns.Items.Count; i++)
                    {
                        if (this.IconNameColumns.GetItemChecked(i))
                        {
                            this.pointnamearray.Add(i.ToString());
                        }
                    }
                    for (int j = 0; j < this.IconInnerTextColumns.Items.Count; j++)
                    {
                        if (this.IconInnerTextColumns.GetItemChecked(j))
                        {
                            this.pointdescriptionarray.Add(j.ToString());
                        }
                    }
                    for (int k = 0; k < this.IconInnerImageColumns.Items.Count; k++)
                    {
                        if (this.IconInnerImageColumns.GetItemChecked(k))
                        {
                            this.pointpicturearray.Add(k.ToString());
                        }
                    }
                    for (int m = 0; m < this.targetexcelname.Items.Count; m++)
                    {
                        if (this.targetexcelname.GetItemChecked(m))
                        {
                            this.targetexcellist.Add(m.ToString());
                        }
                    }
                    // Every row from the start row to the last is visited; each column read in the
                    // body needs a non-null cell in that row.
                    for (int n = this.LonLatStartRow - 1; n < this.dataGridView1.RowCount; n++)
                    {
                        // A row gets a placemark only when its longitude cell is non-null and both
                        // longitude and latitude are non-blank after trimming; other rows add no
                        // placemark and no per-row style.
                        if ((this.dataGridView1[this.LongitudeColumn, n].Value != null) && ((this.dataGridView1[this.LongitudeColumn, n].Value.ToString().Trim() != "") && (this.dataGridView1[this.LatitudeColumn, n].Value.ToString().Trim() != "")))
                        {
                            // The same name feeds both the placemark name and, outside shared
                            // mode, the style ids built below, which keeps each placemark matched
                            // to its own styles.
                            this.plackname = this.creatpointname(n);
                            // yyfg is the style id the placemark points to. With name "5",
                            // highlight mode gives "5号塔", the id passed to creatzdyiconfrom below;
                            // normal mode gives "5号塔正常", the normal style's id; shared mode uses
                            // "ABC", the id of the single shared style.
                            if (!this.IsShareIconMode)
                            {
                                if (this.isHightlightMode)
                                {
                                    this.yyfg = this.plackname + "号塔";
                                }
                                else
                                {
                                    this.yyfg = this.plackname + "号塔正常";
                                }
                            }
                            else
                            {
                                this.yyfg = "ABC";
                            }
                            // Both texts get the same placemark opening; they differ only in the
                            // picture helper called further on.
                            this.kmldata = this.kmldata + this.conplacemarkname + this.plackname + this.condescriptiontxt;
                            this.kmldata2 = this.kmldata2 + this.conplacemarkname + this.plackname + this.condescriptiontxt;
                            // Each checked text column adds "<hr>header:value</hr>"; a column
                            // headed H whose cell in this row holds 30 adds "<hr>H:30</hr>".
                            for (int j = 0; j < this.pointdescriptionarray.Count; j++)
                            {
                                this.description = this.description + "<hr>" + this.dataGridView1.Columns[Convert.ToInt32(this.pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + this.dataGridView1[Convert.ToInt32(this.pointdescriptionarray[j]), n].Value.ToString() + "</hr>";
                            }
                            // The advertisement is appended unless the copy is registered and
                            // checkBox1 is ticked.
                            if (!this.isreg)
                            {
                                this.description = this.description + Environment.NewLine + this.advertisement;
                            }
                            else if (!this.checkBox1.Checked)
                            {
                                this.description = this.description + Environment.NewLine + this.advertisement;
                            }
                            // The coordinate conversion is picked in order: checkBox5DMS first,
                            // then PTKcheckBox5, then RTKcheckBox5, otherwise the cell text as-is;
                            // when several are ticked only the first applies. Every branch writes
                            // "lon,lat" between yyyy and qjzbsj.
                            if (this.checkBox5DMS.Checked)
                            {
                                // kmldata, used for the KMZ, takes creatpointinnerpictureforkmz;
                                // kmldata2, used for the loose KML, takes creatpointinnerpicture.
                                this.kmldata = this.kmldata + this.cadathead + this.creatpointinnerpictureforkmz(n) + "<br>" + this.description + this.cadatend + this.yyfg + this.yyyy + this.dmf2d(this.dataGridView1[this.LongitudeColumn, n].Value.ToString()) + "," + this.dmf2d(this.dataGridView1[this.LatitudeColumn, n].Value.ToString()) + this.qjzbsj;
                                this.kmldata2 = this.kmldata2 + this.cadathead + this.creatpointinnerpicture(n) + "<br>" + this.description + this.cadatend + this.yyfg + this.yyyy + this.dmf2d(this.dataGridView1[this.LongitudeColumn, n].Value.ToString()) + "," + this.dmf2d(this.dataGridView1[this.LatitudeColumn, n].Value.ToString()) + this.qjzbsj;
                            }
                            else if (this.PTKcheckBox5.Checked)
                            {
                                this.kmldata = this.kmldata + this.cadathead + this.creatpointinnerpictureforkmz(n) + "<br>" + this.description + this.cadatend + this.yyfg + this.yyyy + this.PTKdmf2d(this.dataGridView1[this.LongitudeColumn, n].Value.ToString()) + "," + this.PTKdmf2d(this.dataGridView1[this.LatitudeColumn, n].Value.ToString()) + this.qjzbsj;
                                this.kmldata2 = this.kmldata2 + this.cadathead + this.creatpointinnerpicture(n) + "<br>" + this.description + this.cadatend + this.yyfg + this.yyyy + this.PTKdmf2d(this.dataGridView1[this.LongitudeColumn, n].Value.ToString()) + "," + this.PTKdmf2d(this.dataGridView1[this.LatitudeColumn, n].Value.ToString()) + this.qjzbsj;
                            }
                            else if (this.RTKcheckBox5.Checked)
                            {
                                this.kmldata = this.kmldata + this.cadathead + this.creatpointinnerpictureforkmz(n) + "<br>" + this.description + this.cadatend + this.yyfg + this.yyyy + this.RTKdmf2d(this.dataGridView1[this.LongitudeColumn, n].Value.ToString()) + "," + this.RTKdmf2d(this.dataGridView1[this.LatitudeColumn, n].Value.ToString()) + this.qjzbsj;
                                this.kmldata2 = this.kmldata2 + this.cadathead + this.creatpointinnerpicture(n) + "<br>" + this.description + this.cadatend + this.yyfg + this.yyyy + this.RTKdmf2d(this.dataGridView1[this.LongitudeColumn, n].Value.ToString()) + "," + this.RTKdmf2d(this.dataGridView1[this.LatitudeColumn, n].Value.ToString()) + this.qjzbsj;
                            }
                            else
                            {
                                // In this branch the cell text goes into the coordinates
                                // unchanged, so it has to be in the form KML coordinates take
                                // already.
                                this.kmldata = this.kmldata + this.cadathead + this.creatpointinnerpictureforkmz(n) + "<br>" + this.description + this.cadatend + this.yyfg + this.yyyy + this.dataGridView1[this.LongitudeColumn, n].Value.ToString() + "," + this.dataGridView1[this.LatitudeColumn, n].Value.ToString() + this.qjzbsj;
                                this.kmldata2 = this.kmldata2 + this.cadathead + this.creatpointinnerpicture(n) + "<br>" + this.description + this.cadatend + this.yyfg + this.yyyy + this.dataGridView1[this.LongitudeColumn, n].Value.ToString() + "," + this.dataGridView1[this.LatitudeColumn, n].Value.ToString() + this.qjzbsj;
                            }
                            // description is a field, so it is cleared after each placemark;
                            // without this the next row would repeat this row's text.
                            this.description = "";
                            // Each style value below follows one rule: a combo showing "无" takes
                            // the value from its form control (a button colour through ToHexColor,
                            // a numeric box, or an icon image's Tag as the href), otherwise from
                            // this row's cell in the chosen column.
                            if (this.NormalIconColorcomboBox7.Text == "无")
                            {
                                this.NormalIconColord = this.ToHexColor(this.NormalIconColorButton8.BackColor);
                            }
                            else
                            {
                                this.NormalIconColord = this.dataGridView1[this.NormalIconColor, n].Value.ToString();
                            }
                            if (this.NormalIconScalcomboBox6.Text == "无")
                            {
                                this.NormalIconScald = this.NormalIconScale.Value.ToString();
                            }
                            else
                            {
                                this.NormalIconScald = this.dataGridView1[this.NormalIconScal, n].Value.ToString();
                            }
                            if (this.NormalIconHrefcomboBox5.Text == "无")
                            {
                                // The href is the string in the icon's background image Tag, so
                                // NormalIcon needs an image with a Tag set whenever this combo
                                // shows "无".
                                this.NormalIconHrefd = this.NormalIcon.BackgroundImage.Tag.ToString();
                            }
                            else
                            {
                                this.NormalIconHrefd = this.dataGridView1[this.NormalIconHref, n].Value.ToString();
                            }
                            if (this.NormalLabelColorcomboBox1.Text == "无")
                            {
                                this.NormalLabelColord = this.ToHexColor(this.NormalLabelColorbutton8.BackColor);
                            }
                            else
                            {
                                this.NormalLabelColord = this.dataGridView1[this.NormalLabelColor, n].Value.ToString();
                            }
                            if (this.NormalLabelScalcomboBox3.Text == "无")
                            {
                                this.NormalLabelScald = this.NormalLabelScale.Value.ToString();
                            }
                            else
                            {
                                this.NormalLabelScald = this.dataGridView1[this.NormalLabelScal, n].Value.ToString();
                            }
                            if (this.HighlightIconColorcomboBox9.Text == "无")
                            {
                                this.HighlightIconColord = this.ToHexColor(this.HiglightIconColorButton.BackColor);
                            }
                            else
                            {
                                this.HighlightIconColord = this.dataGridView1[this.HighlightIconColor, n].Value.ToString();
                            }
                            if (this.HighlightIconScalecomboBox8.Text == "无")
                            {
                                this.HighlightIconScaled = this.HiglightIconScal.Value.ToString();
                            }
                            else
                            {
                                this.HighlightIconScaled = this.dataGridView1[this.HighlightIconScale, n].Value.ToString();
                            }
                            if (this.HighlightIconHrefcomboBox4.Text == "无")
                            {
                                this.HighlightIconHrefd = this.HiglightIcon.BackgroundImage.Tag.ToString();
                            }
                            else
                            {
                                this.HighlightIconHrefd = this.dataGridView1[this.HighlightIconHref, n].Value.ToString();
                            }
                            if (this.HighlightLabelColorcomboBox11.Text == "无")
                            {
                                this.HighlightLabelColord = this.ToHexColor(this.HiglightLabelColorbutton.BackColor);
                            }
                            else
                            {
                                this.HighlightLabelColord = this.dataGridView1[this.HighlightLabelColor, n].Value.ToString();
                            }
                            if (this.HighlightLabelScalecomboBox10.Text == "无")
                            {
                                this.HighlightLabelScaled = this.HiglightLabelScal.Value.ToString();
                            }
                            else
                            {
                                this.HighlightLabelScaled = this.dataGridView1[this.HighlightLabelScale, n].Value.ToString();
                            }
                            // Per-row styles are built only outside shared mode and are appended,
                            // so IconSyle ends up holding one style set per placed row.
                            if (!this.IsShareIconMode)
                            {
                                if (this.isHightlightMode)
                                {
                                    // Highlight mode adds three pieces per row: creatzdyiconfrom
                                    // with the "号塔" id the placemark uses, a normal style "号塔正常"
                                    // and a highlight style "号塔高亮", each built from the values
                                    // resolved above.
                                    this.IconSyle = this.IconSyle + this.creatzdyiconfrom(this.plackname + "号塔") + this.creatzdyplacemarkstyle(this.plackname + "号塔正常", this.NormalIconColord, this.NormalIconScald, this.NormalIconHrefd, this.NormalLabelColord, this.NormalLabelScald) + this.creatzdyplacemarkstyle(this.plackname + "号塔高亮", this.HighlightIconColord, this.HighlightIconScaled, this.HighlightIconHrefd, this.HighlightLabelColord, this.HighlightLabelScaled);
                                }
                                else
                                {
                                    this.IconSyle = this.IconSyle + this.creatzdyplacemarkstyle(this.plackname + "号塔正常", this.NormalIconColord, this.NormalIconScald, this.NormalIconHrefd, this.NormalLabelColord, this.NormalLabelScald);
                                }
                            }
                        }
                        // This block sits outside the row check, so it runs for every visited row;
                        // it assigns rather than appends and reads only form controls, so IconSyle
                        // ends as a single style set with id "ABC".
                        if (this.IsShareIconMode)
                        {
                            if (this.isHightlightMode)
                            {
                                // Shared highlight mode passes both the normal and the highlight
                                // icon and label settings to cr.creatpointarraystyle.
                                this.IconSyle = this.cr.creatpointarraystyle("ABC", this.ToHexColor(this.NormalIconColorButton8.BackColor), this.NormalIconScale.Value.ToString(), this.NormalIcon.BackgroundImage.Tag.ToString(), this.ToHexColor(this.NormalLabelColorbutton8.BackColor), this.NormalLabelScale.Value.ToString(), this.ToHexColor(this.HiglightIconColorButton.BackColor), this.HiglightIconScal.Value.ToString(), this.HiglightIcon.BackgroundImage.Tag.ToString(), this.ToHexColor(this.HiglightLabelColorbutton.BackColor), this.HiglightLabelScal.Value.ToString());
                            }
                            else
                            {
                                this.IconSyle = this.cr.creatzdyplacemarkstyle("ABC", this.ToHexColor(this.NormalIconColorButton8.BackColor), this.NormalIconScale.Value.ToString(), this.NormalIcon.BackgroundImage.Tag.ToString(), this.ToHexColor(this.NormalLabelColorbutton8.BackColor), this.NormalLabelScale.Value.ToString());
                            }
                        }
                    }
                    // Cancelling the dialog writes nothing; the built text stays in the fields
                    // until the next run clears it.
                    this.saveFileDialog1.Filter = "KML或KMZ文件|*.kml";
                    if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        // Both documents take the chosen file name without extension as the
                        // document name and get the same styles, placed before the placemarks.
                        this.kmldata = this.kmlstartconname + Path.GetFileNameWithoutExtension(this.saveFileDialog1.FileName) + "</name>" + this.IconSyle + this.kmldata + "</Document></kml>";
                        this.kmldata2 = this.kmlstartconname + Path.GetFileNameWithoutExtension(this.saveFileDialog1.FileName) + "</name>" + this.IconSyle + this.kmldata2 + "</Document></kml>";
                        // Any other extension is kept and ".kml" is added: "towers.txt" becomes
                        // "towers.txt.kml", and "towers" becomes "towers.kml".
                        string path = this.saveFileDialog1.FileName;
                        if (!Path.GetExtension(path).Equals(".kml", StringComparison.OrdinalIgnoreCase))
                        {
                            path = path + ".kml";
                        }
                        // The KMZ text is written first to the .kml path so that it can be zipped
                        // with the pictures; the loose version replaces it below.
                        File.WriteAllText(path, this.kmldata);
                        // pics is not cleared at the start of this method, so the archive holds
                        // whatever files the list already names plus this KML.
                        this.pics.Add(path);
                        Ionic.Zip.ZipFile file = new Ionic.Zip.ZipFile();
                        IEnumerable<string> query = from pic in this.pics.OfType<string>()
                            select pic;
                        // DotNetZip's AddFiles places every listed file, the KML included, under a
                        // "files" folder inside the archive.
                        file.AddFiles(query, "files");
                        // The archive takes the KML path with a .kmz extension, so "towers.kml"
                        // gives "towers.kmz".
                        file.Save(Path.ChangeExtension(path, ".kmz"));
                        // The KMZ-version KML is removed and the loose version is written to the
                        // same path, so a finished run leaves a .kmz and a .kml side by side.
                        File.Delete(path);
                        File.WriteAllText(path, this.kmldata2);
                        // Cleared so that the next export's archive does not pick up this run's
                        // files.
                        this.pics.Clear();
                        query = from pic in this.pics.OfType<string>()
                            select pic;
                    }
                    this.button3.Enabled = true;
                }
            }
            }
            finally
            {
                this.button3.Enabled = true;
            }
        }
        /// <summary>
        /// Builds line placemarks in up to three modes, which are combined when more than one flag
        /// is set. The modes are: consecutive rows in one column pair, a ready-made coordinate list
        /// per row, or a start and end pair in the same row. The result is written to savefilename.
        /// </summary>
        public void createlinesegmentnew(string savefilename)
        {
            // Disabled for the whole build; the finally re-enables it even when a number box or a
            // cell read throws.
            this.button4.Enabled = false;
            try
            {
            this.TablehasLonStart = Convert.ToInt32(this.textBox1.Text);
            // As in button3_Click, the loops start at LonLatStartRow - 1, which is two less than
            // the number typed in textBox6.
            this.LonLatStartRow = Convert.ToInt32(this.textBox6.Text) - 1;
            this.LongitudeColumn = this.LongitudeColumncomboBox1.SelectedIndex;
            this.LatitudeColumn = this.LatitudeColumncomboBox1.SelectedIndex;
            // The second combo pair gives the end point columns, which only same-row mode reads.
            this.endLongitudeColumn = this.LongitudeColumncomboBox2.SelectedIndex;
            this.endLatitudeColumn = this.LatitudeColumncomboBox2.SelectedIndex;
            this.NormalIconColor = this.NormalIconColorcomboBox7.SelectedIndex;
            this.NormalIconScal = this.NormalIconScalcomboBox6.SelectedIndex;
            this.NormalIconHref = this.NormalIconHrefcomboBox5.SelectedIndex;
            this.HighlightIconColor = this.HighlightIconColorcomboBox9.SelectedIndex;
            this.HighlightIconScale = this.HighlightIconScalecomboBox8.SelectedIndex;
            this.HighlightIconHref = this.HighlightIconHrefcomboBox4.SelectedIndex;
            this.NormalLabelScal = this.NormalLabelScalcomboBox3.SelectedIndex;
            this.NormalLabelColor = this.NormalLabelColorcomboBox1.SelectedIndex;
            this.HighlightLabelScale = this.HighlightLabelScalecomboBox10.SelectedIndex;
            this.HighlightLabelColor = this.HighlightLabelColorcomboBox11.SelectedIndex;
            this.NormalLineColor = this.NormalLineColorcomboBox13.SelectedIndex;
            this.NormalLineScale = this.NormalLineScalecomboBox12.SelectedIndex;
            this.HighlightLineColor = this.HighlightLineColorcomboBox15.SelectedIndex;
            this.HighlightLineScale = this.HightlightLineScalecomboBox14.SelectedIndex;
            this.LineHight = this.comboBoxLineHight.SelectedIndex;
            // LonLatColumn is the column holding a whole coordinate list, and LineHightMode the
            // column holding a per-row altitude mode; coordinate-list mode reads both.
            this.LonLatColumn = this.comboBox1LonLatarray.SelectedIndex;
            this.LineHightMode = this.comboBox1LineMode.SelectedIndex;
            this.pointnamearray.Clear();
            this.pointdescriptionarray.Clear();
            this.pointpicturearray.Clear();
            // kmldata is reused as scratch text for one placemark at a time, and linecolcet
            // gathers all placemarks; both start empty so each call builds a fresh set.
            this.kmldata = "";
            this.linecolcet = "";
            this.linestyletxt = "";
            this.sameicon = true;
            for (int i = 0; i < this.IconNameColumns.Items.Count; i++)
            {
                if (this.IconNameColumns.GetItemChecked(i))
                {
                    this.pointnamearray.Add(i.ToString());
                }
            }
            for (int j = 0; j < this.IconInnerTextColumns.Items.Count; j++)
            {
                if (this.IconInnerTextColumns.GetItemChecked(j))
                {
                    this.pointdescriptionarray.Add(j.ToString());
                }
            }
            for (int k = 0; k < this.IconInnerImageColumns.Items.Count; k++)
            {
                if (this.IconInnerImageColumns.GetItemChecked(k))
                {
                    this.pointpicturearray.Add(k.ToString());
                }
            }
            string description = "";
            // Unlike the point export, the advertisement depends only on isreg here; checkBox1 is
            // not consulted.
            if (!this.isreg)
            {
                description = description + this.advertisement;
            }
            // descriptionstart keeps the starting text so coordinate-list mode can reset to it per
            // row; consecutive and same-row placemarks therefore carry only this text, with no
            // column values.
            string descriptionstart = description;
            // Consecutive-rows mode. Row m is joined to row m+1. The loop stops at RowCount-2, so
            // m+1 is never past RowCount-2. With 10 rows, the last pair is rows 7 and 8. A row with
            // a blank longitude or latitude gives no segment to or from it.
            if (this.isSameColumn)
            {
                int m = this.LonLatStartRow - 1;
                while (m < (this.dataGridView1.RowCount - 2))
                {
                    // Both ends are checked: longitude non-null and non-blank and latitude
                    // non-blank, for row m and for row m+1.
                    if (((this.dataGridView1[this.LongitudeColumn, m].Value != null) && !(this.dataGridView1[this.LongitudeColumn, m].Value.ToString().Trim() == "") && !(this.dataGridView1[this.LatitudeColumn, m].Value.ToString().Trim() == "") && (this.dataGridView1[this.LongitudeColumn, m + 1].Value != null) && !(this.dataGridView1[this.LongitudeColumn, m + 1].Value.ToString().Trim() == "")) && !(this.dataGridView1[this.LatitudeColumn, m + 1].Value.ToString().Trim() == ""))
                    {
                        // Example: rows named 1 and 2 with longitudes 113.1 and 113.2, latitudes
                        // 23.2 and 23.3 and height 10 give placemark "1到2" with coordinates
                        // "113.1,23.2,10 113.2,23.3,10". Both ends take the altitude from
                        // LineHightNumbericUpdown and the altitude mode from LineModecomboBox1.
                        this.kmldata = this.conplacemarkname + this.creatpointname(m) + "到" + this.creatpointname(m + 1) + this.condescriptiontxt + description + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + this.LineModecomboBox1.Text + this.linemodend + this.dataGridView1[this.LongitudeColumn, m].Value.ToString() + "," + this.dataGridView1[this.LatitudeColumn, m].Value.ToString() + "," + this.LineHightNumbericUpdown.Value.ToString() + " " + this.dataGridView1[this.LongitudeColumn, m + 1].Value.ToString() + "," + this.dataGridView1[this.LatitudeColumn, m + 1].Value.ToString() + "," + this.LineHightNumbericUpdown.Value.ToString() + this.lineplaceend;
                        this.linecolcet = this.linecolcet + this.kmldata;
                    }
                    m++;
                }
            }
            // Coordinate-list mode. Each row's list cell is used as-is for the LineString. The
            // style, altitude mode and colours come from that row's cells, or from the form's
            // controls where a combo shows "无".
            if (this.isinsamexls)
            {
                for (int n = this.LonLatStartRow - 1; n < this.dataGridView1.RowCount; n++)
                {
                    // Only the list cell is checked here; the style and mode cells read for this
                    // row need values whenever their combos do not show "无".
                    if ((this.dataGridView1[this.LonLatColumn, n].Value != null) && !(this.dataGridView1[this.LonLatColumn, n].Value.ToString().Trim() == ""))
                    {
                        for (int j = 0; j < this.pointdescriptionarray.Count; j++)
                        {
                            description = description + "<hr>" + this.dataGridView1.Columns[Convert.ToInt32(this.pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + this.dataGridView1[Convert.ToInt32(this.pointdescriptionarray[j]), n].Value.ToString() + "</hr>";
                        }
                        // Each row gets its own style id, "linestyle" plus the row index; row 4
                        // yields "linestyle4", which the placemark below references as
                        // "#linestyle4".
                        this.linestyletxt = this.linestyletxt + this.cr.creatlinearraystyle("linestyle" + n.ToString(), this.NormalLineColorcomboBox13.Text == "无" ? this.ToHexColor(this.NormalLineColorButton8.BackColor) : this.dataGridView1[this.NormalLineColor, n].Value.ToString(), this.NormalLineScalecomboBox12.Text == "无" ? this.NormalLineScalnumericUpDown6.Value.ToString() : this.dataGridView1[this.NormalLineScale, n].Value.ToString(), this.HighlightLineColorcomboBox15.Text == "无" ? this.ToHexColor(this.HighLightLineColorbutton9.BackColor) : this.dataGridView1[this.HighlightLineColor, n].Value.ToString(), this.HightlightLineScalecomboBox14.Text == "无" ? this.HighlighLineScalnumericUpDown8.Value.ToString() : this.dataGridView1[this.HighlightLineScale, n].Value.ToString());
                        // The list cell goes in unchanged between the altitude mode and the
                        // closing text, so it must already be KML coordinate text; the mode comes
                        // from the row's cell unless comboBox1LineMode shows "无".
                        this.kmldata = this.conplacemarkname + this.creatpointname(n) + this.condescriptiontxt + description + "</description><styleUrl>#linestyle" + n.ToString() + this.conattiduemode + (this.comboBox1LineMode.Text == "无" ? this.LineModecomboBox1.Text : this.dataGridView1[this.LineHightMode, n].Value.ToString()) + this.linemodend + this.dataGridView1[this.LonLatColumn, n].Value.ToString() + this.lineplaceend;
                        this.linecolcet = this.linecolcet + this.kmldata;
                    }
                    // Each row's description starts again from the text the first row started from.
                    description = descriptionstart;
                }
            }
            // Same-row mode. One segment is drawn from the start longitude and latitude columns to
            // the end columns of the same row, using the shared style; a row with a blank point
            // gives none.
            if (this.isSameRow)
            {
                // Every row from the start row is tried on its own; there is no pairing with
                // neighbouring rows.
                for (int i = this.LonLatStartRow - 1; i < this.dataGridView1.RowCount; i++)
                {
                    // The start longitude is null-checked; the start latitude and both end cells
                    // are only checked for blank text.
                    if (((this.dataGridView1[this.LongitudeColumn, i].Value != null) && !(this.dataGridView1[this.LongitudeColumn, i].Value.ToString().Trim() == "")) && !(this.dataGridView1[this.LatitudeColumn, i].Value.ToString().Trim() == "") && !(this.dataGridView1[this.endLongitudeColumn, i].Value.ToString().Trim() == "") && !(this.dataGridView1[this.endLatitudeColumn, i].Value.ToString().Trim() == ""))
                    {
                        // Example: start 113.1,23.2 and end 113.2,23.3 with height 10 give
                        // "113.1,23.2,10 113.2,23.3,10" under the row's own name, styled
                        // "#lineshare".
                        this.kmldata = this.conplacemarkname + this.creatpointname(i) + this.condescriptiontxt + description + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + this.LineModecomboBox1.Text + this.linemodend + this.dataGridView1[this.LongitudeColumn, i].Value.ToString() + "," + this.dataGridView1[this.LatitudeColumn, i].Value.ToString() + "," + this.LineHightNumbericUpdown.Value.ToString() + " " + this.dataGridView1[this.endLongitudeColumn, i].Value.ToString() + "," + this.dataGridView1[this.endLatitudeColumn, i].Value.ToString() + "," + this.LineHightNumbericUpdown.Value.ToString() + this.lineplaceend;
                        this.linecolcet = this.linecolcet + this.kmldata;
                    }
                }
            }
            // The shared "lineshare" style is built from the form controls. It is appended to
            // linestyletxt, so the per-row styles of coordinate-list mode stay.
            if (this.isSameColumn || this.isSameRow)
            {
                this.linestyletxt = this.linestyletxt + this.cr.creatlinearraystyle("lineshare", this.ToHexColor(this.NormalLineColorButton8.BackColor), this.NormalLineScalnumericUpDown6.Value.ToString(), this.ToHexColor(this.HighLightLineColorbutton9.BackColor), this.HighlighLineScalnumericUpDown8.Value.ToString());
            }
            {
                // With no mode flag set, linestyletxt and linecolcet stay empty, and the file
                // holds only the document header, name and closing tags.
                string path = savefilename;
                // Same extension rule as the point export: "lines.txt" becomes "lines.txt.kml".
                if (!Path.GetExtension(path).Equals(".kml", StringComparison.OrdinalIgnoreCase))
                {
                    path = path + ".kml";
                }
                // The document name comes from the given file name. The styles are written before
                // the placemarks so the style ids are defined before they are used.
                File.WriteAllText(path, this.kmlstartconname + Path.GetFileNameWithoutExtension(savefilename) + "</name>" + this.linestyletxt + this.linecolcet + "</Document></kml>");
            }
            }
            finally
            {
                this.button4.Enabled = true;
            }
        }
        /// <summary>
        /// Builds the same styles and line placemarks as createlinesegmentnew, with the same three
        /// modes and row checks, but returns them instead of writing a file. No document header,
        /// name or closing tags are added, and button4 is left untouched. Afterwards the column
        /// fields, kmldata, linecolcet and linestyletxt hold this run's values.
        /// </summary>
        public string createlinesegmentnewreturn()
        {
            this.TablehasLonStart = Convert.ToInt32(this.textBox1.Text);
            // With no try block here, a FormatException from textBox1 or textBox6 goes straight to
            // the caller.
            this.LonLatStartRow = Convert.ToInt32(this.textBox6.Text) - 1;
            this.LongitudeColumn = this.LongitudeColumncomboBox1.SelectedIndex;
            this.LatitudeColumn = this.LatitudeColumncomboBox1.SelectedIndex;
            this.endLongitudeColumn = this.LongitudeColumncomboBox2.SelectedIndex;
            this.endLatitudeColumn = this.LatitudeColumncomboBox2.SelectedIndex;
            this.NormalIconColor = this.NormalIconColorcomboBox7.SelectedIndex;
            this.NormalIconScal = this.NormalIconScalcomboBox6.SelectedIndex;
            this.NormalIconHref = this.NormalIconHrefcomboBox5.SelectedIndex;
            this.HighlightIconColor = this.HighlightIconColorcomboBox9.SelectedIndex;
            this.HighlightIconScale = this.HighlightIconScalecomboBox8.SelectedIndex;
            this.HighlightIconHref = this.HighlightIconHrefcomboBox4.SelectedIndex;
            this.NormalLabelScal = this.NormalLabelScalcomboBox3.SelectedIndex;
            this.NormalLabelColor = this.NormalLabelColorcomboBox1.SelectedIndex;
            this.HighlightLabelScale = this.HighlightLabelScalecomboBox10.SelectedIndex;
            this.HighlightLabelColor = this.HighlightLabelColorcomboBox11.SelectedIndex;
            this.NormalLineColor = this.NormalLineColorcomboBox13.SelectedIndex;
            this.NormalLineScale = this.NormalLineScalecomboBox12.SelectedIndex;
            this.HighlightLineColor = this.HighlightLineColorcomboBox15.SelectedIndex;
            this.HighlightLineScale = this.HightlightLineScalecomboBox14.SelectedIndex;
            this.LineHight = this.comboBoxLineHight.SelectedIndex;
            this.LonLatColumn = this.comboBox1LonLatarray.SelectedIndex;
            this.LineHightMode = this.comboBox1LineMode.SelectedIndex;
            // Shared fields are reset the same way as in the saving version, so each call returns
            // only the lines it built itself.
            this.pointnamearray.Clear();
            this.pointdescriptionarray.Clear();
            this.pointpicturearray.Clear();
            this.kmldata = "";
            this.linecolcet = "";
            this.linestyletxt = "";
            this.sameicon = true;
            for (int i = 0; i < this.IconNameColumns.Items.Count; i++)
            {
                if (this.IconNameColumns.GetItemChecked(i))
                {
                    this.pointnamearray.Add(i.ToString());
                }
            }
            for (int j = 0; j < this.IconInnerTextColumns.Items.Count; j++)
            {
                if (this.IconInnerTextColumns.GetItemChecked(j))
                {
                    this.pointdescriptionarray.Add(j.ToString());
                }
            }
            for (int k = 0; k < this.IconInnerImageColumns.Items.Count; k++)
            {
                if (this.IconInnerImageColumns.GetItemChecked(k))
                {
                    this.pointpicturearray.Add(k.ToString());
                }
            }
            string description = "";
            // As in the saving version, the advertisement follows isreg alone.
            if (!this.isreg)
            {
                description = description + this.advertisement;
            }
            string descriptionstart = description;
            if (this.isSameColumn)
            {
                int m = this.LonLatStartRow - 1;
                // Same pairing as the saving version: the last pair read is rows RowCount-3 and
                // RowCount-2.
                while (m < (this.dataGridView1.RowCount - 2))
                {
                    if (((this.dataGridView1[this.LongitudeColumn, m].Value != null) && !(this.dataGridView1[this.LongitudeColumn, m].Value.ToString().Trim() == "") && !(this.dataGridView1[this.LatitudeColumn, m].Value.ToString().Trim() == "") && (this.dataGridView1[this.LongitudeColumn, m + 1].Value != null) && !(this.dataGridView1[this.LongitudeColumn, m + 1].Value.ToString().Trim() == "")) && !(this.dataGridView1[this.LatitudeColumn, m + 1].Value.ToString().Trim() == ""))
                    {
                        this.kmldata = this.conplacemarkname + this.creatpointname(m) + "到" + this.creatpointname(m + 1) + this.condescriptiontxt + description + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + this.LineModecomboBox1.Text + this.linemodend + this.dataGridView1[this.LongitudeColumn, m].Value.ToString() + "," + this.dataGridView1[this.LatitudeColumn, m].Value.ToString() + "," + this.LineHightNumbericUpdown.Value.ToString() + " " + this.dataGridView1[this.LongitudeColumn, m + 1].Value.ToString() + "," + this.dataGridView1[this.LatitudeColumn, m + 1].Value.ToString() + "," + this.LineHightNumbericUpdown.Value.ToString() + this.lineplaceend;
                        this.linecolcet = this.linecolcet + this.kmldata;
                    }
                    m++;
                }
            }
            if (this.isinsamexls)
            {
                for (int n = this.LonLatStartRow - 1; n < this.dataGridView1.RowCount; n++)
                {
                    // A row takes part only when its coordinate-list cell is non-null and
                    // non-blank.
                    if ((this.dataGridView1[this.LonLatColumn, n].Value != null) && !(this.dataGridView1[this.LonLatColumn, n].Value.ToString().Trim() == ""))
                    {
                        for (int j = 0; j < this.pointdescriptionarray.Count; j++)
                        {
                            description = description + "<hr>" + this.dataGridView1.Columns[Convert.ToInt32(this.pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + this.dataGridView1[Convert.ToInt32(this.pointdescriptionarray[j]), n].Value.ToString() + "</hr>";
                        }
                        // Row n gets style "linestyle" plus n, with each colour and width taken
                        // from the row's cell or from the form control when its combo shows "无".
                        this.linestyletxt = this.linestyletxt + this.cr.creatlinearraystyle("linestyle" + n.ToString(), this.NormalLineColorcomboBox13.Text == "无" ? this.ToHexColor(this.NormalLineColorButton8.BackColor) : this.dataGridView1[this.NormalLineColor, n].Value.ToString(), this.NormalLineScalecomboBox12.Text == "无" ? this.NormalLineScalnumericUpDown6.Value.ToString() : this.dataGridView1[this.NormalLineScale, n].Value.ToString(), this.HighlightLineColorcomboBox15.Text == "无" ? this.ToHexColor(this.HighLightLineColorbutton9.BackColor) : this.dataGridView1[this.HighlightLineColor, n].Value.ToString(), this.HightlightLineScalecomboBox14.Text == "无" ? this.HighlighLineScalnumericUpDown8.Value.ToString() : this.dataGridView1[this.HighlightLineScale, n].Value.ToString());
                        this.kmldata = this.conplacemarkname + this.creatpointname(n) + this.condescriptiontxt + description + "</description><styleUrl>#linestyle" + n.ToString() + this.conattiduemode + (this.comboBox1LineMode.Text == "无" ? this.LineModecomboBox1.Text : this.dataGridView1[this.LineHightMode, n].Value.ToString()) + this.linemodend + this.dataGridView1[this.LonLatColumn, n].Value.ToString() + this.lineplaceend;
                        this.linecolcet = this.linecolcet + this.kmldata;
                    }
                    // As in the saving version, each row's description starts again from the text
                    // the first row started from.
                    description = descriptionstart;
                }
            }
            if (this.isSameRow)
            {
                for (int i = this.LonLatStartRow - 1; i < this.dataGridView1.RowCount; i++)
                {
                    // Same checks as the saving version: start and end of one row, with blank rows
                    // skipped.
                    if (((this.dataGridView1[this.LongitudeColumn, i].Value != null) && !(this.dataGridView1[this.LongitudeColumn, i].Value.ToString().Trim() == "")) && !(this.dataGridView1[this.LatitudeColumn, i].Value.ToString().Trim() == "") && !(this.dataGridView1[this.endLongitudeColumn, i].Value.ToString().Trim() == "") && !(this.dataGridView1[this.endLatitudeColumn, i].Value.ToString().Trim() == ""))
                    {
                        this.kmldata = this.conplacemarkname + this.creatpointname(i) + this.condescriptiontxt + description + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + this.LineModecomboBox1.Text + this.linemodend + this.dataGridView1[this.LongitudeColumn, i].Value.ToString() + "," + this.dataGridView1[this.LatitudeColumn, i].Value.ToString() + "," + this.LineHightNumbericUpdown.Value.ToString() + " " + this.dataGridView1[this.endLongitudeColumn, i].Value.ToString() + "," + this.dataGridView1[this.endLatitudeColumn, i].Value.ToString() + "," + this.LineHightNumbericUpdown.Value.ToString() + this.lineplaceend;
                        this.linecolcet = this.linecolcet + this.kmldata;
                    }
                }
            }
            // "lineshare" is added only when a mode whose placemarks reference it is on.
            if (this.isSameColumn || this.isSameRow)
            {
                this.linestyletxt = this.linestyletxt + this.cr.creatlinearraystyle("lineshare", this.ToHexColor(this.NormalLineColorButton8.BackColor), this.NormalLineScalnumericUpDown6.Value.ToString(), this.ToHexColor(this.HighLightLineColorbutton9.BackColor), this.HighlighLineScalnumericUpDown8.Value.ToString());
            }
            // Styles come first, then placemarks, with no kml or Document wrapper; with no mode
            // flag set the result is an empty string.
            return (this.linestyletxt + this.linecolcet);
        }
    }
}
