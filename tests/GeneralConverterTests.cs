/*
 * Drives the converter form Form1 end to end under xUnit, through its own buttons and checkboxes,
 * while DialogDriver answers the message, file, folder and colour dialogs in the order they open.
 * Each test starts the form with the trial counter in the registry removed or preset, then loads
 * generated .xls or plain .csv sheets through the open button. It picks columns in the combo and
 * checked-list boxes, which the loaded sheet's headers fill, so Open has to come before any Pick
 * or Tick. Outputs go to a per-test temp folder and are parsed as KML, or read out of KMZ zips,
 * and checked. Every form started through Start is kept so Dispose can close it before the folder
 * is deleted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Ionic.Zip;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using Xunit;
using EXCEL转KML高级模式通用版本;

namespace Tests
{
    /// <summary>Program A (the general converter), driven through its own buttons and dialogs.</summary>
    public class GeneralConverterTests : IDisposable
    {
        /// <summary>
        /// Full registry path of the key whose cs value Start presets; the form counts its starts
        /// there, so after a start that reports 1 the value reads 2.
        /// </summary>
        const string Counter = @"HKEY_LOCAL_MACHINE\SOFTWARE\yanxianluqugaochen";
        /// <summary>
        /// KML 2.2 namespace, which every element lookup below joins, since the generated files put
        /// their elements in it.
        /// </summary>
        static readonly XNamespace k = "http://www.opengis.net/kml/2.2";
        /// <summary>
        /// A fresh folder per test instance, so a test starts with no files in it; the check in the
        /// points test that no *.km? file was written depends on that.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "gc" + Guid.NewGuid().ToString("N").Substring(0, 8));
        readonly List<Form> forms = new List<Form>();

        public GeneralConverterTests() { Directory.CreateDirectory(dir); }

        /// <summary>
        /// Forms a test already closed are disposed and skipped; deleting recursively also removes
        /// subfolders made by tests, such as sub, xls and models.
        /// </summary>
        public void Dispose()
        {
            foreach (Form f in forms) if (!f.IsDisposed) f.Close();
            Directory.Delete(dir, true);
        }

        /// <summary>Starts the form as on a new install, or after <paramref name="uses"/> earlier starts.</summary>
        Form1 Start(int uses, out List<string> texts, params string[] answers)
        {
            // Deleting the whole tree (false: no error when absent) makes the start look like a
            // new install; with uses at 0 nothing is written back, so the form finds no value.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\yanxianluqugaochen", false);
            // For example, uses 30 stores cs = 30, the count at which the trial test sees the
            // limit reached.
            if (uses > 0) Registry.SetValue(Counter, "cs", uses);
            // The answers go to the dialogs shown while Load runs, such as the start-count
            // message.
            Form1 f = DialogDriver.StartForm<Form1>(out texts, answers);
            forms.Add(f);
            // Set only after StartForm returns, so both file dialogs open in the test folder
            // without changing what Load did.
            f.openFileDialog1.InitialDirectory = f.saveFileDialog1.InitialDirectory = dir;
            return f;
        }

        /// <summary>
        /// A new install with a single OK for the start-count message; the trial test checks that
        /// this message is the only one shown.
        /// </summary>
        Form1 Start() => Start(0, out _, "OK");

        /// <summary>
        /// Writes an .xls under dir with one sheet per tuple, in the order given. Each row string
        /// is split on ';' into cells, so "A;120.1;30.1" gives three cells, and empty pieces such
        /// as those in "D;;;120.45;30.45;" still make empty cells. All values, numbers included,
        /// are stored as text.
        /// </summary>
        string Xls(string name, params (string sheet, string[] rows)[] sheets)
        {
            HSSFWorkbook wb = new HSSFWorkbook();
            foreach (var s in sheets)
            {
                var sh = wb.CreateSheet(s.sheet);
                for (int r = 0; r < s.rows.Length; r++)
                {
                    string[] cells = s.rows[r].Split(';');
                    var row = sh.CreateRow(r);
                    for (int c = 0; c < cells.Length; c++) row.CreateCell(c).SetCellValue(cells[c]);
                }
            }
            string path = Path.Combine(dir, name);
            using (FileStream fs = File.Create(path)) wb.Write(fs);
            return path;
        }

        /// <summary>
        /// The full output path is the only answer, for the button's save dialog; DialogDriver
        /// accepts any later dialog with OK, and the caller parses the path returned.
        /// </summary>
        string Save(Button button, string name)
        {
            string path = Path.Combine(dir, name);
            DialogDriver.Run(() => Click(button), path);
            return path;
        }

        /// <summary>Brings the button's tab to the front, as a user would, and clicks it.</summary>
        static void Click(Button b)
        {
            // Selects every enclosing TabPage from the innermost outwards, so a button on a nested
            // tab has all of its tabs brought to the front.
            for (Control c = b; c != null; c = c.Parent) if (c is TabPage p) ((TabControl)p.Parent).SelectedTab = p;
            b.PerformClick();
        }

        /// <summary>
        /// button17 opens the file dialog, and the file path is typed into it as the answer.
        /// </summary>
        static void Open(Form1 f, string file) => DialogDriver.Run(() => Click(f.button17), file);
        /// <summary>
        /// IndexOf gives -1 for a header the box doesn't hold, which clears the selection rather
        /// than failing; picking 无 this way resets a column.
        /// </summary>
        static void Pick(ComboBox c, string header) => c.SelectedIndex = c.Items.IndexOf(header);
        /// <summary>
        /// A header missing from the list gives index -1, which SetItemChecked rejects with an
        /// exception.
        /// </summary>
        static void Tick(CheckedListBox l, string header) => l.SetItemChecked(l.Items.IndexOf(header), true);
        /// <summary>
        /// Searches all nested controls, for boxes that are not exposed as fields; index 0 throws
        /// if no control has that name.
        /// </summary>
        static T Find<T>(Form f, string name) where T : Control => (T)f.Controls.Find(name, true)[0];

        /// <summary>Parses the KML and checks that every styleUrl names an id in the file.</summary>
        static XDocument Kml(string path)
        {
            XDocument doc = XDocument.Load(path);
            // Ids are taken from every element, not only Style, so a styleUrl naming a StyleMap
            // also passes; the leading '#' of each reference is trimmed before the lookup.
            var ids = doc.Descendants().Where(e => e.Attribute("id") != null).Select(e => e.Attribute("id").Value).ToList();
            foreach (XElement u in doc.Descendants(k + "styleUrl")) Assert.Contains(u.Value.TrimStart('#'), ids);
            return doc;
        }

        static List<XElement> Placemarks(XDocument doc) => doc.Descendants(k + "Placemark").ToList();
        static string[] Names(XDocument doc) => Placemarks(doc).Select(p => (string)p.Element(k + "name")).ToArray();
        /// <summary>
        /// Reads only the first coordinates element under e, dropping empty pieces, so
        /// "120.1,30.1,0 120.2,30.2,0" followed by a newline gives two tuples.
        /// </summary>
        static string[] Tuples(XElement e) => e.Descendants(k + "coordinates").First().Value.Split(new[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        /// <summary>
        /// A tuple is "lng,lat[,alt]", parsed with the invariant culture; "120.1,30.1,0" gives
        /// {120.1, 30.1, 0}.
        /// </summary>
        static double[] Point(string tuple) => tuple.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();

        [Fact]
        public void TrialCountsStartsAndLimitsFeaturesAfter30()
        {
            Form1 f = Start(0, out var texts, "OK");
            Assert.Equal("您已经使用了0次！", texts.Single()); // Mono reads a missing key as the default
            Assert.True(f.Visible);
            f.Close();
            // Started directly rather than through Start, so the counter left by the first start
            // stays; this start reports 1 and leaves 2.
            forms.Add(f = DialogDriver.StartForm<Form1>(out texts, "OK"));
            Assert.Equal("您已经使用了1次！", texts.Single());
            Assert.Equal(2, Registry.GetValue(Counter, "cs", 0));
            f.Close();

            // From 30 earlier starts: OK to the count message, No to the registration prompt, and
            // OK to the message that follows, which begins with 很抱歉.
            f = Start(30, out texts, "OK", "No", "OK");
            Assert.Equal(new[] { "您已经使用了30次！", "试用次数已到！您是否需要注册？" }, texts.Take(2));
            Assert.StartsWith("很抱歉", texts[2]);
            // Once the limit is reached the start is not counted, so the value stays at 30.
            Assert.Equal(30, Registry.GetValue(Counter, "cs", 0));
            Assert.Equal(new[] { "限止使用此功能,注册后才能使用" }, DialogDriver.Run(() => Click(f.button4)));
            foreach (string name in new[] { "checkBox5DMS", "PTKcheckBox5", "RTKcheckBox5", "checkBox1" })
            {
                CheckBox box = Find<CheckBox>(f, name);
                // Setting Checked runs the box's handler, which shows the refusal and unchecks the
                // box; Distinct lets the same message appear more than once, but no other message.
                var seen = DialogDriver.Run(() => box.Checked = true);
                Assert.Equal(name == "checkBox1" ? "无法去除广告，只有注册版本才能生成不带广告的kml文件" : "限止使用此功能,注册后才能使用", seen.Distinct().Single());
                Assert.False(box.Checked);
            }
        }

        [Fact]
        public void RegistrationDialogRefusesAWrongCode()
        {
            var f2 = new photo2kml.Form2();
            forms.Add(f2);
            f2.Show();
            // A 24-character code the dialog must refuse.
            f2.textBox2.Text = "0123456789ABCDEF01234567";
            Assert.Equal(new[] { "注册码错误！" }, DialogDriver.Run(() => Click(f2.button1)));
            // The refused code leaves no subkey under the key that SoftReg.RegKey() returns, and
            // the dialog stays open.
            Assert.Empty(photo2kml.SoftReg.RegKey().GetSubKeyNames());
            Assert.True(f2.Visible);
        }

        [Fact]
        public void OpensXlsSheetsAndCsvIntoGridAndPickers()
        {
            Form1 f = Start();
            // listBox1 lists the sheet names in workbook order, and the grid shows the first
            // sheet: two data rows, with the header row used as column names.
            Open(f, Xls("two.xls", ("站点", new[] { "名称;经度;纬度", "A;120.1;30.1", "B;120.2;30.2" }), ("第二页", new[] { "名称;经度;纬度", "C;121;31" })));
            Assert.Equal(new[] { "站点", "第二页" }, f.listBox1.Items.Cast<string>());
            Assert.Equal(2, ((System.Data.DataTable)f.dataGridView1.DataSource).Rows.Count);
            foreach (ComboBox c in new[] { f.LongitudeColumncomboBox1, f.NormalLineColorcomboBox13, f.comboBox1LonLatarray, f.comboBox2PolygonOuter, f.comboBox1半径, f.ModelColumnscomboBox1 })
            {
                // Each picker gets the sheet's headers with 无 appended last, and starts on 无.
                Assert.Equal(new[] { "名称", "经度", "纬度", "无" }, c.Items.Cast<string>());
                Assert.Equal("无", c.Text);
            }
            Assert.Equal(4, f.IconNameColumns.Items.Count);
            f.listBox1.SelectedIndex = 1;
            // OnDoubleClick is protected, so it is invoked by reflection to raise DoubleClick; the
            // handler loads the selected sheet, here 第二页 with its row C.
            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(f.listBox1, new object[] { EventArgs.Empty });
            Assert.Equal("C", f.dataGridView1[0, 0].Value);
            // A workbook opened by path: its own second sheet is read on double-click.
            f.openxlsbuttonclic(Xls("path.xls", ("一", new[] { "名称", "D" }), ("二", new[] { "名称", "E" })));
            f.listBox1.SelectedIndex = 1;
            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(f.listBox1, new object[] { EventArgs.Empty });
            Assert.Equal("E", f.dataGridView1[0, 0].Value);

            string csv = Path.Combine(dir, "a.csv");
            // CSV with bare \n line endings and a fourth header, 高, which then appears as an extra
            // picker item before 无.
            File.WriteAllText(csv, "名称,经度,纬度,高\nX,1,2,3\nY,4,5,6\n");
            Open(f, csv);
            Assert.Equal("Y", f.dataGridView1[0, 1].Value);
            Assert.Equal(new[] { "名称", "经度", "纬度", "高", "无" }, f.LatitudeColumncomboBox2.Items.Cast<string>());
            // The upper-case .XLS extension is still read as a workbook.
            Open(f, Xls("UP.XLS", ("u", new[] { "名称;经度", "U;1" })));
            Assert.Equal("U", f.dataGridView1[0, 0].Value);
        }

        [Fact]
        public void PointsWithStylesPicturesAndCoordinateForms()
        {
            // Three bytes are enough: only the picture's path and name reach the KML, and its
            // bytes are copied into the KMZ entry.
            string pic = Path.Combine(dir, "pic.jpg");
            File.WriteAllBytes(pic, new byte[] { 1, 2, 3 });
            Form1 f = Start();
            Open(f, Xls("p.xls", ("点", new[] {
                "名称;经度;纬度;说明;图片;经度DMS;纬度DMS;经度PTK;纬度PTK;经度RTK;纬度RTK",
                "P1;120.1;30.1;first;" + pic + ";120°30′15″;30°15′0″;120:30:15E;30:15:0N;120.301500;30.150000",
                "P&2;120.2;30.2;second;" + pic + ";120°30′15″;30°15′0″;120:30:15E;30:15:0N;120.301500;30.150000" })));
            // Longitude left at 无: the message, and no file dialog or file.
            Assert.Equal(new[] { "开什么完笑，地球这么大，经度都没有怎么定位,请设置经度及纬度所在列，其它可根据需要转换的情况设置！" }, DialogDriver.Run(() => Click(f.button3)));
            // The *.km? pattern matches both .kml and .kmz, so neither file was written after the
            // refusal.
            Assert.Empty(Directory.GetFiles(dir, "*.km?"));

            Pick(f.LongitudeColumncomboBox1, "经度");
            Pick(f.LatitudeColumncomboBox1, "纬度");
            // Ticked name columns become labels, text columns become description text, and image
            // columns become an img tag.
            Tick(f.IconNameColumns, "名称");
            Tick(f.IconInnerTextColumns, "说明");
            Tick(f.IconInnerImageColumns, "图片");
            // Clicking NormalIcon opens the icon picker and disables the button while the picker
            // is open; Pick chooses a picture by its path under 图标.
            Click(f.NormalIcon);
            Assert.False(f.NormalIcon.Enabled);
            // Single also proves there is only one picker open, so the one opened for the normal
            // icon closed after its Pick.
            Application.OpenForms.OfType<KMLPOINTDIALOG.图标配制>().Single().Pick("pushpin/red-pushpin.png");
            Click(f.HiglightIcon);
            Application.OpenForms.OfType<KMLPOINTDIALOG.图标配制>().Single().Pick("pushpin/ylw-pushpin.png");
            Assert.True(f.NormalIcon.Enabled);
            DialogDriver.Run(() => Click(f.NormalIconColorButton8), "#FF0000");
            f.ShareIconCheckedBox.Checked = true;
            f.HighlightModeCheckedBox.Checked = true;

            // Besides shared.kml, a shared.kmz is written beside it; it is opened below.
            XDocument doc = Kml(Save(f.button3, "shared.kml"));
            // The & in P&2 survives the XML escaping and comes back unchanged.
            Assert.Equal(new[] { "P1", "P&2" }, Names(doc));
            // With a shared style every placemark refers to #ABC, whose normal and highlight
            // styles have the ids ABC_normal and ABC_highlight.
            Assert.All(doc.Descendants(k + "Placemark").Elements(k + "styleUrl"), u => Assert.Equal("#ABC", u.Value));
            // Coordinates go out as given, with no altitude appended.
            Assert.Equal("120.1,30.1", Tuples(Placemarks(doc)[0]).Single());
            XElement normal = doc.Descendants(k + "Style").Single(s => (string)s.Attribute("id") == "ABC_normal");
            // KML colours are ordered aabbggrr, so the chosen #FF0000 becomes ff0000ff.
            Assert.Equal("ff0000ff", normal.Element(k + "IconStyle").Element(k + "color").Value);
            Assert.Equal("http://maps.google.com/mapfiles/kml/pushpin/red-pushpin.png", normal.Descendants(k + "href").Single().Value);
            Assert.EndsWith("ylw-pushpin.png", doc.Descendants(k + "Style").Single(s => (string)s.Attribute("id") == "ABC_highlight").Descendants(k + "href").Single().Value);
            string description = Placemarks(doc)[0].Element(k + "description").Value;
            Assert.Contains("说明:first", description);
            // The plain KML links the picture by its full path; inside the KMZ the copy is stored
            // at files/pic.jpg and linked as ./files/pic.jpg.
            Assert.Contains("<img src=\"" + pic, description);
            using (ZipFile z = ZipFile.Read(Path.Combine(dir, "shared.kmz")))
            {
                // Both the picture and the KML sit under files/ in the archive.
                Assert.Equal(new[] { "files/pic.jpg", "files/shared.kml" }, z.Entries.Select(e => e.FileName).OrderBy(n => n));
                var inner = new MemoryStream();
                z["files/shared.kml"].Extract(inner);
                // The entry is decoded as UTF-8 into memory and parsed without writing it to disk.
                XDocument kmz = XDocument.Parse(System.Text.Encoding.UTF8.GetString(inner.ToArray()));
                Assert.All(kmz.Descendants(k + "description"), d => Assert.Contains("./files/pic.jpg", d.Value));
            }

            // Per-point styles, with and without the highlight pair.
            f.ShareIconCheckedBox.Checked = false;
            doc = Kml(Save(f.button3, "each.kml"));
            // Without sharing, each placemark's style id is its name followed by 号塔, and highlight
            // mode adds one StyleMap per placemark, two here.
            Assert.Equal("#P&2号塔", Placemarks(doc)[1].Element(k + "styleUrl").Value);
            Assert.Equal(2, doc.Descendants(k + "StyleMap").Count());
            f.HighlightModeCheckedBox.Checked = false;
            doc = Kml(Save(f.button3, "plain.kml"));
            // Without highlight mode the placemark points straight at a style whose id ends in 正常;
            // the label scale at 无 writes 1.
            Assert.Equal("#P1号塔正常", Placemarks(doc)[0].Element(k + "styleUrl").Value);
            Assert.All(doc.Descendants(k + "LabelStyle"), l => Assert.Equal("1", l.Element(k + "scale").Value));
            // createpointreturn takes the same "无" styles from the form.
            XElement part = XElement.Parse("<Document xmlns=\"" + k + "\">" + f.createpointreturn() + "</Document>");
            Assert.Equal(doc.Descendants(k + "Style").Select(s => s.ToString()), part.Elements(k + "Style").Select(s => s.ToString()));
            Assert.Equal(Placemarks(doc).Select(p => p.ToString()), part.Elements(k + "Placemark").Select(p => p.ToString()));
            Pick(f.NormalLabelScalcomboBox3, "纬度");
            // With the scale read from the 纬度 column, each label's scale is its row's latitude:
            // the last LabelStyle gives P&2's 30.2.
            Assert.Equal("30.2", Kml(Save(f.button3, "labels.kml")).Descendants(k + "LabelStyle").Last().Element(k + "scale").Value);
            Pick(f.NormalLabelScalcomboBox3, "无");
            Assert.Empty(doc.Descendants(k + "StyleMap"));

            // Each form encodes 120°30′15″ E and 30°15′0″ N (RTK as ddd.mmss, such as 120.301500),
            // so 120 + 30/60 + 15/3600 = 120.5041667 and 30 + 15/60 = 30.25.
            foreach (string form in new[] { "DMS", "PTK", "RTK" })
            {
                // The DMS box's name follows a different pattern from the PTK and RTK boxes.
                CheckBox box = Find<CheckBox>(f, form == "DMS" ? "checkBox5DMS" : form + "checkBox5");
                box.Checked = true;
                Pick(f.LongitudeColumncomboBox1, "经度" + form);
                Pick(f.LatitudeColumncomboBox1, "纬度" + form);
                string tuple = Tuples(Placemarks(Kml(Save(f.button3, form + ".kml")))[1]).Single();
                // The same converted tuple also appears in createpointreturn's output, so both
                // paths convert alike.
                Assert.Contains("<coordinates>" + tuple + "</coordinates>", f.createpointreturn());
                double[] pt = Point(tuple);
                Assert.Equal(120.5041667, pt[0], 6);
                Assert.Equal(30.25, pt[1], 6);
                // Unchecked so that the next form's box is the only one on.
                box.Checked = false;
            }
        }

        [Fact]
        public void LineSegmentsInEachModeAndOneLine()
        {
            Form1 f = Start();
            // A to C have both start and end points, D has no start and E has no end; only A and B
            // have tuples in the 坐标 column.
            Open(f, Xls("l.xls", ("线", new[] { "名称;经度;纬度;终经度;终纬度;坐标",
                "A;120.1;30.1;120.15;30.15;120.1,30.1,0 120.2,30.2,0", "B;120.2;30.2;120.25;30.25;121,0.5,0 121.1,0.6,0", "C;120.3;30.3;120.35;30.35;",
                "D;;;120.45;30.45;", "E;120.5;30.5;;;" })));
            Pick(f.LongitudeColumncomboBox1, "经度");
            Pick(f.LatitudeColumncomboBox1, "纬度");
            Pick(f.LongitudeColumncomboBox2, "终经度");
            Pick(f.LatitudeColumncomboBox2, "终纬度");
            Pick(f.comboBox1LonLatarray, "坐标");
            Tick(f.IconNameColumns, "名称");
            Tick(f.IconInnerTextColumns, "名称");
            Tick(f.IconInnerTextColumns, "纬度");
            string Text(XDocument d, int i) => Placemarks(d)[i].Element(k + "description").Value;
            // createlinesegmentnew writes the file it is given; createlinesegmentnewreturn returns the placemarks' names.
            XDocument New(string name) { f.createlinesegmentnew(Path.Combine(dir, name)); return Kml(Path.Combine(dir, name + ".kml")); }
            // Wrapped in a KML-namespaced Document to parse, as done for createpointreturn.
            string[] Returned() => Names(XDocument.Parse("<Document xmlns=\"" + k + "\">" + f.createlinesegmentnewreturn() + "</Document>"));
            // #00FF00 appears as ff00ff00 in the lineshare_normal style (aabbggrr).
            DialogDriver.Run(() => Click(f.NormalLineColorButton8), "#00FF00");

            // Rows with a blank start or end point give no segment; each description holds its own row.
            foreach (Button b in new[] { f.button4, f.button20 })
            {
                XDocument doc = Kml(Save(b, b.Name + ".KML"));
                // Consecutive rows are joined, but C to D and D to E are dropped because D has no
                // start point, leaving A到B and B到C.
                Assert.Equal(new[] { "A到B", "B到C" }, Names(doc));
                // A segment runs from its first row's start point to the next row's, with altitude
                // 0.
                Assert.Equal(new[] { "120.1,30.1,0", "120.2,30.2,0" }, Tuples(Placemarks(doc)[0]));
                Assert.Equal("ff00ff00", doc.Descendants(k + "Style").Single(s => (string)s.Attribute("id") == "lineshare_normal").Descendants(k + "color").Single().Value);
                Assert.Equal("clampToGround", doc.Descendants(k + "altitudeMode").First().Value);
                // button4's description holds the ticked columns of the segment's first row after
                // the advertisement; button20's holds only the advertisement.
                Assert.Equal(f.advertisement + (b == f.button4 ? "名称:B纬度:30.2" : ""), Text(doc, 1));
            }
            Assert.Equal(new[] { "A到B", "B到C" }, Names(New("new")));
            Assert.Equal(new[] { "A到B", "B到C" }, Returned());
            // Each row becomes its own segment, from its start columns to its end columns; D and E
            // lack one end, so only A, B and C remain.
            f.InSameRowradioButton2.Checked = true;
            XDocument row = Kml(Save(f.button4, "row.kml"));
            Assert.Equal(new[] { "A", "B", "C" }, Names(row));
            Assert.Equal(new[] { "120.3,30.3,0", "120.35,30.35,0" }, Tuples(Placemarks(row)[2]));
            Assert.Equal(f.advertisement + "名称:C纬度:30.3", Text(row, 2));
            Assert.Equal(Names(row), Names(Kml(Save(f.button20, "row20.kml"))));
            Assert.Equal(Names(row), Names(New("rownew")));
            Assert.Equal(Names(row), Returned());
            // Each row's line comes from its 坐标 cell, so C with an empty cell gives none; the
            // height of 15 replaces each tuple's altitude, so 121,0.5,0 becomes 121,0.5,15.
            f.radioButton1isinsamexls.Checked = true;
            f.LineHightNumbericUpdown.Value = 15;
            XDocument list = Kml(Save(f.button4, "list.kml"));
            Assert.Equal(new[] { "A", "B" }, Names(list));
            Assert.Equal(new[] { "121,0.5,15", "121.1,0.6,15" }, Tuples(Placemarks(list)[1]));
            Assert.Equal(f.advertisement + "名称:B纬度:30.2", Text(list, 1));
            // button20 and createlinesegmentnew take the same "无" styles and altitude mode from the form as button4.
            IEnumerable<string> Looks(XDocument d) => d.Descendants(k + "Style").Concat(d.Descendants(k + "altitudeMode")).Select(e => e.ToString());
            foreach (XDocument same in new[] { Kml(Save(f.button20, "list20.kml")), New("listnew") })
            {
                Assert.Equal(Text(list, 1), Text(same, 1));
                Assert.Equal(Looks(list), Looks(same));
            }

            // One line through every row's start point in order, skipping D, which has none, at
            // the height of 15 still set.
            XDocument one = Kml(Save(f.button5, "one.kml"));
            Assert.Equal(new[] { "one" }, Names(one));
            Assert.Equal(new[] { "120.1,30.1,15", "120.2,30.2,15", "120.3,30.3,15", "120.5,30.5,15" }, Tuples(Placemarks(one)[0]));
            // The degree-minute-second forms convert coordinates, never the altitude mode.
            Find<CheckBox>(f, "checkBox5DMS").Checked = true;
            // Only the altitude mode is checked here; the decimal coordinates aren't in
            // degree-minute-second form.
            Assert.Equal("clampToGround", Kml(Save(f.button4, "dms.kml")).Descendants(k + "altitudeMode").First().Value);
        }

        [Fact]
        public void PolygonsAndBaseStationSectors()
        {
            Form1 f = Start();
            // G1 and G2 each have three rows, and only the first row of each name has a ring in
            // 坐标.
            Open(f, Xls("g.xls", ("面", new[] { "名称;经度;纬度;坐标;方向角;经度DMS;纬度DMS",
                "G1;120.0;30.0;120,30,0 120.1,30,0 120.1,30.1,0 120,30,0;0;120°0′0″;30°0′0″",
                "G1;120.1;30.0;;90;120°6′0″;30°0′0″", "G1;120.1;30.1;;180;120°6′0″;30°6′0″",
                "G2;121.0;31.0;121,31,0 121.1,31,0 121,31.1,0 121,31,0;0;121°0′0″;31°0′0″", "G2;121.1;31.0;;0;121°6′0″;31°0′0″", "G2;121.1;0.5;;0;121°6′0″;31°6′0″" })));
            Pick(f.LongitudeColumncomboBox1, "经度");
            Pick(f.LatitudeColumncomboBox1, "纬度");
            Pick(f.comboBox1LonLatarray, "坐标");
            Tick(f.IconNameColumns, "名称");
            // Every placemark of an unregistered copy carries the advertisement.
            void Ads(XDocument d) => Assert.All(Placemarks(d), p => Assert.Equal(f.advertisement, p.Element(k + "description").Value));

            // One polygon through all six rows' points, closed by repeating the first: seven
            // tuples.
            XDocument one = Kml(Save(f.button18, "one.kml"));
            string[] ring = Tuples(Placemarks(one).Single());
            Assert.Equal(7, ring.Length);
            Assert.Equal(ring[0], ring[6]);
            // Grouped by name: G1 and G2, three tuples each.
            f.InSameColumnradioButtonAndName.Checked = true;
            XDocument named = Kml(Save(f.button18, "named.kml"));
            Assert.Equal(new[] { "G1", "G2" }, Names(named));
            Assert.All(Placemarks(named), p => Assert.Equal(3, Tuples(p).Length));
            Ads(named);
            // Each polygon comes from its name's 坐标 cell, so G2's ring starts at 121,31,0.
            f.radioButton1isinsamexls.Checked = true;
            XDocument rows = Kml(Save(f.button18, "rows.kml"));
            Assert.Equal(new[] { "G1", "G2" }, Names(rows));
            Assert.Equal("121,31,0", Tuples(Placemarks(rows)[1])[0]);
            Ads(rows);

            // One wedge per site: site, 21 arc points 300 m out round the azimuth, site.
            Pick(f.comboBox3方向角, "方向角");
            // Six rows give six wedges.
            XDocument sectors = Kml(Save(f.button19, "sectors.kml"));
            Assert.Equal(6, Placemarks(sectors).Count);
            // Placemark 1 is G1's second row, at 120.1,30.0 with an azimuth of 90; the wedge
            // starts and ends at the site.
            string[] wedge = Tuples(Placemarks(sectors)[1]);
            Assert.Equal(23, wedge.Length);
            Assert.Equal("120.1,30.0,30", wedge[0]);
            Assert.Equal(wedge[0], wedge[22]);
            double[] mid = Point(wedge[11]);
            // At 90° the middle arc point lies due east: 300 m / (111195 m per degree × cos 30°) ≈
            // 0.00312°, so the longitude is about 120.10312.
            Assert.Equal(120.1 + 300 / (111195 * Math.Cos(30 * Math.PI / 180)), mid[0], 4);
            Assert.Equal(30.0, mid[1], 5);
            // Near the equator only the altitude fields change, not a latitude starting with 0.
            Assert.Equal(0.5, Point(Tuples(Placemarks(sectors)[5])[11])[1], 2);
            Ads(sectors);
            // Style combos at 无: each row's style takes the outline button, width box and fill button.
            XElement style = sectors.Descendants(k + "Style").First();
            // The leaf values are, in order, the outline colour, the width and the fill colour.
            Assert.Equal(new[] { "ffff0000", "2", "ff008000" }, style.Descendants().Where(d => !d.HasElements).Select(d => d.Value));

            // A shared style alone keeps one wedge per site.
            f.ShareIconCheckedBox.Checked = true;
            // Sharing the style alone changes neither the wedge count nor the wedges.
            Assert.Equal(6, Placemarks(Kml(Save(f.button19, "shared.kml"))).Count);
            // 基站重复 adds the 0° and 240° wedges; the fixed height replaces the row height.
            f.checkBox5基站重复.Checked = true;
            f.fixedcheckBox5.Checked = true;
            f.polygonheightnumericUpDown8.Value = 50;
            sectors = Kml(Save(f.button19, "three.kml"));
            // Three wedges per row: 6 × 3 = 18.
            Assert.Equal(18, Placemarks(sectors).Count);
            // Placemark 3, the first wedge of the site at 120.1,30.0, takes the fixed height of 50
            // as its altitude.
            Assert.Equal(50, Point(Tuples(Placemarks(sectors)[3])[11])[2]);
            Assert.Equal(0.5, Point(Tuples(Placemarks(sectors)[17])[11])[1], 2);
            // Placemarks 4 and 5 are that site's added wedges: the 0° one reaches 300/111195 ≈
            // 0.0027° north of 30, and the 240° one lies south-west of the site.
            Assert.True(Point(Tuples(Placemarks(sectors)[4])[11])[1] > 30.002);
            double[] sw = Point(Tuples(Placemarks(sectors)[5])[11]);
            Assert.True(sw[0] < 120.1 && sw[1] < 30.0);

            // The degree-minute-second branch draws the same extra wedges.
            Find<CheckBox>(f, "checkBox5DMS").Checked = true;
            Pick(f.LongitudeColumncomboBox1, "经度DMS");
            Pick(f.LatitudeColumncomboBox1, "纬度DMS");
            sectors = Kml(Save(f.button19, "dms.kml"));
            Assert.True(Point(Tuples(Placemarks(sectors)[4])[11])[1] > 30.002);
            Assert.True(Point(Tuples(Placemarks(sectors)[5])[11])[0] < 120.1);
            wedge = Tuples(Placemarks(sectors)[4]);
            // 120°6′0″ is 120.1 and 30°0′0″ is 30.0; the values are rounded to 6 places because
            // the conversion isn't exact.
            Assert.Equal(new[] { 120.1, 30.0, 30 }, Point(wedge[0]).Select(v => Math.Round(v, 6)));
            Assert.Equal(wedge[0], wedge[22]);

            // Degree-minute mode with PTK: vertices and closing point both read as PTK.
            Open(f, Xls("ptk.xls", ("p", new[] { "经;纬", "120:0:0E;30:0:0N", "120:6:0E;30:0:0N", "120:6:0E;30:6:0N" })));
            Pick(f.LongitudeColumncomboBox1, "经");
            Pick(f.LatitudeColumncomboBox1, "纬");
            // One polygon through the three rows: the third row, 120:6:0E and 30:6:0N, reads as
            // 120.1 and 30.1, and a fourth tuple closes the ring.
            Find<CheckBox>(f, "PTKcheckBox5").Checked = f.InSameColumnradioButton.Checked = true;
            ring = Tuples(Placemarks(Kml(Save(f.button18, "ptk.kml"))).Single());
            Assert.Equal(new[] { 120.1, 30.1 }, Point(ring[2]).Take(2).Select(v => Math.Round(v, 6)));
            Assert.Equal(ring[0], ring[3]);
        }

        [Fact]
        public void BatchFolderWritesEachOutputAndBridges()
        {
            Form1 f = Start();
            string sub = Directory.CreateDirectory(Path.Combine(dir, "sub")).FullName;
            // A1's 目标 cell names b, the csv in sub; the bridge joins the two files there.
            File.WriteAllText(Path.Combine(dir, "a.csv"), "名称,经度,纬度,目标\nA1,120.1,30.1,b\nA2,120.2,30.2,\n");
            File.WriteAllText(Path.Combine(sub, "b.csv"), "名称,经度,纬度,目标\nB1,121,31,\nB2,121.1,31.1,\n");
            Open(f, Path.Combine(dir, "a.csv"));
            Pick(f.LongitudeColumncomboBox1, "经度");
            Pick(f.LatitudeColumncomboBox1, "纬度");
            Pick(f.targetexcelnamecomboBox1, "目标");
            Tick(f.IconNameColumns, "名称");
            // With the four options on, the folder run writes the point, 线段 and 线条 files checked
            // below, and the bridge file.
            f.checkBox2.Checked = f.checkBox3.Checked = f.checkBox4.Checked = f.isconnectotherline.Checked = true;
            // The folder dialog is answered with dir, whose tree holds two csv files counting the
            // one in sub; the button text reads 2 afterwards.
            DialogDriver.Run(() => Click(f.button16), dir);
            Assert.Equal("2", f.button16.Text);
            XDocument points = Kml(Path.Combine(sub, "b.kml"));
            Assert.Equal(new[] { "B1", "B2" }, Names(points));
            Assert.All(points.Descendants(k + "LabelStyle"), l => Assert.Equal("1", l.Element(k + "scale").Value));
            Assert.Equal(new[] { "A1到A2" }, Names(Kml(Path.Combine(dir, "a线段.kml"))));
            Assert.Equal(2, Tuples(Placemarks(Kml(Path.Combine(sub, "b线条.kml"))).Single()).Length);
            // The bridge may land in either folder, so the whole tree is searched; it runs from A1
            // (120.1,30.1) to B1, the first row of b.csv (121,31).
            string bridge = Directory.GetFiles(dir, "bridage0.kml", SearchOption.AllDirectories).Single();
            Assert.Equal(new[] { "120.1,30.1,0", "121,31,0" }, Tuples(Placemarks(Kml(bridge)).Single()));

            string xlsdir = Directory.CreateDirectory(Path.Combine(dir, "xls")).FullName;
            File.Move(Xls("c.xls", ("c", new[] { "名称;经度;纬度;目标", "C1;122;32;", "C2;122.1;32.1;" })), Path.Combine(xlsdir, "c.xls"));
            // Called directly on a folder holding one xls, which gets c.kml beside it.
            f.searthxlstokml(xlsdir);
            Assert.Equal(new[] { "C1", "C2" }, Names(Kml(Path.Combine(xlsdir, "c.kml"))));
            f.listBox1.SelectedIndex = 0;
            // Afterwards listBox1's first entry loads c.xls's sheet into the grid.
            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(f.listBox1, new object[] { EventArgs.Empty });
            Assert.Equal("C1", f.dataGridView1[0, 0].Value);
        }

        [Fact]
        public void CheckAllAndInvertColumnLists()
        {
            Form1 f = Start();
            Open(f, Xls("c.xls", ("c", new[] { "a;b;c", "1;2;3" })));
            // Each tuple pairs a list with its check-all and invert buttons.
            var lists = new[] { (f.IconNameColumns, f.button10, f.button11), (f.IconInnerTextColumns, f.button13, f.button12), (f.IconInnerImageColumns, f.button15, f.button14) };
            foreach (var (list, all, invert) in lists)
            {
                list.SetItemChecked(0, true);
                Click(invert);
                // With the sheet's three headers the list has four items, so inverting item 0
                // alone leaves items 1, 2 and 3 checked.
                Assert.Equal(new[] { 1, 2, 3 }, list.CheckedIndices.Cast<int>());
                Click(all);
                Assert.Equal(4, list.CheckedItems.Count);
            }
        }

        [Fact]
        public void SettingsSavedToIniLoadIntoAFreshForm()
        {
            string xls = Xls("s.xls", ("s", new[] { "名称;经度;纬度", "A;1;2", "B;3;4", "C;5;6" }));
            Form1 a = Start();
            Open(a, xls);
            Pick(a.LongitudeColumncomboBox1, "经度");
            Pick(a.LatitudeColumncomboBox1, "纬度");
            Tick(a.IconNameColumns, "名称");
            Tick(a.IconInnerTextColumns, "纬度");
            Click(a.NormalIcon);
            Application.OpenForms.OfType<KMLPOINTDIALOG.图标配制>().Single().Pick("pushpin/red-pushpin.png");
            a.textBox6.Text = "3";
            a.NormalIconScale.Value = 2.5m;
            a.NormalIconColorButton8.BackColor = Color.FromArgb(255, 10, 20, 30);
            a.checkBox5基站重复.Checked = true;
            string before = File.ReadAllText(Save(a.button3, "before.kml"));
            // The answer has no extension, and the settings are written to cfg.ini, the file
            // loaded below.
            Save(a.button6, "cfg");
            Form1 b = Start();
            Open(b, xls);
            // Loaded into a second form that has the same sheet open, so the saved column names
            // match its items.
            DialogDriver.Run(() => Click(b.button7), Path.Combine(dir, "cfg.ini"));
            Assert.Equal("经度", b.LongitudeColumncomboBox1.Text);
            Assert.Equal(new[] { 2 }, b.IconInnerTextColumns.CheckedIndices.Cast<int>());
            Assert.Equal("3", b.textBox6.Text);
            Assert.Equal(2.5m, b.NormalIconScale.Value);
            Assert.Equal(a.NormalIconColorButton8.BackColor.ToArgb(), b.NormalIconColorButton8.BackColor.ToArgb());
            Assert.True(b.checkBox5基站重复.Checked);
            // The output is identical except where the file name appears in it.
            Assert.Equal(before.Replace("before", "after"), File.ReadAllText(Save(b.button3, "after.kml")));
            XDocument doc = Kml(Path.Combine(dir, "after.kml"));
            // With textBox6 at 3, rows start at the sheet's third row counting the header, so A is
            // left out.
            Assert.Equal(new[] { "B", "C" }, Names(doc));
            Assert.Equal("http://maps.google.com/mapfiles/kml/pushpin/red-pushpin.png", doc.Descendants(k + "IconStyle").First().Descendants(k + "href").Single().Value);
            // The colour 10, 20, 30 becomes ff1e140a: alpha ff, then blue 0x1e, green 0x14 and red
            // 0x0a.
            Assert.Equal("ff1e140a", doc.Descendants(k + "IconStyle").First().Element(k + "color").Value);
            Assert.True(b.Visible);
        }

        [Fact]
        public void ModelsFromFolderOrSharedModelIntoKmz()
        {
            string models = Directory.CreateDirectory(Path.Combine(dir, "models")).FullName;
            File.WriteAllText(Path.Combine(models, "m1.dae"), "<COLLADA/>");
            File.WriteAllText(Path.Combine(models, "m2.dae"), "<COLLADA/>");
            Form1 f = Start();
            Open(f, Xls("m.xls", ("m", new[] { "名称;经度;纬度;模型", "P1;120.1;30.1;m1.dae", "P2;120.2;30.2;m2.dae", "P3;120.3;30.3;" })));
            Pick(f.LongitudeColumncomboBox1, "经度");
            Pick(f.LatitudeColumncomboBox1, "纬度");
            Pick(f.ModelColumnscomboBox1, "模型");
            Tick(f.IconNameColumns, "名称");
            // The folder dialog is answered with the models folder, which fills the source box.
            DialogDriver.Run(() => Click(f.button8), models);
            Assert.Equal(models, f.ModelSourceFoldertextBox2.Text);
            Save(f.CreatModelButton, "mod.kml");
            // The file dialog picks m2.dae as the shared model.
            DialogDriver.Run(() => Click(f.button9), Path.Combine(models, "m2.dae"));
            f.ShareModelcheckBox1.Checked = true;
            Save(f.CreatModelButton, "share.kml");
            // P3 has no model: skipped per row, drawn with the shared model.
            foreach (var (name, entries, hrefs, names) in new[] { ("mod", "m1.dae m2.dae mod.kml", "m1.dae m2.dae", "P1模型 P2模型"), ("share", "m2.dae share.kml", "m2.dae m2.dae m2.dae", "P1模型 P2模型 P3模型") })
            {
                // Only the .kmz remains; no .kml is left beside it.
                Assert.False(File.Exists(Path.Combine(dir, name + ".kml")));
                using (ZipFile z = ZipFile.Read(Path.Combine(dir, name + ".kmz")))
                {
                    // Entry names are sorted and joined with spaces, so the order of zipping
                    // doesn't matter.
                    Assert.Equal(entries, string.Join(" ", z.Entries.Select(e => e.FileName).OrderBy(n => n)));
                    var kml = new MemoryStream();
                    z[name + ".kml"].Extract(kml);
                    XDocument doc = XDocument.Parse(System.Text.Encoding.UTF8.GetString(kml.ToArray()));
                    Assert.Equal(names, string.Join(" ", Names(doc)));
                    Assert.Equal(hrefs, string.Join(" ", doc.Descendants(k + "Link").Elements(k + "href").Select(h => h.Value)));
                }
            }
        }

        [Fact]
        public void AboutOpensAndClosingEndsExcel()
        {
            Form1 f = Start();
            Click(f.button1);
            Form about = Application.OpenForms.OfType<KML处理专家.关于>().Single();
            about.Close();
            string excel = Path.Combine(dir, "EXCEL");
            // A copy of /bin/sleep named EXCEL runs for 60 s, so the test passes only if closing
            // the form ends a process with that name within 5 s.
            File.Copy("/bin/sleep", excel);
            Process p = Process.Start(excel, "60");
            f.Close();
            Assert.True(p.WaitForExit(5000));
        }
    }
}
