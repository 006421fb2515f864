/*
 * Loads a worksheet or CSV file into dataGridView1, adds an extra "无" column, and offers every
 * header text as a choice in the column-picker combo boxes, setting many of them to that "无"
 * column by default. The row helpers then turn one grid row into KML text. They build a name
 * joined from chosen columns, a description of label:value pairs, and picture links. The links are
 * either the cell paths as written or, for KMZ, ./files/ links, with the local files gathered in
 * pics. The style helpers join string fields around ids, colors, scales and widths to build Style
 * and StyleMap elements; the StyleMap points at ids ending in "正常" and "高亮". Three converters turn
 * degree-minute-second text in different layouts into decimal-degree strings, returning null when
 * the text does not split as expected.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;


using Excel = Microsoft.Office.Interop.Excel;

using GMap.NET;

using System.Web;
using System.Security.Cryptography;
using System.Management;
using Ionic.Zip;

namespace EXCEL转KML高级模式通用版本
{
    /// <summary>
    /// 系统主窗口类
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// 打开一个EXCEL文件，并用其列头初始化各个列选择控件
        /// </summary>
        public void openxlsbuttonclic()
        {


            // Cleared before the dialog opens, so the sheet list shown belongs only to the
            // workbook chosen now. If the dialog is cancelled the list stays empty, while the grid
            // and combo boxes keep the previous file's data.
            listBox1.Items.Clear();
            // A file picked under the CSV choice still goes through
            // GetDataFromExcelWithAppointSheetName below; only opencsv reads through
            // GetDataSetFromCSV.
            openFileDialog1.Filter = "EXCEL文件|*.xls|CSV文件|*.csv";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Stored before loading, so a later double-click on a sheet name in listBox1
                // reopens this same workbook.
                filename = openFileDialog1.FileName;
                // The "无" column is added to the bound DataTable after loading, so it appears as
                // the grid's last column, every picker gets it as its last item, and Count - 1
                // selects it. With a five-column sheet the grid has six columns and index 5 is
                // "无". The cast requires the loader to have left a DataTable as the DataSource.
                GetDataFromExcelWithAppointSheetName(filename);
                ((DataTable)dataGridView1.DataSource).Columns.Add("无");
                //表格列初始化，为下面的代码做准备
                NormalIconScalcomboBox6.Items.Clear();
                NormalIconColorcomboBox7.Items.Clear();
                NormalIconHrefcomboBox5.Items.Clear();
                NormalLabelColorcomboBox1.Items.Clear();
                NormalLabelScalcomboBox3.Items.Clear();
                NormalLineColorcomboBox13.Items.Clear();
                NormalLineColorcomboBox13.Items.Clear();
                NormalLineScalecomboBox12.Items.Clear();

                HighlightIconColorcomboBox9.Items.Clear();
                HighlightIconHrefcomboBox4.Items.Clear();
                HighlightIconScalecomboBox8.Items.Clear();
                HighlightLabelColorcomboBox11.Items.Clear();
                HighlightLabelScalecomboBox10.Items.Clear();
                HighlightLineColorcomboBox15.Items.Clear();
                HightlightLineScalecomboBox14.Items.Clear();

                //多边形

                comboBox1PolygonName.Items.Clear();
                comboBox1PolygonDes.Items.Clear();
                comboBox2PolygonOuter.Items.Clear();

                comboBox3PolygonOutColor.Items.Clear();
                comboBox4PolygonAltitude.Items.Clear();
                comboBox5PolyonLineWidth.Items.Clear();
                comboBox6PolorFillColor.Items.Clear();


                LatitudeColumncomboBox1.Items.Clear();  //用于标识普通点位文件的纬度列
                LongitudeColumncomboBox1.Items.Clear(); //用于标识普通点位文件的经度列

                comboBox1LonLatarray.Items.Clear();     //用于标识轨迹线路文件的经纬度数据列

                comboBoxLineHight.Items.Clear();        //用于标识轨迹线高度的高度列
                comboBox1LineMode.Items.Clear();        //轨迹线显示模式

                LatitudeColumncomboBox2.Items.Clear(); //用于标识高亮标记文件的纬度列
                LongitudeColumncomboBox2.Items.Clear();//用于标识高亮标记文件的经度列

                IconNameColumns.Items.Clear();//标识为标记名字的工参信息列
                IconInnerTextColumns.Items.Clear();//标识为在标记窗口显示的工参信息列
                IconInnerImageColumns.Items.Clear();//标识为在标记窗口显示的图片OLE地址列
                ModelColumnscomboBox1.Items.Clear();//普通标记文件输出时，标识工参型号（不是工参名字）,规定为0

                targetexcelname.Items.Clear();//特定功能文件名称数组

                comboBox1半径.Items.Clear();//广播文件半径
                comboBox2高度.Items.Clear();//广播文件高度
                comboBox3方向角.Items.Clear();//广播文件方向角
                comboBox4半功率角.Items.Clear();//广播文件半功率角
                comboBox5倾角.Items.Clear();

                // Rebuilt from scratch each time so it matches the newly loaded headers. Position
                // i here and in every combo box names grid column i, so a selected index can be
                // used directly as a column index.
                DatagridViewHeadText.Clear();
                for (int i = 0; i < dataGridView1.Columns.Count; i++)
                {
                    // Each header cell's Value must be non-null here, or ToString throws a
                    // NullReferenceException.
                    DatagridViewHeadText.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    NormalIconScalcomboBox6.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    NormalIconColorcomboBox7.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    NormalIconHrefcomboBox5.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    NormalLabelColorcomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    NormalLabelScalcomboBox3.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    NormalLineColorcomboBox13.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    NormalLineScalecomboBox12.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                    comboBoxLineHight.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    comboBox1LineMode.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                    HighlightIconColorcomboBox9.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    HighlightIconHrefcomboBox4.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    HighlightIconScalecomboBox8.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    HighlightLabelColorcomboBox11.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    HighlightLabelScalecomboBox10.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    HighlightLineColorcomboBox15.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    HightlightLineScalecomboBox14.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                    LatitudeColumncomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    LongitudeColumncomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    comboBox1LonLatarray.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                    LatitudeColumncomboBox2.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    LongitudeColumncomboBox2.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                    IconNameColumns.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    IconInnerTextColumns.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    IconInnerImageColumns.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    targetexcelname.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                    ModelColumnscomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());


                    comboBox1PolygonName.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    comboBox1PolygonDes.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    comboBox2PolygonOuter.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                    comboBox3PolygonOutColor.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    comboBox4PolygonAltitude.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    comboBox5PolyonLineWidth.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    comboBox6PolorFillColor.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());


                    comboBox1半径.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    comboBox2高度.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    comboBox3方向角.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    comboBox4半功率角.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                    comboBox5倾角.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                }
                //系统预设为默认没有，所以全部设为选中窗口的最后一列，也就是"无"


                LatitudeColumncomboBox1.SelectedIndex = dataGridView1.Columns.Count - 1;
                // In this block only the boxes assigned here get the "无" default. The other
                // refilled boxes, such as the polygon, track, highlight-coordinate and broadcast
                // pickers, are left with SelectedIndex -1 after Items.Clear.
                LongitudeColumncomboBox1.SelectedIndex = dataGridView1.Columns.Count - 1;
                NormalIconColorcomboBox7.SelectedIndex = dataGridView1.Columns.Count - 1;
                NormalIconHrefcomboBox5.SelectedIndex = dataGridView1.Columns.Count - 1;
                NormalIconScalcomboBox6.SelectedIndex = dataGridView1.Columns.Count - 1;
                NormalLabelColorcomboBox1.SelectedIndex = dataGridView1.Columns.Count - 1;
                NormalLabelScalcomboBox3.SelectedIndex = dataGridView1.Columns.Count - 1;

                HighlightIconColorcomboBox9.SelectedIndex = dataGridView1.Columns.Count - 1;
                HighlightIconHrefcomboBox4.SelectedIndex = dataGridView1.Columns.Count - 1;
                HighlightIconScalecomboBox8.SelectedIndex = dataGridView1.Columns.Count - 1;
                HighlightLabelColorcomboBox11.SelectedIndex = dataGridView1.Columns.Count - 1;
                HighlightLabelScalecomboBox10.SelectedIndex = dataGridView1.Columns.Count - 1;

                NormalLineColorcomboBox13.SelectedIndex = dataGridView1.Columns.Count - 1;
                NormalLineScalecomboBox12.SelectedIndex = dataGridView1.Columns.Count - 1;

                HighlightLineColorcomboBox15.SelectedIndex = dataGridView1.Columns.Count - 1;
                HightlightLineScalecomboBox14.SelectedIndex = dataGridView1.Columns.Count - 1;

                ModelColumnscomboBox1.SelectedIndex = dataGridView1.Columns.Count - 1;
                // Set only inside the OK branch, so a cancelled dialog leaves the flag as it was.
                isXlsFileOpen = true;
            }
        }

        /// <summary>
        /// 打开指定的EXCEL文件，并用其列头初始化各个列选择控件
        /// </summary>
        /// <param name="xlsname"></param>
        public void openxlsbuttonclic(string xlsname)
        {


            // Same steps as the dialog overload, but with no dialog and no OK check. The load and
            // the picker rebuild always run for the given path, and isXlsFileOpen ends true unless
            // a call throws.
            listBox1.Items.Clear();
            openFileDialog1.Filter = "EXCEL文件|*.xls";

            // The path becomes the filename field, so a double-clicked sheet is read from this workbook.
            filename = xlsname;
            GetDataFromExcelWithAppointSheetName(xlsname);


            ((DataTable)dataGridView1.DataSource).Columns.Add("无");
            //表格列初始化，为下面的代码做准备
            NormalIconScalcomboBox6.Items.Clear();
            NormalIconColorcomboBox7.Items.Clear();
            NormalIconHrefcomboBox5.Items.Clear();
            NormalLabelColorcomboBox1.Items.Clear();
            NormalLabelScalcomboBox3.Items.Clear();
            NormalLineColorcomboBox13.Items.Clear();
            NormalLineColorcomboBox13.Items.Clear();
            NormalLineScalecomboBox12.Items.Clear();

            HighlightIconColorcomboBox9.Items.Clear();
            HighlightIconHrefcomboBox4.Items.Clear();
            HighlightIconScalecomboBox8.Items.Clear();
            HighlightLabelColorcomboBox11.Items.Clear();
            HighlightLabelScalecomboBox10.Items.Clear();
            HighlightLineColorcomboBox15.Items.Clear();
            HightlightLineScalecomboBox14.Items.Clear();
            //多边形
            comboBox1PolygonName.Items.Clear();
            comboBox1PolygonDes.Items.Clear();
            comboBox2PolygonOuter.Items.Clear();

            comboBox3PolygonOutColor.Items.Clear();
            comboBox4PolygonAltitude.Items.Clear();
            comboBox5PolyonLineWidth.Items.Clear();
            comboBox6PolorFillColor.Items.Clear();





            LatitudeColumncomboBox1.Items.Clear();  //用于标识普通点位文件的纬度列
            LongitudeColumncomboBox1.Items.Clear(); //用于标识普通点位文件的经度列

            comboBox1LonLatarray.Items.Clear();     //用于标识轨迹线路文件的经纬度数据列

            comboBoxLineHight.Items.Clear();        //用于标识轨迹线高度的高度列
            comboBox1LineMode.Items.Clear();        //轨迹线显示模式

            LatitudeColumncomboBox2.Items.Clear(); //用于标识高亮标记文件的纬度列
            LongitudeColumncomboBox2.Items.Clear();//用于标识高亮标记文件的经度列

            IconNameColumns.Items.Clear();//标识为标记名字的工参信息列
            IconInnerTextColumns.Items.Clear();//标识为在标记窗口显示的工参信息列
            IconInnerImageColumns.Items.Clear();//标识为在标记窗口显示的图片OLE地址列
            ModelColumnscomboBox1.Items.Clear();//普通标记文件输出时，标识工参型号（不是工参名字）,规定为0

            targetexcelname.Items.Clear();//特定功能文件名称数组

            comboBox1半径.Items.Clear();//广播文件半径
            comboBox2高度.Items.Clear();//广播文件高度
            comboBox3方向角.Items.Clear();//广播文件方向角
            comboBox4半功率角.Items.Clear();//广播文件半功率角
            comboBox5倾角.Items.Clear();

            DatagridViewHeadText.Clear();
            // As in the dialog overload, item i in each picker names grid column i, including the
            // trailing "无".
            for (int i = 0; i < dataGridView1.Columns.Count; i++)
            {
                DatagridViewHeadText.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalIconScalcomboBox6.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalIconColorcomboBox7.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalIconHrefcomboBox5.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalLabelColorcomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalLabelScalcomboBox3.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalLineColorcomboBox13.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                NormalLineScalecomboBox12.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBoxLineHight.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox1LineMode.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());


                HighlightIconColorcomboBox9.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HighlightIconHrefcomboBox4.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HighlightIconScalecomboBox8.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HighlightLabelColorcomboBox11.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HighlightLabelScalecomboBox10.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HighlightLineColorcomboBox15.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                HightlightLineScalecomboBox14.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                LatitudeColumncomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                LongitudeColumncomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox1LonLatarray.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                LatitudeColumncomboBox2.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                LongitudeColumncomboBox2.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                IconNameColumns.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                IconInnerTextColumns.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                IconInnerImageColumns.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                targetexcelname.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                ModelColumnscomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());


                comboBox1PolygonName.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox1PolygonDes.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox2PolygonOuter.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                comboBox3PolygonOutColor.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox4PolygonAltitude.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox5PolyonLineWidth.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox6PolorFillColor.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());


                comboBox1半径.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox2高度.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox3方向角.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox4半功率角.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox5倾角.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());




            }
            //系统预设为默认没有，所以全部设为选中窗口的最后一列，也就是"无"


            LatitudeColumncomboBox1.SelectedIndex = dataGridView1.Columns.Count - 1;
            // Count includes the "无" column added above, so Count - 1 selects it; a sheet with no
            // columns of its own still gives index 0.
            LongitudeColumncomboBox1.SelectedIndex = dataGridView1.Columns.Count - 1;
            NormalIconColorcomboBox7.SelectedIndex = dataGridView1.Columns.Count - 1;
            NormalIconHrefcomboBox5.SelectedIndex = dataGridView1.Columns.Count - 1;
            NormalIconScalcomboBox6.SelectedIndex = dataGridView1.Columns.Count - 1;
            NormalLabelColorcomboBox1.SelectedIndex = dataGridView1.Columns.Count - 1;
            NormalLabelScalcomboBox3.SelectedIndex = dataGridView1.Columns.Count - 1;

            HighlightIconColorcomboBox9.SelectedIndex = dataGridView1.Columns.Count - 1;
            HighlightIconHrefcomboBox4.SelectedIndex = dataGridView1.Columns.Count - 1;
            HighlightIconScalecomboBox8.SelectedIndex = dataGridView1.Columns.Count - 1;
            HighlightLabelColorcomboBox11.SelectedIndex = dataGridView1.Columns.Count - 1;
            HighlightLabelScalecomboBox10.SelectedIndex = dataGridView1.Columns.Count - 1;

            NormalLineColorcomboBox13.SelectedIndex = dataGridView1.Columns.Count - 1;
            NormalLineScalecomboBox12.SelectedIndex = dataGridView1.Columns.Count - 1;

            HighlightLineColorcomboBox15.SelectedIndex = dataGridView1.Columns.Count - 1;
            HightlightLineScalecomboBox14.SelectedIndex = dataGridView1.Columns.Count - 1;

            ModelColumnscomboBox1.SelectedIndex = dataGridView1.Columns.Count - 1;
            isXlsFileOpen = true;

        }
        /// <summary>
        /// 仅仅打开一个EXCEL文件，不做其它操作
        /// </summary>
        /// <param name="filepath">EXCEL 路径</param>
        public void openxls(string filepath)
        {

            // Appends the same trailing "无" column as openxlsbuttonclic, but leaves the column
            // combo boxes and isXlsFileOpen untouched. listBox1 now lists this workbook's sheets,
            // so the filename field names it too.
            filename = filepath;
            GetDataFromExcelWithAppointSheetName(filepath);

            ((DataTable)dataGridView1.DataSource).Columns.Add("无");
        }
        /// <summary>
        /// 检测指定路径下的csv文件，并打开csv文件
        /// </summary>
        /// <param name="filepath"></param>
        public void opencsv(string filepath)
        {

            // The path is split into its folder and file name, so C:\data\a.csv gives "C:\data"
            // and "a.csv". Unlike the Excel loaders, this leaves filename and the column pickers
            // as they were.
            GetDataSetFromCSV(System.IO.Directory.GetParent(filepath).ToString(), System.IO.Path.GetFileName(filepath));

            ((DataTable)dataGridView1.DataSource).Columns.Add("无");

        }
        /// <summary>
        /// 列表框双击事件响应函数
        /// 双击时打开指定的工作表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox1_DoubleClick(object sender, EventArgs e)
        {
            // Reads the filename field, set by whichever call last listed a workbook's sheets.
            GetDataFromExcelWithAppointSheetName(filename, listBox1.SelectedIndex);
        }
        /// <summary>
        /// 输出kml中按照name字段显示的内容，按工参组合产生
        /// </summary>
        /// <param name="hang"></param>
        /// <returns></returns>
        public string creatpointname(int hang)
        {
            // Starting from "" means an empty pointnamearray gives an empty name; hang is a grid
            // row index.
            string subvalue = "";
            for (int i = 0; i < pointnamearray.Count; i++)
            {
                // Cell texts are joined in list order with no separator, so columns holding "BS"
                // and "12" give "BS12". Each entry of pointnamearray must convert to a valid
                // column index. The text is escaped, as it goes into KML names and style ids.
                subvalue = subvalue + System.Security.SecurityElement.Escape(dataGridView1[System.Convert.ToInt32(pointnamearray[i]), hang].Value.ToString());
            }
            return subvalue;
        }
        /// <summary>
        /// 输出kml中按照description字段显示的内容，这里产生纯文本
        /// </summary>
        /// <param name="hang"></param>
        /// <returns></returns>
        public string creatdescriptiontxt(int hang)
        {
            // Each chosen column adds "<hr>label:value</hr>". With "站名" in row TablehasLonStart -
            // 1 and "A1" in row hang, the piece is "<hr>站名:A1</hr>". An empty
            // pointdescriptionarray returns "".
            string subvalue = "";
            for (int i = 0; i < pointdescriptionarray.Count; i++)
            {
                // The label is read from row TablehasLonStart - 1 of the same column as the value,
                // so TablehasLonStart must be at least 1. Convert.ToString turns an empty label
                // cell into "", while the value cell goes through Value.ToString directly.
                subvalue = subvalue + "<hr>" + System.Convert.ToString(dataGridView1[System.Convert.ToInt32(pointdescriptionarray[i]), TablehasLonStart - 1].Value) + ":" + dataGridView1[System.Convert.ToInt32(pointdescriptionarray[i]), hang].Value.ToString() + "</hr>";
            }
            return subvalue;
        }
        /// <summary>
        /// 输出kml中按照picture字段显示的内容，这里产生img格式的绝对图片显示语句
        /// </summary>
        /// <param name="hang"></param>
        /// <returns></returns>
        public string creatpointinnerpicture(int hang)
        {
            // Each picture cell is placed between the imghead and imgend fragments exactly as
            // written in the grid, backslashes included. Several chosen columns give several
            // fragments back to back.
            string subvalue = "";
            for (int i = 0; i < pointpicturearray.Count; i++)
            {
                subvalue = subvalue + imghead + dataGridView1[System.Convert.ToInt32(pointpicturearray[i]), hang].Value.ToString() + imgend;
            }
            return subvalue;
        }
        /// <summary>
        /// 输出kmz中按照picture字段显示的内容，这里产生img格式的相对路径图片显示语句
        /// 并将图片加入pics全局变量以便后续特殊处理
        /// </summary>
        /// <param name="hang"></param>
        /// <returns></returns>
        public string creatpointinnerpictureforkmz(int hang)
        {
            string subvalue = "";
            // Each chosen picture column of row hang is handled on its own, so one row can mix
            // relative and absolute links. pics is only appended to here, so it grows across rows
            // and calls.
            for (int i = 0; i < pointpicturearray.Count; i++)
            {
                string path = dataGridView1[System.Convert.ToInt32(pointpicturearray[i]), hang].Value.ToString();//这一行能访问datagrid中的任何行和列
                // A local picture gets a relative link on every row that names it, but is added to
                // pics only once. The path must be non-blank, must not start with "http:" and must
                // exist on disk. So with a.jpg on rows 1 and 2, both rows get ./files/a.jpg.
                if ((!path.StartsWith("http:")) && (path.Trim() != "") && System.IO.File.Exists(path))
                {
                    if (!pics.Contains(path)) pics.Add(path);
                    // Only the file name is kept, so D:\p\a.jpg becomes the relative link
                    // ./files/a.jpg.
                    subvalue = subvalue + "<img  src=\"./files/" + System.IO.Path.GetFileName(path) + imgend;
                }
                else
                {
                    // Web links, blank cells and missing files keep the cell text with backslashes
                    // turned into forward slashes. A missing D:\p\b.jpg gives D:/p/b.jpg between
                    // imghead and imgend.
                    subvalue = subvalue + imghead + path.Replace("\\", "/") + imgend;
                }


            }
            return subvalue;
        }
        /// <summary>
        /// 产生图标样式内容
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string creatzdyiconfrom(string id)
        {
            string subvalue = "";
            // The StyleMap links the given id to two target styles. The normal pair's url ends in
            // the id plus "正常", and the highlight pair's url is "#" plus the id plus "高亮", so id
            // "A" gives #A高亮. A KML styleUrl "#x" finds the Style whose id is x, so Styles with
            // those exact suffixed ids must be written for both states.
            subvalue = iconhead
                                  + id
                                  + iconnormalhead
                                  + id
                                  + "正常"
                                  + "</styleUrl></Pair>"
                                  + "<Pair>"
                                  + "<key>highlight</key>"
                                  + "<styleUrl>#" + id
                                  + "高亮"
                                  + "</styleUrl></Pair></StyleMap>";
            return subvalue;

        }
        /// <summary>
        /// 产生标记显示样式内容
        /// </summary>
        /// <param name="id"></param>
        /// <param name="iconcolor"></param>
        /// <param name="iconsize"></param>
        /// <param name="iconsrc"></param>
        /// <param name="icontxtcolor"></param>
        /// <param name="iconnamesize"></param>
        /// <returns></returns>
        public string creatzdyplacemarkstyle(string id, string iconcolor, string iconsize, string iconsrc, string icontxtcolor, string iconnamesize)
        {
            string subvalue = "";
            // The values go in this order between the string-field fragments: icon color, icon
            // scale, icon href, label color, label scale. The id becomes the Style's id attribute,
            // so a url from creatzdyiconfrom matches it only if the id passed here already ends in
            // 正常 or 高亮. KML color elements take aabbggrr hex, so the color arguments must already
            // be in that form.
            subvalue = "<Style id=\"" + id
                       + concolor
                       + iconcolor
                       + "</color><scale>"
                               + iconsize
                       + coniconhref
                       + iconsrc
                       + connamecolor
                       + icontxtcolor
                       + "</color><scale>"
                               + iconnamesize
                       + conplacemarkend;
            return subvalue;
        }
        /// <summary>
        /// 产生图片外加标记方式的顶点样式
        /// </summary>
        /// <param name="id"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public string creaticonstyle(string id, string url)
        {
            string subvalue = "";
            // The url goes between the yszj and ysw fragments. The id should be unique in the
            // document so that a styleUrl finds exactly this style.
            subvalue = "<Style id=\"" + id
                     + yszj + url + ysw;
            return subvalue;
        }
        /// <summary>
        /// 创建轨迹线或者多边形样式内容
        /// </summary>
        /// <param name="id"></param>
        /// <param name="linecolor"></param>
        /// <param name="linewidth"></param>
        /// <returns></returns>
        public string creatzdylinestyle(string id, string linecolor, string linewidth)
        {
            string subvalue = "";
            // The color goes between lineconcolor and lineconwidth, and the width before
            // linestyleend. KML reads a line width as pixels and a color as aabbggrr hex.
            subvalue = subvalue + "<Style id=\"" + id
                       + lineconcolor
                       + linecolor
                       + lineconwidth
                       + linewidth
                       + linestyleend;
            return subvalue;
        }
        /// <summary>
        /// 度分秒转换为度,返回字符串
        /// </summary>
        /// <param name="dmf"></param>
        /// <returns></returns>
        public string dmf2d(string dmf)
        {
            // Exactly one ° must appear, or null is returned. For "23°30′36″" the parts are 23, 30
            // and 36″; the ″ is stripped, and 23 + 30/60 + 36/3600 = 23.51.
            string[] dmfsz = dmf.Split('°');

            if (dmfsz.Length == 2)
            {
                string degree = dmfsz[0];
                // After the degree mark, the minute must end with ′ or an apostrophe. Without one,
                // minutesecond has a single element and reading index 1 throws an
                // IndexOutOfRangeException.
                string[] minutesecond = dmfsz[1].Split('′', '\'', '\'');
                string minute = minutesecond[0];
                string second = minutesecond[1];
                second = second.Replace("″", "");
                second = second.Replace("\"", "");
                double dm = Convert.ToDouble(degree) + Convert.ToDouble(minute) / 60 +
                            Convert.ToDouble(second) / 3600;
                return dm.ToString();
            }
            else
            {
                // Returns null instead of throwing, so callers must check the result before using
                // it.
                return null;
            }
        }
        /// <summary>
        /// 度分秒转换为度,返回字符串
        /// </summary>
        /// <param name="dmf"></param>
        /// <returns></returns>
        public string PTKdmf2d(string dmf)
        {
            // Needs the form degree:minute:second with exactly two colons. For "113:15:36E", 113 +
            // 15/60 + 36/3600 = 113.26.
            string[] dmfsz = dmf.Split(':');

            if (dmfsz.Length == 3)
            {
                string degree = dmfsz[0];
                string minute = dmfsz[1];
                string second = dmfsz[2];
                second = second.Replace("N", null);
                second = second.Replace("E", null);
                double dm = Convert.ToDouble(degree) + Convert.ToDouble(minute) / 60 +
                            Convert.ToDouble(second) / 3600;
                return dm.ToString();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 度分秒转换为度,返回字符串
        /// </summary>
        /// <param name="dmf"></param>
        /// <returns></returns>
        public string RTKdmf2d(string dmf)
        {
            // Reads a packed DDD.MMSSss value: the two digits after the point are minutes, and the
            // rest are seconds with a point put after their first two digits. "23.303612" gives
            // minute 30 and second 36.12, so 23 + 0.5 + 0.0100333 = 23.5100333.
            string[] dmfsz = dmf.Split('.');
            if (dmfsz.Length == 2)
            {
                string degree = dmfsz[0];
                // At least four digits must follow the point; with fewer, Substring or Insert
                // throws an ArgumentOutOfRangeException.
                string minute = dmfsz[1].Substring(0, 2);
                string second = dmfsz[1].Substring(2, dmfsz[1].Length - 2);
                second = second.Insert(2, ".");
                // Dropping one leading zero leaves the number unchanged; for example, minute "05"
                // becomes "5".
                if (minute.StartsWith("0"))
                {
                    minute = minute.Substring(1, minute.Length - 1);
                }
                if (second.StartsWith("0"))
                {
                    second = second.Substring(1, second.Length - 1);
                }
                double dm = Convert.ToDouble(degree) + Convert.ToDouble(minute) / 60 +
                            Convert.ToDouble(second) / 3600;
                return dm.ToString();
            }
            else
            {
                // Returns null when the value has no point or more than one point.
                return null;
            }
        }
    }
}
