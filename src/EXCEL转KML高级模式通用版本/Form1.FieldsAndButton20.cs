/*
 * Builds a KML file of line placemarks from the rows of dataGridView1 and writes it to a path
 * picked in a save dialog. button20_Click first copies column indexes and style choices from the
 * form's combos and checked lists into fields. It then fills linestyletxt with style elements and
 * linecolcet with placemarks, in up to three modes chosen by isSameColumn, isinsamexls and
 * isSameRow. The header, the styles, the placemarks and the closing tags are joined in that order
 * into one file. The cantuse flag stops the export and resets three checkboxes, and closing the
 * form shuts down Excel processes.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;


namespace EXCEL转KML高级模式通用版本
{
    public partial class Form1 : Form
    {


        /// <summary>
        /// Fragments joined around cell values: a placemark is conplacemarkname, name,
        /// condescriptiontxt, description, style and geometry, then lineplaceend, so each tag
        /// opened in one string must be closed in a later one.
        /// </summary>
        public string conplacemarkname="<Placemark><name>";
        public string condescriptiontxt = "</name><description>";
        /// <summary>
        /// The header ends inside an open Document name tag, so the caller must append the name and
        /// "&lt;/name&gt;" before anything else.
        /// </summary>
        public string kmlstartconname = @"<?xml version=""1.0"" encoding=""UTF-8""?><kml xmlns=""http://www.opengis.net/kml/2.2"" xmlns:gx=""http://www.google.com/kml/ext/2.2"" xmlns:kml=""http://www.opengis.net/kml/2.2"" xmlns:atom=""http://www.w3.org/2005/Atom""><Document><name>";
        public string advertisement="软件作者：示例软件工作室，官方网站：http://www.sample-gis.example/  天下之大奇地理信息系统,QQ群：示例软件1（群号：100000001）（群号：100000002）（群号：100000003）";
        /// <summary>
        /// Opens with a closing styleUrl tag, so the text written just before it must be an open
        /// styleUrl tag followed by a style id.
        /// </summary>
        public string conattiduemode = "</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>";
        public string linemodend = "</altitudeMode><coordinates>";
        /// <summary>
        /// Closes the coordinates, LineString and Placemark tags opened by conattiduemode,
        /// linemodend and conplacemarkname.
        /// </summary>
        public string lineplaceend = "</coordinates></LineString></Placemark>";


        int TablehasLonStart;
        int LonLatStartRow;
        int LongitudeColumn;
        int LatitudeColumn;
        int NormalIconColor;
        int NormalIconScal;
        int HighlightIconColor;
        int HighlightLabelColor;
        int NormalIconHref;
        int HighlightIconHref;
        int NormalLabelScal;
        int HighlightIconScale;
        int NormalLabelColor;
        int HighlightLabelScale;
        int LonLatColumn;
        string description;
        string kmldata;
        public String linecolcet;
        public String linestyletxt;
        /// <summary>
        /// Hold grid column indexes taken from combo SelectedIndex; a combo with nothing selected
        /// gives -1.
        /// </summary>
        public int NormalLineColor;
        public int NormalLineScale;
        public int HighlightLineColor;
        public int HighlightLineScale;
        public int LineHight;
        public int LineHightMode;
        public int endLongitudeColumn;
        public int endLatitudeColumn;
        /// <summary>
        /// isreg decides whether the advertisement text opens each description; cantuse blocks the
        /// export and three checkboxes.
        /// </summary>
        public bool isreg;
        public bool cantuse;
        /// <summary>
        /// Mode flags tested one after another by button20_Click; when several are true, each true
        /// mode's placemarks are appended in turn.
        /// </summary>
        bool isSameRow = false;
        bool isinsamexls = false;

		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		public System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Child components are freed only when disposing is true, that is, when called from
			// Dispose() and not from a finalizer.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
       
        public DataGridView dataGridView1;
        public SaveFileDialog saveFileDialog1;
        public Button button4;
        public ComboBox NormalIconHrefcomboBox5;
        public ComboBox NormalIconScalcomboBox6;
        //通用图标
        public ComboBox NormalIconColorcomboBox7;
        public ComboBox NormalLabelScalcomboBox3;
        public ComboBox NormalLabelColorcomboBox1;
        //高亮图标
        public ComboBox HighlightIconHrefcomboBox4;
        public ComboBox HighlightIconScalecomboBox8;
        public ComboBox HighlightIconColorcomboBox9;
        public ComboBox HighlightLabelScalecomboBox10;
        public ComboBox HighlightLabelColorcomboBox11;
        //线
        public ComboBox HightlightLineScalecomboBox14;
        public ComboBox HighlightLineColorcomboBox15;
        public ComboBox NormalLineScalecomboBox12;
        public ComboBox NormalLineColorcomboBox13;
        public ComboBox LineModecomboBox1;
        public NumericUpDown LineHightNumbericUpdown;
        public NumericUpDown HighlighLineScalnumericUpDown8;
        public Button HighLightLineColorbutton9;
        public NumericUpDown NormalLineScalnumericUpDown6;
        public Button NormalLineColorButton8;
        public CheckedListBox IconInnerImageColumns;
        public CheckedListBox IconInnerTextColumns;
        public CheckedListBox IconNameColumns;
        public TextBox textBox6;
        public TextBox textBox1;
        public ComboBox LatitudeColumncomboBox1;
        public ComboBox LongitudeColumncomboBox1;
        public ComboBox LatitudeColumncomboBox2;
        public ComboBox LongitudeColumncomboBox2;
        public ComboBox comboBox1LonLatarray;
        public ComboBox comboBoxLineHight;
        public ComboBox comboBox1LineMode;
        bool isSameColumn ;    
        private CheckBox checkBox5DMS;
        private CheckBox PTKcheckBox5;
        private CheckBox RTKcheckBox5;
        /// <summary>
        /// Hold the positions of checked list items as strings; they are read back as grid column
        /// indexes with Convert.ToInt32.
        /// </summary>
        public ArrayList pointnamearray;
        public ArrayList pointdescriptionarray;
        public ArrayList pointpicturearray;
        /// <summary>
        /// Its creatlinearraystyle result is appended as text to linestyletxt, once per row and
        /// once for the shared style.
        /// </summary>
        private 读取EXCEL.creatsimplepointarray cr;
        bool sameicon;
  
        void button20_Click(object sender, EventArgs e)
        {



            // The check runs before button4 is disabled and before the try, so a blocked click
            // changes nothing.
            if (cantuse)
            {
                MessageBox.Show("限止使用此功能,注册后才能使用" );             
                return;
            }



            // The button stays disabled while the KML is built and saved, and is re-enabled when
            // the method ends, also after an error.
            button4.Enabled = false;
            try
            {


            // Convert.ToInt32 throws on text that is not a whole number; the finally still
            // re-enables button4, but the exception leaves the method.
            TablehasLonStart = Convert.ToInt32(textBox1.Text);
            // The loops subtract one more, so typing "3" gives LonLatStartRow 2 and loops that
            // start at grid index 1.
            LonLatStartRow = Convert.ToInt32(textBox6.Text)-1;
            // The combo's SelectedIndex is used directly as a grid column index, so the combo
            // items must follow the grid column order.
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



            // Cleared so that a second click does not keep the checked columns of the first.
            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();

            // Reset so that the file holds only this click's styles and placemarks, not those of
            // earlier clicks.
            kmldata = "";
            linecolcet="";
            linestyletxt = "";
            sameicon = true;


            // An item's position i becomes the column index, so the checked list must list the
            // grid columns in grid order.
            for (int i = 0; i <IconNameColumns.Items.Count; i++)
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



            // This local hides the description field, so the field is not changed by this method.
            string description = "";
            if (!isreg)
            {
                description += advertisement;
            }
            // Each row's description starts again from this text.
            string descriptionstart = description;



            // Shared-column mode joins each row to the next one, giving a two-point line per pair
            // of neighbouring filled rows.
            if (isSameColumn)
            {
                // With RowCount 10, i stops at 7, so the last segment joins rows 7 and 8.
                for (int i = LonLatStartRow-1; i < dataGridView1.RowCount - 2; i++)
                {

                    // Both rows' longitude and latitude must be filled, so a row with a blank one
                    // gives no segment to or from it.
                    if (dataGridView1[LongitudeColumn, i].Value != null && dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[LongitudeColumn, i + 1].Value != null && dataGridView1[LongitudeColumn, i + 1].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i + 1].Value.ToString().Trim() != "")
                    {

                        // The name is "row i name 到 row i+1 name". Each point is written as
                        // "lon,lat,height" with the height from LineHightNumbericUpdown, and the
                        // two points are separated by a space. The description is only the
                        // starting text; no per-row columns are added.
                        kmldata = conplacemarkname +
                            creatpointname(i) + "到"+creatpointname(i + 1) + condescriptiontxt +
                            description + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend +

                            dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " +
                            dataGridView1[LongitudeColumn, i + 1].Value.ToString() + "," + dataGridView1[LatitudeColumn, i + 1].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString()
                            + lineplaceend;

                       


                        // Each placemark is appended to linecolcet, which is written after all
                        // styles.
                        linecolcet += kmldata;
        
        
                    }

                }


            }

            if (isinsamexls)
            {
                // Unlike the shared-column loop, this one runs to the last grid row, because each
                // row stands alone.
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                {

                    // Only the coordinate cell is tested here; the description, style and mode
                    // cells read below are used as they are.
                    if (dataGridView1[LonLatColumn, i].Value != null  && dataGridView1[LonLatColumn, i].Value.ToString().Trim() != "" )
                    {



                        // Each checked description column adds its header and this row's cell; for
                        // example, header "Depth" with cell "12" adds "<hr>Depth:12</hr>".
                        for (int j = 0; j < pointdescriptionarray.Count; j++)
                        {

                            description += "<hr>" + dataGridView1.Columns[Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() + ":" + dataGridView1[Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";

                        }



                        // Each row gets its own style id, "linestyle" plus the row index. The
                        // placemark below refers to it as "#linestyle" plus the same index, so
                        // both must use the same i. The colour and width values are read from the
                        // row's cells in the chosen columns, or from the buttons and up-downs where a
                        // combo shows "无", as in button4.
                        linestyletxt += cr.creatlinearraystyle("linestyle" + i.ToString(),
                                                               NormalLineColorcomboBox13.Text == "无" ? ToHexColor(NormalLineColorButton8.BackColor) : dataGridView1[NormalLineColor, i].Value.ToString(),
                                                               NormalLineScalecomboBox12.Text == "无" ? NormalLineScalnumericUpDown6.Value.ToString() : dataGridView1[NormalLineScale, i].Value.ToString(),
                                                               HighlightLineColorcomboBox15.Text == "无" ? ToHexColor(HighLightLineColorbutton9.BackColor) : dataGridView1[HighlightLineColor, i].Value.ToString(),
                                                               HightlightLineScalecomboBox14.Text == "无" ? HighlighLineScalnumericUpDown8.Value.ToString() : dataGridView1[HighlightLineScale, i].Value.ToString());

                        // The coordinate cell text and the altitude mode cell text go into the KML
                        // unchanged. The cells must therefore already hold valid KML coordinates
                        // and a valid altitude mode word; with the mode combo at "无" the form's
                        // altitude mode is used.
                        kmldata = conplacemarkname +
                            creatpointname(i) + condescriptiontxt +
                          description +

                            "</description><styleUrl>#linestyle" + i.ToString() + conattiduemode + (comboBox1LineMode.Text == "无" ? LineModecomboBox1.Text : dataGridView1[LineHightMode, i].Value.ToString()) + linemodend +

                            dataGridView1[LonLatColumn, i].Value.ToString()
                            + lineplaceend;




                       


                        linecolcet += kmldata;
                        // Restores the starting text so that the next row's description does not
                        // carry this row's fields; skipped rows add nothing, so it needs no reset
                        // for them.
                        description = descriptionstart;


           

                    }
                }
            }

        

                if (isSameRow)
                {
                    // Shared-row mode gives each filled row one segment, from its start columns to
                    // its end columns.
                    for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                    {

                        // The start and end points come from different column pairs of the same
                        // row, giving one segment per row; a row with a blank point gives none.
                        if (dataGridView1[LongitudeColumn, i].Value != null 
                            && dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "" 
                            &&
  dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != "" 
                            && dataGridView1[endLongitudeColumn, i].Value.ToString().Trim() != ""
                            && dataGridView1[endLatitudeColumn, i].Value.ToString().Trim() != ""
)
                        {

                            // The name is only row i's name, every segment uses the shared
                            // "#lineshare" style, and the altitude mode comes from
                            // LineModecomboBox1 for all rows.
                            kmldata = conplacemarkname +
                                creatpointname(i) + condescriptiontxt +
                            description + "</description><styleUrl>#lineshare</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>" + LineModecomboBox1.Text + linemodend +

                            dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " " +
                             dataGridView1[endLongitudeColumn, i].Value.ToString() + "," + dataGridView1[endLatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString()
                                + lineplaceend;




                       


                            // Appended after any placemarks from the modes above, in row order.
                            linecolcet += kmldata;


                        }
                    }
                


                }



            // The shared-column and shared-row modes add one style, "lineshare", after the per-row
            // styles. Every placemark in those modes refers to it as "#lineshare".
            if ((isSameColumn) || (isSameRow) )
            {

                // The shared style takes its colours from the two buttons' back colours via
                // ToHexColor, and its widths from the two up-downs, never from grid cells.
                linestyletxt += cr.creatlinearraystyle("lineshare", ToHexColor(NormalLineColorButton8.BackColor),
                                                       NormalLineScalnumericUpDown6.Value.ToString(),
                                                       ToHexColor(HighLightLineColorbutton9.BackColor),
                                                       HighlighLineScalnumericUpDown8.Value.ToString());


            }



            
           
            // If the dialog is cancelled nothing is written; the built text stays in the fields
            // until the next click resets them.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {

                string kmlfilename = saveFileDialog1.FileName;

                // The comparison ignores case, so "a.KML" is kept as it is.
                if (Path.GetExtension(kmlfilename).ToLower() != ".kml")
                {
                    // For example "route" becomes "route.kml" and "route.txt" becomes
                    // "route.txt.kml".
                    kmlfilename += ".kml";
                }

                // The Document name comes from the dialog's file name without its extension, not
                // from kmlfilename, so "route.txt" is named "route" though the file is
                // route.txt.kml. WriteAllText overwrites an existing file and writes UTF-8,
                // matching the header's declared encoding.
                File.WriteAllText(kmlfilename, kmlstartconname+ Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>" +
          linestyletxt  + linecolcet + "</Document></kml>");


            }

            }
            finally
            {
                // Runs after a write, a cancel, or an exception anywhere in the try.
                button4.Enabled = true;
            }

        }



    

       
        /// <summary>
        /// When the feature is allowed, the handler does nothing else; the box's state is read
        /// elsewhere.
        /// </summary>
        void checkBox5DMS_CheckedChanged(object sender, EventArgs e)
        {
         if(cantuse )
         {
         MessageBox.Show("限止使用此功能,注册后才能使用");
         // Unchecking undoes the user's click, so a blocked user cannot leave the option on.
         checkBox5DMS.Checked=false;
         return ;
         }
        }



        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Matching is by process name, so every visible process named EXCEL is closed,
            // including ones this form did not start.
            foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcessesByName("EXCEL"))
            {
                // CloseMainWindow returns false when the close message could not be sent, for
                // example when there is no main window; only then is the process killed. A true
                // result does not mean the process has exited.
                if (!p.CloseMainWindow())
                {
                    p.Kill();
                }
            }
        }
     
        /// <summary>
        /// Same gate as the DMS checkbox: a blocked user's check is undone at once.
        /// </summary>
        void PTKcheckBox5_CheckedChanged(object sender, EventArgs e)
        {
            if (cantuse)
            {
                MessageBox.Show("限止使用此功能,注册后才能使用");
                PTKcheckBox5.Checked = false;
                return;
            }
        }
        /// <summary>
        /// Same gate as the DMS and PTK checkboxes, applied to the RTK option.
        /// </summary>
        void RTKcheckBox5_CheckedChanged(object sender, EventArgs e)
        {
            if (cantuse)
            {
                MessageBox.Show("限止使用此功能,注册后才能使用");
                RTKcheckBox5.Checked = false;
                return;
            }
        }
    }
}
