/*
 * Exercises KML转换类 by building KML text with Kml, Pt and Geo and converting it to Excel sheets,
 * MIF text, an Access database, derived KML geometries, 3D model placemarks and elevation
 * requests, then reading each result back. Conversions given a file path are read with NPOI.
 * Conversions that leave a workbook open are read through Shown, so each such check must come
 * straight after the call that opened the workbook. The elevation test sets KML_ELEVATION_URL to a
 * local Stubs.ElevationServer and clears it in a finally block. The last tests cover the HTML grid
 * export, both degree conversions and the network-link dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using WindowsApplication1;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    /// <summary>The KML library (KML转换类), the network-link dialog and the DMS conversion.</summary>
    public class LibraryTests
    {
        /// <summary>
        /// Elements of a KML document with a default namespace must be queried as K plus the local
        /// name, or Descendants finds nothing.
        /// </summary>
        static readonly XNamespace K = "http://www.opengis.net/kml/2.2";
        /// <summary>
        /// Shared by every test; Doc wraps placemark-only output in its head and end strings.
        /// </summary>
        static readonly 读取EXCEL.creatsimplepointarray cr = new 读取EXCEL.creatsimplepointarray();

        /// <summary>
        /// Each call makes a new GUID-named directory, so outputs from earlier runs or other tests
        /// never collide; nothing deletes it.
        /// </summary>
        static string NewDir()
        {
            string d = Path.Combine(Path.GetTempPath(), "kmllib" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        // KML laid out as Google Earth saves it: points on one line, line/ring coordinates on their own line.
        static string Kml(params string[] placemarks) =>
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<kml xmlns=\"http://www.opengis.net/kml/2.2\">\n<Document>\n" + string.Concat(placemarks) + "</Document>\n</kml>\n";
        /// <summary>
        /// When desc is null, no description element is written at all; P2 relies on this to test
        /// how a missing description is handled.
        /// </summary>
        static string Pt(string name, string coords, string desc = null) =>
            "\t<Placemark>\n\t\t<name>" + name + "</name>\n" + (desc == null ? "" : "\t\t<description>" + desc + "</description>\n")
            + "\t\t<Point>\n\t\t\t<coordinates>" + coords + "</coordinates>\n\t\t</Point>\n\t</Placemark>\n";
        /// <summary>
        /// The coordinates sit on their own indented line with a trailing space, so the converters
        /// must trim surrounding whitespace.
        /// </summary>
        static string Geo(string tag, string name, string coords, string desc = null) =>
            "\t<Placemark>\n\t\t<name>" + name + "</name>\n" + (desc == null ? "" : "\t\t<description>" + desc + "</description>\n")
            + "\t\t<" + tag + ">\n\t\t\t<tessellate>1</tessellate>\n\t\t\t<coordinates>\n\t\t\t\t" + coords + " \n\t\t\t</coordinates>\n\t\t</" + tag + ">\n\t</Placemark>\n";

        /// <summary>
        /// P1 has an elevation of 5 and a description, P2 has only two coordinate parts, and P3 has
        /// an explicit 0. The later asserts show how each conversion treats the missing value.
        /// </summary>
        static readonly string Points = Kml(Pt("P1", "120.1,30.1,5", "first"), Pt("P2", "120.2,30.2"), Pt("P3", "120.3,30.3,0"));
        /// <summary>
        /// L1 has three vertices and L2 has two; L2's description holds an apostrophe, which the
        /// Access check depends on.
        /// </summary>
        static readonly string Lines = Kml(Geo("LineString", "L1", "120.1,30.1,0 120.2,30.2,0 120.3,30.1,0"), Geo("LineString", "L2", "121.1,31.1,0 121.2,31.2,0", "it's L2"));
        /// <summary>
        /// The ring is closed: four vertices, the last repeating the first.
        /// </summary>
        static readonly string Rings = Kml(Geo("LinearRing", "R1", "120.1,30.1,0 120.2,30.1,0 120.2,30.2,0 120.1,30.1,0"));

        /// <summary>
        /// The stream is closed once HSSFWorkbook has loaded it, and the returned sheet is read
        /// from memory.
        /// </summary>
        static ISheet ReadXls(string file)
        {
            using (var s = File.OpenRead(file)) return new HSSFWorkbook(s).GetSheetAt(0);
        }
        // The workbook the code left open in Excel, saved as the user would.
        static ISheet Shown()
        {
            string f = Path.Combine(NewDir(), "shown.xls");
            // Takes the last entry of Excel.Application.Running, so the conversion just called
            // must have opened its workbook there. SaveCopyAs leaves that workbook open and
            // unchanged.
            Excel.Application.Running.Last().Workbooks[1].SaveCopyAs(f);
            return ReadXls(f);
        }
        /// <summary>
        /// Row and column are 1-based here and shifted to NPOI's 0-based indexes. The
        /// null-conditionals yield null for a row or cell never written, which the asserts use to
        /// prove absence.
        /// </summary>
        static string Cell(ISheet s, int row, int col) => s.GetRow(row - 1)?.GetCell(col - 1)?.ToString();
        static string[] Row(ISheet s, int row, int cols) => Enumerable.Range(1, cols).Select(c => Cell(s, row, c)).ToArray();

        [Fact]
        public void KmlPointsToExcelFile()
        {
            string xls = Path.Combine(NewDir(), "points.xls");
            // The file overload writes from row 1 with no header row and only four columns.
            new KML转换类().kmlpointtoexcel(Points, xls);
            var s = ReadXls(xls);
            Assert.Equal(new[] { "P1", "120.1", "30.1", "5" }, Row(s, 1, 4));
            // P2 has no elevation, so its fourth cell stays unwritten.
            Assert.Equal(new[] { "P2", "120.2", "30.2", null }, Row(s, 2, 4));
            Assert.Equal(new[] { "P3", "120.3", "30.3", "0" }, Row(s, 3, 4));
        }

        [Fact]
        public void KmlPointsLinesAndRingsToShownExcel()
        {
            // Without a path the workbook stays open; row 1 holds the headers and a fifth column
            // carries the description.
            new KML转换类().kmlpointtoexcel(Kml(Pt("P1", "120.1,30.1,5", "first"), Pt("P3", "120.3,30.3,0")));
            var s = Shown();
            Assert.Equal(new[] { "名称", "经度", "纬度", "高程", "内置文本" }, Row(s, 1, 5));
            Assert.Equal(new[] { "P1", "120.1", "30.1", "5", "first" }, Row(s, 2, 5));
            Assert.Equal(new[] { "P3", "120.3", "30.3", "0", null }, Row(s, 3, 5));

            new KML转换类().kmllinetoexcel(Lines);
            s = Shown();
            // Each line's name takes its own row in column A, followed by one row per vertex, so
            // L1 fills rows 1 to 4 and L2 starts at row 5.
            Assert.Equal(new[] { "L1", "120.1", "120.2", "120.3", "L2", "121.1", "121.2" }, Enumerable.Range(1, 7).Select(r => Cell(s, r, 1)));
            // Row 3 is L1's second vertex: latitude in column B, elevation in column C.
            Assert.Equal(new[] { "30.2", "0" }, new[] { Cell(s, 3, 2), Cell(s, 3, 3) });

            new KML转换类().kmllinearringtoexcel(Rings);
            s = Shown();
            Assert.Equal("R1", Cell(s, 1, 1));
            // Row 4 is the ring's third vertex, since row 1 holds the name.
            Assert.Equal(new[] { "120.2", "30.2", "0" }, Row(s, 4, 3));
        }

        [Fact]
        public void TableGridAndSinglePointsToExcel()
        {
            var t = new DataTable();
            t.Columns.Add("名称");
            t.Columns.Add("经度", typeof(double));
            t.Rows.Add("007", 120.5);
            // The title goes to B2, headers to row 4 from column B and data to row 5, with 合计 on
            // the row after the last data row. The string "007" keeps its leading zeros.
            new KML转换类().OutputExcel1(t.DefaultView, "站点");
            var s = Shown();
            Assert.Equal("站点", Cell(s, 2, 2));
            Assert.Equal(new[] { "名称", "经度" }, new[] { Cell(s, 4, 2), Cell(s, 4, 3) });
            Assert.Equal(new[] { "007", "120.5" }, new[] { Cell(s, 5, 2), Cell(s, 5, 3) });
            Assert.Equal("合计", Cell(s, 6, 2));

            var grid = new DataGridView();
            grid.Columns.Add("name", "名称");
            grid.Columns.Add("lon", "经度");
            grid.Columns[1].CellTemplate.ValueType = typeof(string);
            grid.Rows.Add("P1", "120.1");
            // A null cell value is exported as an empty string rather than left unwritten.
            grid.Rows.Add("P2", null);
            Assert.True(new KML转换类().ExportDataGridview(grid, false));
            s = Shown();
            Assert.Equal(new[] { "名称", "经度" }, Row(s, 1, 2));
            Assert.Equal(new[] { "P1", "120.1" }, Row(s, 2, 2));
            Assert.Equal(new[] { "P2", "" }, Row(s, 3, 2));
            // With AllowUserToAddRows off the grid has no rows at all, and the export returns
            // false.
            Assert.False(new KML转换类().ExportDataGridview(new DataGridView { AllowUserToAddRows = false }, false));

            int running = Excel.Application.Running.Count;
            var km = new KML转换类();
            // Constructing KML转换类 does not start Excel; only its export calls do.
            Assert.Equal(running, Excel.Application.Running.Count);
            // The first argument is the target row, and both calls write into the same shown
            // workbook.
            km.pointtoexcel(1, "P1", "120.1", "30.1", "5");
            km.pointtoexcel(2, "P2", "120.2", "30.2", "0");
            s = Shown();
            Assert.Equal(new[] { "P2", "120.2", "30.2", "0" }, Row(s, 2, 4));
        }

        [Fact]
        public void KmlToMapInfoMif()
        {
            var km = new KML转换类();
            string points = km.kmlpointtomif(Points);
            // Each point becomes a Point line with longitude and latitude only, elevation dropped,
            // plus a Symbol line. Input without points gives an empty string with no header.
            Assert.Equal("Point 120.1 30.1|    Symbol (35,0,12)|Point 120.2 30.2|    Symbol (35,0,12)|Point 120.3 30.3|    Symbol (35,0,12)|", points.Replace(Environment.NewLine, "|"));
            Assert.Equal("", km.kmlpointtomif(Lines));

            string lines = new KML转换类().kmllinetomif(Lines).Replace(Environment.NewLine, "|");
            Assert.StartsWith(km.miffilehead.Replace(Environment.NewLine, "|"), lines);
            // After miffilehead and Data, each line becomes "Pline" with its vertex count, one
            // "lon lat" line per vertex, and a Pen line.
            Assert.EndsWith("Data|Pline 3|120.1 30.1|120.2 30.2|120.3 30.1|    Pen (3,2,2105599)|Pline 2|121.1 31.1|121.2 31.2|    Pen (3,2,2105599)|", lines);

            string rings = new KML转换类().kmllinearringtomif(Rings).Replace(Environment.NewLine, "|");
            // The ring's vertex count of 4 includes the closing vertex, which is written out
            // again.
            Assert.EndsWith("Data|Region  1 |  4|120.1 30.1|120.2 30.1|120.2 30.2|120.1 30.1|    Pen (3,2,2105599)|    Brush (2,16728128,16777215)|", rings);

            // The label's second corner is the point with 0.001 added to the latitude, so 30.1
            // becomes 30.101.
            Assert.Equal("Text|    \"P1\"|    120.1 30.1 120.1 30.101|    Font (\"Tahoma\",0,0,0)", km.pointnametomif("P1", "120.1", "30.1").Replace(Environment.NewLine, "|"));
            Assert.Equal(km.pointtomif("P1", "120.1", "30.1") + km.pointnametomif("P1", "120.1", "30.1"), km.pointtomifall("P1", "120.1", "30.1"));
        }

        [Fact]
        public void KmlToAccessStandIn()
        {
            string db = Path.Combine(NewDir(), "经纬度.mdb");
            var cn = new ACCESS连接类.ConnDbForAcccess(db);
            // The database is new for each run, and its tables come from schema.sql copied beside
            // the test binaries.
            cn.ExeSQL(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ACCESS连接类", "schema.sql")));
            var km = new KML转换类();
            km.kmlpointtoaccess(Points, db);
            // The second call appends rather than replacing, and numbering continues from the
            // stored rows, so P4 gets 序号 4.
            km.kmlpointtoaccess(Kml(Pt("P4", "120.4,30.4,7")), db);
            Assert.Equal(4, cn.ReturnSqlResultCount("select * from 经纬度数据"));
            Assert.Equal(1, cn.ReturnSqlResultCount("select * from 经纬度数据 where 序号=1 and 名称='P1' and 经度='120.1' and 纬度='30.1' and 高程='5' and 描述文本='first'"));
            // P2's missing elevation is stored as '0' and its missing description as 'no'.
            Assert.Equal(1, cn.ReturnSqlResultCount("select * from 经纬度数据 where 序号=2 and 名称='P2' and 高程='0' and 描述文本='no'"));
            Assert.Equal(1, cn.ReturnSqlResultCount("select * from 经纬度数据 where 序号=4 and 名称='P4' and 高程='7'"));

            int running = Excel.Application.Running.Count;
            km.kmllinetoaccess(Lines, db);
            km.kmllinearringtoaccess(Rings, db);
            // The line and ring imports into Access must not start Excel.
            Assert.Equal(running, Excel.Application.Running.Count);
            Assert.Equal(2, cn.ReturnSqlResultCount("select * from 线数据"));
            // The apostrophe is stored as given; only the SQL literal in the query doubles it.
            Assert.Equal(1, cn.ReturnSqlResultCount("select * from 线数据 where 线名称='L2' and 描述文本='it''s L2' and 坐标集 like '%121.1,31.1,0 121.2,31.2,0%'"));
            // A ring without a description gets the text 无, not the 'no' used for points.
            Assert.Equal(1, cn.ReturnSqlResultCount("select * from 面数据 where 面名称='R1' and 描述文本='无' and 坐标集 like '%120.2,30.2,0 120.1,30.1,0%'"));
        }

        static string[] Coords(string kml, string geometry) =>
            XDocument.Parse(kml).Descendants(K + geometry).Select(g => g.Element(K + "coordinates").Value.Trim()).ToArray();
        static string Doc(string placemarks) => cr.pointandlinehead + placemarks + cr.pointandlineend;

        [Fact]
        public void GeometryConversionsAndCounts()
        {
            var km = new KML转换类();
            string all = Kml(Pt("P", "1,2,0"), Pt("Q", "3,4,0"), Geo("LineString", "L", "1,2,0 3,4,0"), Geo("LinearRing", "R", "1,2,0 3,4,0 1,2,0"), Geo("LinearRing", "R2", "1,2,0 3,4,0 1,2,0"));
            // Two points, one line and two rings, counted separately by kind.
            Assert.Equal(new[] { 2, 1, 2 }, new[] { km.numberofpoint(all), km.numberofline(all), km.numberoflinearring(all) });

            // All points are joined into one line, and every elevation becomes 0, including P1's 5
            // and P2's missing value.
            Assert.Equal(new[] { "120.1,30.1,0 120.2,30.2,0 120.3,30.3,0" }, Coords(new KML转换类().kmlpointtoline(Points), "LineString"));
            // The ring keeps each point's coordinate text as written and closes by repeating the
            // first point.
            Assert.Equal(new[] { "120.1,30.1,5 120.2,30.2 120.3,30.3,0 120.1,30.1,5" }, Coords(new KML转换类().kmlpointtoLinearRing(Points), "LinearRing"));
            string[] pairs = { "120.1,30.1,5 120.2,30.2", "120.2,30.2 120.3,30.3,0" };
            // One segment per consecutive pair of points: three points give two lines. The
            // "nohead" variant returns only placemarks, so Doc wraps it.
            Assert.Equal(pairs, Coords(new KML转换类().kmlpointtomanyline(Points), "LineString"));
            Assert.Equal(pairs, Coords(Doc(new KML转换类().kmlpointtomanylinenohead(Points)), "LineString"));

            // Every vertex of every line becomes a point, five in all.
            Assert.Equal(new[] { "120.1,30.1,0", "120.2,30.2,0", "120.3,30.1,0", "121.1,31.1,0", "121.2,31.2,0" }, Coords(Doc(new KML转换类().kmllinetopoint(Lines)), "Point"));
            Assert.Equal(new[] { "120.1,30.1,0 120.2,30.2,0", "120.2,30.2,0 120.3,30.1,0", "121.1,31.1,0 121.2,31.2,0" }, Coords(new KML转换类().kmllinetomanylines(Lines), "LineString"));
            string rings = Kml(Geo("LinearRing", "R1", "1,1,0 2,1,0 2,2,0 1,1,0"), Pt("P", "5,5,0"), Geo("LinearRing", "R2", "3,3,0 4,3,0 3,3,0"));
            // The ring's closing pair counts as a segment too, so R1 gives three segments and R2
            // two. Point P is ignored.
            Assert.Equal(new[] { "1,1,0 2,1,0", "2,1,0 2,2,0", "2,2,0 1,1,0", "3,3,0 4,3,0", "4,3,0 3,3,0" }, Coords(new KML转换类().kmllinearringtomanylines(rings), "LineString"));
            // The closing vertex is not emitted again, so each ring yields only its distinct
            // vertices.
            Assert.Equal(new[] { "1,1,0", "2,1,0", "2,2,0", "3,3,0", "4,3,0" }, Coords(Doc(new KML转换类().kmllinearringtopoint(rings)), "Point"));

            // a second call on the same instance gives what the first gave
            foreach (var f in new Func<string, string>[] { km.kmlpointtoline, km.kmlpointtoLinearRing, km.kmlpointtomanyline, km.kmlpointtomanylinenohead, km.kmllinetopoint,
                km.kmllinearringtopoint, km.kmlpointtomif, km.kmllinetomif, km.kmllinearringtomif, s => km.kmlpointto3D(s, "m.dae") })
                Assert.Equal(f(all), f(all));
        }

        [Fact]
        public void ThreeDModelPlacemarks()
        {
            var km = new KML转换类();
            // One Model placemark per point, keeping its name. The Location holds the point's
            // longitude and latitude, and the Link holds the model path.
            var doc = XDocument.Parse(km.kmlpointto3D(Points, "models/house.dae"));
            var models = doc.Descendants(K + "Model").ToArray();
            Assert.Equal(3, models.Length);
            Assert.Equal(new[] { "P1", "P2", "P3" }, doc.Descendants(K + "Placemark").Select(p => p.Element(K + "name").Value));
            Assert.Equal("120.2", models[1].Element(K + "Location").Element(K + "longitude").Value);
            Assert.Equal("30.2", models[1].Element(K + "Location").Element(K + "latitude").Value);
            Assert.Equal("models/house.dae", models[2].Element(K + "Link").Element(K + "href").Value);

            foreach (var make in new Func<string, string, string, string, string>[] { km.creat3dplacemark, km.creat3dplacemarkforkmz })
            {
                // The fragment is completed as modekmlhead, then a closing name tag, then the
                // fragment, then modekmlend, so the head must end inside an open name element.
                var one = XDocument.Parse(km.modekmlhead + "塔</name>" + make("塔", "files/tower.dae", "120.5", "30.5") + km.modekmlend).Descendants(K + "Model").Single();
                Assert.Equal(new[] { "120.5", "30.5", "files/tower.dae" }, new[] { one.Element(K + "Location").Element(K + "longitude").Value, one.Element(K + "Location").Element(K + "latitude").Value, one.Element(K + "Link").Element(K + "href").Value });
            }
        }

        [Fact]
        public void ElevationThroughTheStandInServer()
        {
            using (var server = new Stubs.ElevationServer())
            {
                // The converter builds its requests from this variable; the finally block clears
                // it for later tests.
                Environment.SetEnvironmentVariable("KML_ELEVATION_URL", server.Url + "maps/api/elevation/xml?path=");
                string line = Kml(Geo("LineString", "L1", "120.1,30.1,0 120.2,30.2,0 120.3,30.1,0"));
                try
                {
                    string url = new KML转换类().getkmllinepointtoelevationurl(line, "5");
                    // Each vertex becomes "lat,lon", the vertices are joined with |, and samples
                    // and sensor=true are appended.
                    Assert.Equal(server.Url + "maps/api/elevation/xml?path=30.1,120.1|30.2,120.2|30.1,120.3&samples=5&sensor=true", url);
                    var pts = XDocument.Parse(new KML转换类().getelevationfromurltokml(url)).Descendants(K + "Placemark").ToArray();
                    Assert.Equal(5, pts.Length);
                    // The expected height comes from the server's own Elevation function at the
                    // last vertex. It is formatted with six invariant decimals, and the
                    // coordinates get seven.
                    string ele = Stubs.ElevationServer.Elevation(30.1, 120.3).ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture);
                    Assert.Equal(ele, pts[4].Element(K + "name").Value);
                    Assert.Equal("120.3000000,30.1000000," + ele, pts[4].Descendants(K + "coordinates").Single().Value);

                    // One URL per segment: three vertices give two requests.
                    ArrayList urls = new KML转换类().getkmllinepointtoelevationurlarray(line, "3");
                    Assert.Equal(new[] { server.Url + "maps/api/elevation/xml?path=30.1,120.1|30.2,120.2&samples=3&sensor=true",
                        server.Url + "maps/api/elevation/xml?path=30.2,120.2|30.1,120.3&samples=3&sensor=true" }, urls.Cast<string>());
                    // the same instance again: each call builds only its own URLs and leaves earlier results as they were
                    var same = new KML转换类();
                    ArrayList first = same.getkmllinepointtoelevationurlarray(line, "3");
                    same.getkmllinepointtoelevationurl(line, "5");
                    Assert.Equal(url, same.getkmllinepointtoelevationurl(line, "5"));
                    Assert.Equal(urls.Cast<string>(), first.Cast<string>());
                    Assert.Equal(urls.Cast<string>(), same.getkmllinepointtoelevationurlarray(line, "3").Cast<string>());
                    ArrayList three = new KML转换类().getelevationfromurltoarray(urls[0].ToString());
                    Assert.Equal(3, three.Count);
                    // Three samples per segment: the two ends plus the midpoint 120.15,30.15.
                    Assert.StartsWith("120.1500000,30.1500000,", three[1].ToString());

                    // two segments of three samples share their middle point: five points in all
                    ArrayList five = new KML转换类().getlineelevation(urls);
                    // 3 + 3 - 1: the shared middle vertex is counted once.
                    Assert.Equal(5, five.Count);
                    Assert.Equal(five.Cast<string>(), Coords(new KML转换类().getlineelevationtopointtokml(urls), "Point"));
                    var km = new KML转换类();
                    // The first call's result is discarded, so the check below proves that
                    // repeated calls do not accumulate points.
                    km.getlineelevationtopointtokmlline(urls);
                    string path = string.Join(" ", Coords(km.getlineelevationtopointtokmlline(urls), "LineString").Single().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
                    Assert.Equal(string.Join(" ", five.Cast<string>()), path);
                    // after runs over both segments, a run over the second alone holds only its three points
                    same.getelevationfromurltokml(url); same.getlineelevation(urls); same.getlineelevationtopointtokml(urls);
                    // Only the second segment, whose result must not include points from the
                    // earlier runs.
                    ArrayList second = new ArrayList { urls[1] };
                    Assert.Equal(new[] { 3, 3, 3, 3, 3 }, new[] { same.getelevationfromurltoarray(urls[1].ToString()).Count, same.getlineelevation(second).Count,
                        Coords(same.getlineelevationtopointtokml(second), "Point").Length, Coords(same.getelevationfromurltokml(urls[1].ToString()), "Point").Length,
                        Coords(same.getlineelevationtopointtokmlline(second), "LineString").Single().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length });
                }
                finally { Environment.SetEnvironmentVariable("KML_ELEVATION_URL", null); }
            }
        }

        [Fact]
        public void GridToHtmlTableAndDegreesToDms()
        {
            string file = Path.Combine(NewDir(), "grid.xls");
            var grid = new DataGridView();
            grid.Columns.Add("name", "名称");
            grid.Columns.Add("code", "编码");
            grid.Rows.Add("P1", "0012");
            // Output is an HTML table despite the .xls name. The title spans both columns, and
            // column index 1 gets the text number format so "0012" keeps its zeros.
            KML转换类.GridViewToExecl(grid, file, "站点表", new List<int> { 1 });
            string html = File.ReadAllText(file);
            Assert.Contains("<tr><th colspan=2>站点表</th></tr><tr bgcolor='#FF8000'><th>名称</th><th>编码</th></tr><tr><td >P1</td><td  style=\"vnd.ms-excel.numberformat: @\">0012</td></tr>", html);

            // Result is degrees.MMSS: 116.5 gives 116°30′00″ as 116.3000. 30.08583 is 30°5.15′ and
            // about 9″, so 30.0509. 30.9999 rounds its seconds up and carries to 31.0000. Negative
            // input keeps its sign.
            Assert.Equal(new[] { "116.3000", "31.0000", "120.1530", "30.0509", "-120.1530", "-31.0000" }, new[] { 116.5, 30.9999, 120.25833333, 30.08583, -120.25833333, -30.9999 }.Select(KML转换类.TranDegreeToDMs));
        }

        [Fact]
        public void DegreesMinutesSecondsToDegrees()
        {
            var d = new KML处理专家.度分秒转换();
            // 30 + 15/60 + 36/3600 = 30.26. Both the ′ and ' minute marks and both the ″ and "
            // second marks are accepted.
            Assert.Equal(30.26, double.Parse(d.dmf2d("30°15′36″")), 9);
            Assert.Equal(120.5125, double.Parse(d.dmf2d("120°30'45″")), 9);
            Assert.Equal(120.5125, double.Parse(d.dmf2d("120°30'45\"")), 9);
        }

        [Fact]
        public void NetworkLinkDialogWritesTheLink()
        {
            string dir = NewDir(), target = Path.Combine(dir, "data.kml");
            File.WriteAllText(target, Points);
            var form = DialogDriver.StartForm<KML处理专家.creatnetworklink>(out _);
            try
            {
                DialogDriver.Run(() => ((Button)form.Controls["button1"]).PerformClick(), target);
                // After button1's click, with target passed to DialogDriver.Run, textBox1 must
                // hold that path.
                Assert.Equal(target, form.Controls["textBox1"].Text);
                ((NumericUpDown)form.Controls["numericUpDown1"]).Value = 30;
                // The save path has no extension, and the file is found at link.kml.
                DialogDriver.Run(() => ((Button)form.Controls["button2"]).PerformClick(), Path.Combine(dir, "link"));
                var link = XDocument.Load(Path.Combine(dir, "link.kml")).Descendants(K + "Link").Single();
                // href is the chosen file, the refresh mode is onInterval, and the interval is the
                // 30 set on numericUpDown1.
                Assert.Equal(new[] { target, "onInterval", "30" }, new[] { "href", "refreshMode", "refreshInterval" }.Select(n => link.Element(K + n).Value));
            }
            finally { form.Dispose(); }
        }
    }
}
