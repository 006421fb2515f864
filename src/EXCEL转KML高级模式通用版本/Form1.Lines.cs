/*
 * Turns the rows of dataGridView1 into KML text and writes it to a .kml file, and runs the form's
 * startup and trial checks. button4_Click builds one placemark per segment in three modes picked
 * by the flags isSameColumn, isinsamexls and isSameRow, while button5_Click and creatline join
 * every usable row into a single LineString. All builders share form fields: they re-read the
 * column indices from the combo boxes, clear the checked-column lists and reset kmldata,
 * linecolcet and linestyletxt before appending to them. Form1_Load sets isreg and cantuse, which
 * the builders read, so it must have run before any button is used. Every output file is
 * kmlstartconname, the document name, "</name>", all styles, then all placemarks and the closing
 * tags.
 */
using System;
using System.Data;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using GMap.NET;
using System.Data.OleDb;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Ionic.Zip;
using ICSharpCode.SharpZipLib.GZip;
using 读取EXCEL;

namespace EXCEL转KML高级模式通用版本
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Builds segment placemarks from the grid in each mode whose flag is set, adds one style
        /// per segment or one shared style, then asks for a file name and writes the whole
        /// document. Nothing is written if the dialog is cancelled.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            // cantuse is set in Form1_Load once an unregistered copy has used up its counted
            // starts, and this handler then stops before reading any control.
            if (cantuse)
            {
                MessageBox.Show("限止使用此功能,注册后才能使用");
                return;
            }
            // The button is re-enabled when the method ends, also after an error, so a second
            // click cannot start another run while this one builds the file.
            button4.Enabled = false;
            try
            {
            // Convert.ToInt32 throws on text that is not a whole number, and the exception leaves
            // the method through the finally block. LonLatStartRow is one less than the typed row
            // and the loops start one lower again, so typing 3 gives LonLatStartRow 2 and a first
            // grid index of 1.
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;

            // SelectedIndex is used directly as a grid column index, so the combo items must be
            // listed in the grid's column order; an empty selection gives -1.
            LongitudeColumn = LongitudeColumncomboBox1.SelectedIndex;
            LatitudeColumn = LatitudeColumncomboBox1.SelectedIndex;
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

            // These indices are read as grid columns only when the matching combo box does not
            // show "无"; with "无" the fixed button or up-down value is used instead.
            NormalLineColor = NormalLineColorcomboBox13.SelectedIndex;
            NormalLineScale = NormalLineScalecomboBox12.SelectedIndex;


            HighlightLineColor = HighlightLineColorcomboBox15.SelectedIndex;
            HighlightLineScale = HightlightLineScalecomboBox14.SelectedIndex;
            // LonLatColumn is the column holding a full coordinate string in the isinsamexls mode,
            // and LineHight and LineHightMode give per-row height and altitude mode there and in
            // isSameRow.
            LineHight = comboBoxLineHight.SelectedIndex;
            LonLatColumn = comboBox1LonLatarray.SelectedIndex;
            LineHightMode = comboBox1LineMode.SelectedIndex;



            // The lists and strings are built by appending, so they are emptied first; otherwise
            // the columns and placemarks of an earlier run would be written again.
            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();
            kmldata = "";
            linecolcet = "";
            linestyletxt = "";
            sameicon = true;
            // Each checked item's index is stored as text and later turned back into a grid column
            // with Convert.ToInt32. With items 0 and 2 checked the list holds "0" and "2", which
            // relies on the list having the grid's column order.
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
            // For an unregistered copy the advertisement text becomes the head of every
            // description.
            string pointdescription = "";
            if (!isreg)
            {

                pointdescription = pointdescription + advertisement;
            }
            // Each row's description starts again from this text.
            string descriptionstart = pointdescription;


            if (isSameColumn)  //使用同一行为线的开始
            {
                // The bound RowCount - 2 keeps i + 1 a valid index; with RowCount 10, i runs up to
                // 7 and the last pair read is rows 7 and 8, so index 9 is never read.
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 2; i++)
                {

                    // Each pair of neighbouring rows gives one segment named "row i到row i+1", so n
                    // usable rows yield at most n - 1 placemarks. A row with a blank longitude or
                    // latitude ends the line before it and starts it again after it.
                    if (dataGridView1[LongitudeColumn, i].Value != null && dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[LongitudeColumn, i + 1].Value != null && dataGridView1[LongitudeColumn, i + 1].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i + 1].Value.ToString().Trim() != "")//判断是否占位行
                    {

                        // Appends one "<hr>header:value</hr>" block per checked column, in the
                        // order the columns were checked in the list, to the text this row started
                        // from.
                        for (int k = 0; k < pointdescriptionarray.Count; k++)
                        {
                            pointdescription = pointdescription + "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[k])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[k]), i].Value.ToString() + "</hr>";

                        }
                        // The coordinate conversion is picked in the order DMS, PTK, RTK, then the
                        // raw cell text; the first checked box wins even if a later one is also
                        // checked.
                        if (checkBox5DMS.Checked)
                        {
                            // Both ends use the same height from LineHightNumbericUpdown and the
                            // altitude mode text of LineModecomboBox1, and the tuples are written
                            // as "lon,lat,h lon,lat,h".
                            kmldata = conplacemarkname +
                                 creatpointname(i) + "到" + creatpointname(i + 1) + condescriptiontxt + pointdescription + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend + dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + " " + dmf2d(dataGridView1[LongitudeColumn, i + 1].Value.ToString()) + "," + dmf2d(dataGridView1[LatitudeColumn, i + 1].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + lineplaceend;
                        }
                        else
                        {
                            if (PTKcheckBox5.Checked)
                            {
                                kmldata = conplacemarkname +
                                   creatpointname(i) + "到" + creatpointname(i + 1) + condescriptiontxt + pointdescription + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend + PTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + PTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + " " + PTKdmf2d(dataGridView1[LongitudeColumn, i + 1].Value.ToString()) + "," + PTKdmf2d(dataGridView1[LatitudeColumn, i + 1].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + lineplaceend;
                            }
                            else
                            {
                                if (RTKcheckBox5.Checked)
                                {
                                    kmldata = conplacemarkname +
                                                          creatpointname(i) + "到" + creatpointname(i + 1) + condescriptiontxt + pointdescription + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend + RTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + RTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + " " + RTKdmf2d(dataGridView1[LongitudeColumn, i + 1].Value.ToString()) + "," + RTKdmf2d(dataGridView1[LatitudeColumn, i + 1].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + lineplaceend;
                                }
                                else
                                {
                                    kmldata = conplacemarkname +
                                   creatpointname(i) + "到" + creatpointname(i + 1) + condescriptiontxt + pointdescription + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " + dataGridView1[LongitudeColumn, i + 1].Value.ToString() + "," + dataGridView1[LatitudeColumn, i + 1].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + lineplaceend;
                                }
                            }
                        }
                        // Without this reset the next segment's description would also carry this
                        // row's column values.
                        pointdescription = descriptionstart;
                        // kmldata holds only the current placemark, so each one must be added to
                        // linecolcet before the next row overwrites it.
                        linecolcet = linecolcet + kmldata;
                    }
                }
            }  //使用同一行为线的开始 完毕

            // In this mode one cell per row already holds the whole coordinate text, and each
            // usable row gives one placemark with its own style.
            if (isinsamexls)//同一个EXCEL两两成线的开始
            {
                // This loop reads up to index RowCount - 1, one row further than the isSameColumn
                // loop.
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                {
                    // Only the coordinate cell is tested, so a row with a blank LonLatColumn cell
                    // gives no placemark and no style.
                    if (dataGridView1[LonLatColumn, i].Value != null && dataGridView1[LonLatColumn, i].Value.ToString().Trim() != "")//判断是否占位行
                    {

                        for (int j = 0; j < pointdescriptionarray.Count; j++)
                        {
                            pointdescription = pointdescription + "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";



                        }
                        #region 设置固定的
                        // The style values for this row come either from the fixed controls or
                        // from the row's own cells. If NormalLineColorcomboBox13 shows "无" the
                        // colour is the hex text of the button's BackColor; if it names column 5,
                        // the text of cell 5 of this row is used as it is.
                        if (NormalLineColorcomboBox13.Text == "无")
                        {
                            NormalLineColord = ToHexColor(NormalLineColorButton8.BackColor);
                        }
                        else
                        {
                            NormalLineColord = dataGridView1[NormalLineColor, i].Value.ToString();
                        }
                        if (NormalLineScalecomboBox12.Text == "无")
                        {
                            NormalLineScaled = NormalLineScalnumericUpDown6.Value.ToString();
                        }
                        else
                        {
                            NormalLineScaled = dataGridView1[NormalLineScale, i].Value.ToString();
                        }

                        if (HighlightLineColorcomboBox15.Text == "无")
                        {
                            HighlightLineColord = ToHexColor(HighLightLineColorbutton9.BackColor);
                        }
                        else
                        {
                            HighlightLineColord = dataGridView1[HighlightLineColor, i].Value.ToString();
                        }
                        if (HightlightLineScalecomboBox14.Text == "无")
                        {
                            HighlightLineScaled = HighlighLineScalnumericUpDown8.Value.ToString();
                        }
                        else
                        {
                            HighlightLineScaled = dataGridView1[HighlightLineScale, i].Value.ToString();
                        }
                        // LineHightd is used below as the height put into the coordinate text of
                        // this placemark.
                        if (comboBoxLineHight.Text == "无")
                        {
                            LineHightd = LineHightNumbericUpdown.Value.ToString();
                        }
                        else
                        {
                            LineHightd = dataGridView1[LineHight, i].Value.ToString();
                        }
                        // The altitude mode is text placed between the tags, so a cell value here
                        // must be a mode name KML accepts.
                        if (comboBox1LineMode.Text == "无")
                        {
                            LineHightModed = LineModecomboBox1.Text;
                        }
                        else
                        {
                            LineHightModed = dataGridView1[LineHightMode, i].Value.ToString();
                        }
                        // The style id carries the row index, so ids stay unique within the
                        // document and the placemark below can point at it with "#linestyle" plus
                        // the same index.
                        linestyletxt = linestyletxt + cr.creatlinearraystyle("linestyle" + i.ToString(), NormalLineColord, NormalLineScaled, HighlightLineColord, HighlightLineScaled);
                       #endregion
                        // Here an unchecked DMS box means the raw cell text is used even when PTK
                        // or RTK is checked; with DMS checked the order is PTK, RTK, then dmf2d.
                        if (!checkBox5DMS.Checked)
                        {
                            // The cell's text is inserted whole as the coordinates, so it must
                            // already be in the tuple form the altitude step below expects.
                            kmldata = conplacemarkname +
                                creatpointname(i) + condescriptiontxt + pointdescription + "</description><styleUrl>#linestyle" + i.ToString() + conattiduemode + LineHightModed + linemodend + dataGridView1[LonLatColumn, i].Value.ToString() + lineplaceend;
                        }
                        else
                        {
                            if (PTKcheckBox5.Checked)
                            {
                                kmldata = conplacemarkname +
                                         creatpointname(i) + condescriptiontxt + pointdescription + "</description><styleUrl>#linestyle" + i.ToString() + conattiduemode + LineHightModed + linemodend + PTKdmf2d(dataGridView1[LonLatColumn, i].Value.ToString()) + lineplaceend;
                            }
                            else
                            {
                                if (RTKcheckBox5.Checked)
                                {
                                    kmldata = conplacemarkname +
                               creatpointname(i) + condescriptiontxt + pointdescription + "</description><styleUrl>#linestyle" + i.ToString() + conattiduemode + LineHightModed + linemodend + RTKdmf2d(dataGridView1[LonLatColumn, i].Value.ToString()) + lineplaceend;
                                }
                                else
                                {
                                    kmldata = conplacemarkname +
                               creatpointname(i) + condescriptiontxt + pointdescription + "</description><styleUrl>#linestyle" + i.ToString() + conattiduemode + LineHightModed + linemodend + dmf2d(dataGridView1[LonLatColumn, i].Value.ToString()) + lineplaceend;
                                }
                            }
                        }
                        // Only the zero altitude fields of the coordinates are replaced. With a
                        // height of 15, "116.3,39.9,0" becomes "116.3,39.9,15", while "116.3,0.9,0"
                        // keeps its latitude and names and descriptions keep their text.
                        kmldata = kmldata.Substring(0, kmldata.LastIndexOf(linemodend)) + System.Text.RegularExpressions.Regex.Replace(kmldata.Substring(kmldata.LastIndexOf(linemodend)), ",0(?=\\s|<)", "," + LineHightd);
                        // The description is restored to the starting text so the next row's
                        // columns are not added to this row's.
                        pointdescription = descriptionstart;
                        linecolcet = linecolcet + kmldata;
                    }

                }
            }//同一个EXCEL两两成线的结束
            // Each row gives one segment from its start columns to its end columns, with
            // LineHightd as the height at both ends. A row with a blank start or end point gives
            // none.
            if (isSameRow)//同一列为线的开始
            {

                // Each usable row gives one placemark with its own style; the loop reads up to
                // index RowCount - 1.
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                {


                    // Only the start longitude is checked for null; the other three cells are
                    // checked for blank text after ToString.
                    if (dataGridView1[LongitudeColumn, i].Value != null && dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[endLongitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[endLatitudeColumn, i].Value.ToString().Trim() != "")//判断是否占位行
                    {
                        // Builds this row's description from the checked columns, as in the other
                        // modes.
                        for (int j = 0; j < pointdescriptionarray.Count; j++)
                        {
                            pointdescription = pointdescription + "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                        }
                        #region
                        // Same choice as the isinsamexls mode: a fixed control value for "无",
                        // otherwise the cell of this row in the chosen column.
                        if (NormalLineColorcomboBox13.Text == "无")
                        {
                            NormalLineColord = ToHexColor(NormalLineColorButton8.BackColor);
                        }
                        else
                        {
                            NormalLineColord = dataGridView1[NormalLineColor, i].Value.ToString();
                        }
                        if (NormalLineScalecomboBox12.Text == "无")
                        {
                            NormalLineScaled = NormalLineScalnumericUpDown6.Value.ToString();
                        }
                        else
                        {
                            NormalLineScaled = dataGridView1[NormalLineScale, i].Value.ToString();
                        }

                        if (HighlightLineColorcomboBox15.Text == "无")
                        {
                            HighlightLineColord = ToHexColor(HighLightLineColorbutton9.BackColor);
                        }
                        else
                        {
                            HighlightLineColord = dataGridView1[HighlightLineColor, i].Value.ToString();
                        }
                        if (HightlightLineScalecomboBox14.Text == "无")
                        {
                            HighlightLineScaled = HighlighLineScalnumericUpDown8.Value.ToString();
                        }
                        else
                        {
                            HighlightLineScaled = dataGridView1[HighlightLineScale, i].Value.ToString();
                        }
                        if (comboBoxLineHight.Text == "无")
                        {
                            LineHightd = LineHightNumbericUpdown.Value.ToString();
                        }
                        else
                        {
                            LineHightd = dataGridView1[LineHight, i].Value.ToString();
                        }
                        if (comboBox1LineMode.Text == "无")
                        {
                            LineHightModed = LineModecomboBox1.Text;
                        }
                        else
                        {
                            LineHightModed = dataGridView1[LineHightMode, i].Value.ToString();
                        }
                        // One style per row, with id "linestyle" plus the row index, matched by
                        // the styleUrl of the placemark built below.
                        linestyletxt = linestyletxt + cr.creatlinearraystyle("linestyle" + i.ToString(), NormalLineColord, NormalLineScaled, HighlightLineColord, HighlightLineScaled);
                       #endregion
                        // In this mode an unchecked DMS box writes the raw text; with DMS checked
                        // the order is RTK, then PTK, then dmf2d, which differs from the order in
                        // the other two modes.
                        if (!checkBox5DMS.Checked)
                        {
                            // Both ends carry LineHightd as height, and the altitude mode is this
                            // row's LineHightModed.
                            kmldata = conplacemarkname +

                                creatpointname(i) + condescriptiontxt + pointdescription + "</description><styleUrl>#linestyle" + i.ToString() + conattiduemode + LineHightModed + linemodend + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightd + " " + dataGridView1[endLongitudeColumn, i].Value.ToString() + "," + dataGridView1[endLatitudeColumn, i].Value.ToString() + "," + LineHightd + lineplaceend;
                        }
                        else
                        {

                            if (RTKcheckBox5.Checked)
                            {
                                kmldata = conplacemarkname +

                              creatpointname(i) + condescriptiontxt + pointdescription + "</description><styleUrl>#linestyle" + i.ToString() + conattiduemode + LineHightModed + linemodend + RTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + RTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightd + " " + RTKdmf2d(dataGridView1[endLongitudeColumn, i].Value.ToString()) + "," + RTKdmf2d(dataGridView1[endLatitudeColumn, i].Value.ToString()) + "," + LineHightd + lineplaceend;
                            }
                            else
                            {
                                if (PTKcheckBox5.Checked)
                                {
                                    kmldata = conplacemarkname +

                             creatpointname(i) + condescriptiontxt + pointdescription + "</description><styleUrl>#linestyle" + i.ToString() + conattiduemode + LineHightModed + linemodend + PTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + PTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightd + " " + PTKdmf2d(dataGridView1[endLongitudeColumn, i].Value.ToString()) + "," + PTKdmf2d(dataGridView1[endLatitudeColumn, i].Value.ToString()) + "," + LineHightd + lineplaceend;
                                }
                                else
                                {
                                    kmldata = conplacemarkname +

                               creatpointname(i) + condescriptiontxt + pointdescription + "</description><styleUrl>#linestyle" + i.ToString() + conattiduemode + LineHightModed + linemodend + dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightd + " " + dmf2d(dataGridView1[endLongitudeColumn, i].Value.ToString()) + "," + dmf2d(dataGridView1[endLatitudeColumn, i].Value.ToString()) + "," + LineHightd + lineplaceend;
                                }
                            }
                        }
                        // After this reset, later placemarks carry only their own row's columns,
                        // after the text added above for unregistered copies.
                        pointdescription = descriptionstart;
                        linecolcet = linecolcet + kmldata;
                    }
                }
            }
            #region
            // Appended to the per-row styles of the other modes. Every placemark of this mode
            // points at "#lineshare", and this style is built from the fixed buttons and up-downs
            // only.
            if (isSameColumn)
            {
                // With no usable rows in this mode the style is still written, and the file then
                // holds a style but no placemark from it.
                linestyletxt = linestyletxt + cr.creatlinearraystyle("lineshare", ToHexColor(NormalLineColorButton8.BackColor), NormalLineScalnumericUpDown6.Value.ToString(), ToHexColor(HighLightLineColorbutton9.BackColor), HighlighLineScalnumericUpDown8.Value.ToString());
            }
            #endregion

            // The filter only offers .kml files; the extension is still checked below because a
            // typed name may lack it.
            saveFileDialog1.Filter = "KML文件|*.kml";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string filename = saveFileDialog1.FileName;

                // The comparison ignores case, so "a.KML" is saved as it is. The document name
                // comes from the dialog's file name without its extension.
                if (Path.GetExtension(filename).ToLower() != ".kml") filename = filename + ".kml";
                // File.WriteAllText replaces any existing file of that name. Styles are written
                // before the placemarks, and the document name is taken from the dialog's name
                // without its extension.
                File.WriteAllText(filename, kmlstartconname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) +
                    "</name>" + linestyletxt + linecolcet + "</Document></kml>");
            }

            }
            finally
            {
                button4.Enabled = true;
            }
        }
        /// <summary>
        /// Writes one LineString through every usable row to the given path, without the trial
        /// check, the button lock or any coordinate conversion. The placemark is named from
        /// saveFileDialog1.FileName, the last name chosen in that dialog, while the document is
        /// named from savefilename.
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
            // The lists are cleared and refilled from the checked items, as in the button
            // handlers, so each call starts from the current list state.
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
            // lineplace gathers all coordinate tuples of the single path; it is local, so each
            // call starts empty.
            string lineplace = "";
            string pointdescription = "";
            if (!isreg)
            {

                pointdescription = pointdescription + advertisement;
            }
            // The bound RowCount - 1 leaves out the last grid index, and rows with a blank
            // longitude or latitude are skipped rather than breaking the path. Rows A, blank, B
            // give one line from A to B.
            for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 1; i++)
            {

                if (dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != "")
                {

                    // Each tuple is followed by CRLF, which KML accepts as the separator between
                    // tuples. All points share the height from LineHightNumbericUpdown.
                    lineplace = lineplace + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";

                }
            }
            // One style with id "ABC" is built from the fixed buttons and up-downs only, so
            // per-row colour and width columns have no effect on this path.
            linestyletxt = cr.creatlinearraystyle("ABC", ToHexColor(NormalLineColorButton8.BackColor), NormalLineScalnumericUpDown6.Value.ToString(), ToHexColor(HighLightLineColorbutton9.BackColor), HighlighLineScalnumericUpDown8.Value.ToString());
            // The description holds only the advertisement for unregistered copies, or nothing;
            // the checked description columns are not added to it.
            kmldata = conplacemarkname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + condescriptiontxt + pointdescription + "</description><styleUrl>#ABC</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend + lineplace + lineplaceend;
            // The extension test ignores case, so "route.KML" is kept as given and "route" becomes
            // "route.kml".
            if (Path.GetExtension(savefilename).ToLower() != ".kml") savefilename = savefilename + ".kml";
            File.WriteAllText(savefilename, kmlstartconname + Path.GetFileNameWithoutExtension(savefilename) +
                "</name>" + linestyletxt + kmldata + "</Document></kml>");
        }

        /// <summary>
        /// Like creatline, but asks for the file name, converts the coordinates with the chosen
        /// method, and locks the button while it runs.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            if (cantuse)
            {
                MessageBox.Show("限止使用此功能,注册后才能使用");
                return;
            }
            // The finally block re-enables the button even when a conversion or a file write
            // throws.
            button5.Enabled = false;
            try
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
            string lineplace = "";
            string pointdescription = "";
            if (!isreg)
            {

                pointdescription = pointdescription + advertisement;
            }
            // Same row range and skipping as creatline: the last grid index is never read and
            // blank rows join the points on either side of them.
            for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 1; i++)
            {

                if (dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != "")
                {

                    // The conversion is picked in the order DMS, PTK, RTK, then the raw cell text,
                    // per row, so all tuples of one run use the same method.
                    if (checkBox5DMS.Checked)
                    {
                        lineplace = lineplace + dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                    }
                    else
                    {
                        if (PTKcheckBox5.Checked)
                        {
                            lineplace = lineplace + PTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + PTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                        }
                        else
                        {
                            if (RTKcheckBox5.Checked)
                            {
                                lineplace = lineplace + RTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + RTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                            }
                            else
                            {
                                lineplace = lineplace + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                            }
                        }
                    }
                }
            }
            // The style is built before the dialog, and the placemark only after OK, so its name
            // can come from the file name just chosen.
            linestyletxt = cr.creatlinearraystyle("ABC", ToHexColor(NormalLineColorButton8.BackColor), NormalLineScalnumericUpDown6.Value.ToString(), ToHexColor(HighLightLineColorbutton9.BackColor), HighlighLineScalnumericUpDown8.Value.ToString());
            saveFileDialog1.Filter = "KML文件|*.kml";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                kmldata = conplacemarkname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + condescriptiontxt + pointdescription + "</description><styleUrl>#ABC</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend + lineplace + lineplaceend;
                string filename = saveFileDialog1.FileName;

                if (Path.GetExtension(filename).ToLower() != ".kml") filename = filename + ".kml";
                // The document and the placemark both take the chosen name without its extension.
                File.WriteAllText(filename, kmlstartconname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + linestyletxt + kmldata + "</Document></kml>");
            }
            }
            finally
            {
                button5.Enabled = true;
            }
        }

        /// <summary>
        /// Runs once when the form loads and must finish before the builders are used, since it
        /// sets isreg, cantuse, is2, is3 and the two icon images.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {

            // Each process named EXCEL is asked to close its main window; when CloseMainWindow
            // returns false, because it has no main window or the message could not be sent, the
            // process is killed.
            foreach (Process p in Process.GetProcessesByName("EXCEL"))
            {
                if (!p.CloseMainWindow())
                {
                    p.Kill();
                }
            }
            // isreg becomes true when any subkey name of retkey equals the text returned by
            // sr.GetRNum1("3"); no match leaves it unchanged.
            foreach (string subKeyName in retkey.GetSubKeyNames())
            {
                if (subKeyName == sr.GetRNum1("3"))
                {
                    isreg = true;
                }
            }
            if (isreg)
            {
                MessageBox.Show("欢迎使用天下之大奇软件,软件文件夹内带详细说明书,或不清楚,请参看软件说明书");
            }
            else
            {
                // Unregistered copies count their starts in the DWORD value "cs". If the key is
                // missing, GetValue returns null, the cast throws, and the catch shows a welcome
                // and creates the value as 0.
                int count;
                try
                {
                    count = (int)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\yanxianluqugaochen", "cs", 0);
                    // The count shown is the value read before this start is added.
                    MessageBox.Show("您已经使用了" + count + "次！", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch
                {
                    MessageBox.Show("欢迎使用本软件！", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\yanxianluqugaochen", "cs", 0, RegistryValueKind.DWord);
                }
                // Read again so that the path through the catch also has a value to test.
                count = (int)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\yanxianluqugaochen", "cs", 0);
                // Starts that read 0 to 29 are counted and allowed, so the first start writes 1
                // and the thirtieth writes 30. The thirty-first start reads 30 and sets cantuse.
                if (count < 30)
                {
                    int sum = count + 1;
                    // SetValue with an int and no kind stores a DWORD, so the cast back to int on
                    // the next start matches.
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\yanxianluqugaochen", "cs", sum);
                }
                else
                {
                    // cantuse is set before the dialog and stays set for this session in this
                    // method, whatever answer is given.
                    cantuse = true;
                    DialogResult result = MessageBox.Show("试用次数已到！您是否需要注册？", "信息", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                    if (result == DialogResult.Yes)
                    {
                        // The second form is shown modally, so loading continues only after it
                        // closes.
                        photo2kml.Form2 f2 = new photo2kml.Form2();
                        f2.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show("很抱歉，你使用的功能有限制，有你的支持，我们才能开发出更强大的软件,感谢长久以来对我们关注，你还可以继续使用部分功能！");
                    }
                }
            }
            // Image.FromFile throws if the icon file is missing under the program folder, which
            // ends the load handler at this point.
            NormalIcon.BackgroundImage = Image.FromFile(Path.Combine(Application.StartupPath, "图标", "pushpin", "ylw-pushpin.png"));
            // Path.Combine joins with a backslash on Windows, so the Replace turns the joined text
            // back into a web path with forward slashes, kept in the image's Tag.
            NormalIcon.BackgroundImage.Tag = Path.Combine(@"http://maps.google.com/mapfiles/kml/pushpin", "ylw-pushpin.png").Replace('\\', '/');
            HiglightIcon.BackgroundImage = Image.FromFile(Path.Combine(Application.StartupPath, "图标", "pushpin", "red-pushpin.png"));
            HiglightIcon.BackgroundImage.Tag = Path.Combine(@"http://maps.google.com/mapfiles/kml/pushpin", "red-pushpin.png").Replace('\\', '/');
            // This turns off the check that throws InvalidOperationException when a control is
            // used from a thread other than the one that created it.
            Control.CheckForIllegalCrossThreadCalls = false;
            // is3 and is2 become true when a subkey name equals the text returned by sr.GetRNum1
            // for "3" or "2"; the two tests are separate, so both can be set.
            foreach (string subKeyName in retkey.GetSubKeyNames())
            {
                if (subKeyName == sr.GetRNum1("3"))
                {
                    is3 = true;
                }
                if (subKeyName == sr.GetRNum1("2"))
                {
                    is2 = true;
                }
            }
        }
    }
}
