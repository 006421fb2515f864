/*
 * Converts KML text into other forms: Excel sheets, database rows, MIF text, and new KML made of
 * lines, rings or 3D model placemarks. It also builds elevation-service request URLs from line
 * coordinates, downloads the XML replies and turns them back into point or line KML. Each KML
 * converter takes the whole document as a string and cuts out Placemark blocks with lazy regular
 * expressions. It keeps only the blocks holding the wanted geometry tag, then reads coordinates,
 * name and description from each one. Many instance fields serve as accumulators and are reset at
 * the start of the method that fills them. kmllinetomanylines and kmllinearringtomanylines feed
 * generated point text back into kmlpointtomanylinenohead, and the elevation methods chain URL
 * building, download and de-duplication. Two static helpers also export a DataGridView as an HTML
 * table and format decimal degrees as degree-minute-second text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;
using System.Collections;
using System.Data;
using System.IO;
using 读取EXCEL;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ACCESS连接类;
namespace WindowsApplication1
{
    /// <summary>
    /// Nearly every method writes its intermediate and final text into instance fields, so calls on
    /// one instance must not overlap. A field read after a call holds whatever that call left
    /// behind.
    /// </summary>
    public class KML转换类
    {
        /// <summary>
        /// Document prefix that ends just inside an open coordinates element of a single LineString
        /// placemark. Callers append space-separated "lon,lat,alt" tuples and then
        /// kmlsinglelineend, which closes the tags in reverse order.
        /// </summary>
        public const string kmlsinglelinehead =
"<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\"><Document><name>KmlFile</name><Style id=\"s_ylw-pushpin_hl\"><IconStyle><scale>1.3</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><StyleMap id=\"m_ylw-pushpin\"><Pair><key>normal</key><styleUrl>#s_ylw-pushpin</styleUrl></Pair><Pair><key>highlight</key><styleUrl>#s_ylw-pushpin_hl</styleUrl></Pair></StyleMap><Style id=\"s_ylw-pushpin\"><IconStyle><scale>1.1</scale><Icon>	<href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><Placemark><name>未命名路径</name><styleUrl>#m_ylw-pushpin</styleUrl><LineString><tessellate>1</tessellate><coordinates>";

        /// <summary>
        /// Must follow kmlsinglelinehead and the coordinate text, or the document stays unclosed.
        /// </summary>
        public const string kmlsinglelineend = "</coordinates></LineString></Placemark></Document></kml>";

        /// <summary>
        /// Has the same header and style block as kmlsinglelinehead, but the geometry element is
        /// LinearRing. kmlpointtoLinearRing fills it and closes it with kmlLinearRingend.
        /// </summary>
        public const string kmlLinearRinghead =
"<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\"><Document><name>KmlFile</name><Style id=\"s_ylw-pushpin_hl\"><IconStyle><scale>1.3</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><StyleMap id=\"m_ylw-pushpin\"><Pair><key>normal</key><styleUrl>#s_ylw-pushpin</styleUrl></Pair><Pair><key>highlight</key><styleUrl>#s_ylw-pushpin_hl</styleUrl></Pair></StyleMap><Style id=\"s_ylw-pushpin\"><IconStyle><scale>1.1</scale><Icon>	<href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><Placemark><name>未命名路径</name><styleUrl>#m_ylw-pushpin</styleUrl><LinearRing><tessellate>1</tessellate><coordinates>";

        public const string kmlLinearRingend = "</coordinates></LinearRing></Placemark></Document></kml>";

        /// <summary>
        /// The model placemark is put together in this order: modeplacemarkhead, name,
        /// modelnameend, longitude, modemid, latitude, modelinkhead, model href, then the link end.
        /// kmlpointto3D and creat3dplacemark keep that order.
        /// </summary>
        public const string modeplacemarkhead =
"<Placemark><name>";
        /// <summary>
        /// Each model has altitudeMode relativeToGround. modelinkhead fixes altitude at 0, so every
        /// model sits on the ground.
        /// </summary>
        public const string modelnameend="</name><Style id=\"default\"></Style><Model id=\"model_5\"><altitudeMode>relativeToGround</altitudeMode><Location><longitude>";

        public const string modemid ="</longitude><latitude>";

        /// <summary>
        /// Heading, tilt and roll are fixed at 0, and the scale is 1 on each axis, so models are
        /// placed unrotated at native size.
        /// </summary>
        public const string modelinkhead = "</latitude><altitude>0</altitude></Location><Orientation id=\"model_5\"><heading>0</heading><tilt>0</tilt><roll>0</roll></Orientation><Scale id=\"model_5\"><x>1</x><y>1</y><z>1</z></Scale><Link><href>";

        public const string modelinkend ="</href></Link><ResourceMap></ResourceMap></Model></Placemark>";

        /// <summary>
        /// Closes the link and maps six texture file names to paths under ../images. Every shown
        /// model builder ends with this variant.
        /// </summary>
        public const string modelinkend1 = "</href></Link><ResourceMap><Alias><targetHref>texture0.jpg</targetHref><sourceHref>../images/texture0.jpg</sourceHref></Alias><Alias><targetHref>texture0.png</targetHref><sourceHref>../images/texture0.png</sourceHref></Alias><Alias><targetHref>texture1.png</targetHref><sourceHref>../images/texture1.png</sourceHref></Alias><Alias><targetHref>texture2.png</targetHref><sourceHref>../images/texture2.png</sourceHref></Alias><Alias><targetHref>texture3.png</targetHref><sourceHref>../images/texture3.png</sourceHref></Alias><Alias><targetHref>texture4.png</targetHref><sourceHref>../images/texture4.png</sourceHref></Alias></ResourceMap></Model></Placemark>";

        /// <summary>
        /// Read once when the converter is built, so changing the environment variable later has no
        /// effect on an existing instance. A path of "lat,lng|lat,lng…" is appended, then
        /// elevationurlsample, the sample count and elevationurlend.
        /// </summary>
        public string elevationurlstart = Environment.GetEnvironmentVariable("KML_ELEVATION_URL") ?? "http://maps.googleapis.com/maps/api/elevation/xml?path=";

        public const string elevationurlsample = "&samples=";

        public const string elevationurlend = "&sensor=true";

        /// <summary>
        /// mifname, miflongtitude and miflatitude carry the current point between loop steps in
        /// kmlpointtomif. mif1 collects that method's output.
        /// </summary>
        public string mifname;
        public string miflongtitude;
        public string miflatitude;
        public string mif;
        public string mif1;
        public string mif2;
        public string mif3;
        /// <summary>
        /// cell and descriptiontxt hold the name and description of the placemark being processed.
        /// kmlpointtoaccess and kmlpointto3D overwrite them.
        /// </summary>
        private string cell;
        private string descriptiontxt;
        /// <summary>
        /// Serial written into each point row by kmlpointtoaccess. It is re-seeded from the table
        /// at the start of every call.
        /// </summary>
        private int number;

        /// <summary>
        /// MIF header: a version line, a Chinese charset, a comma delimiter, a longitude/latitude
        /// coordinate system and one ten-character column. It ends with the Data line, so object
        /// sections can follow directly. kmllinetomif and kmllinearringtomif prepend it;
        /// kmlpointtomif does not.
        /// </summary>
        public string miffilehead = "Version   300" + System.Environment.NewLine +
"Charset \"WindowsSimpChinese\"" + System.Environment.NewLine +
"Delimiter \",\"" + System.Environment.NewLine +
"CoordSys Earth Projection 1, 0" + System.Environment.NewLine +
"Columns 1" + System.Environment.NewLine +
"  GOOD Char(10)"+ System.Environment.NewLine +
"Data"+ System.Environment.NewLine ;

        
        // Started by pointtoexcel when first needed, so a converter alone starts no Excel.
        Excel.Application excel1;

        /// <summary>
        /// Coordinate strings in document order, collected by kmlpointtomanyline and
        /// kmlpointtomanylinenohead. Both clear it first, which matters because the line-splitting
        /// methods call them repeatedly.
        /// </summary>
        ArrayList linearray = new ArrayList();
        /// <summary>
        /// Opens a Folder rather than a single Placemark, so any number of line placemarks can sit
        /// inside. kmlmanylineend closes it.
        /// </summary>
        public string kmlmanylinehead = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\"><Document><name>KmlFile</name><Style id=\"s_ylw-pushpin\"><IconStyle><scale>1.1</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><StyleMap id=\"m_ylw-pushpin\"><Pair><key>normal</key><styleUrl>#s_ylw-pushpin</styleUrl></Pair><Pair><key>highlight</key><styleUrl>#s_ylw-pushpin_hl</styleUrl></Pair></StyleMap><Style id=\"s_ylw-pushpin_hl\"><IconStyle><scale>1.3</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><Folder><name>临时位置</name><open>1</open>";


        public string kmlmanylineend = "</Folder></Document></kml>";
        /// <summary>
        /// Ends inside an open Folder name element. The caller must supply the name text and
        /// "&lt;/name&gt;" before any placemarks.
        /// </summary>
        public string modekmlhead = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\"><Folder><name>";
        public string modekmlend ="</Folder></kml>";
        /// <summary>
        /// linepointclect collects tuples for kmlpointtoline and kmlpointtoLinearRing. fistpoint
        /// keeps the first point so the ring can be closed.
        /// </summary>
        public string linepointclect;
        public string fistpoint;
        /// <summary>
        /// lineclect accumulates two-point line placemarks. modetxt and modekmltxt hold the model
        /// placemarks and the finished model document.
        /// </summary>
        public string lineclect;
        public string modetxt;
        public string modekmltxt;
        /// <summary>
        /// resultxml, lat, lng and elevation hold one parsed result element at a time while an
        /// elevation reply is read.
        /// </summary>
        private string resultxml;
        private string lat;
        private string lng;
        private string elevation;
        private string resultkml;
        private string tempelevationkml;
        private string elevationpointkml;
        private string elevationpointkml1;
        private string linetopoint;
        private string line;
        private string linename1;
        private string linedes;
        /// <summary>
        /// A reused buffer for the path part of the single elevation URL.
        /// getkmllinepointtoelevationurl clears it so calls do not run together.
        /// </summary>
        private StringBuilder elevationurl = new StringBuilder();
        /// <summary>
        /// Holds segment paths or URLs. getkmllinepointtoelevationurlarray returns this very list,
        /// so the caller's reference and the field are one object until the next call replaces it.
        /// </summary>
        private ArrayList pathlinearray = new ArrayList();
        private ArrayList temparray = new ArrayList();
        /// <summary>
        /// The de-duplication list for the getlineelevation methods. Points are kept as
        /// "lng,lat,elevation" strings in first-seen order.
        /// </summary>
        private ArrayList lineelevationarray = new ArrayList();
        private ArrayList urlelevationarray = new ArrayList();
        private creatsimplepointarray cs = new creatsimplepointarray();
        /// <summary>
        /// cr is the shared builder used for point placemarks, simple lines and the
        /// pointandlinehead/pointandlineend wrapper around results.
        /// </summary>
        private creatsimplepointarray cr = new creatsimplepointarray();

        /// <summary>
        /// DataView生成EXECL
        /// </summary>
        public void OutputExcel1(DataView dv,string str)
        {
            // Layout: the title goes in B2, headers in row 4 and data from row 5. cols starts at 1
            // and is incremented before use, so the first column lands in B. For example, three
            // columns and two rows give headers in B4:D4, data in rows 5–6 and a total row at 7.
            int i = 4;
            int cols = 1;
            // This local hides the excel1 field, so this workbook lives in its own Excel instance,
            // apart from pointtoexcel's instance.
            Excel.Application excel1;
            excel1 = new Excel.ApplicationClass(); //这里创建一个Excel应用程序对象
            Excel.Workbook excelbook = excel1.Workbooks.Add(true);   //向Excel应用程序的工作簿Workbooks（Excel文件集合）中添加一个新建的工作薄对象
            Excel._Worksheet worksheet = (Excel._Worksheet)excelbook.ActiveSheet;

            // Writes one header per DataTable column, in table order and not view order. Hidden
            // columns of the view are still written.
            foreach (DataColumn col in dv.Table.Columns)
            {
                cols++;
                excel1.Cells[4, cols] = col.ColumnName;
                worksheet.get_Range(excel1.Cells[4, cols], excel1.Cells[4, cols]).HorizontalAlignment = Excel.XlVAlign.xlVAlignCenter;

                continue;

            }
            // Walks the view and not the table, so the DataView's sort and row filter decide which
            // rows appear and in what order.
            foreach (DataRowView drv in dv)
            {
                i = i + 1;
                cols = 1;
                foreach (DataColumn col in dv.Table.Columns)
                {
                    cols++;
                    // Date cells are written as yyyy-MM-dd text. The value makes a round trip
                    // through ToString and Convert.ToDateTime, so an empty or DBNull value makes
                    // Convert.ToDateTime throw.
                    if (col.DataType == System.Type.GetType("System.DateTime"))
                    {
                        excel1.Cells[i, cols] = (Convert.ToDateTime(drv[col.ColumnName].ToString())).ToString("yyyy-MM-dd");
                        worksheet.get_Range(excel1.Cells[i, cols], excel1.Cells[i, cols]).HorizontalAlignment = Excel.XlVAlign.xlVAlignCenter;
                    }
                    else if (col.DataType == System.Type.GetType("System.String"))
                    {
                        // A leading apostrophe makes Excel keep the value as literal text, so a
                        // code such as "007" keeps its zeros and is not turned into a number.
                        excel1.Cells[i, cols] = "'" + drv[col.ColumnName].ToString();
                        worksheet.get_Range(excel1.Cells[i, cols], excel1.Cells[i, cols]).HorizontalAlignment = Excel.XlVAlign.xlVAlignCenter;
                    }
                    else
                        excel1.Cells[i, cols] = drv[col.ColumnName].ToString();
                    continue;
                }
            }
            // m is the row after the last data row. With no data rows, i stays 4 and m is 5. Only
            // the label goes into the total row; the row is then coloured across B..last column.
            int m = i + 1;
            int k = 2;
            excel1.Cells[m, 2] = "合计";
            worksheet.get_Range(excel1.Cells[m, 2], excel1.Cells[m, 2]).HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;

            worksheet.get_Range(excel1.Cells[m, k], excel1.Cells[m, cols]).Select();
            worksheet.get_Range(excel1.Cells[m, k], excel1.Cells[m, cols]).Interior.ColorIndex = 19;
            // The title in B2 is bolded and enlarged. It is then centred across B2 to the last
            // data column, so it spans the table without merging cells.
            excel1.Cells[2, 2] = str;
            worksheet.get_Range(excel1.Cells[2, 2], excel1.Cells[2, 2]).Font.Bold = true;
            worksheet.get_Range(excel1.Cells[2, 2], excel1.Cells[2, 2]).Font.Size = 22;
            //表格格式、线条设置等参阅VBA的API文档
            worksheet.get_Range(excel1.Cells[4, 2], excel1.Cells[m, cols]).Select();
            worksheet.get_Range(excel1.Cells[4, 2], excel1.Cells[m, cols]).Columns.AutoFit();

            worksheet.get_Range(excel1.Cells[2, 2], excel1.Cells[2, cols]).Select();
            worksheet.get_Range(excel1.Cells[2, 2], excel1.Cells[2, cols]).HorizontalAlignment = Excel.XlHAlign.xlHAlignCenterAcrossSelection;

            // First gives every cell in the block a thin border, then thickens the four outer
            // edges. The result is a heavy frame around the header, data and total rows.
            worksheet.get_Range(excel1.Cells[4, 2], excel1.Cells[m, cols]).Borders.LineStyle = 1;
            worksheet.get_Range(excel1.Cells[4, 2], excel1.Cells[m, 2]).Borders[Excel.XlBordersIndex.xlEdgeLeft].Weight = Excel.XlBorderWeight.xlThick;
            worksheet.get_Range(excel1.Cells[4, 2], excel1.Cells[4, cols]).Borders[Excel.XlBordersIndex.xlEdgeTop].Weight = Excel.XlBorderWeight.xlThick;
            worksheet.get_Range(excel1.Cells[4, cols], excel1.Cells[m, cols]).Borders[Excel.XlBordersIndex.xlEdgeRight].Weight = Excel.XlBorderWeight.xlThick;
            worksheet.get_Range(excel1.Cells[m, 2], excel1.Cells[m, cols]).Borders[Excel.XlBordersIndex.xlEdgeBottom].Weight = Excel.XlBorderWeight.xlThick;
            // Excel is only made visible at the end. Nothing is saved or closed, so the user is
            // left with an unsaved workbook.
            excel1.Visible = true;
        }
        /// <summary>
        /// Writes an HTML table with a UTF-8 meta tag to the given file; Excel can open such a file
        /// as a sheet. m_stringFormat lists zero-based column indexes whose string cells must stay
        /// text.
        /// </summary>
        public static void GridViewToExecl(DataGridView dgv, string m_strFilename, string m_strTitle, List<int> m_stringFormat)
        {

            // A null grid or an empty grid returns without touching the file, and the caller gets
            // no signal of this.
            if (dgv == null || dgv.Rows.Count <= 0)
            {
                return;
            }
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head>");
                stringBuilder.Append("<table width='100%' border='1' cellpadding='5' cellspacing='1'>");
                // The title row spans every column through colspan, so it sits centred above the
                // header row.
                stringBuilder.Append("<tr><th colspan=" + dgv.Columns.Count + ">" + m_strTitle + "</th></tr>");

                stringBuilder.Append("<tr bgcolor='#FF8000'>");
                for (int i = 0; i < dgv.Columns.Count; i++)
                {
                    stringBuilder.Append("<th>" + dgv.Columns[i].HeaderText + "</th>");
                }
                stringBuilder.Append("</tr>");

                for (int j = 0; j < dgv.Rows.Count; j++)
                {
                    stringBuilder.Append("<tr>");
                    for (int k = 0; k < dgv.Columns.Count; k++)
                    {
                        // The numberformat "@" style marks a cell as text in Excel. It is added
                        // only when the cell value is a string and its column index is in
                        // m_stringFormat. A null value becomes an empty cell.
                        String format = "<td " +
                        ((dgv.Rows[j].Cells[k].Value is String && m_stringFormat.Contains(k))
                        ? " style=\"vnd.ms-excel.numberformat: @\"" : "")
                        + ">" +
                        ((dgv.Rows[j].Cells[k].Value != null) ? dgv.Rows[j].Cells[k].Value.ToString() : "") + "</td>";
                        stringBuilder.Append(format);
                    }
                    stringBuilder.Append("</tr>");
                }
                stringBuilder.Append("</table>");
                // WriteAllBytes replaces any existing file. GetBytes adds no byte-order mark, so
                // the meta tag is what declares the encoding.
                File.WriteAllBytes(m_strFilename, System.Text.UTF8Encoding.UTF8.GetBytes(stringBuilder.ToString()));
            }
            catch (Exception exp)
            {
                // Every failure, including write errors, ends in this message box. The method does
                // not rethrow, so a caller cannot tell success from failure.
                MessageBox.Show("导出数据过程中发生错误，描述: " + Environment.NewLine + exp.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 转换经纬度获取度分秒
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static string TranDegreeToDMs(double d)
        {
            // Output is "D.MMSS": whole degrees, a dot, then two-digit minutes and two-digit
            // seconds. For example, 30.5125 gives 30 degrees, 0.5125×60 = 30.75 (so 30 minutes),
            // 0.75×60 = 45 seconds, which is "30.3045". Convert.ToInt16 throws OverflowException
            // for magnitudes above 32767.
            Int16 db, mb, sb;
            // The sign is kept apart, so minutes and seconds are worked out from the absolute value.
            string sign = d < 0 ? "-" : "";
            d = Math.Abs(d);
            db = Convert.ToInt16(Math.Truncate(d));
            d -= db;
            mb = Convert.ToInt16(Math.Truncate(d * 60));
            // Seconds are rounded, not truncated, so a fraction just under a whole minute can
            // round up to 60.
            sb = Convert.ToInt16(Math.Round((d * 60 - mb) * 60));
            // Carries a rounded 60 seconds into minutes. For example, 10.9999 gives 59 minutes and
            // 59.64 seconds, which rounds to 60, so it becomes 60 minutes 0 seconds.
            if (sb == 60)
            {
                mb += 1;
                sb = 0;
            }
            // The second carry: continuing the 10.9999 case, 60 minutes becomes 0 and the degree
            // rises to 11, giving "11.0000".
            if (mb == 60)
            {
                mb = 0;
                db += 1;
            }

            string txtdms = sign + db.ToString() + ".";

            // Zero-padding to two digits keeps the four digits after the dot fixed in width, so
            // minutes and seconds cannot be misread. For example, 5 minutes 7 seconds is "0507".
            if (mb < 10)
            {
                txtdms = txtdms + "0" + mb.ToString();
            }
            else
            {
                txtdms = txtdms + mb.ToString();
            }
            if (sb < 10)
            {

                txtdms = txtdms + "0" + sb.ToString();
            }
            else
            {
                txtdms = txtdms + sb.ToString();
            }
            return txtdms;

        }
        /// <summary>
        /// Fills cells of a new workbook in a new Excel instance and returns true. It returns false
        /// at once, without starting Excel, when the grid has no rows. The workbook is neither
        /// saved nor closed.
        /// </summary>
        public bool ExportDataGridview(DataGridView gridView, bool isShowExcle)
        {
            if (gridView.Rows.Count == 0)
                return false;


            Excel.Application excel = new Excel.Application();
            //指定工作簿
            excel.Application.Workbooks.Add(true);
            excel.Visible = isShowExcle;

            //填充数据列头
            for (int j = 0; j < gridView.ColumnCount; j++)
            {
                // Headers go in row 1 from column A, so grid cell (column j, row i) lands in Excel
                // row i+2, column j+1.
                excel.Cells[1, j + 1] = gridView.Columns[j].HeaderText;
            }
            //填充内容
            for (int i = 0; i < gridView.RowCount - 1; i++)
            {
                for (int j = 0; j < gridView.ColumnCount; j++)
                {
                    // The column's declared ValueType is checked, not the runtime value. Cells
                    // typed as string get the apostrophe prefix so Excel keeps them as text; other
                    // values are passed through unchanged.
                    if (gridView[j, i].ValueType == typeof(string))
                    {
                        excel.Cells[i + 2, j + 1] = "'" + Convert.ToString(gridView[j, i].Value);
                    }
                    else
                    {
                        excel.Cells[i + 2, j + 1] = gridView[j, i].Value;
                    }
                }
            }
            return true;
        }
    
        /// <summary>
        /// KML 点数量
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public int numberofpoint(string kmltext)
        {
            // Counts non-overlapping Point elements. Singleline lets the match cross line breaks,
            // and the lazy match ends at the first closing tag. An opening tag with attributes,
            // such as <Point id="x">, is not counted.
            Regex regex = new Regex("<Point>(.*?)</Point>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            return mc.Count; 
        }
        /// <summary>
        /// KML 线数量
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public int numberofline(string kmltext)
        {
            // Works as numberofpoint does, for LineString elements.
            Regex regex = new Regex("<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            return mc.Count;
        }
        public int numberoflinearring(string kmltext)
        {
            // Works as numberofpoint does, for LinearRing elements.
            Regex regex = new Regex("<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            return mc.Count;
        }
        public void kmlpointtoexcel(string kmltext)
        {
            // i counts rows already used. Row 1 holds the five headers, so after the increment
            // below the first point goes to row 2.
            int i = 0;
            Excel.Application excel1;
            excel1 = new Excel.ApplicationClass(); //这里创建一个Excel应用程序对象
            Excel.Workbook excelbook = excel1.Workbooks.Add(true);   //向Excel应用程序的工作簿Workbooks（Excel文件集合）中添加一个新建的工作薄对象
            Excel._Worksheet worksheet = (Excel._Worksheet)excelbook.ActiveSheet;
            excel1.Visible = true;
            string placemarkstr;
            excel1.Cells[1, 1] = "名称";
            excel1.Cells[1, 2] = "经度";
            excel1.Cells[1, 3] = "纬度";
            excel1.Cells[1, 4] = "高程";
            excel1.Cells[1, 5] = "内置文本";
            i++;

            // Each lazy Placemark match ends at the first closing tag, so a document with nested
            // Placemarks would be cut at the inner one.
            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                // Placemarks without a Point element, such as lines and polygons, are skipped
                // entirely and use no row.
                if (matchpoint.Count != 0)
                {
                    // With Multiline instead of Singleline, "." does not cross line breaks.
                    // Coordinates split over several lines therefore produce no match, and the
                    // point gets a name but no coordinates.
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);

                    Regex regexdes = new Regex("<description>(.*?)</description>", RegexOptions.Singleline);
                    MatchCollection matchcsdes = regexdes.Matches(placemarkstr);
                    if (matchcsdes.Count != 0)
                    {

                        // Description and name are written into row i+1 before the coordinates. If
                        // a placemark holds several coordinate elements, only the first row gets
                        // them.
                        excel1.Cells[i + 1, 5] = matchcsdes[0].Groups[1].Value.ToString();
                    }

                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    if (matchcsname.Count != 0)
                    {

                        excel1.Cells[i + 1, 1] = matchcsname[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        excel1.Cells[i + 1, 1] = "";
                    }
                    foreach (Match mcoodinates in matchpointcs)
                    {
                        // Expects "lon,lat,alt". A two-part "lon,lat" tuple throws
                        // IndexOutOfRangeException at pointstr[2], and extra parts beyond the
                        // third are ignored.
                        string[] pointstr = mcoodinates.Groups[1].Value.Split(',');
                        excel1.Cells[i + 1, 2] = pointstr[0];
                        excel1.Cells[i + 1, 3] = pointstr[1];
                        excel1.Cells[i + 1, 4] = pointstr[2];
                        i++;
                    }
                }
            }
        }
        /// <summary>
        /// Google Earth kml 点数据转成EXCEL数据
        /// </summary>
        /// <param name="kmltext"></param>
        /// <param name="xlsfilename"></param>
        public void kmlpointtoexcel(string kmltext, string xlsfilename)
        {
            // Writes no header row, so the first point lands in row 1. Excel stays hidden and
            // quits once the copy is saved.
            int i = 0;
            Excel.Application excel1;
            excel1 = new Excel.ApplicationClass(); //这里创建一个Excel应用程序对象
            Excel.Workbook excelbook = excel1.Workbooks.Add(true);   //向Excel应用程序的工作簿Workbooks（Excel文件集合）中添加一个新建的工作薄对象
            Excel._Worksheet worksheet = (Excel._Worksheet)excelbook.ActiveSheet;
            excel1.Visible = false;
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);

                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    if (matchcsname.Count != 0)
                    {

                        excel1.Cells[i + 1, 1] = matchcsname[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        excel1.Cells[i + 1, 1] = "";
                    }
                    foreach (Match mcoodinates in matchpointcs)
                    {
                        string[] pointstr = mcoodinates.Groups[1].Value.Split(',');
                        // Two-part tuples leave the elevation cell empty. Tuples with any other
                        // part count leave the row without coordinates, but i still advances so
                        // the next point gets a fresh row.
                        if (pointstr.Length == 2)
                        {
                            excel1.Cells[i + 1, 2] = pointstr[0];
                            excel1.Cells[i + 1, 3] = pointstr[1];
                        }
                        if (pointstr.Length == 3)
                        {
                            excel1.Cells[i + 1, 2] = pointstr[0];
                            excel1.Cells[i + 1, 3] = pointstr[1];
                            excel1.Cells[i + 1, 4] = pointstr[2];
                        }
                        i++;
                    }
                }
                
            }
            Excel.Workbook wb;
            // Workbooks[1] is the single workbook added at the start of this method.
            wb = excel1.Workbooks[1];
            Excel.Worksheet sheet = (Excel.Worksheet)wb.ActiveSheet;
            // Turning off alerts lets SaveCopyAs overwrite an existing file without a prompt that
            // would block a hidden Excel.
            excel1.DisplayAlerts = false;//是否显示提示消息框  
            excel1.AlertBeforeOverwriting = false;
                // SaveCopyAs writes a copy and leaves the open workbook unsaved. The close that
                // follows therefore discards it without asking, since alerts are off.
                wb.SaveCopyAs(xlsfilename);
            excel1.Workbooks.Close();
            wb = null;
            excel1.Quit();
        }
        /// <summary>
        /// Writes one row into the active sheet of the shared excel1 instance and leaves it open
        /// between calls. i is the 1-based row chosen by the caller, so repeated calls with the
        /// same i overwrite that row.
        /// </summary>
        public void pointtoexcel(int i,string name, string longtitude, string latitude,string atitude)
        {
            if (excel1 == null) excel1 = new Excel.ApplicationClass();
            excel1.Visible = true;
            excel1.Cells[i, 1] = name;
            excel1.Cells[i, 2] = longtitude;
            excel1.Cells[i, 3] = latitude;
            excel1.Cells[i, 4] = atitude;
        }
        /// <summary>
        /// 获取kml点-mif
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string kmlpointtomif(string kmltext)
        {
            // mif1 is cleared so results from earlier calls do not carry over. No MIF header is
            // added here.
            mif1 = "";
            string placemarkstr;
            
            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);




            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);

                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    if (matchcsname.Count != 0)
                    {

                        // The name is read but pointtomif ignores it, so names do not reach the
                        // MIF output of this method.
                        mifname = matchcsname[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        mifname = "";
                    }
                    // When a placemark has several coordinate elements, only the last one survives
                    // in the fields. When it has none, the previous placemark's longitude and
                    // latitude are reused.
                    foreach (Match mcoodinates in matchpointcs)
                    {
                        string[] pointstr = mcoodinates.Groups[1].Value.Split(',');
                        miflongtitude = pointstr[0];
                        miflatitude = pointstr[1];
                    }
                   mif1+=pointtomif(mifname, miflongtitude, miflatitude); 
                }
            }
            return mif1;
        }
        public string pointnametomif(string name, string longtitude, string latitude)
        {
            string pointtext = "Text" + System.Environment.NewLine + "    \"" + name + "\"" + System.Environment.NewLine + "    " + longtitude + " " + latitude + " " + longtitude + " " + (Convert.ToDouble(latitude) + 0.001).ToString() + System.Environment.NewLine + "    Font (\"Tahoma\",0,0,0)";
            return pointtext;
        }
        public string pointtomif(string name, string longtitude, string latitude)
        {
            // Emits a Point object followed by its Symbol clause, each ending in a line break, so
            // results can be joined one after another. The name parameter is unused.
            string pointtext = "Point " + longtitude + " " + latitude + System.Environment.NewLine + "    Symbol (35,0,12)" + System.Environment.NewLine;
            return pointtext;
        }
        public string pointtomifall(string name, string longtitude, string latitude)
        {
            // Joins pointtomif's point text with the label text of pointnametomif. The result ends
            // after the Font clause with no line break, so a caller joining several results must
            // add one.
            string pointtext = "Point " + longtitude + " " + latitude + System.Environment.NewLine + "    Symbol (35,0,12)" + System.Environment.NewLine;

            string pointtext1 = "Text" + System.Environment.NewLine + "    \"" + name + "\"" + System.Environment.NewLine + "    " + longtitude + " " + latitude + " " + longtitude + " " + (Convert.ToDouble(latitude) + 0.001).ToString() + System.Environment.NewLine + "    Font (\"Tahoma\",0,0,0)";
            string pointtext2 = pointtext + pointtext1;
            return pointtext2;
        }
        /// <summary>
        /// SQL 文本值转义单引号
        /// </summary>
        private static string sqltext(string value)
        {
            // Doubling each single quote keeps the value inside its quoted SQL literal: "it's"
            // becomes "it''s". Null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
        /// <summary>
        /// Inserts one row into 经纬度数据 for each coordinate tuple in Point placemarks. All six values
        /// are written as quoted text, including the serial number.
        /// </summary>
        public void kmlpointtoaccess(string kmltext, string accessname)
        {
            ACCESS连接类.ConnDbForAcccess cn1 = new ACCESS连接类.ConnDbForAcccess(accessname);
            // The serial starts at one more than what ReturnSqlResultCount gives for all rows of
            // the table. For example, 10 rows give a first serial of 11.
            number = cn1.ReturnSqlResultCount("select * from 经纬度数据") + 1;

            int insertedcount = 0;
            

            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);

                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    // Multiline keeps "." from crossing line breaks, so a description spread over
                    // several lines is not found and the placeholder "no" is stored instead.
                    Regex regexdes = new Regex("<description>(.*?)</description>", RegexOptions.Multiline);
                    MatchCollection matchcsdes = regexdes.Matches(placemarkstr);


                    if (matchcsname.Count != 0)
                    {

                        cell = matchcsname[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        cell = "";
                    }
                    if (matchcsdes.Count != 0)
                    {
                        descriptiontxt = matchcsdes[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        descriptiontxt = "no" ;
                    }
                    foreach (Match mcoodinates in matchpointcs)
                    {
                        string[] pointstr = mcoodinates.Groups[1].Value.Split(',');
                        
                        // Three-part tuples store their own elevation, and two-part tuples store
                        // "0". Any other tuple is skipped and does not use up a serial number.
                        if (pointstr.Length == 3)
                        {
                            cn1.ExeSQL("insert into 经纬度数据(序号,名称,经度,纬度,高程,描述文本) values('" + number.ToString() + "','" + sqltext(cell.ToString()) + "','" + sqltext(pointstr[0].ToString())
                                                            + "','" + sqltext(pointstr[1].ToString()) + "','" + sqltext(pointstr[2].ToString()) + "','" + sqltext(descriptiontxt.ToString()) + "')");
                            
                            
                          
                            insertedcount++;
                    
                            number++;
                        }
                        if (pointstr.Length == 2)
                        {
                            cn1.ExeSQL("insert into 经纬度数据(序号,名称,经度,纬度,高程,描述文本) values('" + number.ToString() + "','" + sqltext(cell.ToString()) + "','" + sqltext(pointstr[0].ToString())
                                                            + "','" + sqltext(pointstr[1].ToString()) + "','" + "0" + "','" + sqltext(descriptiontxt.ToString()) + "')");
                            
                            
                           
                            insertedcount++;
                        
                            number++;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Joins the coordinates of every Point placemark, in document order, into one LineString
        /// document. The result is returned, not written anywhere.
        /// </summary>
        public string kmlpointtoline(string kmltext)
        {
            int i = 0;
            linepointclect = "";
            Excel.Application excel1;
            excel1 = new Excel.ApplicationClass(); //这里创建一个Excel应用程序对象
            Excel.Workbook excelbook = excel1.Workbooks.Add(true);   //向Excel应用程序的工作簿Workbooks（Excel文件集合）中添加一个新建的工作薄对象
            Excel._Worksheet worksheet = (Excel._Worksheet)excelbook.ActiveSheet;
            excel1.Visible = true;
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    foreach (Match mcoodinates in matchpointcs)
                    {
                        string[] pointstr = mcoodinates.Groups[1].Value.Split(',');
                        i++;
                        // Keeps longitude and latitude but forces altitude to 0. The trailing
                        // space separates tuples, as KML coordinate lists require whitespace
                        // between them.
                        linepointclect = linepointclect + pointstr[0] + "," + pointstr[1] + ",0 ";
                    }
                }
            }
            // With no Point placemarks, the document still forms but has an empty coordinates
            // list.
            string kmlline = kmlsinglelinehead + linepointclect + kmlsinglelineend;
            return kmlline;
        }
        /// <summary>
        /// 提取点文件坐标组建KMLLinearRing
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string kmlpointtoLinearRing(string kmltext)
        {
            int i = 0;
            linepointclect = "";
            Excel.Application excel1;
            excel1 = new Excel.ApplicationClass(); //这里创建一个Excel应用程序对象
            Excel.Workbook excelbook = excel1.Workbooks.Add(true);   //向Excel应用程序的工作簿Workbooks（Excel文件集合）中添加一个新建的工作薄对象
            Excel._Worksheet worksheet = (Excel._Worksheet)excelbook.ActiveSheet;
            excel1.Visible = true;
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    // i counts Point placemarks. Only the first one supplies fistpoint, which is
                    // later repeated to close the ring.
                    i++;
                    if (i == 1)
                    {
                        // Reads the first coordinates match without checking the count, so a Point
                        // placemark without a coordinates element throws here.
                        fistpoint = matchpointcs[0].Groups[1].Value.ToString();
                    }
                    foreach (Match mcoodinates in matchpointcs)
                    {
                        linepointclect = linepointclect + mcoodinates.Groups[1].Value.ToString() + " ";
                    }
                }
            }
            // The first coordinate is appended after the rest, so points A, B, C give "A B C A"
            // and the ring ends where it began. With no Point placemarks, fistpoint keeps the
            // value from an earlier call.
            string kmlline = kmlLinearRinghead + linepointclect + fistpoint + kmlLinearRingend;
            return kmlline;
        }
        /// <summary>
        /// 提取点文件坐标组建kml多个线
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string kmlpointtomanyline(string kmltext)
        {
            // Clearing matters because linearray is a shared field: without it, a second call
            // would chain new segments onto the previous call's points.
            linearray.Clear();
            lineclect = "";
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);

                    foreach (Match mcoodinates in matchpointcs)
                    {
                        string pointstr = mcoodinates.Groups[1].Value.ToString();
                        linearray.Add(pointstr);
                    }
                }
            }
            creatsimplepointarray cr = new creatsimplepointarray();
            // Each pair of neighbouring points becomes its own two-point line, so n points give
            // n−1 lines. For example, P1, P2, P3 give lines "P1 P2" and "P2 P3". A single point
            // gives none.
            for (int j = 0; j < linearray.Count - 1; j++)
            {
                string start = linearray[j].ToString() + " " + linearray[j + 1].ToString();
                // "#m_ylw-pushpin" is the StyleMap id declared in kmlmanylinehead, so each segment
                // picks up that line style.
                lineclect += cr.creatsimpleline("", "fff", "#m_ylw-pushpin", start);
            }
            string kmlline = kmlmanylinehead + lineclect + kmlmanylineend;
            return kmlline;
        }
        /// <summary>
        /// 提取点文件坐标组建kml多个线
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string kmlpointtomanylinenohead(string kmltext)
        {
            // Same as kmlpointtomanyline but returns only the line placemarks with no document
            // around them. kmllinetomanylines and kmllinearringtomanylines rely on this, since
            // they wrap several results in one document.
            linearray.Clear();
            lineclect = "";
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);

                    foreach (Match mcoodinates in matchpointcs)
                    {
                        string pointstr = mcoodinates.Groups[1].Value.ToString();
                        linearray.Add(pointstr);
                    }
                }
            }
            creatsimplepointarray cr = new creatsimplepointarray();
            for (int j = 0; j < linearray.Count - 1; j++)
            {
                string start = linearray[j].ToString() + " " + linearray[j + 1].ToString();
                // The style argument is "yellow4". kmllinetomanylines and kmllinearringtomanylines
                // put cr.yellow4linestyle in front of these results in the final document.
                lineclect += cr.creatsimpleline("", "fff", "yellow4", start);
            }         
            return lineclect;
        }
        /// <summary>
        /// 提取kml点数据转化为google earth 三维真实模型
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string kmlpointto3D(string kmltext,string modlepath)
        {
            // Emits one Model placemark per coordinate of every Point placemark. Each model uses
            // modlepath as its href and the texture aliases of modelinkend1. Longitude and
            // latitude are also written to columns B and C of a visible sheet from row 1.
            int i = 0;
            modetxt = "";
            Excel.Application excel1;
            excel1 = new Excel.ApplicationClass(); //这里创建一个Excel应用程序对象
            Excel.Workbook excelbook = excel1.Workbooks.Add(true);   //向Excel应用程序的工作簿Workbooks（Excel文件集合）中添加一个新建的工作薄对象
            Excel._Worksheet worksheet = (Excel._Worksheet)excelbook.ActiveSheet;
            excel1.Visible = true;
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);

                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);

                    Regex regexdes = new Regex("<description>(.*?)</description>", RegexOptions.Multiline);
                    MatchCollection matchcsdes = regexdes.Matches(placemarkstr);


                    if (matchcsname.Count != 0)
                    {

                        cell = matchcsname[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        cell = "";
                    }
                    if (matchcsdes.Count != 0)
                    {
                        descriptiontxt = matchcsdes[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        descriptiontxt = "no";
                    }
                    foreach (Match mcoodinates in matchpointcs)
                    {
                        string[] pointstr = mcoodinates.Groups[1].Value.Split(',');
                        excel1.Cells[i + 1, 2] = pointstr[0];
                        excel1.Cells[i + 1, 3] = pointstr[1];
                        // The model is named after the placemark name, or empty if there is none.
                        // Any altitude in the tuple is dropped, because the model is pinned to
                        // altitude 0 relative to the ground.
                        modetxt += System.Environment.NewLine + modeplacemarkhead + cell.ToString() + modelnameend + pointstr[0].ToString() + modemid
                   + pointstr[1].ToString() + modelinkhead + modlepath + modelinkend1 ;


                        i++;
                        number++;

                    }
                }
            }


            // The folder is always named "test".
            modekmltxt = modekmlhead + "test</name>" + modetxt + modekmlend;
            return modekmltxt;
        }
        /// <summary>
        /// 创建3D真实模型块标记kmlplacemark
        /// </summary>
        /// <param name="name">模型名</param>
        /// <param name="urltexture">模型路径</param>
        /// <param name="lon">经度</param>
        /// <param name="lat">纬度</param>
        /// <returns></returns>
        public string creat3dplacemark(string name, string urltexture, string lon, string lat)
        {
            // Builds one model placemark with the same pieces and order as kmlpointto3D. It starts
            // with a line break so several results can be joined directly inside a folder.
            string plancemarkkml = System.Environment.NewLine + modeplacemarkhead + name + modelnameend + lon + modemid
                       + lat + modelinkhead + urltexture + modelinkend1;
            return plancemarkkml;
        }
        /// <summary>
        /// 创建3D真实模型块标记kmlplacemark-kmz专属
        /// </summary>
        /// <param name="name">模型名</param>
        /// <param name="urltexture">模型路径</param>
        /// <param name="lon">经度</param>
        /// <param name="lat">纬度</param>
        /// <returns></returns>
        public string creat3dplacemarkforkmz(string name, string urltexture, string lon, string lat)
        {
            // Produces the same text as creat3dplacemark for the same arguments.
            string plancemarkkml = System.Environment.NewLine + modeplacemarkhead + name + modelnameend + lon + modemid
                       + lat + modelinkhead + urltexture + modelinkend1;
            return plancemarkkml;
        }
        /// <summary>
        /// 获取kml的线-提取高程url-单个text
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string getkmllinepointtoelevationurl(string kmltext, string samples)
        {
            // Builds one elevation request whose path runs through every vertex of every
            // LineString placemark in document order. Separate lines are therefore joined into one
            // path. As a side effect, pathlinearray receives a "lat,lng|lat,lng" entry for each
            // segment.
            int j = 0;
            int i = 0;
            int kk = 1;
            elevationurl.Clear();
            // A new list replaces the old one, so a list returned earlier by
            // getkmllinepointtoelevationurlarray is not touched.
            pathlinearray = new ArrayList();
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    foreach (Match mcoodinates in matchpointcs)
                    {
                        if (matchcsname.Count != 0)
                        {

                            kk++;
                        }
                        else
                        {
                            kk++;
                        }
                        // Splitting on the CR and LF characters one by one leaves an empty entry
                        // between them for each CRLF. An empty entry splits to a single empty
                        // string, which the check below skips.
                        var d2 = mcoodinates.Groups[1].Value.ToString().Trim().Split(System.Environment.NewLine.ToCharArray());
                        foreach (var m2 in d2)
                        {
                            // Tuples are split on single spaces only. Runs of spaces leave empty
                            // entries, which are skipped; tab-separated tuples stay joined and are
                            // not split.
                            var d3 = m2.Split(' ');
                            j = 0;
                            while (j < d3.Length)
                            {
                                // The bound j < Length−1 makes sure a partner tuple exists. The
                                // last tuple of a line is therefore only used as the end of the
                                // final pair, never as a start.
                                if (d3[j].ToString() != "" && j < d3.Length - 1)
                                {
                                    var d4 = d3[j].Split(',');
                                    var d5 = d3[j + 1].Split(',');
                                    // Latitude and longitude are swapped into "lat,lng" order for
                                    // the request. For example, "116.3,39.9,0 116.4,40.0,0" gives
                                    // "39.9,116.3|40.0,116.4".
                                    pathlinearray.Add(d4[1] + "," + d4[0] + "|" + d5[1] + "," + d5[0]);
                                    // The start point of each consecutive pair, and the end point
                                    // of the last pair, is added to the path string.
                                    elevationurl.Append(d4[1] + "," + d4[0] + "|" + (j == d3.Length - 2 ? d5[1] + "," + d5[0] + "|" : ""));
                                    kk++;
                                }
                                j++;
                            }
                        }


                    }
                }
            }

            // Drops the final "|" left by the last appended point, then appends the samples part.
            // When no LineString is found the buffer is empty, and Remove(-1, 1) throws
            // ArgumentOutOfRangeException.
            return elevationurlstart + elevationurl.Remove(elevationurl.Length - 1, 1).ToString() + elevationurlsample + samples + elevationurlend;
        }
        /// <summary>
        /// 获取kml线url-多个数组
        /// </summary>
        /// <param name="kmltext"></param>
        /// <param name="samples"></param>
        /// <returns></returns>
        public ArrayList getkmllinepointtoelevationurlarray(string kmltext, string samples)
        {
            // Builds one request URL per segment rather than one for the whole path, so each
            // request covers two points. For example, three vertices give two URLs. This keeps
            // every URL short whatever the line length.
            int j = 0;
            int i = 0;
            int kk = 1;
            pathlinearray = new ArrayList();
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    foreach (Match mcoodinates in matchpointcs)
                    {
                        if (matchcsname.Count != 0)
                        {

                            kk++;
                        }
                        else
                        {
                            kk++;
                        }
                        var d2 = mcoodinates.Groups[1].Value.ToString().Trim().Split(System.Environment.NewLine.ToCharArray());
                        foreach (var m2 in d2)
                        {
                            var d3 = m2.Split(' ');
                            j = 0;
                            while (j < d3.Length)
                            {
                                if (d3[j].ToString() != "" && j < d3.Length - 1)
                                {
                                    var d4 = d3[j].Split(',');
                                    var d5 = d3[j + 1].Split(',');
                                    // Each URL holds one "lat,lng|lat,lng" segment plus the same
                                    // sample count, so the service returns that many samples per
                                    // segment.
                                    pathlinearray.Add(elevationurlstart + d4[1] + "," + d4[0] + "|" + d5[1] + "," + d5[0] + elevationurlsample + samples + elevationurlend);
                                    kk++;
                                }
                                j++;
                            }
                        }


                    }
                }
            }
            return pathlinearray;
        }
        /// <summary>
        /// 从elevation url获取数据输出为高程kml
        /// </summary>
        /// <param name="url"></param>
        /// <returns>kml格式数据</returns>
        public string getelevationfromurltokml(string url)
        {
            // Downloads the reply synchronously and blocks the calling thread. Network or HTTP
            // failures surface as WebException from DownloadString.
            WebClient wc1 = new WebClient();
            string xmlstr = wc1.DownloadString(url);
            resultkml = "";

            // Each result element is read on its own. Groups[0] keeps the enclosing tags, and the
            // first lat, lng and elevation inside it are taken. A result missing any of them
            // throws ArgumentOutOfRangeException on the [0] index.
            Regex regex1 = new Regex("<result>(.*?)</result>", RegexOptions.Singleline);
            Regex regexlat = new Regex("<lat>(.*?)</lat>", RegexOptions.Singleline);
            Regex regexlng = new Regex("<lng>(.*?)</lng>", RegexOptions.Singleline);
            Regex regexele = new Regex("<elevation>(.*?)</elevation>", RegexOptions.Singleline);
            MatchCollection placemarkcl = regex1.Matches(xmlstr);
            foreach (Match i in placemarkcl)
            {
                resultxml = i.Groups[0].Value.ToString();
                MatchCollection elevationlat = regexlat.Matches(resultxml);
                MatchCollection elevationlng = regexlng.Matches(resultxml);
                MatchCollection elevationele = regexele.Matches(resultxml);
                lat = elevationlat[0].Groups[1].Value.ToString();
                lng = elevationlng[0].Groups[1].Value.ToString();
                elevation = elevationele[0].Groups[1].Value.ToString();
                // The point is named by its elevation text, and its coordinate is written
                // "lng,lat,elevation" in KML order, even though the reply gives lat first.
                resultkml += cr.creatpointplacemark(elevation, "", "", lng + "," + lat + "," + elevation);

            }
            return cr.pointandlinehead + resultkml + cr.pointandlineend;
        }
        /// <summary>
        /// 从elevation url获取数据并返回数组 lng + "," + lat + "," + elevation
        /// </summary>
        /// <param name="url"></param>
        /// <returns>数据</returns>
        public ArrayList getelevationfromurltoarray(string url)
        {
            // Parses the reply as getelevationfromurltokml does but returns raw
            // "lng,lat,elevation" strings. The returned list is also stored in temparray.
            WebClient wc1 = new WebClient();
            string xmlstr = wc1.DownloadString(url);
            temparray = new ArrayList();
            Regex regex1 = new Regex("<result>(.*?)</result>", RegexOptions.Singleline);
            Regex regexlat = new Regex("<lat>(.*?)</lat>", RegexOptions.Singleline);
            Regex regexlng = new Regex("<lng>(.*?)</lng>", RegexOptions.Singleline);
            Regex regexele = new Regex("<elevation>(.*?)</elevation>", RegexOptions.Singleline);
            MatchCollection placemarkcl = regex1.Matches(xmlstr);
            foreach (Match i in placemarkcl)
            {
                resultxml = i.Groups[0].Value.ToString();
                MatchCollection elevationlat = regexlat.Matches(resultxml);
                MatchCollection elevationlng = regexlng.Matches(resultxml);
                MatchCollection elevationele = regexele.Matches(resultxml);
                lat = elevationlat[0].Groups[1].Value.ToString();
                lng = elevationlng[0].Groups[1].Value.ToString();
                elevation = elevationele[0].Groups[1].Value.ToString();
                temparray.Add(lng + "," + lat + "," + elevation);

            }
            return temparray;
        }
        /// <summary>
        /// Requests every URL in turn and merges the results. Identical result strings are kept
        /// only once, in first-seen order. For example, with two samples, segment URLs for A–B and
        /// B–C return A, B, B, C and merge to A, B, C.
        /// </summary>
        public ArrayList getlineelevation(ArrayList urlarray)
        {
            lineelevationarray = new ArrayList();
            for (int j = 0; j < urlarray.Count; j++)
            {
                urlelevationarray = getelevationfromurltoarray(urlarray[j].ToString());
                for (int i = 0; i < urlelevationarray.Count; i++)
                {
                    // ArrayList.Contains uses string equality here, so two results match only when
                    // latitude, longitude and elevation text are exactly the same.
                    if (!lineelevationarray.Contains(urlelevationarray[i]))
                    {
                        lineelevationarray.Add(urlelevationarray[i].ToString());

                    }
                }

            }
            return lineelevationarray;
        }
        /// <summary>
        /// Uses the same fetch-and-deduplicate loop as getlineelevation, but turns each unique
        /// point into a point placemark named by its elevation, then wraps them in cr's document
        /// head and end.
        /// </summary>
        public string getlineelevationtopointtokml(ArrayList urlarray)
        {
            lineelevationarray = new ArrayList();
            elevationpointkml = "";
            for (int j = 0; j < urlarray.Count; j++)
            {
                urlelevationarray = getelevationfromurltoarray(urlarray[j].ToString());
                for (int i = 0; i < urlelevationarray.Count; i++)
                {
                    if (!lineelevationarray.Contains(urlelevationarray[i]))
                    {
                        var s1 = urlelevationarray[i].ToString().Split(',');
                        elevationpointkml += cr.creatpointplacemark(s1[2].ToString(), "", "", urlelevationarray[i].ToString());
                        lineelevationarray.Add(urlelevationarray[i].ToString());

                    }
                }

            }
            return cr.pointandlinehead + elevationpointkml + cr.pointandlineend;
        }
        public string getlineelevationtopointtokmlline(ArrayList urlarray)
        {
            // Reset the shared dedup list and point text before this run.
            lineelevationarray = new ArrayList();
            elevationpointkml = elevationpointkml1 = "";
            for (int j = 0; j < urlarray.Count; j++)
            {
                urlelevationarray = getelevationfromurltoarray(urlarray[j].ToString());
                for (int i = 0; i < urlelevationarray.Count; i++)
                {
                    if (!lineelevationarray.Contains(urlelevationarray[i]))
                    {
                        var s1 = urlelevationarray[i].ToString().Split(',');
                        // Unique points are joined with line breaks into one coordinates text, so
                        // the result is a single line through every sampled point instead of
                        // separate placemarks.
                        elevationpointkml1 = elevationpointkml1 + urlelevationarray[i].ToString() + System.Environment.NewLine;
                        lineelevationarray.Add(urlelevationarray[i].ToString());

                    }
                }

            }
            return cr.pointandlinehead + cr.creatsimpleline("", "", "", elevationpointkml1) + cr.pointandlineend;
        }
        /// <summary>
        /// KML 线文件坐标组建成EXCEL数据
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public void kmllinetoexcel(string kmltext)
        {
            // kk is the next free row. For each coordinates block, the placemark name, if present,
            // goes in column A of its own row. Every tuple then takes a row with longitude,
            // latitude and altitude in A, B and C. For example, a line named "road" with two
            // vertices fills rows 1–3.
            int i = 0;
            int j = 0;
            int kk = 1;
            Excel.Application excel1;
            excel1 = new Excel.ApplicationClass(); //这里创建一个Excel应用程序对象
            Excel.Workbook excelbook = excel1.Workbooks.Add(true);   //向Excel应用程序的工作簿Workbooks（Excel文件集合）中添加一个新建的工作薄对象
            Excel._Worksheet worksheet = (Excel._Worksheet)excelbook.ActiveSheet;
            excel1.Visible = true;
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    foreach (Match mcoodinates in matchpointcs)
                    {
                        if (matchcsname.Count != 0)
                        {

                            excel1.Cells[kk, 1] = matchcsname[0].Groups[1].ToString();
                            kk++;
                        }
                        else
                        {
                            // Without a name, a blank row is still left, so every line keeps a
                            // separator row before its vertices.
                            kk++;
                        }
                        var d2 = mcoodinates.Groups[1].Value.ToString().Trim().Split(System.Environment.NewLine.ToCharArray());
                        foreach (var m2 in d2)
                        {
                            var d3 = m2.Split(' ');
                            j = 0;
                            while (j < d3.Length)
                            {
                                if (d3[j].ToString() != "")
                                {
                                    var d4 = d3[j].Split(',');
                                    excel1.Cells[kk, 1] = d4[0];
                                    excel1.Cells[kk, 2] = d4[1];
                                    // Every tuple needs three parts; a two-part tuple throws
                                    // IndexOutOfRangeException at d4[2].
                                    excel1.Cells[kk, 3] = d4[2];
                                    kk++;
                                }
                                j++;
                            }
                        }


                    }
                }
            }
        }
        /// <summary>
        /// KML 线文件坐标组建成POINT数据
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string kmllinetopoint(string kmltext)
        {

            // Turns each vertex of every LineString placemark into a point placemark and returns
            // them without a document wrapper. Only the first coordinates element of each
            // placemark is read.
            int i = 0;
            int j = 0;
            linetopoint = "";


            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);

                    var d2 = matchpointcs[0].Groups[1].Value.ToString().Trim().Split(System.Environment.NewLine.ToCharArray());
                    foreach (var m2 in d2)
                    {
                        var d3 = m2.Split(' ');
                        j = 0;
                        while (j < d3.Length)
                        {
                            if (d3[j].ToString() != "")
                            {
                                creatsimplepointarray cs1 = new creatsimplepointarray();
                                // The whole "lon,lat[,alt]" tuple is passed as the coordinate
                                // text, so any altitude is kept.
                                linetopoint += cs1.creatpointplacemark("", "", "", d3[j].ToString());

                            }
                            j++;
                        }
                    }


                }
            }
            return linetopoint;
        }
        /// <summary>
        /// KML 线文件坐标组建成 多段线数据
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string kmllinetomanylines(string kmltext)
        {
            // Splits every LineString into separate two-point segment placemarks. The vertices are
            // first written as point placemark text, and kmlpointtomanylinenohead then reads that
            // text back and pairs neighbouring points.
            int i = 0;
            int j = 0;
            linetopoint = "";
            line = "";
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);



                    var d2 = matchpointcs[0].Groups[1].Value.ToString().Trim().Split(System.Environment.NewLine.ToCharArray());
                    foreach (var m2 in d2)
                    {
                        var d3 = m2.Split(' ');
                        j = 0;
                        while (j < d3.Length)
                        {
                            if (d3[j].ToString() != "")
                            {
                                // This step depends on creatpointplacemark's output being matched
                                // by the Placemark, Point and coordinates patterns in
                                // kmlpointtomanylinenohead.
                                linetopoint += cr.creatpointplacemark("", "", "", d3[j].ToString());
                            }
                            j++;
                        }
                    }
                    if (linetopoint != null)
                    {
                        // linetopoint is emptied after each line, so segments never bridge the
                        // last vertex of one line and the first vertex of the next. lineclect is
                        // reset first because the called method builds its result in that field.
                        lineclect = ""; line += kmlpointtomanylinenohead(linetopoint); linetopoint = "";
                    }

                }
            }
            // The yellow4 line style text is placed once, before all segments, inside cr's
            // document head and end.
            return cr.pointandlinehead + cr.yellow4linestyle + line + cr.pointandlineend;
        }
        /// <summary>
        /// KML 面文件坐标组建成 多段线数据
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string kmllinearringtomanylines(string kmltext)
        {
            // Works as kmllinetomanylines does, for LinearRing placemarks. Because a ring's last
            // vertex repeats its first, the closing edge comes out as its own segment.
            int i = 0;
            int j = 0;
            linetopoint = "";
            line = "";
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    var d2 = matchpointcs[0].Groups[1].Value.ToString().Trim().Split(System.Environment.NewLine.ToCharArray());
                    foreach (var m2 in d2)
                    {
                        var d3 = m2.Split(' ');
                        j = 0;
                        while (j < d3.Length)
                        {
                            if (d3[j].ToString() != "")
                            {
                                linetopoint += cr.creatpointplacemark("", "", "", d3[j].ToString());
                            }
                            j++;
                        }
                    }
                }
                // Runs for every placemark. For one without a LinearRing, linetopoint is empty and
                // adds nothing.
                if (linetopoint != null)
                {
                    lineclect = ""; line += kmlpointtomanylinenohead(linetopoint); linetopoint = "";
                }
            }
            return cr.pointandlinehead + cr.yellow4linestyle + line + cr.pointandlineend;
        }
        /// <summary>
        /// KML 面文件坐标组建成POINT数据
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string kmllinearringtopoint(string kmltext)
        {
            // Turns each ring vertex into a point placemark, returned without a document wrapper,
            // like kmllinetopoint.
            int i = 0;
            int j = 0;
            linetopoint = "";

            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);



                    var d2 = matchpointcs[0].Groups[1].Value.ToString().Trim().Split(System.Environment.NewLine.ToCharArray());
                    foreach (var m2 in d2)
                    {
                        var d3 = m2.Split(' ');
                        j = 0;
                        // The bound Length−1 leaves out the last space-separated entry on each
                        // line. When a ring's tuples share one line and end with a copy of the
                        // first, that copy is the entry left out, so no duplicate point appears.
                        while (j < d3.Length - 1)
                        {
                            if (d3[j].ToString() != "")
                            {
                                creatsimplepointarray cs1 = new creatsimplepointarray();
                                linetopoint += cs1.creatpointplacemark("", "", "", d3[j].ToString());

                            }
                            j++;
                        }
                    }


                }
            }
            return linetopoint;
        }
        /// <summary>
        /// 将GOOGLE EARTH KML FILE LINESTRING 转换成MIF
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string kmllinetomif(string kmltext)
        {
            // Turns each LineString placemark into a MIF Pline section after miffilehead. Only the
            // first line of the first coordinates element is read, and altitudes are dropped.
            int i = 0;
            miflinetxt = "";
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    mifline = "";
                    var d2 = matchpointcs[0].Groups[1].Value.ToString().Trim().Split(System.Environment.NewLine.ToCharArray());
                    // Only d2[0], the first text line, is used. Coordinates written one tuple per
                    // line therefore give a single vertex.
                    var d3 = d2[0].Split(' ');
                    i = 0;
                    while (i < d3.Length)
                    {
                        if (d3[i].ToString() != "")
                        {
                            var d4 = d3[i].Split(',');
                            // A MIF vertex is "lon lat" on its own line. For example,
                            // "116.3,39.9,0" becomes "116.3 39.9".
                            mifline = mifline + d4[0] + " " + d4[1]+System.Environment.NewLine ;
                        }
                        i++;
                    }
                    // The vertex count passed is the number of space-separated entries. For
                    // example, "116.3,39.9,0 116.4,40.0,0" gives "Pline 2", two vertex lines, then
                    // the Pen line. The added line break ends the section, because creatmiflinetxt
                    // ends without one.
                    miflinetxt += creatmiflinetxt(d3.Length.ToString(), mifline) + System.Environment.NewLine;
                }
            }
            return miffilehead + miflinetxt;
        }
        /// <summary>
        /// mif line
        /// </summary>
        public string mifline;
        /// <summary>
        /// miflinetxt collects every MIF object of one conversion. kmllinetomif and
        /// kmllinearringtomif each reset it at their start.
        /// </summary>
        public string miflinetxt;
        /// <summary>
        /// 将GOOGLE EARTH KML FILE LINEARRING 转换成MIF
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public string kmllinearringtomif(string kmltext)
        {
            // Works as kmllinetomif does, but writes each LinearRing as a one-polygon Region
            // section instead of a Pline.
            int i = 0;
            miflinetxt = "";
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    mifline = "";
                    var d2 = matchpointcs[0].Groups[1].Value.ToString().Trim().Split(System.Environment.NewLine.ToCharArray());
                    var d3 = d2[0].Split(' ');
                    i = 0;
                    while (i < d3.Length)
                    {
                        if (d3[i].ToString() != "")
                        {
                            var d4 = d3[i].Split(',');
                            mifline = mifline + d4[0] + " " + d4[1] +System.Environment.NewLine ;
                        }
                        i++;
                    }
                    // No extra line break is added here, because creatmifLinearRingtxt already
                    // ends its section with one.
                    miflinetxt += creatmifLinearRingtxt(d3.Length.ToString(), mifline);
                }
            }
            return miffilehead + miflinetxt;
        }

        public string creatmiflinetxt(string number, string linearray)
        {
            // Section layout: "Pline n", then the vertex lines (each already ending in a line
            // break), then the Pen clause with no trailing break; the caller supplies that.
            string miftext = "Pline " + number + System.Environment.NewLine + linearray + "    Pen (3,2,2105599)";
            return miftext;
        }
        public string creatmifLinearRingtxt(string number, string linearray)
        {
            // Section layout: "Region  1" (one polygon), the vertex count on its own line, the
            // vertices, then the Pen and Brush clauses, each ending in a line break.
            string miftext = "Region" + "  1 " + System.Environment.NewLine + "  " + number + System.Environment.NewLine + linearray + "    Pen (3,2,2105599)" + System.Environment.NewLine + "    Brush (2,16728128,16777215)" + System.Environment.NewLine; ;
            return miftext;
        }
        private int number1 = 0;
        /// <summary>
        /// KML 线文件坐标组建成access数据库
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public void kmllinetoaccess(string kmltext, string accessname)
        {
            // Inserts one row per LineString placemark into 线数据. The coordinates text is stored
            // exactly as found, line breaks included, without parsing.
            ACCESS连接类.ConnDbForAcccess cn1 = new ACCESS连接类.ConnDbForAcccess(accessname);
            number1 = cn1.ReturnSqlResultCount("select * from 线数据") + 1;

            Excel.Application excel1;
            excel1 = new Excel.ApplicationClass(); //这里创建一个Excel应用程序对象

            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    Regex regexdes = new Regex("<description>(.*?)</description>", RegexOptions.Multiline);
                    MatchCollection matchcsdes = regexdes.Matches(placemarkstr);
                    if (matchcsname.Count != 0)
                    {

                        linename1 = matchcsname[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        // A missing name or description is stored as "无" rather than left empty.
                        linename1 = "无";
                    }
                    if (matchcsdes.Count != 0)
                    {
                        linedes = matchcsdes[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        linedes = "无";
                    }
                    // Only the first coordinates element of the placemark is stored. Each value
                    // goes through sqltext so quotes inside names or descriptions stay within
                    // their literals.
                    cn1.ExeSQL("insert into 线数据(线名称,坐标集,描述文本) values('" + sqltext(linename1.ToString()) +"','" + sqltext(matchpointcs[0].Groups[1].Value.ToString()) + "','"+sqltext(linedes.ToString())+"')");
                }

            }
            excel1.Quit();
        }
        /// <summary>
        /// KML 面文件坐标组建成access数据库
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public void kmllinearringtoaccess(string kmltext, string accessname)
        {
            // Works as kmllinetoaccess does, inserting one row per LinearRing placemark into 面数据.
            ACCESS连接类.ConnDbForAcccess cn1 = new ACCESS连接类.ConnDbForAcccess(accessname);
            number1 = cn1.ReturnSqlResultCount("select * from 面数据") + 1;

            Excel.Application excel1;
            excel1 = new Excel.ApplicationClass(); //这里创建一个Excel应用程序对象

            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    Regex regexdes = new Regex("<description>(.*?)</description>", RegexOptions.Multiline);
                    MatchCollection matchcsdes = regexdes.Matches(placemarkstr);
                    if (matchcsname.Count != 0)
                    {

                        linename1 = matchcsname[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        linename1 = "无";
                    }
                    if (matchcsdes.Count != 0)
                    {
                        linedes = matchcsdes[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        linedes = "无";
                    }
                    // The ring's raw coordinates text, closing vertex included, goes into 坐标集
                    // unparsed.
                    cn1.ExeSQL("insert into 面数据(面名称,坐标集,描述文本) values('" + sqltext(linename1.ToString()) + "','" + sqltext(matchpointcs[0].Groups[1].Value.ToString()) + "','" + sqltext(linedes.ToString()) + "')");
                }

            }
            excel1.Quit();
        }
        /// <summary>
        /// 提取面文件坐标组建成EXCEL数据
        /// </summary>
        /// <param name="kmltext"></param>
        /// <returns></returns>
        public void kmllinearringtoexcel(string kmltext)
        {
            // Fills a visible sheet with the same layout as kmllinetoexcel: a name row or blank
            // row, then one row per ring vertex with longitude, latitude and altitude in A, B and
            // C.
            int i = 0;
            int j = 0;
            int kk = 1;
            Excel.Application excel1;
            excel1 = new Excel.ApplicationClass(); //这里创建一个Excel应用程序对象
            Excel.Workbook excelbook = excel1.Workbooks.Add(true);   //向Excel应用程序的工作簿Workbooks（Excel文件集合）中添加一个新建的工作薄对象
            Excel._Worksheet worksheet = (Excel._Worksheet)excelbook.ActiveSheet;
            excel1.Visible = true;
            string placemarkstr;

            Regex regex = new Regex("<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mc = regex.Matches(kmltext);
            Regex regexpoint = new Regex("<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
            foreach (Match m in mc)
            {
                placemarkstr = m.Groups[1].Value.ToString();
                MatchCollection matchpoint = regexpoint.Matches(placemarkstr);
                if (matchpoint.Count != 0)
                {
                    Regex regexpointcs = new Regex("<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchpointcs = regexpointcs.Matches(placemarkstr);
                    Regex regexname = new Regex("<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchcsname = regexname.Matches(placemarkstr);
                    foreach (Match mcoodinates in matchpointcs)
                    {
                        if (matchcsname.Count != 0)
                        {

                            excel1.Cells[kk, 1] = matchcsname[0].Groups[1].ToString();
                            kk++;
                        }
                        else
                        {
                            kk++;
                        }
                        var d2 = mcoodinates.Groups[1].Value.ToString().Trim().Split(System.Environment.NewLine.ToCharArray());
                        foreach (var m2 in d2)
                        {
                            var d3 = m2.Split(' ');
                            j = 0;
                            while (j < d3.Length)
                            {
                                if (d3[j].ToString() != "")
                                {
                                    var d4 = d3[j].Split(',');
                                    excel1.Cells[kk, 1] = d4[0];
                                    excel1.Cells[kk, 2] = d4[1];
                                    // As in kmllinetoexcel, every tuple needs three parts, and the
                                    // repeated closing vertex of a ring gets its own row.
                                    excel1.Cells[kk, 3] = d4[2];
                                    kk++;
                                }
                                j++;
                            }
                        }


                    }
                }
            }
        }

    }
}
