/*
 * Turns rows of dataGridView1 into KML text. It builds line segments between consecutive rows,
 * segments from start to end columns within one row, lines or polygons whose coordinates sit in a
 * single cell, and one-line files per matched bridge entry. Each generator first copies column
 * indices from the combo boxes into form fields and rebuilds the checked-column lists. It then
 * walks the grid rows, concatenating style blocks into linestyletxt and placemarks into linecolcet
 * or kmldata. These shared fields are reset at the start of each call, so they hold only the
 * latest call's output. The "return" variants hand back styles followed by placemarks, while the
 * others wrap them in kmlstartconname, a name element and closing tags and write a .kml file.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Management;
using ICSharpCode.SharpZipLib.Zip;
using System.Data.OleDb;
using 读取EXCEL;
using Ionic.Zip;
using System.Net.Mail;
using System.Runtime.Serialization.Formatters.Binary;

namespace EXCEL转KML高级模式通用版本高尔夫
{
    public partial class Form1 : Form
    {
      /// <summary>
      /// kml特殊版，返回生成kml串
      /// 线段同样支持名称，描述信息，高亮显示颜色等
      /// </summary>
            public string createlinesegmentnewreturn()
            {
                // Convert.ToInt32 throws FormatException on non-numeric text. The column fields
                // below come from SelectedIndex, so each one is a grid column index, or -1 when
                // nothing is chosen, and a grid read with -1 throws.
                TablehasLonStart = Convert.ToInt32(textBox1.Text);
                // LonLatStartRow is the typed row number minus one, and the loops below subtract
                // one more. Typing 3 therefore gives LonLatStartRow 2, and the first grid row read
                // is index 1.
                LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;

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
                NormalLineColor = NormalLineColorcomboBox13.SelectedIndex;
                NormalLineScale = NormalLineScalecomboBox12.SelectedIndex;
                HighlightLineColor = HighlightLineColorcomboBox15.SelectedIndex;
                HighlightLineScale = HightlightLineScalecomboBox14.SelectedIndex;
                LineHight = comboBoxLineHight.SelectedIndex;
                LonLatColumn = comboBox1LonLatarray.SelectedIndex;
                LineHightMode = comboBox1LineMode.SelectedIndex;
                // The three lists are rebuilt from the checked items on every call and hold column
                // indices as strings. For example, checking items 0 and 2 gives "0" and "2", which
                // are turned back into indices with Convert.ToInt32 when used.
                pointnamearray.Clear();
                pointdescriptionarray.Clear();
                pointpicturearray.Clear();
                // These shared output strings are emptied so that what is built below holds only
                // this call's result.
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

                //保存线
                String description = "";
                // When isreg is false, the advertisement text starts every description this method
                // writes.
                if (!isreg)
                {
                    description += advertisement;
                }
                // startdescription keeps that starting text, so the per-row column text added in
                // the single-cell loop can be dropped before the next row.
                String startdescription = description;
                // Consecutive-rows mode joins each row to the next. The loop stops at RowCount - 3
                // because row i + 1 is read, so with RowCount 10 the last pair is rows 7 and 8 and
                // row 9 is never read.
                if (isSameColumn)
                {
                    for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 2; i++)
                    {
                        // A segment is made when row i's longitude is non-null and row i + 1's
                        // longitude and latitude are non-blank. Row i's own text is not tested for
                        // blanks, and the next row's cells are called with ToString directly, so
                        // they must hold values.
                        if (dataGridView1[LongitudeColumn, i].Value != null)
                        {
                            if (  dataGridView1[LongitudeColumn, i + 1].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i + 1].Value.ToString().Trim() != "")
                            {
                                // The name joins both rows' names with "到", and the altitude mode
                                // is the combo's text. Both endpoints share the altitude from
                                // LineHightNumbericUpdown, giving coordinates such as
                                // "116.1,39.9,10 116.2,39.8,10".
                                kmldata = conplacemarkname + creatpointname(i) + "到" + creatpointname(i+1) + condescriptiontxt + description +

                                       "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend +
                                       dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " +
                                       dataGridView1[LongitudeColumn, i +1 ].Value.ToString() + "," + dataGridView1[LatitudeColumn, i +1 ].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() +
                                      lineplaceend;
                                // linecolcet gathers every placemark, while kmldata holds only the
                                // most recent one.
                                linecolcet += kmldata;
                            }
                        }
                    }
                }


                // Single-cell mode copies the whole coordinate string in column LonLatColumn into
                // the LineString unchanged and gives each row its own style.
                if (isinsamexls)
                {

                    // This loop runs to the last grid row because only row i is read.
                    for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                    {
                        if (dataGridView1[LonLatColumn, i].Value != null)
                        {
                            if (dataGridView1[LonLatColumn, i].Value.ToString().Trim() != "")
                            {

                                // Each checked description column adds "<hr>Header:value</hr>", so
                                // header "Depth" with value "3" adds "<hr>Depth:3</hr>". The
                                // header and cell are read with ToString, so neither may be null.
                                for (int j = 0; j < pointdescriptionarray.Count; j++)
                                {
                                    description = description + "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                                }
                                // The style id is "linestyle" plus the row index, so row 5 gives
                                // "linestyle5", matching the styleUrl below. Its colors and widths
                                // come from the grid columns picked in the combos, not from the
                                // color buttons.
                                linestyletxt += cr.creatlinearraystyle("linestyle" + i.ToString(), dataGridView1[NormalLineColor, i].Value.ToString(), 
                                    dataGridView1[NormalLineScale, i].Value.ToString(), dataGridView1[HighlightLineColor, i].Value.ToString(),
                                    dataGridView1[HighlightLineScale, i].Value.ToString());
                                // The altitude mode comes from this row's own cell in column
                                // LineHightMode, placed between conattiduemode and linemodend.
                                kmldata = conplacemarkname + creatpointname(i) + condescriptiontxt + description + "</description><styleUrl>#linestyle" + i.ToString()  + conattiduemode + dataGridView1[LineHightMode, i].Value.ToString() + linemodend + dataGridView1[LonLatColumn, i].Value.ToString() + lineplaceend;
                                linecolcet += kmldata;
                            }
                        }
                        // The reset runs for every row, including skipped ones, and sets the
                        // description back to the text the first row started from.
                        description = startdescription;
                    }
      }

                // Same-row mode makes one segment per row, from the start columns to the end
                // columns. No next row is read, so the loop reaches the last row. The three modes
                // are tested independently, so more than one can add placemarks in a single call.
                if (isSameRow)
                {
                    for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                    {
                        if (dataGridView1[LongitudeColumn, i].Value != null)
                        {
                            if (  dataGridView1[LongitudeColumn, i ].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i ].Value.ToString().Trim() != "")
                            {
                                // description is back to its starting text here, because the
                                // single-cell loop restores it after each row.
                                kmldata = conplacemarkname + creatpointname(i) + condescriptiontxt + description +

                                       "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend +
                                       dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " +
                                       dataGridView1[endLongitudeColumn, i].Value.ToString() + "," + dataGridView1[endLatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() +
                                      lineplaceend;
                                linecolcet += kmldata;
                            }
                        }
                    }
                }

                // The shared style is appended, so per-row "linestyle" definitions built above are
                // kept.
                if (isSameColumn || isSameRow)
                {
                    // The lineshare colors come from the two buttons' BackColor through
                    // ToHexColor, and the widths from the numeric up-downs. It is added only when
                    // a mode that writes lineshare placemarks is on.
                    linestyletxt += cr.creatlinearraystyle("lineshare", ToHexColor(NormalLineColorButton8.BackColor), NormalLineScalnumericUpDown6.Value.ToString(), ToHexColor(HighLightLineColorbutton9.BackColor), HighlighLineScalnumericUpDown8.Value.ToString());
                }

             
               // Styles come first and placemarks after; no document header or closing tags are
               // added here.
               return linestyletxt +  linecolcet ;

            }  

        /// <summary>
        /// Writes line segments straight to a .kml file, using either consecutive-row pairs or
        /// same-row start and end columns, all sharing one lineshare style. The line-height,
        /// single-cell and altitude-mode column fields are not read here.
        /// </summary>
        public void createlinesegment(String savefilename)
        {
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;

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
            NormalLineColor = NormalLineColorcomboBox13.SelectedIndex;
            NormalLineScale = NormalLineScalecomboBox12.SelectedIndex;
            HighlightLineColor = HighlightLineColorcomboBox15.SelectedIndex;
            HighlightLineScale = HightlightLineScalecomboBox14.SelectedIndex;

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

            //保存线
            String description = "";
            // When isreg is false, the advertisement text starts every description written to the
            // file.
            if (!isreg)
            {
                description += advertisement;
            }
            // Unlike the returning variant, the modes here exclude each other: whenever
            // isSameColumn is false, the same-row loop runs whatever the other flags are.
            if (isSameColumn)
            {
                // The bound matches the pair read: with RowCount 10, the last segment joins rows 7
                // and 8.
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 2; i++)
                {
                    if (dataGridView1[LongitudeColumn, i].Value != null)
                    {
                        // Only row i's longitude is null-tested, so row i + 1's cells must hold
                        // values before ToString is called on them.
                        if (dataGridView1[LongitudeColumn, i + 1].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i + 1].Value.ToString().Trim() != "")
                        {
                            kmldata = conplacemarkname + creatpointname(i) + "到" + creatpointname(i + 1) + condescriptiontxt + description +
                                
                                    "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend +
                                    dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " +
                                    dataGridView1[LongitudeColumn, i + 1].Value.ToString() + "," + dataGridView1[LatitudeColumn, i + 1].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() +
                                   lineplaceend;
                            linecolcet += kmldata;
                        } 
                    }
                }
            }
            else
            {
                // Each segment runs from this row's start columns to endLongitudeColumn and
                // endLatitudeColumn on the same row, and the loop reaches the last row.
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                {
                    if (dataGridView1[LongitudeColumn, i].Value != null)
                    {
                        if (     dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != "")
                        {
                            kmldata = conplacemarkname + creatpointname(i) + condescriptiontxt + description +

                                    "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend +
                                    dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " +
                                    dataGridView1[endLongitudeColumn, i].Value.ToString() + "," + dataGridView1[endLatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() +
                                   lineplaceend;
                            linecolcet += kmldata;
                        }
                    }
                }
            }

            // Plain assignment is enough because this method builds no per-row styles, so
            // lineshare is the only style in the file.
            linestyletxt = cr.creatlinearraystyle("lineshare", ToHexColor(NormalLineColorButton8.BackColor), NormalLineScalnumericUpDown6.Value.ToString(), ToHexColor(HighLightLineColorbutton9.BackColor), HighlighLineScalnumericUpDown8.Value.ToString());

            // The extension comparison ignores case, so a name ending in ".KML" gets no second
            // ".kml".
            if (Path.GetExtension(savefilename).ToLower() != ".kml")
            {
                savefilename += ".kml";
            }
            // The document name is the file name without folder or extension, so
            // "C:\out\route.kml" gives "route". WriteAllText replaces any existing file at that
            // path.
            File.WriteAllText(savefilename, kmlstartconname + Path.GetFileNameWithoutExtension(savefilename) + "</name>" + linestyletxt + linecolcet + "</Document></kml>");

        }

        /// <summary>
        /// Builds polygons from single-cell coordinates, plus consecutive-row segments when
        /// isSameColumn is set, and writes them to the file chosen in saveFileDialog1.
        /// </summary>
        public void createpolygon(String savefilename)
        {
            // When cantuse is set, the user sees a message and nothing is built or written.
            if (cantuse)
            {
                MessageBox.Show("限止使用此功能,注册后才能使用");
                return;
            }
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;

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
            NormalLineColor = NormalLineColorcomboBox13.SelectedIndex;
            NormalLineScale = NormalLineScalecomboBox12.SelectedIndex;
            HighlightLineColor = HighlightLineColorcomboBox15.SelectedIndex;
            HighlightLineScale = HightlightLineScalecomboBox14.SelectedIndex;
            LineHight = comboBoxLineHight.SelectedIndex;
            LonLatColumn = comboBox1LonLatarray.SelectedIndex;
            LineHightMode = comboBox1LineMode.SelectedIndex;

            // Of these polygon fields, the altitude, outline color, outline width and fill color
            // columns are read per row below.
            PolygonAltitude = comboBox4PolygonAltitude.SelectedIndex;
            PolygonDescrtionColumn = comboBox1PolygonDes.SelectedIndex;
            PolygonFillColor = comboBox6PolorFillColor.SelectedIndex;
            PolygonNameColumn = comboBox1PolygonName.SelectedIndex;
            PolygonOuterCoordnateColumn = comboBox2PolygonOuter.SelectedIndex;
            PolygonOuterLineColor = comboBox3PolygonOutColor.SelectedIndex;
            PolygonOuterLineWidth = comboBox5PolyonLineWidth.SelectedIndex;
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

            //保存线
            String description = "";
            // When isreg is false, the advertisement text starts every description.
            if (!isreg)
            {
                description += advertisement;
            }
            String startdescription = description;
            // This is the same consecutive-row pairing as the line methods, stopping at RowCount -
            // 3 because row i + 1 is read.
            if (isSameColumn)
            {
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 2; i++)
                {
                    if (dataGridView1[LongitudeColumn, i].Value != null)
                    {
                        if (    dataGridView1[LongitudeColumn, i + 1].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i + 1].Value.ToString().Trim() != "")
                        {
                            kmldata = conplacemarkname + creatpointname(i) + "到" + creatpointname(i+1) + condescriptiontxt + description +

                                    "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend +
                                    dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " +
                                     dataGridView1[LongitudeColumn, i +1].Value.ToString() + "," + dataGridView1[LatitudeColumn, i +1].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() +
                                    lineplaceend;
                            linecolcet += kmldata;
                        }
                    }
                }
            
            }


            // Each row with a non-blank cell in LonLatColumn becomes one polygon. Its description
            // gains the checked columns' "<hr>Header:value</hr>" text before being restored to
            // startdescription.
            if (isinsamexls)
            {

                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                {
                    if (dataGridView1[LonLatColumn, i].Value != null)
                    {
                        if (     dataGridView1[LonLatColumn, i].Value.ToString().Trim() != "")
                        {

                            for (int j = 0; j < pointdescriptionarray.Count; j++)
                            {
                                description = description + "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                            }
                            // The style id "polygonstyle" plus the row index, e.g.
                            // "polygonstyle4", is passed to both creatpolygonStyle and
                            // creatpolygonplacemark, tying the placemark to its style. Outline
                            // color, outline width and fill color come from this row's cells.
                            linestyletxt  += creatpolygonStyle("polygonstyle" + i.ToString(), dataGridView1[PolygonOuterLineColor, i].Value.ToString(),
                                dataGridView1[PolygonOuterLineWidth, i].Value.ToString(), dataGridView1[PolygonFillColor, i].Value.ToString());
                            // The placemark's altitude comes from column PolygonAltitude and its
                            // coordinate text from LonLatColumn, both in this row.
                            kmldata = creatpolygonplacemark(creatpointname(i), description,"polygonstyle" + i.ToString(),
                                dataGridView1[PolygonAltitude, i].Value.ToString(), dataGridView1[LonLatColumn, i].Value.ToString());
                            linecolcet += kmldata;
                            // The description goes back to the text the first row started from.
                            description = startdescription;
                        }
                    }
                }
            }
            // If the dialog is cancelled, nothing is written and the built text stays in
            // linestyletxt and linecolcet.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string filename = saveFileDialog1.FileName;
                if (Path.GetExtension(filename).ToLower() != ".kml")
                {
                    filename += ".kml";
                }
                // The document name is taken from the dialog's name before ".kml" was added. So
                // "site" and "site.kml" both give "site", and "site.txt" is saved as
                // "site.txt.kml" and named "site".
                File.WriteAllText(filename, kmlstartconname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + linestyletxt + linecolcet + "</Document></kml>");
            }
        }


        /// <summary>
        /// Builds polygon styles and placemarks the same way as createpolygon but returns them as
        /// text, with no cantuse check, no dialog and no document wrapper.
        /// </summary>
        public string createpolygonreturn()
        {
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;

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
            NormalLineColor = NormalLineColorcomboBox13.SelectedIndex;
            NormalLineScale = NormalLineScalecomboBox12.SelectedIndex;
            HighlightLineColor = HighlightLineColorcomboBox15.SelectedIndex;
            HighlightLineScale = HightlightLineScalecomboBox14.SelectedIndex;
            LineHight = comboBoxLineHight.SelectedIndex;
            LonLatColumn = comboBox1LonLatarray.SelectedIndex;
            LineHightMode = comboBox1LineMode.SelectedIndex;

            PolygonAltitude = comboBox4PolygonAltitude.SelectedIndex;
            PolygonDescrtionColumn = comboBox1PolygonDes.SelectedIndex;
            PolygonFillColor = comboBox6PolorFillColor.SelectedIndex;
            PolygonNameColumn = comboBox1PolygonName.SelectedIndex;
            PolygonOuterCoordnateColumn = comboBox2PolygonOuter.SelectedIndex;
            PolygonOuterLineColor = comboBox3PolygonOutColor.SelectedIndex;
            PolygonOuterLineWidth = comboBox5PolyonLineWidth.SelectedIndex;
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

            //保存线
            String description = "";
            // When isreg is false, the advertisement text starts every description.
            if (!isreg)
            {
                description += advertisement;
            }
            String startdescription = description;
            if (isSameColumn)
            {
                // This is the same consecutive-row pairing as the other methods, reading rows i
                // and i + 1.
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 2; i++)
                {
                    if (dataGridView1[LongitudeColumn, i].Value != null)
                    {
                        if ( dataGridView1[LongitudeColumn, i + 1].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i + 1].Value.ToString().Trim() != "")
                        {
                            kmldata = conplacemarkname + creatpointname(i) + "到" + creatpointname(i + 1) + condescriptiontxt + description +

                                    "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend +
                                    dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " +
                                     dataGridView1[LongitudeColumn, i + 1].Value.ToString() + "," + dataGridView1[LatitudeColumn, i + 1].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() +
                                    lineplaceend;
                            linecolcet += kmldata;
                        }
                    }
                }
            }
            

            // Each non-blank coordinate cell gives a per-row polygon style and placemark, using
            // the column indices read from the polygon combos above.
            if (isinsamexls)
            {

                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                {
                    if (dataGridView1[LonLatColumn, i].Value != null)
                    {
                        if (    dataGridView1[LonLatColumn, i].Value.ToString().Trim() != "")
                        {

                            for (int j = 0; j < pointdescriptionarray.Count; j++)
                            {
                                description = description + "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                            }

                            // Outline color, width and fill color are read from this row's cells
                            // into the style "polygonstyle" plus the row index.
                            linestyletxt += creatpolygonStyle("polygonstyle" + i.ToString(), dataGridView1[PolygonOuterLineColor, i].Value.ToString(),
                                dataGridView1[PolygonOuterLineWidth, i].Value.ToString(), dataGridView1[PolygonFillColor, i].Value.ToString());
                            // The += makes kmldata collect every polygon, since it was emptied at
                            // the start, rather than keep only the last one.
                            kmldata += creatpolygonplacemark(creatpointname(i), description , "polygonstyle" + i.ToString(),
                                dataGridView1[PolygonAltitude, i].Value.ToString(), dataGridView1[LonLatColumn, i].Value.ToString());
                            // After each polygon the description restarts from the text the first
                            // row started from.
                            description = startdescription;
                        }
                    }
                }
            }
            

            // Polygon styles come first, then the polygon placemarks collected in kmldata.
            return linestyletxt + kmldata;
        }
        /// <summary>
        /// 桥梁数据提取
        /// </summary>
        public void createbridge(String targetdirectory)
            {
          // Each entry in xlsnametag is looked up, trimmed, in firstxlsname, and each match gets a
          // one-line KML file. Only the tag is trimmed, so a match needs firstxlsname to hold the
          // same text with no surrounding spaces.
          for (int i = 0; i < xlsnametag.Count; i++)
          {
              // index is a form field, not a local, so after the loop it holds the result of the
              // last lookup.
              index = firstxlsname.IndexOf(xlsnametag[i].ToString().Trim());
              // An index of -1 means no match, and that entry is skipped. File numbers follow the
              // position in xlsnametag, so three tags with the second unmatched give bridage0.kml
              // and bridage2.kml.
              if (index != -1)
              {
                  // The line starts at startlon and startlat for entry i and ends at firstlon and
                  // firstlat for the matched index, with both ends at altitude 0. So startlon and
                  // startlat must be at least as long as xlsnametag.
                  String linedata = cr.pointandlinehead + cr.creatsimpleline("", "", "", startlon[i].ToString() + "," + startlat[i].ToString() + ",0 " + firstlon[index].ToString() + "," + firstlat[index].ToString() + ",0") + cr.pointandlineend;
                  // The path is joined with a backslash, and WriteAllText replaces any earlier
                  // file with the same number.
                  File.WriteAllText(targetdirectory + "\\bridage"+i.ToString()+".kml", linedata);
              }
          }


       }
    }
}
