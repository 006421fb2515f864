using System;
using System.Drawing;
using System.Windows.Forms;

namespace EXCEL转KML高级模式通用版本高尔夫
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;
        private DataGridView dataGridView1;
        private ListBox listBox1;
        private CheckedListBox IconNameColumns, IconInnerTextColumns, IconInnerImageColumns, targetexcelname;
        private ComboBox LongitudeColumncomboBox1, LatitudeColumncomboBox1, LongitudeColumncomboBox2, LatitudeColumncomboBox2,
            NormalIconColorcomboBox7, NormalIconScalcomboBox6, NormalIconHrefcomboBox5, NormalLabelColorcomboBox1, NormalLabelScalcomboBox3,
            HighlightIconColorcomboBox9, HighlightIconScalecomboBox8, HighlightIconHrefcomboBox4, HighlightLabelColorcomboBox11, HighlightLabelScalecomboBox10,
            NormalLineColorcomboBox13, NormalLineScalecomboBox12, HighlightLineColorcomboBox15, HightlightLineScalecomboBox14,
            LineModecomboBox1, comboBoxLineHight, comboBox1LonLatarray, comboBox1LineMode, targetexcelnamecomboBox1, ModelColumnscomboBox1,
            comboBox1PolygonName, comboBox1PolygonDes, comboBox2PolygonOuter, comboBox3PolygonOutColor, comboBox4PolygonAltitude, comboBox5PolyonLineWidth, comboBox6PolorFillColor,
            comboBox1半径, comboBox2高度, comboBox3方向角, comboBox4半功率角, comboBox5倾角, polygonHeightModecomboBox1;
        private NumericUpDown LineHightNumbericUpdown, NormalLineScalnumericUpDown6, HighlighLineScalnumericUpDown8, NormalIconScale, NormalLabelScale,
            HiglightIconScal, HiglightLabelScal, polygonheightnumericUpDown8, outerlinescalenumericUpDown6;
        public Button NormalIcon, HiglightIcon;
        private Button NormalIconColorButton8, NormalLabelColorbutton8, HiglightIconColorButton, HiglightLabelColorbutton, NormalLineColorButton8, HighLightLineColorbutton9,
            pfillcolorbutton20, outerlinecolorbutton21, CreatModelButton, button1, button3, button4, button5, button6, button7, button8, button9,
            button10, button11, button12, button13, button14, button15, button16, button17, button18, button19, button20;
        private TextBox textBox1, textBox6, textBox20, ShareModePathtextBox2, ModelSourceFoldertextBox2;
        private CheckBox checkBox1, checkBox2, checkBox3, checkBox4, ShareIconCheckedBox, HighlightModeCheckedBox, isconnectotherline,
            checkBox5基站扇区, fixedcheckBox5, ShareModelcheckBox1;
        private RadioButton InSameColumnradioButton, InSameRowradioButton2, radioButton1isinsamexls;
        private SaveFileDialog saveFileDialog1;
        private OpenFileDialog openFileDialog1;
        private ColorDialog colorDialog1;
        private FolderBrowserDialog folderBrowserDialog1;
        private Timer timer1;

        FlowLayoutPanel page; // 正在布置的选项卡页面

        void Page(TabControl tabs, string text)
        {
            TabPage tab = new TabPage(text);
            page = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            tab.Controls.Add(page);
            tabs.TabPages.Add(tab);
        }

        /// <summary>带说明文字放入当前页面</summary>
        T Put<T>(T c, string name, string label) where T : Control
        {
            c.Name = name;
            if (label == null)
            {
                page.Controls.Add(c);
                return c;
            }
            FlowLayoutPanel pair = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            pair.Controls.Add(new Label { Text = label, AutoSize = true, Margin = new Padding(3, 6, 0, 0) });
            pair.Controls.Add(c);
            page.Controls.Add(pair);
            return c;
        }

        ComboBox Combo(string name, string label, params string[] items)
        {
            ComboBox c = Put(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 110 }, name, label);
            c.Items.AddRange(items);
            if (items.Length > 0) c.SelectedIndex = 0;
            return c;
        }

        Button Btn(string name, string text, EventHandler click, Color back = default(Color))
        {
            Button b = Put(new Button { Text = text, AutoSize = true }, name, null);
            if (back != default(Color)) b.BackColor = back;
            b.Click += click;
            return b;
        }

        NumericUpDown Num(string name, string label, decimal value, decimal max = 100)
        {
            return Put(new NumericUpDown { Maximum = max, DecimalPlaces = 1, Value = value, Width = 70 }, name, label);
        }

        CheckBox Check(string name, string text, EventHandler changed)
        {
            CheckBox c = Put(new CheckBox { Text = text, AutoSize = true }, name, null);
            if (changed != null) c.CheckedChanged += changed;
            return c;
        }

        CheckedListBox Columns(string name, string label)
        {
            return Put(new CheckedListBox { CheckOnClick = true, Width = 150, Height = 110 }, name, label);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            timer1 = new Timer(components);
            timer1.Tick += timer1_Tick;
            saveFileDialog1 = new SaveFileDialog();
            openFileDialog1 = new OpenFileDialog();
            colorDialog1 = new ColorDialog();
            folderBrowserDialog1 = new FolderBrowserDialog();
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            string[] modes = { "clampToGround", "relativeToGround", "absolute" };

            Page(tabs, "数据");
            button17 = Btn("button17", "打开EXCEL", button17_Click);
            listBox1 = Put(new ListBox { Width = 150, Height = 60 }, "listBox1", "工作表");
            listBox1.DoubleClick += listBox1_DoubleClick;
            textBox1 = Put(new TextBox { Text = "1", Width = 40 }, "textBox1", "表头行");
            textBox6 = Put(new TextBox { Text = "2", Width = 40 }, "textBox6", "起始行");
            LongitudeColumncomboBox1 = Combo("LongitudeColumncomboBox1", "经度列");
            LatitudeColumncomboBox1 = Combo("LatitudeColumncomboBox1", "纬度列");
            LatitudeColumncomboBox1.SelectedIndexChanged += LatitudeColumncomboBox1_SelectedIndexChanged;
            LongitudeColumncomboBox2 = Combo("LongitudeColumncomboBox2", "终点经度列");
            LatitudeColumncomboBox2 = Combo("LatitudeColumncomboBox2", "终点纬度列");
            checkBox1 = Check("checkBox1", "去除广告", checkBox1_CheckedChanged_1);
            button6 = Btn("button6", "保存设置", button6_Click);
            button7 = Btn("button7", "读取设置", button7_Click);
            button1 = Btn("button1", "关于", button1_Click_1);
            textBox20 = Put(new TextBox { Width = 80 }, "textBox20", "备注");
            textBox20.TextChanged += textBox20_TextChanged;
            dataGridView1 = Put(new DataGridView { Width = 960, Height = 520 }, "dataGridView1", null);
            page.SetFlowBreak(textBox20.Parent, true);
            dataGridView1.CellContentClick += dataGridView1_CellContentClick;

            Page(tabs, "点");
            IconNameColumns = Columns("IconNameColumns", "名称列");
            button10 = Btn("button10", "全选", button10_Click);
            button11 = Btn("button11", "反选", button11_Click);
            IconInnerTextColumns = Columns("IconInnerTextColumns", "描述列");
            button13 = Btn("button13", "全选", button13_Click);
            button12 = Btn("button12", "反选", button12_Click);
            IconInnerImageColumns = Columns("IconInnerImageColumns", "图片列");
            button15 = Btn("button15", "全选", button15_Click);
            button14 = Btn("button14", "反选", button14_Click);
            page.SetFlowBreak(button14, true);
            ShareIconCheckedBox = Check("ShareIconCheckedBox", "共享样式", checkBox1_CheckedChanged);
            HighlightModeCheckedBox = Check("HighlightModeCheckedBox", "高亮", HighlightModeCheckedBox_CheckedChanged);
            NormalIcon = Btn("NormalIcon", "", NormalIcon_Click);
            NormalIcon.Size = new Size(32, 32);
            NormalIcon.BackgroundImageLayout = ImageLayout.Stretch;
            NormalIconColorButton8 = Btn("NormalIconColorButton8", "图标色", NormalIconColorButton8_Click, Color.White);
            NormalIconScale = Num("NormalIconScale", "图标大小", 1);
            NormalLabelColorbutton8 = Btn("NormalLabelColorbutton8", "文字色", NormalLabelColorbutton8_Click, Color.White);
            NormalLabelScale = Num("NormalLabelScale", "文字大小", 1);
            HiglightIcon = Btn("HiglightIcon", "", HiglightIcon_Click);
            HiglightIcon.Size = new Size(32, 32);
            HiglightIcon.BackgroundImageLayout = ImageLayout.Stretch;
            HiglightIconColorButton = Btn("HiglightIconColorButton", "高亮图标色", HiglightIconColorButton_Click, Color.Yellow);
            HiglightIconScal = Num("HiglightIconScal", "高亮图标大小", 1.2m);
            HiglightLabelColorbutton = Btn("HiglightLabelColorbutton", "高亮文字色", HiglightLabelColorbutton_Click, Color.Yellow);
            HiglightLabelScal = Num("HiglightLabelScal", "高亮文字大小", 1.2m);
            page.SetFlowBreak(HiglightLabelScal.Parent, true);
            NormalIconColorcomboBox7 = Combo("NormalIconColorcomboBox7", "图标色列");
            NormalIconScalcomboBox6 = Combo("NormalIconScalcomboBox6", "图标大小列");
            NormalIconHrefcomboBox5 = Combo("NormalIconHrefcomboBox5", "图标列");
            NormalLabelColorcomboBox1 = Combo("NormalLabelColorcomboBox1", "文字色列");
            NormalLabelColorcomboBox1.SelectedIndexChanged += NormalLabelColorcomboBox1_SelectedIndexChanged;
            NormalLabelScalcomboBox3 = Combo("NormalLabelScalcomboBox3", "文字大小列");
            HighlightIconColorcomboBox9 = Combo("HighlightIconColorcomboBox9", "高亮图标色列");
            HighlightIconScalecomboBox8 = Combo("HighlightIconScalecomboBox8", "高亮图标大小列");
            HighlightIconHrefcomboBox4 = Combo("HighlightIconHrefcomboBox4", "高亮图标列");
            HighlightLabelColorcomboBox11 = Combo("HighlightLabelColorcomboBox11", "高亮文字色列");
            HighlightLabelScalecomboBox10 = Combo("HighlightLabelScalecomboBox10", "高亮文字大小列");
            button3 = Btn("button3", "生成点KML", button3_Click);

            Page(tabs, "线");
            InSameColumnradioButton = Put(new RadioButton { Text = "同列相连", AutoSize = true }, "InSameColumnradioButton", null);
            InSameColumnradioButton.CheckedChanged += InSameColumnradioButton_CheckedChanged;
            InSameRowradioButton2 = Put(new RadioButton { Text = "同行起终点", AutoSize = true }, "InSameRowradioButton2", null);
            InSameRowradioButton2.CheckedChanged += InSameRowradioButton2_CheckedChanged;
            radioButton1isinsamexls = Put(new RadioButton { Text = "坐标串列", AutoSize = true }, "radioButton1isinsamexls", null);
            radioButton1isinsamexls.CheckedChanged += radioButton1isinsamexls_CheckedChanged;
            InSameColumnradioButton.Checked = true;
            LineModecomboBox1 = Combo("LineModecomboBox1", "高度模式", modes);
            LineHightNumbericUpdown = Num("LineHightNumbericUpdown", "高度", 0, 100000);
            NormalLineColorButton8 = Btn("NormalLineColorButton8", "线色", NormalLineColorButton8_Click, Color.Yellow);
            NormalLineScalnumericUpDown6 = Num("NormalLineScalnumericUpDown6", "线宽", 3);
            HighLightLineColorbutton9 = Btn("HighLightLineColorbutton9", "高亮线色", HighLightLineColorbutton9_Click, Color.Red);
            HighlighLineScalnumericUpDown8 = Num("HighlighLineScalnumericUpDown8", "高亮线宽", 5);
            page.SetFlowBreak(HighlighLineScalnumericUpDown8.Parent, true);
            comboBox1LonLatarray = Combo("comboBox1LonLatarray", "坐标串列");
            comboBox1LineMode = Combo("comboBox1LineMode", "高度模式列");
            comboBoxLineHight = Combo("comboBoxLineHight", "高度列");
            NormalLineColorcomboBox13 = Combo("NormalLineColorcomboBox13", "线色列");
            NormalLineScalecomboBox12 = Combo("NormalLineScalecomboBox12", "线宽列");
            HighlightLineColorcomboBox15 = Combo("HighlightLineColorcomboBox15", "高亮线色列");
            HightlightLineScalecomboBox14 = Combo("HightlightLineScalecomboBox14", "高亮线宽列");
            page.SetFlowBreak(HightlightLineScalecomboBox14.Parent, true);
            button4 = Btn("button4", "生成线段KML", button4_Click);
            button5 = Btn("button5", "生成线条KML", button5_Click);
            button20 = Btn("button20", "屏幕角地形点", button20_Click);

            Page(tabs, "多边形/扇区");
            comboBox1PolygonName = Combo("comboBox1PolygonName", "名称列");
            comboBox1PolygonDes = Combo("comboBox1PolygonDes", "描述列");
            comboBox2PolygonOuter = Combo("comboBox2PolygonOuter", "外边界列");
            comboBox3PolygonOutColor = Combo("comboBox3PolygonOutColor", "边线色列");
            comboBox5PolyonLineWidth = Combo("comboBox5PolyonLineWidth", "边线宽列");
            comboBox6PolorFillColor = Combo("comboBox6PolorFillColor", "填充色列");
            comboBox4PolygonAltitude = Combo("comboBox4PolygonAltitude", "高度模式列");
            button18 = Btn("button18", "生成多边形KML", button18_Click);
            page.SetFlowBreak(button18, true);
            checkBox5基站扇区 = Check("checkBox5基站扇区", "基站扇区", null);
            comboBox1半径 = Combo("comboBox1半径", "半径列");
            comboBox2高度 = Combo("comboBox2高度", "高度列");
            comboBox3方向角 = Combo("comboBox3方向角", "方向角列");
            comboBox4半功率角 = Combo("comboBox4半功率角", "半功率角列");
            comboBox5倾角 = Combo("comboBox5倾角", "倾角列");
            fixedcheckBox5 = Check("fixedcheckBox5", "固定高度", null);
            polygonheightnumericUpDown8 = Num("polygonheightnumericUpDown8", "高度", 0, 100000);
            polygonHeightModecomboBox1 = Combo("polygonHeightModecomboBox1", "高度模式", modes);
            pfillcolorbutton20 = Btn("pfillcolorbutton20", "填充色", pfillcolorbutton20_Click, Color.Green);
            outerlinecolorbutton21 = Btn("outerlinecolorbutton21", "边线色", outerlinecolorbutton21_Click, Color.White);
            outerlinescalenumericUpDown6 = Num("outerlinescalenumericUpDown6", "边线宽", 2);
            button19 = Btn("button19", "生成扇区KML", button19_Click);

            Page(tabs, "模型/批量");
            ModelColumnscomboBox1 = Combo("ModelColumnscomboBox1", "模型文件列");
            button8 = Btn("button8", "模型文件夹", button8_Click);
            ModelSourceFoldertextBox2 = Put(new TextBox { Width = 200 }, "ModelSourceFoldertextBox2", null);
            ShareModelcheckBox1 = Check("ShareModelcheckBox1", "共享模型", ShareModelcheckBox1_CheckedChanged);
            button9 = Btn("button9", "选择模型", button9_Click);
            ShareModePathtextBox2 = Put(new TextBox { Width = 200 }, "ShareModePathtextBox2", null);
            CreatModelButton = Btn("CreatModelButton", "生成模型KML", CreatModelButton_Click);
            page.SetFlowBreak(CreatModelButton, true);
            targetexcelname = Columns("targetexcelname", "拆分列");
            targetexcelnamecomboBox1 = Combo("targetexcelnamecomboBox1", "目标表名列");
            isconnectotherline = Check("isconnectotherline", "桥接", null);
            checkBox2 = Check("checkBox2", "点", null);
            checkBox4 = Check("checkBox4", "线段", null);
            checkBox3 = Check("checkBox3", "线条", null);
            button16 = Btn("button16", "批量转换文件夹", button16_Click);

            ClientSize = new Size(1000, 700);
            Controls.Add(tabs);
            Name = "Form1";
            Text = "EXCEL转KML高级模式通用版本高尔夫";
            Load += Form1_Load;
        }
    }
}
