/*
 * Turns rows of the form's data grid into KML files of polygons, and also contains a helper that
 * computes the area, centroid and perimeter of a point polygon. The two export handlers follow the
 * same path. Each copies combo-box selections into form fields and clears the shared lists and
 * string accumulators. Each then walks the grid from the start row, building style text and
 * placemark text through creatpolygonStyle and creatpolygonplacemark, and writes a header, the
 * name, the styles, the placemarks and the closing tags to the chosen file. The two colour buttons
 * store colours in their BackColor, which the exporters read whenever a style combo shows "无".
 */
using System;
using System.IO;
using System.Windows.Forms;
using GMap.NET;
using System.Drawing;
using sys = System.IO;
using System.Net.Sockets;
using Ionic.Zip;

namespace EXCEL转KML高级模式通用版本
{
   public partial class Form1 : Form
        {

                public void getcoordinatesfromgrid(DataGridView dgv, int row)
                {
                }
  /// <summary>
  /// Computes the polygon's signed area, centroid and perimeter in one pass with the shoelace sum,
  /// treating the first n points of p as a closed ring. It returns 1 when n &lt; 3 and leaves every
  /// ref argument untouched. It returns 2 when the signed sum is zero, after setting only area. It
  /// returns 0 on success. Example: for (0,0),(1,0),(1,1),(0,1), the sum a is 2, x is 3 and y is 3.
  /// That gives area 1, centroid (3/6, 3/6) = (0.5, 0.5) and length 4.
  /// </summary>
  private int polyCentriod(PointF[] p, int n, ref PointF Centroid, ref float area, ref float length)
        {
          // i walks the points; j trails one behind it, so every edge (p[j], p[i]) is visited
          // exactly once.
          int   i, j;
          // d is one edge's cross product; a, x and y accumulate the shoelace sums; l accumulates
          // the perimeter.
          float d = 0, a = 0, x = 0, y = 0, l = 0;

            if (n < 3)  // 多边形为点的情况:n<3
                return 1; 
           
            		// Starting j at the last point makes the first edge the closing edge from
            		// p[n-1] to p[0], so the caller need not repeat the first point. If the caller
            		// does repeat it, that edge has zero length and adds nothing.
            		j = n-1; // j代表前一个点
            		for (i = 0; i < n; i++) 
                { 
                    d = p[j].X * p[i].Y - p[i].X * p[j].Y; // 计算当前面积
                    a += d; // 累加面积 
  		            x += (p[i].X + p[j].X) * d; // 累加重心坐标运算部分
                    y += (p[i].Y + p[j].Y) * d; 
                    // Adds the Euclidean length of this edge, computed in double and narrowed back
                    // to float, so l ends as the perimeter in the same units as the coordinates.
                    l+= Convert.ToSingle(Math.Sqrt(Convert.ToDouble((p[i].X-p[j].X)*(p[i].X-p[j].X)+(p[i].Y-p[j].Y)*(p[i].Y-p[j].Y))));
                    j = i; // i是当前点的下标，j代表前一个点 
                }
            // area keeps the sign of a at this point. That sign is positive when the points run
            // counter-clockwise with y increasing upward.
            area = a /2; // 计算面积
            if (a != 0)
            { 
                // Dividing by 3a rather than by 3 times the absolute area is what makes the
                // centroid correct for either orientation. The signs of the x and y sums and of a
                // cancel.
                Centroid.X = x / (3 * a); // 计算重心坐标
                Centroid.Y = y / (3 * a);
                length = l;
                if (area < 0) 
                    area = -area; // 如果是顺时针，则将面积置为正值
            } 
            else
            {
                return 2; // 找不到重心
            }
            return 0; // 计算成功
        }  
        /// <summary>
        /// Builds a polygon KML file from the grid. Up to three independent modes can each append
        /// placemarks to linecolcet. isSameColumn makes one polygon from all rows.
        /// isSameColumAndName makes one polygon per run of equal values in column 0. isinsamexls
        /// makes one polygon per row from a ready-made coordinate cell.
        /// </summary>
        private void button18_Click(object sender, EventArgs e)
        {
            // Returns before any field is touched, so a blocked click leaves the state of the
            // previous export in place.
            if (cantuse) { MessageBox.Show(@"限止使用此功能,注册后才能使用"); return; }
            // Convert.ToInt32 throws FormatException if the text box is not an integer, aborting
            // the export.
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            // The loops below start at LonLatStartRow - 1, which is the entered value minus 2. For
            // example, entering 3 stores 2 and starts reading at grid row index 1.
            LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;
            // Each SelectedIndex is used later as a dataGridView1 column index. An empty selection
            // gives -1.
            LongitudeColumn = LongitudeColumncomboBox1.SelectedIndex;
            LatitudeColumn = LatitudeColumncomboBox1.SelectedIndex;
            endLongitudeColumn = LongitudeColumncomboBox2.SelectedIndex;
            endLatitudeColumn = LatitudeColumncomboBox2.SelectedIndex;
            NormalIconColor = NormalIconColorcomboBox7.SelectedIndex;
            NormalIconScal = NormalIconScalcomboBox6.SelectedIndex;
            NormalIconHref =  NormalIconHrefcomboBox5.SelectedIndex;
            HighlightIconColor = HighlightIconColorcomboBox9.SelectedIndex;
            HighlightIconScale = HighlightIconScalecomboBox8.SelectedIndex;
            HighlightIconHref= HighlightIconHrefcomboBox4.SelectedIndex;
            NormalLabelScal= NormalLabelScalcomboBox3.SelectedIndex;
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
            PolygonDescrtionColumn =  comboBox1PolygonDes.SelectedIndex;
            PolygonFillColor = comboBox6PolorFillColor.SelectedIndex;
            PolygonNameColumn = comboBox1PolygonName.SelectedIndex;
            PolygonOuterCoordnateColumn = comboBox2PolygonOuter.SelectedIndex;
            PolygonOuterLineColor =comboBox3PolygonOutColor.SelectedIndex;
            PolygonOuterLineWidth = comboBox5PolyonLineWidth.SelectedIndex;
           // The ticked-column lists are rebuilt on every click, so ticks from an earlier run do
           // not pile up.
           pointnamearray.Clear();
           pointdescriptionarray.Clear();
           pointpicturearray.Clear();
           // Resetting the accumulators keeps text from a previous export out of this file.
           // Setting polygoncoordnates to null is enough, because += on a null string starts from
           // an empty string.
           kmldata = "";
           linecolcet = "";
           linestyletxt = "";
           sameicon = true;
           polygoncoordnates = null;

        // Stores the index of each ticked item as a string. Code below converts it back with
        // Convert.ToInt32 to address a grid column.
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
       
        string description = "";
        // Unregistered use puts the advertisement text at the start of every description built
        // from startdescription.
        if (!isreg)
        {
            description += advertisement;
        }
        // startdescription keeps the base text so each placemark's description can be reset before
        // its own columns are added.
        string startdescription = description;
        if (isSameColumn)
        {
            // Rows whose longitude cell is null are skipped; every other row adds one coordinate
            // line to the single ring.
            for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
            {
                if (dataGridView1[LongitudeColumn, i].Value != null )
                {
                    if (comboBox6PolorFillColor.Text == @"无")
                    {
                        // In this mode these style values are overwritten on each row. Only the
                        // last qualifying row's fill, width, outline and altitude reach the shared
                        // style and placemark below.
                        PolygonFillColord = ToHexColor(pfillcolorbutton20.BackColor);
                    }
                    else
                    {
                        PolygonFillColord = dataGridView1[PolygonFillColor, i].Value.ToString();
                    }
                    if (comboBox5PolyonLineWidth.Text == @"无")
                    {
                        PolygonOuterLineWidthd = outerlinescalenumericUpDown6.Value.ToString();
                    }
                    else
                    {
                        PolygonOuterLineWidthd = dataGridView1[PolygonOuterLineWidth, i].Value.ToString();
                    }
                    if (comboBox3PolygonOutColor.Text == @"无")
                    {
                        PolygonOuterLineColord = ToHexColor(outerlinecolorbutton21.BackColor); 
                    }
                    else
                    {
                        PolygonOuterLineColord = dataGridView1[PolygonOuterLineColor, i].Value.ToString();
                    }
                    if (comboBox4PolygonAltitude.Text == @"无")
                    {
                        PolygonAltituded = polygonHeightModecomboBox1.Text;
                    }
                    else
                    {
                        PolygonAltituded = dataGridView1[PolygonAltitude, i].Value.ToString();
                    }
                  // When checkBox5DMS is checked, degree-minute cells go through PTKdmf2d,
                  // RTKdmf2d or dmf2d before being written, as the closing point below does.
                  // Altitude always comes from LineHightNumbericUpdown.
                  if (!checkBox5DMS.Checked)
                  {
                      polygoncoordnates += dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                  }
                  else if (PTKcheckBox5.Checked)
                  {
                      polygoncoordnates += PTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + PTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                  }
                  else if (RTKcheckBox5.Checked)
                  {
                      polygoncoordnates += RTKdmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + RTKdmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                  }
                  else
                  {
                      polygoncoordnates += dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                  }

                }
            }
           
            // The single shared style is built after the loop from the values of the last row
            // read.
            linestyletxt = creatpolygonStyle("polygonstyleshare", PolygonOuterLineColord, PolygonOuterLineWidthd, PolygonFillColord);
            // The start row's coordinate is appended again so the ring ends where it began, which
            // a KML linear ring needs. The same DMS, PTK or RTK conversion is applied as for the
            // other points.
            if (!checkBox5DMS.Checked)
            { kmldata = creatpolygonplacemark(creatpointname(1), description, "polygonstyleshare", PolygonAltituded, polygoncoordnates + " " + dataGridView1[LongitudeColumn, LonLatStartRow-1].Value.ToString() + "," + dataGridView1[LatitudeColumn, LonLatStartRow -1].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n"); }
            else if (PTKcheckBox5.Checked)
            {
                kmldata = creatpolygonplacemark(creatpointname(1), description, "polygonstyleshare", PolygonAltituded, polygoncoordnates + " " + PTKdmf2d(dataGridView1[LongitudeColumn, LonLatStartRow - 1].Value.ToString()) + "," + PTKdmf2d(dataGridView1[LatitudeColumn, LonLatStartRow - 1].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n");
            }
            else if(RTKcheckBox5.Checked)
            {
                kmldata = creatpolygonplacemark(creatpointname(1), description, "polygonstyleshare", PolygonAltituded, polygoncoordnates + " " + RTKdmf2d(dataGridView1[LongitudeColumn, LonLatStartRow - 1].Value.ToString()) + "," + RTKdmf2d(dataGridView1[LatitudeColumn, LonLatStartRow - 1].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n");
        
            }
            else
            {
                kmldata = creatpolygonplacemark(creatpointname(1), description, "polygonstyleshare", PolygonAltituded, polygoncoordnates + " " + dmf2d(dataGridView1[LongitudeColumn, LonLatStartRow - 1].Value.ToString()) + "," + dmf2d(dataGridView1[LatitudeColumn, LonLatStartRow - 1].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n");
            }
            // The finished placemark is appended to linecolcet, which is the placemark text that
            // reaches the file.
            linecolcet +=  kmldata;
            description = null;
            kmldata = null;
        }
        // Rows are grouped by consecutive equal values in column 0, and each group is written as
        // one polygon named by that value. For example, column 0 values A, A, B give a polygon A
        // from the first two rows. Polygon B starts at the third row.
        if (isSameColumAndName)
        {
            // temp1 holds the name of the group being collected, seeded from the start row's
            // column 0.
            temp1 = dataGridView1[0, LonLatStartRow - 1].Value.ToString();
            temp2 = dataGridView1[1, LonLatStartRow - 1].Value.ToString();
            for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
            {
                if (dataGridView1[LongitudeColumn, i].Value != null)
                {
                    if (comboBox6PolorFillColor.Text == @"无")
                    {
                        PolygonFillColord = ToHexColor(pfillcolorbutton20.BackColor);
                    }
                    else
                    {
                        PolygonFillColord = dataGridView1[PolygonFillColor, i].Value.ToString();
                    }
                    if (comboBox5PolyonLineWidth.Text == @"无")
                    {
                        PolygonOuterLineWidthd = outerlinescalenumericUpDown6.Value.ToString();
                    }
                    else
                    {
                        PolygonOuterLineWidthd = dataGridView1[PolygonOuterLineWidth, i].Value.ToString();
                    }
                    if (comboBox3PolygonOutColor.Text == @"无")
                    {
                        PolygonOuterLineColord = ToHexColor(outerlinecolorbutton21.BackColor);
                    }
                    else
                    {
                        PolygonOuterLineColord = dataGridView1[PolygonOuterLineColor, i].Value.ToString();
                    }
                    if (comboBox4PolygonAltitude.Text == @"无")
                    {
                        PolygonAltituded = polygonHeightModecomboBox1.Text;
                    }
                    else
                    {
                        PolygonAltituded = dataGridView1[PolygonAltitude, i].Value.ToString();
                    }
                    if (!checkBox5DMS.Checked)
                    {
                        // A row with the current name extends the ring. Its point is also added to
                        // p as a PointF parsed with Convert.ToSingle.
                        if (dataGridView1[0, i].Value.ToString() == temp1)
                        {
                            polygoncoordnates += dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                            p.Add(new System.Drawing.PointF(Convert.ToSingle(dataGridView1[LongitudeColumn, i].Value.ToString()), Convert.ToSingle(dataGridView1[LatitudeColumn, i].Value.ToString())));
 
                        }
                        else
                        {
                            // On a name change, the collected group is emitted under the old name
                            // before temp1 moves on. Swapping these steps would label the polygon
                            // with the next group's name. The style and altitude values used here
                            // were already read from the new row.
                            kmldata =creatpolygonplacemark(temp1, description, "polygonstyleshare", PolygonAltituded, polygoncoordnates + " " + "\r\n");
                            temp1 = dataGridView1[0, i].Value.ToString();
                            linecolcet +=  kmldata;
                            description = startdescription;
                            kmldata = null;
                            // The ring is restarted and seeded with the current row, which is the
                            // first point of the new group.
                            polygoncoordnates = null;
                            polygoncoordnates += dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                        }
                    }
                    else
                    {
                        // In this mode degree-minute cells are converted only through dmf2d; the
                        // PTK and RTK boxes are not consulted.
                        if (dataGridView1[0, i].Value.ToString() == temp1)
                        {
                            polygoncoordnates += dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                            p.Add(new PointF(Convert.ToSingle( dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString())), Convert.ToSingle(dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()))));
                        }
                        else
                        {
                            kmldata = creatpolygonplacemark(temp1, description, "polygonstyleshare", PolygonAltituded, polygoncoordnates + " " + "\r\n");
                            temp1 = dataGridView1[0, i].Value.ToString();
                            linecolcet +=  kmldata;
                            description = startdescription;
                            kmldata = null;
                            polygoncoordnates = null;
                            polygoncoordnates += dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString()) + "," + LineHightNumbericUpdown.Value.ToString() + "\r\n";
                        }
                    }
                }
            }
            // The last group has no following name change, so it is emitted here.
            linecolcet += creatpolygonplacemark(temp1, description, "polygonstyleshare", PolygonAltituded, polygoncoordnates);
            // One shared style is built from the values of the last row processed, and it replaces
            // any style text from the isSameColumn block.
            linestyletxt = creatpolygonStyle("polygonstyleshare", PolygonOuterLineColord, PolygonOuterLineWidthd, PolygonFillColord);
        }
        // Each row's LonLatColumn cell already holds a full coordinate list, passed unchanged to
        // the placemark. Every row gets its own style and description.
        if (isinsamexls)
        {
            description = null;
            kmldata = null;
            for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
            {
                // Rows whose coordinate cell is null or only whitespace produce nothing.
                if (dataGridView1[LonLatColumn, i].Value != null && dataGridView1[LonLatColumn, i].Value.ToString().Trim() != "")
                {
                            // The description is rebuilt for each row from the starting text and
                            // the ticked description columns. Each entry is the column header and
                            // the cell value.
                            description = startdescription;
                            for (int j = 0; j < pointdescriptionarray.Count; j++)
                            {
                                description += "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                            }
                            if (comboBox6PolorFillColor.Text == @"无")
                            {
                                PolygonFillColord =  ToHexColor(pfillcolorbutton20.BackColor);
                            }
                            else
                            {
                                PolygonFillColord = dataGridView1[PolygonFillColor, i].Value.ToString();
                            }
                            if (comboBox5PolyonLineWidth.Text == @"无")
                            {
                                PolygonOuterLineWidthd = outerlinescalenumericUpDown6.Value.ToString();
                            }
                            else
                            {
                                PolygonOuterLineWidthd = dataGridView1[PolygonOuterLineWidth, i].Value.ToString();
                            }
                            if (comboBox3PolygonOutColor.Text == @"无")
                            {
                                PolygonOuterLineColord = ToHexColor(outerlinecolorbutton21.BackColor);
                            }
                            else
                            {
                                PolygonOuterLineColord = dataGridView1[PolygonOuterLineColor, i].Value.ToString();
                            }
                            if (comboBox4PolygonAltitude.Text == @"无")
                            {
                                PolygonAltituded = polygonHeightModecomboBox1.Text;
                            }
                            else
                            {
                                PolygonAltituded = dataGridView1[PolygonAltitude, i].Value.ToString();
                            }
                            // The style id carries the row index; for example, row 5 gives
                            // "polygonstyle5". The placemark on the next line references that same
                            // id, so each polygon is drawn with its own row's colours.
                            linestyletxt += creatpolygonStyle("polygonstyle" + i.ToString(), PolygonOuterLineColord, PolygonOuterLineWidthd, PolygonFillColord);
                            kmldata = creatpolygonplacemark(creatpointname(i), description, "polygonstyle" + i.ToString(), PolygonAltituded, dataGridView1[LonLatColumn, i].Value.ToString());
                            linecolcet +=  kmldata;
                    }
            }
        }
       
        // If the dialog is cancelled, nothing is written, and the built text stays in the fields
        // until the next click resets them.
        saveFileDialog1.Filter = "KML文件|*.kml";
        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
        {
            string savename = saveFileDialog1.FileName;
            // The extension is added only when it is not already .kml; for example, "out.txt"
            // becomes "out.txt.kml".
            if (Path.GetExtension(savename).ToLower() != ".kml")
            {
                savename += ".kml";
            }
            // Style text is written before the placemarks. The document name is the chosen file
            // name without its extension, taken from the dialog's original FileName.
            File.WriteAllText(savename, kmlstartconname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + linestyletxt + linecolcet + "</Document></kml>");
         }
     }
          /// <summary>
          /// Builds a KML file of sector wedges, one per grid row, with their outlines from
          /// 坐标解算.Class1.getcoordslist. When checkBox5基站重复 is checked, two more sectors are built
          /// per row. Per-row styles are used unless ShareIconCheckedBox is checked.
          /// </summary>
          private void button19_Click(object sender, EventArgs e)
        {
            if (cantuse) { MessageBox.Show(@"限止使用此功能,注册后才能使用"); return; }
            // A new Class1 instance is created on each click and used only for getcoordslist
            // below.
            坐标解算.Class1 class1 = new 坐标解算.Class1();
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            // As in button18_Click, the loop starts at the entered value minus 2; for example,
            // entering 3 starts at row index 1.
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
            // These indexes pick the grid columns for the per-row sector parameters. A combo that
            // shows "无" switches that parameter to its text-box default below.
            r = comboBox1半径.SelectedIndex;
            h = comboBox2高度.SelectedIndex;
            ang = comboBox3方向角.SelectedIndex;
            theta = comboBox4半功率角.SelectedIndex;
            downtile = comboBox5倾角.SelectedIndex;
            // Lists and accumulators are cleared so this export does not include text or ticks
            // from an earlier click.
            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();
            kmldata = "";
            linecolcet = "";
            linestyletxt = "";
            sameicon = true;
            // Collects the indexes of ticked name, description and picture columns as strings,
            // which later code parses back to column indexes.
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
            // Unregistered use puts the advertisement at the start of every row's description.
            string description = "";
            if (!isreg)
            {
                description += advertisement;
            }
            string startdescription = description;
            
            // Each pass resets the description and the three sector strings, so a skipped row
            // cannot reuse the previous row's coordinates.
            for (int i = LonLatStartRow-1; i < dataGridView1.RowCount; i++)
            {
                description = startdescription;
                coordsector = null;
                coordsector1 = null;
                coordsector2 = null;
                // Rows with an empty or whitespace longitude cell produce no sector.
                if (dataGridView1[LongitudeColumn, i].Value != null && dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "")
                {
                    // Adds one "<hr>header:value</hr>" entry for each ticked description column,
                    // in the order the columns were ticked.
                    for (int j = 0; j < pointdescriptionarray.Count; j++)
                    {
                        description += "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                    }
                    if (comboBox1半径.Text == @"无")
                    {
                        r_default = Convert.ToDouble(textBox2默认半径.Text);
                    }
                    else
                    {
                        r_default = Convert.ToDouble(dataGridView1[r, i].Value.ToString());
                    }
                    if (comboBox2高度.Text == @"无")
                    {
                        h_default = Convert.ToDouble(textBox默认高度.Text);
                    }
                    else
                    {
                        h_default = Convert.ToDouble(dataGridView1[h, i].Value.ToString());
                    }
                    if (comboBox3方向角.Text == @"无")
                    {
                        ang_default = Convert.ToDouble(textBox5默认方向角.Text);
                    }
                    else
                    {
                        ang_default = Convert.ToDouble(dataGridView1[ang, i].Value.ToString());
                    }
                    if (comboBox4半功率角.Text == @"无")
                    {
                        theta_default = Convert.ToDouble(textBox3默认功率角.Text);
                    }
                    else
                    {
                        theta_default = Convert.ToDouble(dataGridView1[theta, i].Value.ToString());
                    }
                    

                    if (!checkBox5DMS.Checked)
                    { 
                        // The main sector uses the row's own direction. The same height value
                        // h_default is passed in both the third and last argument positions.
                        coordsector = class1.getcoordslist(Convert.ToDouble(dataGridView1[LongitudeColumn, i].Value.ToString()), Convert.ToDouble(dataGridView1[LatitudeColumn, i].Value.ToString()),h_default, r_default,ang_default, theta_default,0,h_default);
                     
                        if (checkBox5基站重复.Checked)
                        {
                             // The two extra sectors reuse every parameter except direction, which
                             // is fixed at 0 and 240 whatever ang_default is.
                             coordsector1 = class1.getcoordslist(Convert.ToDouble(dataGridView1[LongitudeColumn, i].Value.ToString()), Convert.ToDouble(dataGridView1[LatitudeColumn, i].Value.ToString()),h_default, r_default,0, theta_default,0,h_default);
                             coordsector2 = class1.getcoordslist(Convert.ToDouble(dataGridView1[LongitudeColumn, i].Value.ToString()), Convert.ToDouble(dataGridView1[LatitudeColumn, i].Value.ToString()), h_default, r_default, 240, theta_default, 0, h_default);
                        }
                    }
                    else {
                        // Degree-minute cells are converted through dmf2d only, with no PTK or RTK
                        // choice.
                        coordsector = class1.getcoordslist(Convert.ToDouble(dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString())), Convert.ToDouble(dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString())), h_default, r_default, ang_default, theta_default, 0, h_default);
                        if (checkBox5基站重复.Checked)
                        {
                            coordsector1 = class1.getcoordslist(Convert.ToDouble(dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString())), Convert.ToDouble(dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString())), h_default, r_default, 0, theta_default, 0, h_default);
                            coordsector2 = class1.getcoordslist(Convert.ToDouble(dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString())), Convert.ToDouble(dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString())), h_default, r_default, 240, theta_default, 0, h_default);
                        }
                    }
                    
                    // Each ",0" altitude field of the generated coordinates is rewritten to an
                    // altitude, while a longitude or latitude starting with 0 is kept. That
                    // altitude is the row height, or the fixed value from
                    // polygonheightnumericUpDown8 when fixedcheckBox5 is checked.
                    if (!fixedcheckBox5.Checked)
                    {
                        // A space is appended first so the last coordinate's ",0" also matches ",0
                        // ", and TrimEnd removes it again. Example with h_default 30:
                        // "113.1,22.5,0 113.2,22.6,0" becomes "113.1,22.5,30 113.2,22.6,30".
                        coordsector = (coordsector + " ").Replace(",0 ", "," + h_default.ToString() + " ").TrimEnd();
                        if (checkBox5基站重复.Checked)
                        {
                            coordsector1 = (coordsector1 + " ").Replace(",0 ", "," + h_default.ToString() + " ").TrimEnd();
                            coordsector2 = (coordsector2 + " ").Replace(",0 ", "," + h_default.ToString() + " ").TrimEnd();
                        }
                    }
                    else
                    {
                        coordsector = (coordsector + " ").Replace(",0 ", "," + polygonheightnumericUpDown8.Value.ToString() + " ").TrimEnd();
                        if (checkBox5基站重复.Checked)
                        {
                            coordsector1 = (coordsector1 + " ").Replace(",0 ", "," + polygonheightnumericUpDown8.Value.ToString() + " ").TrimEnd();
                            coordsector2 = (coordsector2 + " ").Replace(",0 ", "," + polygonheightnumericUpDown8.Value.ToString() + " ").TrimEnd();
                        }
                    }
                    // The site point is put at both ends of the coordinate list. This makes the
                    // sector start and close at the tower, so it renders as a wedge and the ring
                    // is closed. Degree-minute cells are converted as for the arc.
                    string site = (!checkBox5DMS.Checked ? dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() : dmf2d(dataGridView1[LongitudeColumn, i].Value.ToString()) + "," + dmf2d(dataGridView1[LatitudeColumn, i].Value.ToString())) + "," + h_default.ToString();
                    coordsector = site + " " + coordsector + " " + site;
                    if (checkBox5基站重复.Checked)
                    {
                        coordsector1 = site + " " + coordsector1 + " " + site;
                        coordsector2 = site + " " + coordsector2 + " " + site;
                    }
                    // Without shared styling, each row gets its own style, with colour, width and
                    // fill read from the chosen columns, or from the buttons and the width box where
                    // a combo shows "无". In that case only the main sector is output.
                    if (!ShareIconCheckedBox.Checked)
                    {
                        // Each ternary picks the grid column value, or the button colour or width
                        // box when its combo shows "无". The style id ends in the row index,
                        // matching the placemark on the next line.
                        linestyletxt +=  creatpolygonStyle("polygonstyle" + i.ToString(), comboBox3PolygonOutColor.Text == @"无" ? ToHexColor(outerlinecolorbutton21.BackColor) : dataGridView1[PolygonOuterLineColor, i].Value.ToString(), comboBox5PolyonLineWidth.Text == @"无" ? outerlinescalenumericUpDown6.Value.ToString() : dataGridView1[PolygonOuterLineWidth, i].Value.ToString(), comboBox6PolorFillColor.Text == @"无" ? ToHexColor(pfillcolorbutton20.BackColor) : dataGridView1[PolygonFillColor, i].Value.ToString());

                        // kmldata accumulates placemarks across rows and is the text written to
                        // the file.
                        kmldata += creatpolygonplacemark(creatpointname(i), description, "polygonstyle" + i.ToString(), polygonHeightModecomboBox1.Text, coordsector);
                    }
                    else
                    {
                        // With shared styling, the sector, and the two extra ones when
                        // checkBox5基站重复 is checked, are output for each row under the same name
                        // and description, and they all reference polygonstyleshare.
                        kmldata += creatpolygonplacemark(creatpointname(i), description, "polygonstyleshare", polygonHeightModecomboBox1.Text, coordsector) + (checkBox5基站重复.Checked ? creatpolygonplacemark(creatpointname(i), description, "polygonstyleshare", polygonHeightModecomboBox1.Text, coordsector1) + creatpolygonplacemark(creatpointname(i), description, "polygonstyleshare", polygonHeightModecomboBox1.Text, coordsector2) : "");
                    }
                }
            }
            // Nothing is written if the dialog is cancelled.
            saveFileDialog1.Filter = "KML文件|*.kml";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // In shared mode no per-row style was appended, so linestyletxt is still empty. It
                // is replaced by one style built only from the two colour buttons and the width
                // box, whatever the combos show.
                if (ShareIconCheckedBox.Checked)
                {
                    linestyletxt = creatpolygonStyle("polygonstyleshare", ToHexColor(outerlinecolorbutton21.BackColor), outerlinescalenumericUpDown6.Value.ToString(), ToHexColor(pfillcolorbutton20.BackColor));
                }
                string savename = saveFileDialog1.FileName;
                // The extension is added only when it is not already .kml; for example, "sites"
                // becomes "sites.kml".
                if (Path.GetExtension(savename).ToLower() != ".kml")
                {
                    savename += ".kml";
                }
                // Unlike button18_Click, the placemarks here come from kmldata rather than
                // linecolcet.
                File.WriteAllText(savename, kmlstartconname + Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + linestyletxt + kmldata + "</Document></kml>");
             
            }
        }
         /// <summary>
         /// The chosen colour is kept in the button's BackColor. Both exporters convert it with
         /// ToHexColor as the fill whenever comboBox6PolorFillColor shows "无". Cancelling leaves
         /// the previous colour.
         /// </summary>
         private void pfillcolorbutton20_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                pfillcolorbutton20.BackColor = colorDialog1.Color;
            }
        }
        /// <summary>
        /// The chosen outline colour is kept in the button's BackColor. Both exporters read it when
        /// comboBox3PolygonOutColor shows "无", and the shared sector style always reads it.
        /// Cancelling leaves the previous colour.
        /// </summary>
        private void outerlinecolorbutton21_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                outerlinecolorbutton21.BackColor = colorDialog1.Color;
            }
        }
        }
}
