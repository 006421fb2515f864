namespace EXCEL转KML高级模式通用版本高尔夫
{
    partial class Form1
    {
        private void button18_Click(object sender, System.EventArgs e)
        {
            // Returns before any setting is read, so a blocked click leaves all fields unchanged.
            if (cantuse)
            {
                System.Windows.Forms.MessageBox.Show("限止使用此功能,注册后才能使用");
                return;
            }
            TablehasLonStart = System.Convert.ToInt32(textBox1.Text);
            // The entered row number is reduced by one here and again by each loop start. An entry
            // of 3 makes the loops begin at grid row 1, and entries below 2 make them begin at a
            // negative row.
            LonLatStartRow = System.Convert.ToInt32(textBox6.Text) - 1;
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
            // Checked column indices are stored as strings and converted back with Convert.ToInt32
            // where they are used.
            for (int column = 0; column < IconNameColumns.Items.Count; column++)
            {
                if (IconNameColumns.GetItemChecked(column))
                {
                    pointnamearray.Add(column.ToString());
                }
            }
            for (int column = 0; column < IconInnerTextColumns.Items.Count; column++)
            {
                if (IconInnerTextColumns.GetItemChecked(column))
                {
                    pointdescriptionarray.Add(column.ToString());
                }
            }
            for (int column = 0; column < IconInnerImageColumns.Items.Count; column++)
            {
                if (IconInnerImageColumns.GetItemChecked(column))
                {
                    pointpicturearray.Add(column.ToString());
                }
            }
            string description = "";
            if (!isreg)
            {
                // For unregistered use, every placemark description starts with the advertisement
                // text. startdescription keeps that prefix for resetting after each row.
                description += advertisement;
            }
            string startdescription = description;
            if (isSameColumn)
            {
                // Each pair of consecutive rows becomes one segment named "A到B". The upper bound
                // keeps row + 1 below RowCount - 1.
                for (int row = LonLatStartRow - 1; row < dataGridView1.RowCount - 2; row++)
                {
                    if (dataGridView1[LongitudeColumn, row].Value != null && dataGridView1[LongitudeColumn, row + 1].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, row + 1].Value.ToString().Trim() != "")
                    {
                        kmldata = conplacemarkname + creatpointname(row) + "到" + creatpointname(row + 1) + condescriptiontxt + description
                            + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend
                            + dataGridView1[LongitudeColumn, row].Value.ToString() + "," + dataGridView1[LatitudeColumn, row].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " "
                            + dataGridView1[LongitudeColumn, row + 1].Value.ToString() + "," + dataGridView1[LatitudeColumn, row + 1].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString()
                            + lineplaceend;
                        linecolcet += kmldata;
                    }
                }
            }
            if (isinsamexls)
            {
                for (int row = LonLatStartRow - 1; row < dataGridView1.RowCount; row++)
                {
                    if (dataGridView1[LonLatColumn, row].Value != null && dataGridView1[LonLatColumn, row].Value.ToString().Trim() != "")
                    {
                        for (int j = 0; j < pointdescriptionarray.Count; j++)
                        {
                            int column = System.Convert.ToInt32(pointdescriptionarray[j]);
                            // Each checked column adds "<hr>header:value</hr>". For example, a
                            // column headed Name holding A1 adds "<hr>Name:A1</hr>".
                            description = description + "<hr>" + dataGridView1.Columns[column].HeaderCell.Value.ToString() + ":" + dataGridView1[column, row].Value.ToString() + "</hr>";
                        }
                        // The style id includes the row index, so every placemark gets its own
                        // colour, width and fill read from that row's cells.
                        linestyletxt += creatpolygonStyle("polygonstyle" + row.ToString(), dataGridView1[PolygonOuterLineColor, row].Value.ToString(), dataGridView1[PolygonOuterLineWidth, row].Value.ToString(), dataGridView1[PolygonFillColor, row].Value.ToString());
                        kmldata = creatpolygonplacemark(creatpointname(row), description, "polygonstyle" + row.ToString(), dataGridView1[PolygonAltitude, row].Value.ToString(), dataGridView1[LonLatColumn, row].Value.ToString());
                        linecolcet += kmldata;
                        // Restores the prefix-only description, so each placemark lists only its
                        // own row's fields.
                        description = startdescription;
                    }
                }
            }
            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string fileName = saveFileDialog1.FileName;
                // The comparison ignores case, so "map.KML" is kept as it is, while "map" becomes
                // "map.kml".
                if (System.IO.Path.GetExtension(fileName).ToLower() != ".kml")
                {
                    fileName += ".kml";
                }
                // The document title comes from the name the user chose, without extension.
                // "roads" and "roads.kml" both give the title "roads". Styles are written before
                // placemarks so that every styleUrl points at a style defined earlier in the file.
                System.IO.File.WriteAllText(fileName, kmlstartconname + System.IO.Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + linestyletxt + linecolcet + "</Document></kml>");
            }
        }

        private void button19_Click(object sender, System.EventArgs e)
        {
            坐标解算.Class1 solver = new 坐标解算.Class1();
            TablehasLonStart = System.Convert.ToInt32(textBox1.Text);
            LonLatStartRow = System.Convert.ToInt32(textBox6.Text) - 1;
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
            // The field r is also the row counter that timer1_Tick advances and setcam uses in
            // file names, so this assignment changes where that loop stands.
            r = comboBox1半径.SelectedIndex;
            h = comboBox2高度.SelectedIndex;
            ang = comboBox3方向角.SelectedIndex;
            theta = comboBox4半功率角.SelectedIndex;
            downtile = comboBox5倾角.SelectedIndex;
            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();
            kmldata = "";
            linecolcet = "";
            linestyletxt = "";
            sameicon = true;
            for (int column = 0; column < IconNameColumns.Items.Count; column++)
            {
                if (IconNameColumns.GetItemChecked(column))
                {
                    pointnamearray.Add(column.ToString());
                }
            }
            for (int column = 0; column < IconInnerTextColumns.Items.Count; column++)
            {
                if (IconInnerTextColumns.GetItemChecked(column))
                {
                    pointdescriptionarray.Add(column.ToString());
                }
            }
            for (int column = 0; column < IconInnerImageColumns.Items.Count; column++)
            {
                if (IconInnerImageColumns.GetItemChecked(column))
                {
                    pointpicturearray.Add(column.ToString());
                }
            }
            string description = "";
            if (!isreg)
            {
                description += advertisement;
            }
            string startdescription = description;
            if (checkBox5基站扇区.Checked)
            {
                for (int row = LonLatStartRow - 1; row < dataGridView1.RowCount; row++)
                {
                    if (dataGridView1[LatitudeColumn, row].Value != null && dataGridView1[LongitudeColumn, row].Value.ToString().Trim() != "")
                    {
                        for (int j = 0; j < pointdescriptionarray.Count; j++)
                        {
                            int column = System.Convert.ToInt32(pointdescriptionarray[j]);
                            description = description + "<hr>" + dataGridView1.Columns[column].HeaderCell.Value.ToString() + ":" + dataGridView1[column, row].Value.ToString() + "</hr>";
                        }
                        coordsector = solver.getcoordslist(
                            System.Convert.ToDouble(dataGridView1[LongitudeColumn, row].Value.ToString()),
                            System.Convert.ToDouble(dataGridView1[LatitudeColumn, row].Value.ToString()),
                            System.Convert.ToDouble(dataGridView1[h, row].Value.ToString()),
                            System.Convert.ToDouble(dataGridView1[r, row].Value.ToString()),
                            System.Convert.ToDouble(dataGridView1[ang, row].Value.ToString()),
                            System.Convert.ToDouble(dataGridView1[theta, row].Value.ToString()),
                            0,
                            System.Convert.ToDouble(dataGridView1[h, row].Value.ToString()));
                        if (!fixedcheckBox5.Checked)
                        {
                            // Appending a space lets the last coordinate's ",0" altitude match the
                            // same ",0 " pattern as the others, and TrimEnd removes that space
                            // again. Only an altitude of exactly 0 followed by a separator is
                            // replaced. For example, "116.1,39.9,0 116.2,39.9,0" with a height
                            // cell of 30 becomes "116.1,39.9,30 116.2,39.9,30".
                            coordsector = (coordsector + " ").Replace(",0 ", "," + dataGridView1[h, row].Value.ToString() + " ").TrimEnd();
                        }
                        else
                        {
                            // A checked fixed box uses the single value from the numeric box for
                            // every sector instead of each row's height cell.
                            coordsector = (coordsector + " ").Replace(",0 ", "," + polygonheightnumericUpDown8.Value.ToString() + " ").TrimEnd();
                        }
                        // The site position goes at both ends of the ring, so the sector starts
                        // and closes on its centre. KML requires a LinearRing's first and last
                        // coordinates to be equal.
                        string center = dataGridView1[LongitudeColumn, row].Value.ToString() + "," + dataGridView1[LatitudeColumn, row].Value.ToString() + "," + dataGridView1[h, row].Value.ToString();
                        coordsector = center + " " + coordsector;
                        coordsector += " " + center;
                        if (!ShareIconCheckedBox.Checked)
                        {
                            linestyletxt += creatpolygonStyle("polygonstyle" + row.ToString(), dataGridView1[PolygonOuterLineColor, row].Value.ToString(), dataGridView1[PolygonOuterLineWidth, row].Value.ToString(), dataGridView1[PolygonFillColor, row].Value.ToString());
                            // Here kmldata accumulates all sector placemarks. In button18_Click it
                            // held one placemark at a time.
                            kmldata += creatpolygonplacemark(creatpointname(row), description, "polygonstyle" + row.ToString(), polygonHeightModecomboBox1.Text, coordsector);
                        }
                        else
                        {
                            kmldata += creatpolygonplacemark(creatpointname(row), description, "polygonstyleshare", polygonHeightModecomboBox1.Text, coordsector);
                        }
                        description = startdescription;
                        coordsector = null;
                    }
                }
            }
            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string fileName = saveFileDialog1.FileName;
                if (System.IO.Path.GetExtension(fileName).ToLower() != ".kml")
                {
                    fileName += ".kml";
                }
                if (ShareIconCheckedBox.Checked)
                {
                    // When this box is checked, the per-row style branch is skipped, so replacing
                    // linestyletxt loses nothing. The one shared style takes its colours from the
                    // two colour buttons.
                    linestyletxt = creatpolygonStyle("polygonstyleshare", ToHexColor(outerlinecolorbutton21.BackColor), outerlinescalenumericUpDown6.Value.ToString(), ToHexColor(pfillcolorbutton20.BackColor));
                }
                System.IO.File.WriteAllText(fileName, kmlstartconname + System.IO.Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" + linestyletxt + kmldata + "</Document></kml>");
            }
        }

        private void pfillcolorbutton20_Click(object sender, System.EventArgs e)
        {
            if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The button's BackColor stores the chosen colour. The export reads it back when
                // building the shared polygon style.
                pfillcolorbutton20.BackColor = colorDialog1.Color;
            }
        }

        private void outerlinecolorbutton21_Click(object sender, System.EventArgs e)
        {
            if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                outerlinecolorbutton21.BackColor = colorDialog1.Color;
            }
        }

        private void button20_Click(object sender, System.EventArgs e)
        {
            EARTHLib.PointOnTerrainGE point = ge.GetPointOnTerrainFromScreenCoords(1, 1);
            System.Windows.Forms.MessageBox.Show(point.Longitude.ToString() + "," + point.Latitude.ToString());
        }

        public void setcam()
        {
            camera = ge.GetCamera(1);
            camera.FocusPointAltitude = 0;
            camera.FocusPointAltitudeMode = EARTHLib.AltitudeModeGE.AbsoluteAltitudeGE;
            camera.Tilt = 0;
            // Worked number: a bearing of 135 from p1 to p2 gives an azimuth of 45. The same
            // azimuth is written as the overlay's rotation, so both must stay in step.
            camera.Azimuth = projection.GetBearing(p1, p2) - 90;
            camera.Range = 700;
            ge.SetCamera(camera, 5);
            // Gives the view time to reach the camera set just above before the render window is
            // captured. A shorter wait can capture an image that no longer matches the extents
            // read below.
            System.Threading.Thread.Sleep(1000);
            scp.CaptureWindowToFile(new System.IntPtr(ge.GetRenderHwnd()), creatpointname(r, ";") + ".jpeg", System.Drawing.Imaging.ImageFormat.Jpeg);
            EARTHLib.ViewExtentsGE extents = ge.ViewExtents;
            // The image and the overlay share one base name, so the overlay can refer to the jpeg
            // by relative name. The extents are read after the capture, so they describe the
            // captured view.
            System.IO.File.WriteAllText(creatpointname(r, ";") + ".kml",
                cr.creatimageoverlay(r.ToString(), "ffffffff", creatpointname(r, ";") + ".jpeg", "0", "clamptoground",
                    extents.North.ToString(), extents.South.ToString(), extents.East.ToString(), extents.West.ToString(), camera.Azimuth.ToString()));
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // One row is handled per tick. The timer turns itself off once r reaches RowCount - 1.
            if (r < dataGridView1.RowCount - 1)
            {
                if (dataGridView1[LongitudeColumn, r].Value != null && dataGridView1[LongitudeColumn, r].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, r].Value.ToString().Trim() != "")
                {
                    string startLongitude = dataGridView1[LongitudeColumn, r].Value.ToString();
                    string startLatitude = dataGridView1[LatitudeColumn, r].Value.ToString();
                    string endLongitude = dataGridView1[endLongitudeColumn, r].Value.ToString();
                    string endLatitude = dataGridView1[endLatitudeColumn, r].Value.ToString();
                    string height = LineHightNumbericUpdown.Value.ToString();
                    kmldata = conplacemarkname + creatpointname(r)
                        + "</name><description></description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>"
                        + LineModecomboBox1.Text + linemodend
                        + startLongitude + "," + startLatitude + "," + height + " "
                        + endLongitude + "," + endLatitude + "," + height
                        + lineplaceend;
                    string points = cr.creatpointplacemark("", "", "", startLongitude + "," + startLatitude + "," + height)
                        + cr.creatpointplacemark("", "", "", endLongitude + "," + endLatitude + "," + height);
                    // temp.kml resolves against the current working directory. It is overwritten
                    // on every tick before being opened.
                    System.IO.File.WriteAllText("temp.kml", kmlstartconname + "KmlFile</name>" + points + kmldata + "</Document></kml>");
                    ge.OpenKmlFile("temp.kml", 1);
                    // Worked number: longitudes 116.0 and 116.2 give a focus longitude of 116.1.
                    // double.Parse follows the current culture's decimal separator.
                    camera.FocusPointLongitude = (double.Parse(startLongitude) + double.Parse(endLongitude)) / 2;
                    camera.FocusPointLatitude = (double.Parse(startLatitude) + double.Parse(endLatitude)) / 2;
                    // p1 and p2 must be set before setcam, because setcam reads them to compute
                    // the camera azimuth.
                    p1.Lng = double.Parse(startLongitude);
                    p1.Lat = double.Parse(startLatitude);
                    p2.Lng = double.Parse(endLongitude);
                    p2.Lat = double.Parse(endLatitude);
                    setcam();
                }
                // r moves on even when a row is skipped for empty coordinates, so empty rows cost
                // one tick each.
                r++;
                return;
            }
            timer1.Enabled = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
