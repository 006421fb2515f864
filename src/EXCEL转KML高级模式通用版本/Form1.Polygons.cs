/*
 * Turns grid rows into KML: straight segments between points, polygons with a style for each row,
 * and separate two-point files that link rows matched by name. Each generator first copies the
 * current combo-box indexes and text boxes into form fields, then rebuilds the lists of checked
 * name, description and picture columns, so those fields hold the settings of the latest call.
 * Placemark text collects in the shared fields kmldata, linecolcet and linestyletxt.
 * createlinesegment and createpolygon wrap that text in a document header and footer and write a
 * .kml file, while createpolygonreturn returns the style and polygon text instead. For
 * unregistered users, the advertisement text opens every segment and polygon description.
 */
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using GMap.NET;
using 读取EXCEL;
using Ionic.Zip;

namespace EXCEL转KML高级模式通用版本
{
  public partial class Form1 : Form
  {
    //创建线段的数据
    public void createlinesegment(string savefilename)
    {
      // Convert.ToInt32 throws on text that is not a whole number, so a bad entry stops the call
      // before any list is cleared or any file is written.
      TablehasLonStart = Convert.ToInt32(textBox1.Text);
      // The user types row numbers counting from 1. One is subtracted here and one more at the
      // start of each loop, so an entry of 3 gives LonLatStartRow 2 and reading starts at grid row
      // index 1.
      LonLatStartRow = Convert.ToInt32(textBox6.Text) - 1;
      // These selected indexes are used directly as grid column indexes below, and an empty
      // selection gives -1.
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


      // The three column lists, the text buffers and sameicon are reset, so nothing from an
      // earlier export is carried into this one.
      pointnamearray.Clear();
      pointdescriptionarray.Clear();
      pointpicturearray.Clear();
      kmldata = "";
      linecolcet = "";
      linestyletxt = "";
      sameicon = true;
      // Each checked item's position is stored as a string and later parsed back with
      // Convert.ToInt32 as a grid column, so item i of a list stands for grid column i.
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
      // The notice goes in front of whatever else a description receives.
      string description = "";
      if (!isreg)
      {
        description += advertisement;
      }
      if (isSameColumn)
      {
        // Chained mode joins each row to the next one. The bound keeps i+1 at RowCount-2 at most:
        // with 10 grid rows, i runs to 7 and the last row is never read.
        for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 2; i++)
        {
          // Only row i's longitude is tested for null, while the blank tests look at row i+1. If
          // row i+1 has empty coordinates, the segment ending there is skipped. A null cell in row
          // i+1 reaches ToString.
          if ((dataGridView1[LongitudeColumn, i].Value != null)
              && dataGridView1[LongitudeColumn, i + 1].Value.ToString().Trim() != ""
              && dataGridView1[LatitudeColumn, i + 1].Value.ToString().Trim() != "")
          {

             // The name joins both point names with 到. Both ends get the same height from
             // LineHightNumbericUpdown, which gives coordinates like lon1,lat1,h lon2,lat2,h in
             // KML's longitude-first order.
             kmldata = conplacemarkname + creatpointname(i) + "到" + creatpointname(i + 1) + condescriptiontxt + description +
      "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend +
      dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + ","+LineHightNumbericUpdown.Value.ToString()+ " " +
      dataGridView1[LongitudeColumn, i + 1].Value.ToString() + "," + dataGridView1[LatitudeColumn, i + 1].Value.ToString() + ","
      + LineHightNumbericUpdown.Value.ToString() +
      lineplaceend;





            // kmldata holds one placemark at a time, and linecolcet collects them in row order.
            linecolcet += kmldata;
          }

        }//end for
      }
      else
      {
        // Separate mode makes every row its own segment, from the start columns to the end columns
        // of that same row, and it runs to the last grid row.
        for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
        {
          // Only the start cells are checked here. The end longitude and latitude cells are read
          // as they are.
          if ((dataGridView1[LongitudeColumn, i].Value != null)
              && dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != ""
              && dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != "")
          {

             kmldata = conplacemarkname + creatpointname(i)+condescriptiontxt + description +
      "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>"+LineModecomboBox1.Text + linemodend +
dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + ","+LineHightNumbericUpdown.Value.ToString()+ " " +
dataGridView1[endLongitudeColumn, i].Value.ToString() + "," + dataGridView1[endLatitudeColumn, i].Value.ToString() + ","
+LineHightNumbericUpdown.Value.ToString()+
 lineplaceend;



            linecolcet += kmldata;
          }

        }//end for
      }
      // Every segment points at #lineshare, so one style built after the loops from the colour
      // buttons and width spinners serves all of them.
      linestyletxt = cr.creatlinearraystyle("lineshare",ToHexColor(NormalLineColorButton8.BackColor), NormalLineScalnumericUpDown6.Value.ToString(),
        ToHexColor(HighLightLineColorbutton9.BackColor),
        HighlighLineScalnumericUpDown8.Value.ToString());
      // The check ignores case, so a name ending in ".KML" keeps it.
      if (!Path.GetExtension(savefilename).Equals(".kml", StringComparison.OrdinalIgnoreCase))
      {
        savefilename += ".kml";
      }
      // The document name is taken after .kml was added, so a name like a.txt is saved as
      // a.txt.kml with the title a.txt.
      File.WriteAllText(savefilename, kmlstartconname + 
        Path.GetFileNameWithoutExtension(savefilename) +
        "</name>"+linestyletxt + linecolcet +
        "</Document></kml>");
    }


