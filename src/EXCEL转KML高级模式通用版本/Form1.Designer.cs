using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EXCEL转KML高级模式通用版本
{
    public partial class Form1
    {
        // KML文本片段，按各处拼接的先后成对闭合
        string cadathead = "<![CDATA[", cadatend = "]]></description><styleUrl>#", yyyy = "</styleUrl><Point><coordinates>", qjzbsj = "</coordinates></Point></Placemark>";
        string iconhead = "<StyleMap id=\"", iconnormalhead = "\"><Pair><key>normal</key><styleUrl>#";
        string concolor = "\"><IconStyle><color>", coniconhref = "</scale><Icon><href>", connamecolor = "</href></Icon></IconStyle><LabelStyle><color>", conplacemarkend = "</scale></LabelStyle></Style>";
        string yszj = "\"><IconStyle><Icon><href>", ysw = "</href></Icon></IconStyle></Style>";
        string lineconcolor = "\"><LineStyle><color>", lineconwidth = "</color><width>", linestyleend = "</width></LineStyle></Style>";
        string imghead = "<img src=\"", imgend = "\"/>";

        photo2kml.SoftReg sr = new photo2kml.SoftReg();
        Microsoft.Win32.RegistryKey retkey = photo2kml.SoftReg.RegKey();
        WindowsApplication1.KML转换类 km;
        ArrayList pics = new ArrayList(), modelist = new ArrayList(), DatagridViewHeadText = new ArrayList(), targetexcellist = new ArrayList();
        ArrayList xlsnametag = new ArrayList(), firstxlsname = new ArrayList(), startlon = new ArrayList(), startlat = new ArrayList(), firstlon = new ArrayList(), firstlat = new ArrayList();
        List<PointF> p = new List<PointF>();
        string yyfg, kmldata2 = "", IconSyle, plackname, filename, modelcollection, modelforlder, modelforldertemp, polygoncoordnates, temp1, temp2, coordsector, coordsector1, coordsector2;
        string NormalIconColord, NormalIconScald, NormalIconHrefd, NormalLabelColord, NormalLabelScald, HighlightIconColord, HighlightIconScaled, HighlightIconHrefd, HighlightLabelColord, HighlightLabelScaled;
        string NormalLineColord, NormalLineScaled, HighlightLineColord, HighlightLineScaled, LineHightd, LineHightModed, PolygonFillColord, PolygonOuterLineWidthd, PolygonOuterLineColord, PolygonAltituded;
        int PolygonAltitude, PolygonDescrtionColumn, PolygonFillColor, PolygonNameColumn, PolygonOuterCoordnateColumn, PolygonOuterLineColor, PolygonOuterLineWidth;
        int r, h, ang, theta, downtile, index, xlscount, columncount;
        double r_default, h_default, ang_default, theta_default;
        bool isHightlightMode, IsShareIconMode, isSameColumAndName, isShare3dModel, isXlsFileOpen, isok, is2, is3;

        public ListBox listBox1;
        public Button button1, button3, button5, button6, button7, button8, button9, button10, button11, button12, button13, button14, button15, button16, button17, button18, button19, button20, CreatModelButton;
        public Button NormalIcon, HiglightIcon, NormalIconColorButton8, NormalLabelColorbutton8, HiglightIconColorButton, HiglightLabelColorbutton, pfillcolorbutton20, outerlinecolorbutton21;
        public CheckBox checkBox1, checkBox2, checkBox3, checkBox4, checkBox5基站重复, fixedcheckBox5, isconnectotherline, HighlightModeCheckedBox, ShareIconCheckedBox, ShareModelcheckBox1;
        public RadioButton InSameColumnradioButton, InSameColumnradioButtonAndName, InSameRowradioButton2, radioButton1isinsamexls;
        public ComboBox ModelColumnscomboBox1, targetexcelnamecomboBox1, polygonHeightModecomboBox1, comboBox1PolygonName, comboBox1PolygonDes, comboBox2PolygonOuter, comboBox3PolygonOutColor, comboBox4PolygonAltitude, comboBox5PolyonLineWidth, comboBox6PolorFillColor;
        public ComboBox comboBox1半径, comboBox2高度, comboBox3方向角, comboBox4半功率角, comboBox5倾角;
        public CheckedListBox targetexcelname;
        public NumericUpDown NormalIconScale, NormalLabelScale, HiglightIconScal, HiglightLabelScal, outerlinescalenumericUpDown6, polygonheightnumericUpDown8;
        public TextBox ModelSourceFoldertextBox2, ShareModePathtextBox2, textBox2默认半径, textBox默认高度, textBox5默认方向角, textBox3默认功率角;
        public OpenFileDialog openFileDialog1;
        public ColorDialog colorDialog1;
        public FolderBrowserDialog folderBrowserDialog1;

        public Form1()
        {
            InitializeComponent();
            pointnamearray = new ArrayList();
            pointdescriptionarray = new ArrayList();
            pointpicturearray = new ArrayList();
            cr = new 读取EXCEL.creatsimplepointarray();
            km = new WindowsApplication1.KML转换类();
        }

        /// <summary>读取EXCEL文件：工作表名列入listBox1，第一张表显示在表格中</summary>
        public void GetDataFromExcelWithAppointSheetName(string file)
        {
            System.Data.DataSet ds = 读取EXCEL.ExcelReader.Read(file);
            listBox1.Items.Clear();
            foreach (System.Data.DataTable t in ds.Tables) listBox1.Items.Add(t.TableName);
            Show(ds.Tables[0]);
        }

        /// <summary>读取EXCEL文件的第sheetIndex张表到表格中</summary>
        public void GetDataFromExcelWithAppointSheetName(string file, int sheetIndex)
        {
            Show(读取EXCEL.ExcelReader.Read(file).Tables[sheetIndex]);
        }

        /// <summary>读取folder下的CSV文件file到表格中</summary>
        public void GetDataSetFromCSV(string folder, string file)
        {
            Show(读取EXCEL.ExcelReader.ReadCsv(System.IO.Path.Combine(folder, file)));
        }

        /// <summary>表格显示table；之后给table加的列（调用处加的"无"列）重新绑定后才在Mono的表格中出现</summary>
        void Show(System.Data.DataTable table)
        {
            table.Columns.CollectionChanged += delegate { dataGridView1.DataSource = null; dataGridView1.DataSource = table; };
            dataGridView1.DataSource = table;
        }

        T Add<T>(Control parent, string name, string text, string label = null) where T : Control, new()
        {
            T c = new T { Name = name, Text = text };
            if (label == null) { parent.Controls.Add(c); return c; }
            FlowLayoutPanel pair = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            pair.Controls.Add(new Label { Text = label, AutoSize = true, Margin = new Padding(3, 6, 0, 0) });
            pair.Controls.Add(c);
            parent.Controls.Add(pair);
            return c;
        }
        Button B(Control parent, string name, string text, EventHandler click)
        {
            Button b = Add<Button>(parent, name, text);
            b.AutoSize = true;
            b.Click += click;
            return b;
        }
        Button Col(Control parent, string name, string label, Color color, EventHandler click)
        {
            Button b = Add<Button>(parent, name, "", label);
            b.Size = new Size(40, 23);
            b.BackColor = color;
            b.Click += click;
            return b;
        }
        ComboBox C(Control parent, string name, string label)
        {
            ComboBox c = Add<ComboBox>(parent, name, "", label);
            c.DropDownStyle = ComboBoxStyle.DropDownList;
            c.Width = 110;
            return c;
        }
        CheckBox K(Control parent, string name, string text, EventHandler changed)
        {
            CheckBox c = Add<CheckBox>(parent, name, text);
            c.AutoSize = true;
            if (changed != null) c.CheckedChanged += changed;
            return c;
        }
        RadioButton R(Control parent, string name, string text, EventHandler changed)
        {
            RadioButton c = Add<RadioButton>(parent, name, text);
            c.AutoSize = true;
            c.CheckedChanged += changed;
            return c;
        }
        NumericUpDown N(Control parent, string name, string label, decimal value, decimal max)
        {
            NumericUpDown n = Add<NumericUpDown>(parent, name, "", label);
            n.Width = 70;
            n.DecimalPlaces = max > 100 ? 0 : 1;
            n.Maximum = max;
            n.Value = value;
            return n;
        }
        TextBox T(Control parent, string name, string label, string text, int width = 60)
        {
            TextBox t = Add<TextBox>(parent, name, text, label);
            t.Width = width;
            return t;
        }
        CheckedListBox L(Control parent, string name, string label, out FlowLayoutPanel box)
        {
            box = Add<FlowLayoutPanel>(parent, "", "");
            box.FlowDirection = FlowDirection.TopDown;
            box.AutoSize = true;
            box.Controls.Add(new Label { Text = label, AutoSize = true });
            CheckedListBox c = Add<CheckedListBox>(box, name, "");
            c.Size = new Size(150, 110);
            c.CheckOnClick = true;
            return c;
        }
        FlowLayoutPanel Page(TabControl tabs, string title)
        {
            TabPage page = new TabPage(title);
            FlowLayoutPanel f = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            page.Controls.Add(f);
            tabs.TabPages.Add(page);
            return f;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            openFileDialog1 = new OpenFileDialog();
            saveFileDialog1 = new SaveFileDialog();
            colorDialog1 = new ColorDialog();
            folderBrowserDialog1 = new FolderBrowserDialog();
            Text = "EXCEL转KML高级模式通用版本";
            ClientSize = new Size(1200, 860);
            Load += Form1_Load;
            FormClosed += Form1_FormClosed;

            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            Controls.Add(tabs);
            dataGridView1 = new DataGridView { Name = "dataGridView1", Dock = DockStyle.Top, Height = 260 };
            dataGridView1.CellContentClick += dataGridView1_CellContentClick;
            Controls.Add(dataGridView1);
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            Controls.Add(top);

            button17 = B(top, "button17", "打开表格", button17_Click);
            listBox1 = Add<ListBox>(top, "listBox1", "", "工作表");
            listBox1.Size = new Size(120, 50);
            listBox1.DoubleClick += listBox1_DoubleClick;
            textBox1 = T(top, "textBox1", "表头行", "1", 40);
            textBox6 = T(top, "textBox6", "数据起始行(表头为第1行)", "2", 40);
            checkBox5DMS = K(top, "checkBox5DMS", "度分秒", checkBox5DMS_CheckedChanged);
            PTKcheckBox5 = K(top, "PTKcheckBox5", "PTK度分秒", PTKcheckBox5_CheckedChanged);
            RTKcheckBox5 = K(top, "RTKcheckBox5", "RTK度分秒", RTKcheckBox5_CheckedChanged);
            checkBox1 = K(top, "checkBox1", "去除广告", checkBox1_CheckedChanged_1);
            InSameColumnradioButton = R(top, "InSameColumnradioButton", "同列相邻行连线", InSameColumnradioButton_CheckedChanged);
            InSameColumnradioButtonAndName = R(top, "InSameColumnradioButtonAndName", "同列且同名成面", InSameColumnradioButtonAndName_CheckedChanged);
            InSameRowradioButton2 = R(top, "InSameRowradioButton2", "同行起止点成线", InSameRowradioButton2_CheckedChanged);
            radioButton1isinsamexls = R(top, "radioButton1isinsamexls", "坐标串列", radioButton1isinsamexls_CheckedChanged);
            InSameColumnradioButton.Checked = true;
            button6 = B(top, "button6", "保存配置", button6_Click);
            button7 = B(top, "button7", "读取配置", button7_Click);
            button1 = B(top, "button1", "关于", button1_Click_1);

            FlowLayoutPanel pt = Page(tabs, "点");
            LongitudeColumncomboBox1 = C(pt, "LongitudeColumncomboBox1", "经度列");
            LatitudeColumncomboBox1 = C(pt, "LatitudeColumncomboBox1", "纬度列");
            LatitudeColumncomboBox1.SelectedIndexChanged += LatitudeColumncomboBox1_SelectedIndexChanged;
            IconNameColumns = L(pt, "IconNameColumns", "名称列", out FlowLayoutPanel box);
            button10 = B(box, "button10", "全选", button10_Click);
            button11 = B(box, "button11", "反选", button11_Click);
            IconInnerTextColumns = L(pt, "IconInnerTextColumns", "描述列", out box);
            button13 = B(box, "button13", "全选", button13_Click);
            button12 = B(box, "button12", "反选", button12_Click);
            IconInnerImageColumns = L(pt, "IconInnerImageColumns", "图片列", out box);
            button15 = B(box, "button15", "全选", button15_Click);
            button14 = B(box, "button14", "反选", button14_Click);
            NormalIcon = Add<Button>(pt, "NormalIcon", "", "正常图标");
            HiglightIcon = Add<Button>(pt, "HiglightIcon", "", "高亮图标");
            foreach (Button icon in new[] { NormalIcon, HiglightIcon }) { icon.Size = new Size(32, 32); icon.BackgroundImageLayout = ImageLayout.Zoom; }
            NormalIcon.Click += NormalIcon_Click;
            HiglightIcon.Click += HiglightIcon_Click;
            NormalIconColorButton8 = Col(pt, "NormalIconColorButton8", "图标颜色", System.Drawing.Color.White, NormalIconColorButton8_Click);
            NormalIconScale = N(pt, "NormalIconScale", "图标大小", 1, 10);
            NormalLabelColorbutton8 = Col(pt, "NormalLabelColorbutton8", "标注颜色", System.Drawing.Color.White, NormalLabelColorbutton8_Click);
            NormalLabelScale = N(pt, "NormalLabelScale", "标注大小", 1, 10);
            HiglightIconColorButton = Col(pt, "HiglightIconColorButton", "高亮图标颜色", System.Drawing.Color.Yellow, HiglightIconColorButton_Click);
            HiglightIconScal = N(pt, "HiglightIconScal", "高亮图标大小", 1.5m, 10);
            HiglightLabelColorbutton = Col(pt, "HiglightLabelColorbutton", "高亮标注颜色", System.Drawing.Color.Yellow, HiglightLabelColorbutton_Click);
            HiglightLabelScal = N(pt, "HiglightLabelScal", "高亮标注大小", 1.5m, 10);
            NormalIconColorcomboBox7 = C(pt, "NormalIconColorcomboBox7", "图标颜色列");
            NormalIconScalcomboBox6 = C(pt, "NormalIconScalcomboBox6", "图标大小列");
            NormalIconHrefcomboBox5 = C(pt, "NormalIconHrefcomboBox5", "图标地址列");
            NormalLabelColorcomboBox1 = C(pt, "NormalLabelColorcomboBox1", "标注颜色列");
            NormalLabelColorcomboBox1.SelectedIndexChanged += NormalLabelColorcomboBox1_SelectedIndexChanged;
            NormalLabelScalcomboBox3 = C(pt, "NormalLabelScalcomboBox3", "标注大小列");
            HighlightIconColorcomboBox9 = C(pt, "HighlightIconColorcomboBox9", "高亮图标颜色列");
            HighlightIconScalecomboBox8 = C(pt, "HighlightIconScalecomboBox8", "高亮图标大小列");
            HighlightIconHrefcomboBox4 = C(pt, "HighlightIconHrefcomboBox4", "高亮图标地址列");
            HighlightLabelColorcomboBox11 = C(pt, "HighlightLabelColorcomboBox11", "高亮标注颜色列");
            HighlightLabelScalecomboBox10 = C(pt, "HighlightLabelScalecomboBox10", "高亮标注大小列");
            ShareIconCheckedBox = K(pt, "ShareIconCheckedBox", "共用样式", checkBox1_CheckedChanged);
            HighlightModeCheckedBox = K(pt, "HighlightModeCheckedBox", "高亮样式", HighlightModeCheckedBox_CheckedChanged);
            button3 = B(pt, "button3", "生成点KML/KMZ", button3_Click);

            FlowLayoutPanel ln = Page(tabs, "线");
            LineModecomboBox1 = C(ln, "LineModecomboBox1", "高度模式");
            LineModecomboBox1.Items.AddRange(new object[] { "clampToGround", "relativeToGround", "absolute" });
            LineModecomboBox1.SelectedIndex = 0;
            LineHightNumbericUpdown = N(ln, "LineHightNumbericUpdown", "高度", 0, 100000);
            NormalLineColorButton8 = Col(ln, "NormalLineColorButton8", "线颜色", System.Drawing.Color.Yellow, NormalLineColorButton8_Click);
            NormalLineScalnumericUpDown6 = N(ln, "NormalLineScalnumericUpDown6", "线宽", 2, 20);
            HighLightLineColorbutton9 = Col(ln, "HighLightLineColorbutton9", "高亮线颜色", System.Drawing.Color.Red, HighLightLineColorbutton9_Click);
            HighlighLineScalnumericUpDown8 = N(ln, "HighlighLineScalnumericUpDown8", "高亮线宽", 4, 20);
            LongitudeColumncomboBox2 = C(ln, "LongitudeColumncomboBox2", "终点经度列");
            LatitudeColumncomboBox2 = C(ln, "LatitudeColumncomboBox2", "终点纬度列");
            comboBox1LonLatarray = C(ln, "comboBox1LonLatarray", "坐标串列");
            comboBoxLineHight = C(ln, "comboBoxLineHight", "高度列");
            comboBox1LineMode = C(ln, "comboBox1LineMode", "高度模式列");
            NormalLineColorcomboBox13 = C(ln, "NormalLineColorcomboBox13", "线颜色列");
            NormalLineScalecomboBox12 = C(ln, "NormalLineScalecomboBox12", "线宽列");
            HighlightLineColorcomboBox15 = C(ln, "HighlightLineColorcomboBox15", "高亮线颜色列");
            HightlightLineScalecomboBox14 = C(ln, "HightlightLineScalecomboBox14", "高亮线宽列");
            button4 = B(ln, "button4", "生成线段", button4_Click);
            button20 = B(ln, "button20", "生成线段(简单)", button20_Click);
            button5 = B(ln, "button5", "生成一条线", button5_Click);

            FlowLayoutPanel pg = Page(tabs, "面/扇区");
            polygonHeightModecomboBox1 = C(pg, "polygonHeightModecomboBox1", "高度模式");
            polygonHeightModecomboBox1.Items.AddRange(new object[] { "clampToGround", "relativeToGround", "absolute" });
            polygonHeightModecomboBox1.SelectedIndex = 1;
            outerlinecolorbutton21 = Col(pg, "outerlinecolorbutton21", "边线颜色", System.Drawing.Color.Blue, outerlinecolorbutton21_Click);
            outerlinescalenumericUpDown6 = N(pg, "outerlinescalenumericUpDown6", "边线宽", 2, 20);
            pfillcolorbutton20 = Col(pg, "pfillcolorbutton20", "填充颜色", System.Drawing.Color.Green, pfillcolorbutton20_Click);
            polygonheightnumericUpDown8 = N(pg, "polygonheightnumericUpDown8", "固定高度", 30, 100000);
            fixedcheckBox5 = K(pg, "fixedcheckBox5", "扇区用固定高度", null);
            checkBox5基站重复 = K(pg, "checkBox5基站重复", "基站重复(加0°和240°扇区)", null);
            textBox2默认半径 = T(pg, "textBox2默认半径", "默认半径(米)", "300");
            textBox默认高度 = T(pg, "textBox默认高度", "默认高度", "30");
            textBox5默认方向角 = T(pg, "textBox5默认方向角", "默认方向角", "120");
            textBox3默认功率角 = T(pg, "textBox3默认功率角", "默认半功率角", "65");
            comboBox1PolygonName = C(pg, "comboBox1PolygonName", "名称列");
            comboBox1PolygonDes = C(pg, "comboBox1PolygonDes", "描述列");
            comboBox2PolygonOuter = C(pg, "comboBox2PolygonOuter", "外边界列");
            comboBox3PolygonOutColor = C(pg, "comboBox3PolygonOutColor", "边线颜色列");
            comboBox4PolygonAltitude = C(pg, "comboBox4PolygonAltitude", "高度模式列");
            comboBox5PolyonLineWidth = C(pg, "comboBox5PolyonLineWidth", "边线宽列");
            comboBox6PolorFillColor = C(pg, "comboBox6PolorFillColor", "填充颜色列");
            comboBox1半径 = C(pg, "comboBox1半径", "半径列");
            comboBox2高度 = C(pg, "comboBox2高度", "高度列");
            comboBox3方向角 = C(pg, "comboBox3方向角", "方向角列");
            comboBox4半功率角 = C(pg, "comboBox4半功率角", "半功率角列");
            comboBox5倾角 = C(pg, "comboBox5倾角", "倾角列");
            button18 = B(pg, "button18", "生成多边形", button18_Click);
            button19 = B(pg, "button19", "生成基站扇区", button19_Click);

            FlowLayoutPanel bt = Page(tabs, "批量");
            checkBox2 = K(bt, "checkBox2", "点", null);
            checkBox4 = K(bt, "checkBox4", "线段", null);
            checkBox3 = K(bt, "checkBox3", "线条", null);
            isconnectotherline = K(bt, "isconnectotherline", "连接其它表", null);
            targetexcelname = L(bt, "targetexcelname", "目标表名列", out box);
            targetexcelnamecomboBox1 = C(bt, "targetexcelnamecomboBox1", "目标表名列");
            button16 = B(bt, "button16", "选择文件夹批量转换", button16_Click);

            FlowLayoutPanel md = Page(tabs, "模型");
            ModelSourceFoldertextBox2 = T(md, "ModelSourceFoldertextBox2", "模型文件夹", "", 300);
            button8 = B(md, "button8", "选择模型文件夹", button8_Click);
            ShareModelcheckBox1 = K(md, "ShareModelcheckBox1", "共用一个模型", ShareModelcheckBox1_CheckedChanged);
            ShareModePathtextBox2 = T(md, "ShareModePathtextBox2", "共用模型", "", 300);
            button9 = B(md, "button9", "选择共用模型", button9_Click);
            ModelColumnscomboBox1 = C(md, "ModelColumnscomboBox1", "模型列");
            CreatModelButton = B(md, "CreatModelButton", "生成3D模型KMZ", CreatModelButton_Click);
        }
    }
}
