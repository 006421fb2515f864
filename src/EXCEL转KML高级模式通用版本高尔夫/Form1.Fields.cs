/*
 * Holds the form's shared state: KML markup fragments that are concatenated around cell values,
 * integer column indices, string buffers and ArrayLists, and helper objects that are created
 * together with the form. The constructor only builds the controls. Excel data comes in through
 * GetDataFromExcelWithAppointSheetName, which lists every sheet name in listBox1 and binds one
 * sheet to dataGridView1. These fields belong to the form instance, so their values carry over
 * from one event handler call to the next.
 */
using System.Collections;
using System.Data;

namespace EXCEL转KML高级模式通用版本高尔夫
{
    public partial class Form1
    {
        // KML文本片段，按拼接顺序成对出现
        string conplacemarkname = "<Placemark><name>";
        /// <summary>
        /// Follows conplacemarkname and the name text. For example, conplacemarkname + "A" +
        /// condescriptiontxt gives &lt;Placemark&gt;&lt;name&gt;A&lt;/name&gt;&lt;description&gt;.
        /// </summary>
        string condescriptiontxt = "</name><description>";
        /// <summary>
        /// Writes the XML declaration and opens the kml root with the KML 2.2, gx and atom
        /// namespaces, then opens a Document whose name element is left open for a title.
        /// </summary>
        string kmlstartconname = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\"><Document><name>";
        string advertisement = "软件作者：示例软件工作室，官方网站：http://www.sample-gis.example/  天下之大奇地理信息系统,QQ群：示例软件1（群号：100000001）（群号：100000002）（群号：100000003）";
        /// <summary>
        /// Closes a styleUrl, then opens a tessellated LineString and its altitudeMode. linemodend
        /// and lineplaceend follow it in order to wrap the mode text and the coordinate text.
        /// </summary>
        string conattiduemode = "</styleUrl><LineString><tessellate>1</tessellate><altitudeMode>";
        string linemodend = "</altitudeMode><coordinates>";
        string lineplaceend = "</coordinates></LineString></Placemark>";
        /// <summary>
        /// Wraps the description in CDATA so that HTML such as the img tag built from imghead and
        /// imgend is not parsed as KML. cadatend then closes the description and starts a local
        /// style reference with '#'.
        /// </summary>
        string cadathead = "<![CDATA[";
        string cadatend = "]]></description><styleUrl>#";
        /// <summary>
        /// Point geometry: yyyy closes the styleUrl and opens coordinates, and qjzbsj closes the
        /// Point and the Placemark.
        /// </summary>
        string yyyy = "</styleUrl><Point><coordinates>";
        string qjzbsj = "</coordinates></Point></Placemark>";
        /// <summary>
        /// Opens a StyleMap with the id text that follows, then its normal pair, whose styleUrl
        /// points to a style id.
        /// </summary>
        string iconhead = "<StyleMap id=\"";
        string iconnormalhead = "\"><Pair><key>normal</key><styleUrl>#";
        /// <summary>
        /// IconStyle pieces: the color and scale values go between concolor and coniconhref, and
        /// the icon href goes before connamecolor. The LabelStyle color and scale come next, and
        /// conplacemarkend closes the Style.
        /// </summary>
        string concolor = "\"><IconStyle><color>";
        string coniconhref = "</scale><Icon><href>";
        string connamecolor = "</href></Icon></IconStyle><LabelStyle><color>";
        string conplacemarkend = "</scale></LabelStyle></Style>";
        /// <summary>
        /// A shorter Style that has only an icon href.
        /// </summary>
        string yszj = "\"><IconStyle><Icon><href>";
        string ysw = "</href></Icon></IconStyle></Style>";
        /// <summary>
        /// LineStyle pieces: the color value comes before lineconwidth, and the width value comes
        /// before linestyleend.
        /// </summary>
        string lineconcolor = "\"><LineStyle><color>";
        string lineconwidth = "</color><width>";
        string linestyleend = "</width></LineStyle></Style>";
        string imghead = "<img src=\"";
        string imgend = "\"/>";

