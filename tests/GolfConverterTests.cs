/*
 * Drives the converter form end to end. Start resets the registry use counter and opens the form.
 * Xls builds a legacy workbook from the Head row plus generated rows. Pick and Tick map sheet
 * columns onto the form's combo boxes and checked lists, and Run clicks a button and hands
 * DialogDriver the answers for the dialogs that follow. Output files are then read back through
 * Kml and the small query helpers. Start or Open must run first, because C, Run, Pick and Tick all
 * search the form held in f.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using Xunit;
using Form1 = EXCEL转KML高级模式通用版本高尔夫.Form1;

namespace Tests
{
    /// <summary>Program B, the golf converter, driven through its own controls and dialogs.</summary>
    public class GolfConverterTests : IDisposable
    {
        /// <summary>
        /// Start deletes the subkey under this same path, so Start and the counter reads in the
        /// first test depend on the two staying identical.
        /// </summary>
        const string Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\yanxianluqugaochen";
        /// <summary>
        /// Advertised requires exactly one occurrence of this text in each description.
        /// </summary>
        const string Ad = "软件作者";
        /// <summary>
        /// Every element query prefixes this namespace. Fragment wraps returned snippets in it so
        /// the same helpers can read them.
        /// </summary>
        static readonly XNamespace K = "http://www.opengis.net/kml/2.2";
        /// <summary>
        /// This is row 0 of every test sheet, with 16 columns. Pick and Tick indices therefore
        /// equal these positions, and the form adds one more column, which is why later checks
        /// expect Head.Length + 1.
        /// </summary>
        static readonly string[] Head = { "名称", "经度", "纬度", "色", "大小", "图标", "终经", "终纬", "坐标串", "模式", "半径", "高度", "方向角", "半功率角", "目标", "模型" };
        /// <summary>
        /// The folder is unique per test instance, so the file-count checks only ever see files
        /// written by the current test.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "golf" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// It is captured at construction because one test moves the current directory, and Dispose
        /// puts it back.
        /// </summary>
        readonly string cwd = Environment.CurrentDirectory;
        Form1 f;
        /// <summary>
        /// These are the texts of the messages answered while the form loaded, in the order they
        /// appeared.
        /// </summary>
        List<string> loadTexts;

        public GolfConverterTests() { Directory.CreateDirectory(dir); }

        public void Dispose()
        {
            Environment.CurrentDirectory = cwd;
            // The snapshot taken with ToList is needed because closing forms changes OpenForms
            // during enumeration. Secondary windows such as the icon picker and the about box
            // close before the main form.
            foreach (Form o in Application.OpenForms.Cast<Form>().Where(o => o != f).ToList()) o.Close();
            f?.Close();
            f?.Dispose();
        }

        /// <summary>Starts the form as on a new install, or after <paramref name="uses"/> earlier starts; Load's messages are answered.</summary>
        Form1 Start(int uses = 0)
        {
            // The false argument avoids an exception when the key is absent, so every test begins
            // with no stored counter.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\yanxianluqugaochen", false);
            // The counter is seeded with the earlier use count. For example, 5 makes Load report 5
            // and store 6.
            if (uses > 0) Registry.SetValue(Key, "cs", uses);
            // The three answers are handed to DialogDriver for the messages shown during Load, and
            // their texts come back in loadTexts.
            f = DialogDriver.StartForm<Form1>(out loadTexts, "OK", "No", "OK");
            return f;
        }

        /// <summary>
        /// Find searches nested containers. Single throws when a name is missing or duplicated, so
        /// a renamed control fails at once.
        /// </summary>
        T C<T>(string name) where T : Control => (T)f.Controls.Find(name, true).Single();
        /// <summary>Brings the button's tab to the front (PerformClick needs a visible button), clicks it and answers its dialogs.</summary>
        List<string> Run(string button, params string[] answers)
        {
            // This assumes the button sits in one container directly inside a TabPage; the casts
            // throw for any other layout.
            TabPage page = (TabPage)C<Button>(button).Parent.Parent;
            ((TabControl)page.Parent).SelectedTab = page;
            // Answers are consumed in order: file or folder paths, OK or Cancel, and colour
            // strings for colour dialogs.
            return DialogDriver.Run(() => C<Button>(button).PerformClick(), answers);
        }
        /// <summary>
        /// The index equals the sheet column position. Index Head.Length selects the extra column
        /// the form appends.
        /// </summary>
        void Pick(string combo, int column) => C<ComboBox>(combo).SelectedIndex = column;
        /// <summary>
        /// This only ever checks items, never unchecks them, so earlier ticks stay in place.
        /// </summary>
        void Tick(string list, params int[] items) { foreach (int i in items) C<CheckedListBox>(list).SetItemChecked(i, true); }
        string P(string name) => Path.Combine(dir, name);

        /// <summary>Rows A1..A3 of the test sheet; lon shifts the longitudes.</summary>
        static string[][] Rows(int lon = 0, string target = "") => Enumerable.Range(1, 3).Select(i =>
        {
            // Worked example with i = 2 and lon = 0: x = 120.3, y = 30.3, x2 = 120.4, y2 = 30.4.
            // The coordinate string traces a ring that closes back on its first point.
            string x = (120 + lon) + "." + (2 * i - 1), y = "30." + (2 * i - 1), x2 = (120 + lon) + "." + 2 * i, y2 = "30." + 2 * i;
            // Column 11 gives 25 + 5i, so row A2 has height 35. Column 12 gives directions 0, 120
            // and 240. Only row A1 carries a target, and row i names model i.dae.
            return new[] { "A" + i, x, y, "ff0000f" + i, "1." + i, "http://x/" + i + ".png", x2, y2,
                x + "," + y + ",0 " + x2 + "," + y2 + ",0 " + x + "," + y2 + ",0 " + x + "," + y + ",0", "relativeToGround",
                (400 + 100 * i).ToString(), (25 + 5 * i).ToString(), (120 * i - 120).ToString(), "65", i == 1 ? target : "", i + ".dae" };
        }).ToArray();

        /// <summary>
        /// Each sheet gets the Head row followed by its rows, all written as string cells. The path
        /// is returned so the call can be passed straight into Run as a dialog answer.
        /// </summary>
        static string Xls(string path, params (string name, string[][] rows)[] sheets)
        {
            HSSFWorkbook wb = new HSSFWorkbook();
            foreach (var s in sheets)
            {
                var sheet = wb.CreateSheet(s.name);
                string[][] all = new[] { Head }.Concat(s.rows).ToArray();
                for (int i = 0; i < all.Length; i++)
                    for (int j = 0; j < all[i].Length; j++)
                        (sheet.GetRow(i) ?? sheet.CreateRow(i)).CreateCell(j).SetCellValue(all[i][j]);
            }
            // File.Create overwrites an existing file, so a later Run can reopen a path that Xls
            // has already written.
            using (FileStream fs = File.Create(path)) wb.Write(fs);
            return path;
        }

        /// <summary>Starts the form, opens the test sheet with 打开EXCEL, picks lon/lat and the name column.</summary>
        Form1 Open(int uses = 0)
        {
            Start(uses);
            Run("button17", Xls(P("data.xls"), ("Sheet1", Rows())));
            Pick("LongitudeColumncomboBox1", 1);
            Pick("LatitudeColumncomboBox1", 2);
            Tick("IconNameColumns", 0);
            return f;
        }

        static XDocument Kml(string path)
        {
            XDocument d = XDocument.Load(path);
            // All id attributes are collected first, so every styleUrl, after its leading '#' is
            // trimmed, must name one of them. A dangling style reference therefore fails any test
            // that reads output through Kml.
            var ids = d.Descendants().Select(e => (string)e.Attribute("id")).Where(i => i != null).ToList();
            foreach (XElement url in d.Descendants(K + "styleUrl"))
                Assert.Contains(url.Value.TrimStart('#'), ids);
            return d;
        }

        /// <summary>
        /// The methods whose names end in return give KML fragments, not whole files. This wrapper
        /// lets Names and Advertised query them.
        /// </summary>
        static XDocument Fragment(string kml) => XDocument.Parse("<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document>" + kml + "</Document></kml>");
        /// <summary>
        /// A placemark without a name element yields null here rather than being skipped.
        /// </summary>
        static List<string> Names(XDocument d) => d.Descendants(K + "Placemark").Select(p => (string)p.Element(K + "name")).ToList();
        static List<string> Urls(XDocument d) => d.Descendants(K + "Placemark").Select(p => (string)p.Element(K + "styleUrl")).ToList();
        static List<string> Coords(XDocument d) => d.Descendants(K + "coordinates").Select(c => c.Value.Trim()).ToList();
        /// <summary>
        /// Single throws on duplicate ids. Value joins all text beneath the element, which is why
        /// the LineStyle check cuts the result to its first eight characters.
        /// </summary>
        static string StyleOf(XDocument d, string id, string part) => d.Descendants().Single(e => (string)e.Attribute("id") == id).Descendants(K + part).First().Value;
        /// <summary>On this unregistered copy every description carries the advertisement once.</summary>
        static void Advertised(XDocument d) => Assert.All(d.Descendants(K + "description"), x => Assert.Single(Regex.Matches(x.Value, Ad)));

        /// <summary>
        /// The test thread owns the form, so timer ticks and posted work only run while this loop
        /// calls DoEvents. After 20 seconds the final assertion reports the timeout.
        /// </summary>
        static void Pump(Func<bool> done, int ms = 20000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms) { Application.DoEvents(); Thread.Sleep(20); }
            Assert.True(done());
        }

        [Fact]
        public void StartLoadsIconsCountsTheUseAndButton20ShowsTheCornerPoint()
        {
            Start(5);
            Assert.Equal("您已经使用了5次！", loadTexts[0]);
            // Load raised the seeded counter from 5 to 6.
            Assert.Equal(6, (int)Registry.GetValue(Key, "cs", 0));
            Assert.Equal("http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png", C<Button>("NormalIcon").BackgroundImage.Tag);
            Assert.Equal("http://maps.google.com/mapfiles/kml/pushpin/red-pushpin.png", C<Button>("HiglightIcon").BackgroundImage.Tag);
            string[] corner = Run("button20").Single().Split(',');
            Assert.True(double.Parse(corner[0]) > 0 && double.Parse(corner[1]) > 0); // upper right of a view centred on 0,0
        }

        [Fact]
        public void Button4SameRowTimerWritesEachSegmentItsPictureAndOverlay()
        {
            Start();
            // The sheet is loaded directly, with no dialog. It has one row whose segment runs from
            // 120,30 to 120,30.01.
            f.openxlsbuttonclic(Xls(P("seg.xls"), ("Sheet1", new[] { new[] { "S1", "120", "30", "", "", "", "120", "30.01" } })));
            Pick("LongitudeColumncomboBox1", 1);
            Pick("LatitudeColumncomboBox1", 2);
            Pick("LongitudeColumncomboBox2", 6);
            Pick("LatitudeColumncomboBox2", 7);
            Tick("IconNameColumns", 0);
            C<RadioButton>("InSameRowradioButton2").Checked = true;
            // Only lines.kml is given a path, yet temp.kml, S1.jpeg and S1.kml are then looked for
            // in dir, so they are resolved against the current directory.
            Environment.CurrentDirectory = dir;
            Run("button4", P("lines.kml"));
            Assert.Equal("lineshare", Kml(P("lines.kml")).Descendants(K + "StyleMap").Single().Attribute("id").Value);
            // The per-segment picture and overlay appear later from a timer, so the test pumps
            // messages until they exist.
            Pump(() => File.Exists(P("S1.kml")));
            // temp.kml holds the start point, the end point and then the segment itself.
            Assert.Equal(new[] { "120,30,0", "120,30.01,0", "120,30,0 120,30.01,0" }, Coords(XDocument.Load(P("temp.kml"))));
            using (Image pic = Image.FromFile(P("S1.jpeg"))) Assert.True(pic.Width > 100 && pic.Height > 100);
            XElement box = Kml(P("S1.kml")).Descendants(K + "LatLonBox").Single();
            double V(string n) => double.Parse(box.Element(K + n).Value);
            // The box has to straddle the segment's midpoint latitude, 30.005, and its longitude,
            // 120.
            Assert.True(V("north") > 30.005 && V("south") < 30.005 && V("east") > 120 && V("west") < 120);
            Assert.Equal(-90, V("rotation")); // segment runs due north, the camera looks along it
            Assert.Equal("S1.jpeg", Kml(P("S1.kml")).Descendants(K + "href").Single().Value);
        }

        [Fact]
        public void Button17LoadsSheetsDoubleClickLoadsAnotherAndOpenxlsLoadsWithoutDialog()
        {
            Start();
            // Sheet two is shifted one degree east and keeps only two rows, so its loads show up
            // as 121.x values and two names.
            string xls = Xls(P("two.xls"), ("一", Rows()), ("二", Rows(1).Take(2).ToArray()));
            Run("button17", xls);
            DataGridView grid = C<DataGridView>("dataGridView1");
            Assert.Equal(new[] { "一", "二" }, C<ListBox>("listBox1").Items.Cast<string>());
            Assert.Equal(Head.Length + 1, grid.Columns.Count);
            // The default selection is the appended column at index Head.Length.
            Assert.Equal(Head.Length, C<ComboBox>("LongitudeColumncomboBox1").SelectedIndex); // the blank "无" column
            Assert.Equal("120.1", grid[1, 0].Value);
            C<ListBox>("listBox1").SelectedIndex = 1;
            // OnDoubleClick is protected, so reflection raises the list's DoubleClick as a user
            // would, which loads the selected second sheet.
            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(C<ListBox>("listBox1"), new object[] { EventArgs.Empty });
            Assert.Equal("121.1", grid[1, 0].Value);
            Pick("LongitudeColumncomboBox1", 1);
            Pick("LatitudeColumncomboBox1", 2);
            Tick("IconNameColumns", 0);
            Run("button3", P("second.kml"));
            Assert.Equal(new[] { "A1", "A2" }, Names(Kml(P("second.kml"))));
            // openxls loads with no dialog; the two-degree shift turns the first longitude into
            // 122.1.
            f.openxls(Xls(P("one.xls"), ("s", Rows(2))));
            Assert.Equal("122.1", grid[1, 0].Value);
            Assert.Equal("无", grid.Columns[Head.Length].HeaderText);
            Run("button17", P("one.xls")); // a second workbook: the settings list only its headers
            Run("button6", P("heads"));
            var ini = new 读取EXCEL.INIClass(P("heads.ini"));
            // The saved column count includes the appended column, and index Head.Length + 1 has
            // no entry.
            Assert.Equal((Head.Length + 1).ToString(), ini.IniReadValue("datacolumncount", "count"));
            Assert.Equal("无", ini.IniReadValue("datacolumn", Head.Length.ToString()));
            Assert.Equal("", ini.IniReadValue("datacolumn", (Head.Length + 1).ToString()));
        }

        [Fact]
        public void Button3WritesPointsWithPerPointOrSharedStyles()
        {
            Open();
            Tick("IconInnerTextColumns", 3);
            C<CheckBox>("HighlightModeCheckedBox").Checked = true;
            // Index 3 is the colour column, which gives per-row colours such as ff0000f2.
            foreach (string c in new[] { "NormalIconColorcomboBox7", "NormalLabelColorcomboBox1", "HighlightIconColorcomboBox9", "HighlightLabelColorcomboBox11" }) Pick(c, 3);
            foreach (string c in new[] { "NormalIconScalcomboBox6", "NormalLabelScalcomboBox3", "HighlightIconScalecomboBox8", "HighlightLabelScalecomboBox10" }) Pick(c, 4);
            Pick("NormalIconHrefcomboBox5", 5);
            Pick("HighlightIconHrefcomboBox4", 5);
            Run("button3", P("own.kml"));
            XDocument own = Kml(P("own.kml"));
            Assert.Equal(new[] { "A1", "A2", "A3" }, Names(own));
            Assert.Equal("120.3,30.3", Coords(own)[1]);
            // With per-point styles each placemark points at a style id built from its own name.
            Assert.Equal("#A2号塔", Urls(own)[1]);
            Assert.Equal("http://x/2.png", StyleOf(own, "A2号塔高亮", "href"));
            Assert.Contains("色:ff0000f1", own.Descendants(K + "description").First().Value);
            Assert.Contains(Ad, own.Descendants(K + "description").First().Value);
            // Row index 1 is zero-based, so this is A2, with only the ticked column 3 in the
            // description.
            Assert.Equal("<hr>色:ff0000f2</hr>", f.creatdescriptiontxt(1));

            // In shared mode every placemark uses one style whose icon is the normal icon button's
            // default.
            C<CheckBox>("ShareIconCheckedBox").Checked = true;
            // No extension is given here, and the file appears as shared.kml.
            Run("button3", P("shared"));
            XDocument shared = Kml(P("shared.kml"));
            Assert.All(Urls(shared), u => Assert.Equal("#ABC", u));
            Assert.Equal("http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png", StyleOf(shared, "ABC_normal", "href"));

            f.createpoint(P("direct"));
            Assert.Equal(Names(shared), Names(Kml(P("direct.kml"))));
            XDocument fragment = Fragment(f.createpointreturn());
            Assert.Equal(3, Names(fragment).Count);
            Advertised(fragment);

            int files = Directory.GetFiles(dir).Length;
            // Answering Cancel writes no file and leaves the button enabled.
            Run("button3", "Cancel");
            Assert.Equal(files, Directory.GetFiles(dir).Length);
            Assert.True(C<Button>("button3").Enabled);
        }

        /// <summary>
        /// Maps the coordinate string to column 8, the mode to column 9, the colour to column 3 and
        /// the width to column 4, for both the normal and highlight states.
        /// </summary>
        void LineColumns()
        {
            Pick("comboBox1LonLatarray", 8);
            Pick("comboBox1LineMode", 9);
            Pick("NormalLineColorcomboBox13", 3);
            Pick("HighlightLineColorcomboBox15", 3);
            Pick("NormalLineScalecomboBox12", 4);
            Pick("HightlightLineScalecomboBox14", 4);
        }

        [Fact]
        public void Button4And5WriteSegmentsCoordinateLinesAndOneLine()
        {
            Open();
            // By default consecutive rows are joined, so three rows give two segments named after
            // their ends.
            Run("button4", P("col.kml"));
            XDocument col = Kml(P("col.kml"));
            Assert.Equal(new[] { "A1到A2", "A2到A3" }, Names(col));
            Assert.Equal("120.1,30.1,0 120.3,30.3,0", Coords(col)[0]);

            // In this mode each row becomes its own line, taken from the coordinate-string column.
            C<RadioButton>("radioButton1isinsamexls").Checked = true;
            LineColumns();
            Tick("IconInnerTextColumns", 0, 3);
            Run("button4", P("coords.kml"));
            XDocument coords = Kml(P("coords.kml"));
            Assert.Equal("#linestyle1", Urls(coords)[1]);
            Assert.Contains("名称:A2色:ff0000f2", coords.Descendants(K + "description").ElementAt(1).Value); // every checked column of its own row
            Advertised(coords);
            Assert.Equal("ff0000f2", StyleOf(coords, "linestyle1_normal", "color"));
            Assert.Equal(Rows()[2][8], Coords(coords)[2]);
            Assert.Equal("relativeToGround", coords.Descendants(K + "altitudeMode").First().Value);

            // This builds one line named route through all three points.
            Run("button5", P("route.kml"));
            XDocument route = Kml(P("route.kml"));
            Assert.Equal("route", Names(route).Single());
            // Splitting on whitespace counts the coordinate tuples, one per row.
            Assert.Equal(3, Coords(route).Single().Split(new[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length);
        }

        [Fact]
        public void LineMethodsWriteFilesAndReturnFragments()
        {
            Open();
            f.createlinesegment(P("seg"));
            Assert.Equal(new[] { "A1到A2", "A2到A3" }, Names(Kml(P("seg.kml"))));
            // The argument does not name the output here; the file is the path answered in the
            // save dialog.
            DialogDriver.Run(() => f.createlinesegmentnew(P("x")), P("segnew.kml"));
            Assert.Equal(new[] { "A1到A2", "A2到A3" }, Names(Kml(P("segnew.kml"))));
            Assert.True(C<Button>("button4").Enabled);
            C<RadioButton>("InSameRowradioButton2").Checked = true;
            Pick("LongitudeColumncomboBox2", 6);
            Pick("LatitudeColumncomboBox2", 7);
            // In same-row mode each row gives one segment, so entry 2 comes from row A3:
            // 120.5,30.5 to 120.6,30.6.
            f.createlinesegment(P("rows.kml"));
            Assert.Equal("120.5,30.5,0 120.6,30.6,0", Coords(Kml(P("rows.kml")))[2]);
            Assert.Equal(3, Names(Fragment(f.createlinesegmentnewreturn())).Count);
            f.creatline(P("line.kml"));
            Assert.Single(Names(Kml(P("line.kml"))));

            C<RadioButton>("radioButton1isinsamexls").Checked = true;
            LineColumns();
            Tick("IconInnerTextColumns", 0);
            DialogDriver.Run(() => f.createlinesegmentnew(P("x.kml")), P("new.kml"));
            var descriptions = Kml(P("new.kml")).Descendants(K + "description").Select(d => d.ToString()).ToList();
            for (int i = 0; i < 3; i++) Assert.Contains("名称:A" + (i + 1), descriptions[i]); // each line describes its own row
            Advertised(Kml(P("new.kml")));
            Assert.Equal(3, Names(Fragment(f.createlinesegmentnewreturn())).Count);
        }

        /// <summary>
        /// Maps the outline colour to column 3, the width to column 4, the fill to column 3 and the
        /// altitude to column 9.
        /// </summary>
        void PolygonColumns()
        {
            Pick("comboBox3PolygonOutColor", 3);
            Pick("comboBox5PolyonLineWidth", 4);
            Pick("comboBox6PolorFillColor", 3);
            Pick("comboBox4PolygonAltitude", 9);
        }

        [Fact]
        public void Button18AndCreatepolygonWritePolygonsFromTheCoordinateColumn()
        {
            Open();
            C<RadioButton>("radioButton1isinsamexls").Checked = true;
            Pick("comboBox1LonLatarray", 8);
            PolygonColumns();
            Run("button18", P("poly.kml"));
            XDocument poly = Kml(P("poly.kml"));
            Assert.Equal(new[] { "A1", "A2", "A3" }, Names(poly));
            Assert.Equal(Rows()[1][8], Coords(poly)[1]);
            Assert.Equal("ff0000f2", StyleOf(poly, "polygonstyle1", "PolyStyle"));
            Advertised(poly);
            DialogDriver.Run(() => f.createpolygon(P("x")), P("poly2.kml"));
            Assert.Equal(Names(poly), Names(Kml(P("poly2.kml"))));
            Advertised(Kml(P("poly2.kml")));
            // Only names starting with A are counted, which matches the three row placemarks.
            Assert.Equal(3, Names(Fragment(f.createpolygonreturn())).Count(n => n.StartsWith("A")));
        }

        [Fact]
        public void TrialOverStopsPolygonsAndUnregisteredCopyKeepsTheAdvertisement()
        {
            // Thirty earlier uses put this start past the trial.
            Open(30);
            Assert.Contains("试用次数已到！您是否需要注册？", loadTexts);
            Assert.Equal(new[] { "限止使用此功能,注册后才能使用" }, Run("button18"));
            Assert.Equal(new[] { "限止使用此功能,注册后才能使用" }, DialogDriver.Run(() => f.createpolygon(P("p.kml"))));
            // Ticking the box brings up the refusal twice and leaves it unticked.
            Assert.Equal(new[] { "无法去除广告，只有注册版本才能生成不带广告的kml文件", "无法去除广告，只有注册版本才能生成不带广告的kml文件" }, DialogDriver.Run(() => C<CheckBox>("checkBox1").Checked = true));
            Assert.False(C<CheckBox>("checkBox1").Checked);
            // Nothing but the input workbook was written, so every refused feature created no
            // file.
            Assert.Equal(new[] { "data.xls" }, Directory.GetFiles(dir).Select(Path.GetFileName));
        }

        [Fact]
        public void Button19WritesSectorsWithRowStylesOrTheSharedColourButtonStyle()
        {
            Open();
            C<CheckBox>("checkBox5基站扇区").Checked = true;
            // Radius, height, direction and half-power angle come from columns 10 to 13.
            Pick("comboBox1半径", 10);
            Pick("comboBox2高度", 11);
            Pick("comboBox3方向角", 12);
            Pick("comboBox4半功率角", 13);
            PolygonColumns();
            Run("button19", P("sec.kml"));
            XDocument sec = Kml(P("sec.kml"));
            Assert.Equal(new[] { "A1", "A2", "A3" }, Names(sec));
            string[] ring = Coords(sec)[1].Split(' ');
            Assert.True(ring.Length > 3);
            // Row A2's ring starts at its own point, and every vertex carries its height of 35 (25
            // + 5 × 2).
            Assert.Equal("120.3,30.3,35", ring[0]);
            Assert.Equal(ring[0], ring.Last());
            Assert.All(ring, c => Assert.EndsWith(",35", c));
            Assert.Equal("ff0000f2", StyleOf(sec, "polygonstyle1", "PolyStyle"));
            Advertised(sec);

            C<CheckBox>("ShareIconCheckedBox").Checked = true;
            Run("pfillcolorbutton20", "#00FF00");
            Run("outerlinecolorbutton21", "#0000FF");
            Run("button19", P("share.kml"));
            XDocument share = Kml(P("share.kml"));
            // KML colours run alpha, blue, green, red. Green #00FF00 therefore becomes ff00ff00,
            // and blue #0000FF becomes ffff0000.
            Assert.Equal("ff00ff00", StyleOf(share, "polygonstyleshare", "PolyStyle"));
            Assert.Equal("ffff0000", StyleOf(share, "polygonstyleshare", "LineStyle").Substring(0, 8));
        }

        [Fact]
        public void Button16ConvertsEveryXlsUnderTheFolderWithBridgesAndARunningCount()
        {
            Start();
            string batch = P("batch"), sub = Path.Combine(batch, "sub");
            Directory.CreateDirectory(sub);
            // Row A1 of a.xls names b as its target through column 14. b.xls, in the subfolder, is
            // shifted one degree east.
            Run("button17", Xls(Path.Combine(batch, "a.xls"), ("s", Rows(0, "b"))));
            Xls(Path.Combine(sub, "b.xls"), ("s", Rows(1)));
            Pick("LongitudeColumncomboBox1", 1);
            Pick("LatitudeColumncomboBox1", 2);
            Pick("targetexcelnamecomboBox1", 14);
            Tick("IconNameColumns", 0);
            foreach (string c in new[] { "isconnectotherline", "checkBox2", "checkBox3", "checkBox4" }) C<CheckBox>(c).Checked = true;
            Run("button16", batch);
            // Afterwards the button's text shows how many workbooks were converted.
            Assert.Equal("2", C<Button>("button16").Text);
            foreach (string d in new[] { batch, sub })
                foreach (string n in new[] { ".kml", "线段.kml", "线条.kml" })
                    Kml(Path.Combine(d, (d == batch ? "a" : "b") + n));
            Assert.Equal(new[] { "A1", "A2", "A3" }, Names(Kml(Path.Combine(sub, "b.kml"))));
            // The bridge joins A1 of a (120.1,30.1) to A1 of b (121.1,30.1).
            Assert.Equal("120.1,30.1,0 121.1,30.1,0", Coords(Kml(Path.Combine(sub, "bridage0.kml"))).Single());
        }

        [Fact]
        public void SettingsIniRoundTripIconPickerAboutAndCheckButtons()
        {
            Open();
            Tick("IconNameColumns", 2);
            C<TextBox>("textBox6").Text = "3";
            C<NumericUpDown>("LineHightNumbericUpdown").Value = 12;
            Run("NormalLineColorButton8", "#0000FF");
            // Saved as set, the file comes out as set.ini; the steps that follow change every
            // saved value before reloading.
            Run("button6", P("set"));
            Pick("LongitudeColumncomboBox1", 0);
            C<TextBox>("textBox6").Text = "9";
            C<NumericUpDown>("LineHightNumbericUpdown").Value = 1;
            Run("button11"); // invert: 0 and 2 unchecked, the rest checked
            Run("button11");
            // Inverting twice returns to the saved selection of items 0 and 2.
            Assert.Equal(new[] { 0, 2 }, C<CheckedListBox>("IconNameColumns").CheckedIndices.Cast<int>());
            C<CheckedListBox>("IconNameColumns").SetItemChecked(0, false);
            C<Button>("NormalLineColorButton8").BackColor = Color.Red;
            // Loading set.ini has to restore the combo box, the text box, the height, the ticks
            // and the button colour changed above.
            Run("button7", P("set.ini"));
            Assert.Equal(1, C<ComboBox>("LongitudeColumncomboBox1").SelectedIndex);
            Assert.Equal("3", C<TextBox>("textBox6").Text);
            Assert.Equal(12, C<NumericUpDown>("LineHightNumbericUpdown").Value);
            Assert.Equal(new[] { 0, 2 }, C<CheckedListBox>("IconNameColumns").CheckedIndices.Cast<int>());
            Assert.Equal(Color.Blue.ToArgb(), C<Button>("NormalLineColorButton8").BackColor.ToArgb());

            foreach (var (list, all, invert) in new[] { ("IconNameColumns", "button10", "button11"), ("IconInnerTextColumns", "button13", "button12"), ("IconInnerImageColumns", "button15", "button14") })
            {
                Run(all);
                // Select-all ticks every header including the appended column, and invert then
                // clears them all.
                Assert.Equal(Head.Length + 1, C<CheckedListBox>(list).CheckedItems.Count);
                Run(invert);
                Assert.Empty(C<CheckedListBox>(list).CheckedItems);
            }

            foreach (var (button, icon) in new[] { ("NormalIcon", "pushpin/red-pushpin.png"), ("HiglightIcon", "pushpin/ylw-pushpin.png") })
            {
                Run(button);
                // The button stays disabled while the icon picker is open, and picking an icon
                // enables it again and sets its image tag.
                Assert.False(C<Button>(button).Enabled);
                Application.OpenForms.OfType<KMLPOINTDIALOG.图标配制>().Single().Pick(icon);
                Assert.True(C<Button>(button).Enabled);
                Assert.Equal("http://maps.google.com/mapfiles/kml/" + icon, C<Button>(button).BackgroundImage.Tag);
            }

            Run("button1");
            Assert.Single(Application.OpenForms.OfType<KML处理专家.关于>());
        }

        [Fact]
        public void CreatModelButtonWritesModelPlacemarksFromTheModelFolder()
        {
            Open();
            string models = P("models");
            Directory.CreateDirectory(models);
            // Empty files named after column 15's values stand in for the models the rows refer
            // to.
            for (int i = 1; i <= 3; i++) File.WriteAllText(Path.Combine(models, i + ".dae"), "");
            Run("button8", models);
            Assert.Equal(models, C<TextBox>("ModelSourceFoldertextBox2").Text);
            Pick("ModelColumnscomboBox1", 15);
            foreach (string run in new[] { "model.kml", "again.kml" })
            {
                // Each run is clicked and then pumped until the save-dialog path exists and the
                // button is enabled again. Running twice shows that a second run gives the same
                // result.
                DialogDriver.Run(() => { C<Button>("CreatModelButton").PerformClick(); Pump(() => File.Exists(P(run)) && C<Button>("CreatModelButton").Enabled); }, P(run));
                XDocument model = XDocument.Load(P(run));
                Assert.Equal(new[] { "A1模型", "A2模型", "A3模型" }, model.Descendants().Where(e => e.Name.LocalName == "Placemark").Select(p => p.Elements().First(e => e.Name.LocalName == "name").Value));
                // The hrefs are the model files' full paths in sorted order, one per row.
                Assert.Equal(Directory.GetFiles(models).OrderBy(m => m), model.Descendants().Where(e => e.Name.LocalName == "href").Select(h => h.Value));
            }
            C<TextBox>("textBox6").Text = ""; // no start row: the run reports it and the program goes on
            C<Button>("CreatModelButton").Enabled = false; // clicked through its handler, so Pump waits until the run enables it again
            // A disabled button ignores PerformClick, so the handler is invoked through
            // reflection.
            var click = typeof(Form1).GetMethod("CreatModelButton_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Exactly one message is expected before the run enables the button again.
            Assert.Single(DialogDriver.Run(() => { click.Invoke(f, new object[] { null, EventArgs.Empty }); Pump(() => C<Button>("CreatModelButton").Enabled); }));
        }
    }
}