    /// <summary>
    /// Writes a .kml with chained segments when isSameColumn is set and one styled polygon per row
    /// when isinsamexls is set. Both flags can be on, and then the file holds both kinds.
    /// </summary>
    public void createpolygon(string savefilename)
    {
      //这些变量后面要用到，进先保存到全局变量中
      if (cantuse)
      {
        // A blocked user gets only this message: no settings are read and no file is written.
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
      // From here on, combo indexes name the grid columns that hold each row's coordinate list,
      // altitude, outline colour, outline width and fill colour.
      LineHight = comboBoxLineHight.SelectedIndex;
      LonLatColumn = comboBox1LonLatarray.SelectedIndex;
      LineHightMode=comboBox1LineMode.SelectedIndex;
      PolygonAltitude=comboBox4PolygonAltitude.SelectedIndex;
      PolygonDescrtionColumn=comboBox1PolygonDes.SelectedIndex;
      PolygonFillColor=comboBox6PolorFillColor.SelectedIndex;
      PolygonNameColumn=comboBox1PolygonName.SelectedIndex;
      PolygonOuterCoordnateColumn=comboBox2PolygonOuter.SelectedIndex;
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
      string description = "";
      if (!isreg)
      {
        description += advertisement;
      }
      // startdescription keeps the notice-only text, so each polygon's column details can be
      // dropped again once its row is written.
      string startdescription = description;

      if (isSameColumn)
      {
        // This is the same chained-point segment pass as in createlinesegment, and it also uses
        // the "lineshare" id, whose style is written after the loop.
        for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 2; i++)
        {
          if ((dataGridView1[LongitudeColumn, i].Value != null)
              && dataGridView1[LongitudeColumn, i + 1].Value.ToString().Trim() != ""
              && dataGridView1[LatitudeColumn, i + 1].Value.ToString().Trim() != "")
          {

            kmldata = conplacemarkname + creatpointname(i) + "到" + creatpointname(i + 1) + condescriptiontxt + description + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " + dataGridView1[LongitudeColumn, i + 1].Value.ToString() + "," + dataGridView1[LatitudeColumn, i + 1].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + lineplaceend;

            linecolcet += kmldata;
          }

        }//end for
        // linestyletxt is set here, not appended to, and the polygon styles below are added after
        // it.
        linestyletxt = cr.creatlinearraystyle("lineshare", ToHexColor(NormalLineColorButton8.BackColor), NormalLineScalnumericUpDown6.Value.ToString(), ToHexColor(HighLightLineColorbutton9.BackColor), HighlighLineScalnumericUpDown8.Value.ToString());
      }
      if (isinsamexls)
      {
        //从EXCEL表格输入GPS数据
        for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
        {
          // Rows whose coordinate cell is null or blank are skipped. In a row that is used, the
          // style, altitude and description cells are read without checks.
          if ((dataGridView1[LonLatColumn, i].Value != null)
              && dataGridView1[LonLatColumn,i].Value.ToString().Trim() != "")
          {

            // Each checked description column adds a header:value block; for example, a column
            // Height holding 12 gives <hr>Height:12</hr>.
            for (int j = 0; j < pointdescriptionarray.Count; j++)
            {
              description = description+"<hr>"+dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString()+
              ":"+dataGridView1[Convert.ToInt32(pointdescriptionarray[j]),i].Value.ToString()+"</hr>";
            
            }
            // Each row gets a style id built from its grid index, so row 4 gives polygonstyle4.
            // The ids stay unique, and the placemark below refers to exactly that style.
            linestyletxt += creatpolygonStyle("polygonstyle" + i.ToString(), dataGridView1[PolygonOuterLineColor, i].Value.ToString(),
              dataGridView1[PolygonOuterLineWidth, i].Value.ToString(), dataGridView1[PolygonFillColor, i].Value.ToString());
            // The altitude and coordinate text come straight from the row's cells and are passed
            // on as written.
            kmldata = creatpolygonplacemark(creatpointname(i), description,
        "polygonstyle" + i.ToString(),dataGridView1[PolygonAltitude,i].Value.ToString(),dataGridView1[LonLatColumn,i].Value.ToString());
            linecolcet+= kmldata;
            // The next polygon starts again from the text the first one started from, so every
            // polygon of an unregistered user carries the notice.
            description = startdescription;
          }

        }//end for
      }
      //保存文件
      {
        string fptr = savefilename;
        // Only the path that is written gets the extension.
        if (!Path.GetExtension(fptr).Equals(".kml", StringComparison.OrdinalIgnoreCase))
        {
          fptr += ".kml";
        }
        // The document name comes from the given name, before any ".kml" is added.
        File.WriteAllText(fptr, kmlstartconname +
          Path.GetFileNameWithoutExtension(savefilename) +
          "</name>" + linestyletxt + linecolcet +
          "</Document></kml>");
      }
    }
    /// <summary>
    /// Builds the same segment and polygon text as createpolygon but returns it instead of writing
    /// a file, and it has no cantuse check.
    /// </summary>
    public string createpolygonreturn()
    {
      //这些变量后面要用到，进先保存到全局变量中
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
      string description = "";
      if (!isreg)
      {
        description += advertisement;
      }

      if (isSameColumn)
      {
        // This is the same chained pass as in createlinesegment, and it adds to linecolcet.
        for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 2; i++)
        {
          if ((dataGridView1[LongitudeColumn, i].Value != null)
              && dataGridView1[LongitudeColumn, i + 1].Value.ToString().Trim() != ""
              && dataGridView1[LatitudeColumn, i + 1].Value.ToString().Trim() != "")
          {

            kmldata = conplacemarkname + creatpointname(i) + "到" + creatpointname(i + 1) + condescriptiontxt + description + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " + dataGridView1[LongitudeColumn, i + 1].Value.ToString() + "," + dataGridView1[LatitudeColumn, i + 1].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + lineplaceend;

            linecolcet += kmldata;
          }

        }//end for
        // kmldata is cleared so the returned text starts with polygons. The segments collected in
        // linecolcet are not part of the return value, and no lineshare style is built in this
        // method.
        kmldata = "";
      }
      if (isinsamexls)
      {
        for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
        {
          // The same rule as in createpolygon applies: only the coordinate cell decides whether a
          // row is used.
          if ((dataGridView1[LonLatColumn, i].Value != null)
              && dataGridView1[LonLatColumn,i].Value.ToString().Trim() != "")
          {

            for (int j = 0; j < pointdescriptionarray.Count; j++)
            {
              description = description + "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() +
              ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";

            }
            
            linestyletxt += creatpolygonStyle("polygonstyle" + i.ToString(), dataGridView1[PolygonOuterLineColor, i].Value.ToString(),
              dataGridView1[PolygonOuterLineWidth, i].Value.ToString(), dataGridView1[PolygonFillColor, i].Value.ToString());
            // Here kmldata gathers all polygons with +=, whereas createpolygon collects them in
            // linecolcet.
            kmldata += creatpolygonplacemark(creatpointname(i), description,
        "polygonstyle" + i.ToString(),dataGridView1[PolygonAltitude,i].Value.ToString(),dataGridView1[LonLatColumn,i].Value.ToString());
            // As in createpolygon, the notice is restored for each row, so every polygon of an
            // unregistered user carries it.
            description = isreg ? "" : advertisement;
          }

        }//end for
      }