        int TablehasLonStart, LonLatStartRow, LongitudeColumn, LatitudeColumn, endLongitudeColumn, endLatitudeColumn;
        int NormalIconColor, NormalIconScal, NormalIconHref, HighlightIconColor, HighlightIconScale, HighlightIconHref;
        int NormalLabelScal, NormalLabelColor, HighlightLabelScale, HighlightLabelColor;
        int NormalLineColor, NormalLineScale, HighlightLineColor, HighlightLineScale, LineHight, LonLatColumn, LineHightMode;
        int PolygonAltitude, PolygonDescrtionColumn, PolygonFillColor, PolygonNameColumn, PolygonOuterCoordnateColumn, PolygonOuterLineColor, PolygonOuterLineWidth;
        int r, h, ang, theta, downtile, index, xlscount, columncount, gehandle;
        string kmldata = "", linestyletxt = "", linecolcet = "", plackname = "", IconSyle = "", description = "", yyfg = "", coordsector;
        string filename, modelforlder, modelforldertemp, modelcollection;
        bool isreg, cantuse, isSameColumn, isSameRow, isinsamexls, isHightlightMode, IsShareIconMode, sameicon, isok, isShare3dModel, isXlsFileOpen, is3, is2;
        ArrayList pointnamearray = new ArrayList(), pointdescriptionarray = new ArrayList(), pointpicturearray = new ArrayList(), targetexcellist = new ArrayList();
        ArrayList DatagridViewHeadText = new ArrayList(), xlsnametag = new ArrayList(), startlon = new ArrayList(), startlat = new ArrayList();
        ArrayList firstxlsname = new ArrayList(), firstlon = new ArrayList(), firstlat = new ArrayList();

        读取EXCEL.creatsimplepointarray cr = new 读取EXCEL.creatsimplepointarray();
        WindowsApplication1.KML转换类 km = new WindowsApplication1.KML转换类();
        photo2kml.SoftReg sr = new photo2kml.SoftReg();
        /// <summary>
        /// Assigned during construction: field initializers run before the constructor body, so
        /// this call happens before InitializeComponent.
        /// </summary>
        Microsoft.Win32.RegistryKey retkey = photo2kml.SoftReg.RegKey();
        EARTHLib.ApplicationGE ge;
        EARTHLib.CameraInfoGE camera;
        EARTHLib.ViewExtentsGE geview;
        GMap.NET.PureProjection projection = new GMap.NET.PureProjection();
        GMap.NET.PointLatLng p1 = new GMap.NET.PointLatLng(), p2 = new GMap.NET.PointLatLng();
        ScreenCapture scp = new ScreenCapture();

        public Form1()
        {
            // Builds the tab pages and wires the control events.
            InitializeComponent();
        }

        /// <summary>读入EXCEL：工作表名列入listBox1，第一张表（首行为列名）显示在dataGridView1</summary>
        public void GetDataFromExcelWithAppointSheetName(string file)
        {
            // Uses sheet index 0, so the first sheet is displayed.
            GetDataFromExcelWithAppointSheetName(file, 0);
        }

        public void GetDataFromExcelWithAppointSheetName(string file, int sheetIndex)
        {
            DataSet ds = 读取EXCEL.ExcelReader.Read(file);
            // The list is cleared before it is refilled, so opening another file does not pile up
            // old sheet names.
            listBox1.Items.Clear();
            foreach (DataTable sheet in ds.Tables)
                listBox1.Items.Add(sheet.TableName);
            // sheetIndex must be from 0 to Tables.Count - 1. If it is not, the indexer throws
            // after listBox1 has already been refilled.
            DataTable table = ds.Tables[sheetIndex];
            // Mono的表格控件不显示绑定后才加入的列（调用者随后加入"无"列），加列时重新绑定
            table.Columns.CollectionChanged += delegate { dataGridView1.DataSource = null; dataGridView1.DataSource = table; };
            // The binding is set after the handler is attached, so any column added to the table
            // later triggers a rebind.
            dataGridView1.DataSource = table;
        }
    }
}