      // Styles come before placemarks. With isinsamexls off, the result is an empty string.
      return linestyletxt + kmldata;
      
    }

    /// <summary>
    /// Writes one two-point line file for each entry of xlsnametag whose trimmed name is found in
    /// firstxlsname. The line joins that entry's start point to the first point of the matched
    /// name.
    /// </summary>
    public void createbridge(string targetdirectory)
    {
      // startlon and startlat are read at the same i, so they need at least as many entries as
      // xlsnametag.
      for (int i = 0; i < xlsnametag.Count; i++)
      {
        // IndexOf returns the first match, so a repeated name always links to its first
        // occurrence. The result is kept in the shared field index.
        index = firstxlsname.IndexOf(xlsnametag[i].ToString().Trim());
        if (index != -1)
        {
          // Both ends of the line sit at altitude 0.
          string targettxt =
    cr.pointandlinehead + cr.creatsimpleline("", "",
    "", startlon[i].ToString() + "," + startlat[i].ToString() + ",0 " + firstlon[index].ToString() + "," + firstlat[index].ToString() + ",0") + cr.pointandlineend;
          // The file number is the position in xlsnametag, so unmatched names leave gaps, for
          // example bridage0 and bridage2 with no bridage1. An existing file with the same name is
          // overwritten.
          File.WriteAllText(targetdirectory + "\\bridage" + i.ToString() + ".kml", targettxt);
        }
      }//end for
    }//end createbridage
  }
}
