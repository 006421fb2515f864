/*
 * Loads an Excel sheet into dataGridView1 and turns its rows into KML text: point placemarks with
 * per-row or shared icon styles, or line placemarks between coordinates. Loading appends a blank
 * "无" column and fills every column picker with the grid's header texts in column order, so an
 * item's index in any picker equals its grid column index. The two generators copy those indexes
 * into shared fields and lists (pointnamearray, pointdescriptionarray, pointpicturearray), and the
 * creat* helpers read those lists for each row to build names, balloon text and images. Each
 * generator first resets its shared strings. It then collects style text and placemark text
 * separately and writes the styles ahead of the placemarks into one file chosen with
 * saveFileDialog1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;
using System.Data;
using System.Windows.Forms;

namespace EXCEL转KML高级模式通用版本高尔夫
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Loads the named sheet into the grid, then rebuilds every column picker from the grid's
        /// headers. The pickers must be rebuilt after each load because the generators use their
        /// item indexes directly as grid column indexes.
        /// </summary>
        public void openxlsbuttonclic(string xlsname)//这个是从注册功能中调用过来的主体功能代码
        {
            listBox1.Items.Clear();

            //打开文件
            openFileDialog1.Filter = "EXCEL文件|*.xls";
            //获取xls数据并将数据填入
            GetDataFromExcelWithAppointSheetName(xlsname);
            ///插入空白列
            ((DataTable)dataGridView1.DataSource).Columns.Add("无");//添加空白列
            // Every picker is emptied before it is refilled; otherwise a second load would append
            // the new headers after the old ones and shift each item index away from its column
            // index. Clearing also resets each box's SelectedIndex to -1.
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

            comboBox1PolygonName.Items.Clear();
            comboBox1PolygonDes.Items.Clear();
            comboBox2PolygonOuter.Items.Clear();
            comboBox3PolygonOutColor.Items.Clear();
            comboBox4PolygonAltitude.Items.Clear();
            comboBox5PolyonLineWidth.Items.Clear();
            comboBox6PolorFillColor.Items.Clear();

            LatitudeColumncomboBox1.Items.Clear();
            LongitudeColumncomboBox1.Items.Clear();



            comboBox1LonLatarray.Items.Clear();

            comboBoxLineHight.Items.Clear();
            comboBox1LineMode.Items.Clear();

            LatitudeColumncomboBox2.Items.Clear();
            LongitudeColumncomboBox2.Items.Clear();


            IconNameColumns.Items.Clear();
            IconInnerTextColumns.Items.Clear();
            IconInnerImageColumns.Items.Clear();

            //模型的字段
            ModelColumnscomboBox1.Items.Clear();

            //制作分Excel的参数选项
            //CreatExcel裁剪列选项
            targetexcelname.Items.Clear();

            //定向扇区
            comboBox1半径.Items.Clear();
            comboBox2高度.Items.Clear();
            comboBox3方向角.Items.Clear();
            comboBox4半功率角.Items.Clear();
            comboBox5倾角.Items.Clear();


            // DatagridViewHeadText is rebuilt alongside the pickers, so it ends up holding the
            // same header texts in column order.
            DatagridViewHeadText.Clear();
            // One pass over the grid columns feeds each header text to every picker. Because all
            // boxes receive the same sequence, item i in any of them names grid column i, and the
            // trailing "无" column is included as the last item.
            for (int i = 0; i < dataGridView1.Columns.Count; i++)
            {
                ///表头列名称获取并加入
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

                //CreatExcel裁剪列选项
                targetexcelname.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                ModelColumnscomboBox1.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                //多边形
                comboBox1PolygonName.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox1PolygonDes.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox2PolygonOuter.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox3PolygonOutColor.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox4PolygonAltitude.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox5PolyonLineWidth.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox6PolorFillColor.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());

                //定向扇区
                comboBox1半径.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox2高度.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox3方向角.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox4半功率角.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
                comboBox5倾角.Items.Add(dataGridView1.Columns[i].HeaderCell.Value.ToString());
            }

            //设置默认项
            LatitudeColumncomboBox1.SelectedIndex = dataGridView1.Columns.Count - 1;
            // The position and style pickers default to the last column, the blank "无" one
            // appended after loading, so a picker the user leaves unchanged points at that column
            // rather than at a data column. Pickers not set here, such as the line, polygon and
            // sector ones, keep SelectedIndex -1 from the Clear above.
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




            // The flag is set only after loading and filling have finished, so an exception thrown
            // earlier in this method leaves it unchanged.
            isXlsFileOpen = true;
        }

        /// <summary>
        /// Loads the file and appends the blank "无" column but leaves the pickers as they are, so
        /// their indexes only match the new grid if its columns are laid out like the last file
        /// loaded through openxlsbuttonclic.
        /// </summary>
        public void openxls(string filepath)//这个是从分析功能中调用过来的主体读取功能代码
        {
            //获取xls数据并将数据填入
            GetDataFromExcelWithAppointSheetName(filepath);
            ///插入空白列
            ((DataTable)dataGridView1.DataSource).Columns.Add("无");//添加空白列
        }

        private void listBox1_DoubleClick(object sender, EventArgs e)//双击列表框内的工作表获取数据
        {
            // Reloads from the filename field, using the clicked sheet's position in listBox1;
            // with nothing selected, SelectedIndex is -1 and that value is passed on as it is. As
            // with openxls, the pickers are not rebuilt.
            GetDataFromExcelWithAppointSheetName(filename, listBox1.SelectedIndex);
            ((DataTable)dataGridView1.DataSource).Columns.Add("无");//添加空白列
        }

        /// <summary>
        /// Builds a placemark name by joining, with no separator, the cells of row hang in every
        /// column listed in pointnamearray, in ascending column order because the list is filled by
        /// index. Example: checked columns 0 and 2 holding "A" and "12" give "A12".
        /// </summary>
        public string creatpointname(int hang)//用来制作钉子名字的，支持多列的复合命名
        {
            string namecache = "";
            // pointnamearray holds column indexes as strings and must have been filled by a
            // generator before this is called; with an empty list the method returns an empty
            // string.
            for (int i = 0; i < pointnamearray.Count; i++)
            {
                //错误集中地：System.Convert.ToInt32()强制转换当参数为空时会出现空指针异常
                namecache += System.Security.SecurityElement.Escape(dataGridView1[System.Convert.ToInt32(pointnamearray[i]), hang].Value.ToString());//制作钉子名称
            }
            // The returned name is already XML-escaped, because each cell went through
            // SecurityElement.Escape; "A&B" becomes "A&amp;B".
            return namecache;
        }

        /// <summary>
        /// This variant puts split before every cell and then drops the first character of the
        /// result; the cells are not escaped. Example: with split "-" and cells "12" and "A", the
        /// loop builds "-12-A" and Remove(0, 1) returns "12-A".
        /// </summary>
        public string creatpointname(int hang, string split)//用来制作钉子名字的，支持多列的复合命名
        {
            string namecache = "";
            for (int i = 0; i < pointnamearray.Count; i++)
            {
                //错误集中地：System.Convert.ToInt32()强制转换当参数为空时会出现空指针异常
                namecache = namecache + split + dataGridView1[System.Convert.ToInt32(pointnamearray[i]), hang].Value.ToString();//制作钉子名称
            }
            return namecache.Remove(0, 1);
        }

        /// <summary>
        /// Builds the balloon text for row hang, one fragment per column in pointdescriptionarray.
        /// Example: header "Height" with value "30" yields "&lt;hr&gt;Height:30&lt;/hr&gt;". With
        /// no listed columns the result is empty.
        /// </summary>
        public string creatdescriptiontxt(int hang)//钉子气泡文字
        {
            string desstxt = "";
            for (int i = 0; i <
                pointdescriptionarray.Count; i++)
            { //错误集中地：System.Convert.ToInt32()强制转换时会出现空指针异常 
                // The header text comes from dataGridView1.Columns and the value from the cell,
                // and both are addressed by the same converted index, so each label sits next to
                // its own column's value.
                desstxt +=
                   "<hr>" +
                   dataGridView1.Columns[System.Convert.ToInt32(pointdescriptionarray[i])].HeaderCell.Value.ToString() +
                   ":" +
                   dataGridView1[System.Convert.ToInt32(pointdescriptionarray[i]), hang].Value.ToString() + "</hr>";

            }
            return desstxt;
        }

        /// <summary>
        /// Wraps each cell listed in pointpicturearray for row hang between the imghead and imgend
        /// fields and joins the fragments; with no listed columns the result is empty.
        /// </summary>
        public string creatpointinnerpicture(int hang)//做成路径放在图片或视频的路径收集在此外部对象中
        {
            string pictruecache = "";
            for (int i = 0; i < pointpicturearray.Count; i++)
            {
                // Example: a cell holding "a.jpg" contributes imghead + "a.jpg" + imgend, inserted
                // without escaping.
                pictruecache +=
                    imghead +
                    dataGridView1[System.Convert.ToInt32(pointpicturearray[i]), hang].Value.ToString()
                    +
                    imgend;
            }
            return pictruecache;
        }

        /// <summary>
        /// Builds the style-map text for id: its normal entry ends in id+"正常" and its highlight
        /// entry references "#"+id+"高亮". Those two styles must be emitted as well, as button3_Click
        /// does right after calling this. Example: id "7号塔" refers to "7号塔正常" and "#7号塔高亮".
        /// </summary>
        public string creatzdyiconfrom(string id)//该方法制作mark备用地址
        {
            string zdyicon = "";
            zdyicon = iconhead + id + iconnormalhead + id + "正常</styleUrl></Pair><Pair><key>highlight</key><styleUrl>#" + id + "高亮</styleUrl></Pair></StyleMap>";
            return zdyicon;
        }

        /// <summary>
        /// Builds one placemark Style by placing the arguments between the fixed fragments
        /// concolor, coniconhref, connamecolor and conplacemarkend, in the order icon color, icon
        /// scale, icon source, label color, label scale. Callers must keep that order, because the
        /// fragments decide which element each value lands in. Values are inserted without
        /// escaping.
        /// </summary>
        public string creatzdyplacemarkstyle(string id, string iconcolor, string iconsize, string iconsrc,
            string icontxtcolor, string iconnamesize)//该方法制作mark备用地址
        {
            string zdystyplacemarktyle = "";
            zdystyplacemarktyle =
            "<Style id=\"" + id + concolor + iconcolor + "</color><scale>"
            + iconsize + coniconhref + iconsrc + connamecolor
            + icontxtcolor + "</color><scale>" + iconnamesize + conplacemarkend;

            return zdystyplacemarktyle;
        }

        //20130809添加：图标文件适配
        public string creaticonstyle(string id, string url)//该方法制作mark备用地址
        {
            // Places id and url between the yszj and ysw fragments; the url is inserted as given.
            string zdyicon = "";
            zdyicon = "<Style id=\"" + id + yszj + url + ysw;

            return zdyicon;
        }

        /// <summary>
        /// Builds a line Style: id, then linecolor after lineconcolor, then linewidth after
        /// lineconwidth, closed by linestyleend.
        /// </summary>
        public string creatzdylinestyle(string id, string linecolor, string linewidth)//线型制作备用地
        {
            string zdystylinetyle = "";
            zdystylinetyle =
            zdystylinetyle + "<Style id=\"" + id + lineconcolor + linecolor + lineconwidth + linewidth + linestyleend;

            return zdystylinetyle;
        }
        #region //铁塔图标模式
        //铁塔图标模式
        public void button3_Click(object sender, EventArgs e)
        {
            //启动按钮禁用（以防止程序多次开启运行）
            button3.Enabled = false;
            //表格起始行索引值（入Excel坐标）
            TablehasLonStart = System.Convert.ToInt32(textBox1.Text);
            // textBox6 holds a 1-based row number. One is subtracted here and one more when the
            // loop below starts, so textBox6 "3" gives LonLatStartRow 2 and a first grid row index
            // of 1.
            LonLatStartRow = System.Convert.ToInt32(textBox6.Text) - 1;


            // These selected indexes are grid column indexes because the pickers were filled in
            // column order; a picker with no selection yields -1.
            LongitudeColumn = LongitudeColumncomboBox1.SelectedIndex;
            LatitudeColumn = LatitudeColumncomboBox1.SelectedIndex;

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

            //清理集合和字符串
            pointnamearray.Clear();
            // The lists and accumulated strings are reset so a second run does not append to the
            // previous run's output.
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();
            targetexcellist.Clear();

            description = "";

            yyfg = "";
            // kmldata collects the placemarks of the run and IconSyle collects the styles; the two
            // are joined only when the file is saved.
            kmldata = "";
            IconSyle = "";
            plackname = "";



            //这个是制作钉子名的数据列表的，目前支持多个
            for (int i = 0; i < IconNameColumns.Items.Count; i++)
            {
                // Each checked item becomes its column index stored as a string; creatpointname
                // and the balloon loop below convert it back with Convert.ToInt32.
                if (IconNameColumns.GetItemChecked(i))
                {
                    pointnamearray.Add(i.ToString());
                }
            }

            //制作钉子文字信息的函数
            for (int i = 0; i < IconInnerTextColumns.Items.Count; i++)
            {
                if (IconInnerTextColumns.GetItemChecked(i))
                {
                    pointdescriptionarray.Add(i.ToString());
                }
            }
            //制作钉子传入图片的函数
            for (int i = 0; i < IconInnerImageColumns.Items.Count; i++)
            {
                if (IconInnerImageColumns.GetItemChecked(i))
                {
                    // Picture columns feed creatpointinnerpicture, whose output goes in front of
                    // "<br>" and the text in each balloon.
                    pointpicturearray.Add(i.ToString());
                }
            }

            //制作拆分表格列的列表
            for (int i = 0; i < targetexcelname.Items.Count; i++)
            {
                if (targetexcelname.GetItemChecked(i))
                {
                    targetexcellist.Add(i.ToString());
                }
            }

            #region//主方法制作KML文档
            // Walks every grid row from the start row to the end. Each row with a non-blank
            // longitude and latitude appends one placemark to kmldata and, when IsShareIconMode is
            // off, that row's own styles to IconSyle; rows failing the test add nothing. The
            // shared-icon block below sits outside that test and runs on every row, reassigning
            // IconSyle from the style controls each time. The result therefore equals a single
            // pass, and IconSyle stays empty if the loop never runs.
            for (int h = LonLatStartRow - 1; h < dataGridView1.RowCount; h++)
            {
                // A placemark is laid out as its name, a balloon holding the pictures, "<br>" and
                // the description, then yyfg as its style reference, then "lon,lat" from the
                // chosen columns with no altitude. yyfg is "<name>号塔" in highlight mode, matching
                // the style map built later in this pass, "<name>号塔正常" otherwise, and "ABC" in
                // shared-icon mode, matching the single style of the shared block.
                if (dataGridView1[LongitudeColumn, h].Value != null && dataGridView1[LongitudeColumn, h].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, h].Value.ToString().Trim() != "")
                {
                    //这里用来制作钉子名称
                    plackname = creatpointname(h);

                    //选择传统模式
                    if (!IsShareIconMode)
                    {
                        //单一覆盖——地图图标——高亮正常图标双状态，共用一个名称
                        if (isHightlightMode)
                            yyfg = plackname + "号塔";
                        else
                            yyfg = plackname + "号塔正常";
                    }
                    else
                    {
                        //所有钉子使用同一个图标
                        yyfg = "ABC";
                    }


                    //内急处：钉子名称
                    kmldata = kmldata + conplacemarkname + plackname + condescriptiontxt;

                    //内急处：创建钉子气泡内容
                    for (int j = 0; j <
                        pointdescriptionarray.Count; j++)
                    {
                        //错误集中地：System.Convert.ToInt32()强制转换当参数为空时会出现空指针异常  
                        description = description + "<hr>" +
                            dataGridView1.Columns[System.Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() +
                            ":" +
                            dataGridView1[System.Convert.ToInt32(pointdescriptionarray[j]), h].Value.ToString() + "</hr>";
                    }
                    //软件广告
                    if (!isreg)
                    {
                        // The advertisement is added to the balloon unless the program is
                        // registered (isreg) and checkBox1 is checked; both branches add the same
                        // text.
                        description += System.Environment.NewLine + advertisement;
                    }
                    else if (!checkBox1.Checked)
                    {
                        description += System.Environment.NewLine + advertisement;
                    }


                    //内急处：将钉子气泡内容传入此钉子
                    kmldata +=
                        cadathead
                        +
                        creatpointinnerpicture(h) + "<br>" + description
                        +
                        cadatend + yyfg
                        +
                        yyyy
                        + dataGridView1[LongitudeColumn, h].Value.ToString() + "," + dataGridView1[LatitudeColumn, h].Value.ToString()
                        +
                        qjzbsj;


                    //清理内容防止重叠
                    description = "";


                    //20130809添加：自定义Icon多态样式面板
                    //选择传统模式
                    if (!IsShareIconMode)
                    {

                        //控制多个钉子地图mark动态表格
                        //备注：规定顺序——正常、高亮
                        //按钮开启则启动高亮功能
                        if (isHightlightMode)
                        {
                            // Highlight mode emits three pieces per row, in this order: the style
                            // map from creatzdyiconfrom, then the normal and highlight styles it
                            // refers to. Each style takes its color, scale and icon source from
                            // row h in the columns chosen in the normal and highlight pickers.
                            IconSyle = IconSyle
                                +
                                //下面一句为创建默认样式，控制高亮正常状态图标替换
                                creatzdyiconfrom(plackname + "号塔")
                                +

                                //下面两段为创建高亮状态所需图标
                                //Normal是正常状态时的图标
                                creatzdyplacemarkstyle(plackname + "号塔正常",
                                dataGridView1[NormalIconColor, h].Value.ToString(),
                                dataGridView1[NormalIconScal, h].Value.ToString(),
                                dataGridView1[NormalIconHref, h].Value.ToString(),
                                dataGridView1[NormalLabelColor, h].Value.ToString(),
                                dataGridView1[NormalLabelScal, h].Value.ToString())
                                +

                                creatzdyplacemarkstyle(plackname + "号塔高亮",
                                dataGridView1[HighlightIconColor, h].Value.ToString(),
                                dataGridView1[HighlightIconScale, h].Value.ToString(),
                                dataGridView1[HighlightIconHref, h].Value.ToString(),
                                dataGridView1[HighlightLabelColor, h].Value.ToString(),
                                dataGridView1[HighlightLabelScale, h].Value.ToString());
                        }
                        else
                        {
                            // Without highlight mode only the normal style is emitted, matching
                            // the "号塔正常" id used as yyfg above.
                            IconSyle = IconSyle
                                +
                                creatzdyplacemarkstyle(plackname + "号塔正常",
                                dataGridView1[NormalIconColor, h].Value.ToString(),
                                dataGridView1[NormalIconScal, h].Value.ToString(),
                                dataGridView1[NormalIconHref, h].Value.ToString(),
                                dataGridView1[NormalLabelColor, h].Value.ToString(),
                                dataGridView1[NormalLabelScal, h].Value.ToString());
                        }
                    }
                }


                //分离出装载

                //选择钉子图标注册模式
                if (IsShareIconMode)
                {
                    //默认模式
                    if (isHightlightMode)
                    {
                        //状态图标改为注册窗口上的图标选项，配色表、图标、样式均使用注册窗口内控制件的数据
                        IconSyle =
                            cr.creatpointarraystyle("ABC",
                            ToHexColor(NormalIconColorButton8.BackColor),
                            NormalIconScale.Value.ToString(),
                            NormalIcon.BackgroundImage.Tag.ToString(),
                            ToHexColor(NormalLabelColorbutton8.BackColor),
                            NormalLabelScale.Value.ToString(),
                            ToHexColor(HiglightIconColorButton.BackColor),
                            HiglightIconScal.Value.ToString(),
                            HiglightIcon.BackgroundImage.Tag.ToString(),
                            ToHexColor(HiglightLabelColorbutton.BackColor),
                            HiglightLabelScal.Value.ToString());
                    }
                    else
                    {
                        //状态均使用注册窗口上配色表替换
                        IconSyle =
                            cr.creatzdyplacemarkstyle("ABC",
                            ToHexColor(NormalIconColorButton8.BackColor),
                            NormalIconScale.Value.ToString(),
                            NormalIcon.BackgroundImage.Tag.ToString(),
                            ToHexColor(NormalLabelColorbutton8.BackColor),
                            NormalLabelScale.Value.ToString());
                    }
                }

            }
            #endregion

            #region//保存该文档至指定KML
            //最后填充开始时的中，创建钉子名称
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The document is assembled only after the user confirms a file: the header
                // fragment, the chosen file name without extension as the document name, then all
                // styles, then all placemarks, then the closing tags.
                kmldata = kmlstartconname +
                    System.IO.Path.GetFileNameWithoutExtension
                    (saveFileDialog1.FileName) +
                    "</name>"
                    + IconSyle + kmldata + "</Document></kml>";
                string savepath = saveFileDialog1.FileName;
                // The comparison ignores case, so "a.KML" is saved as it is.
                if (System.IO.Path.GetExtension(savepath).ToLower() != ".kml")
                {
                    // Example: "towers" becomes "towers.kml" and "towers.txt" becomes
                    // "towers.txt.kml".
                    savepath = savepath + ".kml";
                }
                // WriteAllText overwrites an existing file and writes UTF-8 without a byte order
                // mark. If the dialog is cancelled, nothing is written and the placemark text
                // stays in kmldata until the next run clears it.
                System.IO.File.WriteAllText(savepath, kmldata);
            }
            #endregion
            //恢复启动按钮的使用
            button3.Enabled = true;



        }
        #endregion

        #region 线段模式
        /// <summary>
        /// Builds line placemarks from the grid in up to three layouts, switched by isSameColumn,
        /// isinsamexls and isSameRow. Any combination may be on, and their output is joined in that
        /// order. Per-row line styles and the shared "lineshare" style collect in linestyletxt and
        /// placemarks in linecolcet; both are written together once the user picks a file.
        /// </summary>
        public void createlinesegmentnew(string savefilename)//这个算法全部改变了
        {
            // button4 stays disabled while the text is built and is re-enabled at the end on both
            // the save and cancel paths.
            button4.Enabled = false;
            TablehasLonStart = System.Convert.ToInt32(textBox1.Text);
            // Same start-row arithmetic as the tower mode: textBox6 "3" gives a first grid row
            // index of 1.
            LonLatStartRow = System.Convert.ToInt32(textBox6.Text) - 1;


            LongitudeColumn = LongitudeColumncomboBox1.SelectedIndex;
            LatitudeColumn = LatitudeColumncomboBox1.SelectedIndex;

            // The end-point columns are read only by the same-row layout.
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
            // LonLatColumn and LineHightMode are column indexes that the same-Excel layout reads
            // per row: one holds a complete coordinate string, the other an altitude mode value.
            LonLatColumn = comboBox1LonLatarray.SelectedIndex;
            LineHightMode = comboBox1LineMode.SelectedIndex;


            pointnamearray.Clear();
            pointdescriptionarray.Clear();
            pointpicturearray.Clear();


            // kmldata holds the text of one placemark at a time here; linecolcet is where the
            // placemarks accumulate.
            kmldata = "";//初始化清空主体kml代码
            linecolcet = "";//初始化清空线段主体kml代码
            linestyletxt = "";//初始化清空线段样式主体kml代码

            sameicon = true;

            //这个是制作钉子名的数据列表的，目前支持多个
            for (int i = 0; i < IconNameColumns.Items.Count; i++)
            {
                // Checked columns are collected exactly as in button3_Click; the name list feeds
                // creatpointname and the text list feeds the balloon loop of the same-Excel
                // layout.
                if (IconNameColumns.GetItemChecked(i))
                {
                    pointnamearray.Add(i.ToString());
                }
            }



            //制作钉子文字信息的函数
            for (int i = 0; i < IconInnerTextColumns.Items.Count; i++)
            {
                if (IconInnerTextColumns.GetItemChecked(i))
                {
                    pointdescriptionarray.Add(i.ToString());
                }
            }
            //制作钉子传入图片的函数
            for (int i = 0; i < IconInnerImageColumns.Items.Count; i++)
            {
                if (IconInnerImageColumns.GetItemChecked(i))
                {
                    pointpicturearray.Add(i.ToString());
                }
            }


            //如果未注册，制作气泡时带上广告描述
            string generaldes = "";
            // Unlike the tower mode, checkBox1 is not consulted here: the advertisement goes into
            // every line balloon whenever isreg is false, and otherwise generaldes starts empty.
            if (!isreg)
            {
                generaldes = generaldes + advertisement;
            }
            // startdes keeps this starting text so generaldes can be set back to it after each row
            // of the same-Excel layout.
            string startdes = generaldes;

            #region//第二种方案也是常见的AB之间的线路，多了一个判断前面有没有高亮字样，给所有KML文档一个统一的样式noghiricon（普通非高亮）
            //这是公用线路，在这里涉及的钉子AB所在的横纵列是相同的，当这两个钉子在同一列上面时，是省去公用一个样式
            if (isSameColumn)
            {
                // Joins each row to the next one: row i is the start, row i + 1 the end, and the
                // placemark is named "<start>到<end>". The bound RowCount - 2 makes the last pair
                // rows RowCount - 3 and RowCount - 2; with RowCount 10 the last i is 7, which
                // joins rows 7 and 8.
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount - 2; i++)
                {
                    if (dataGridView1[LongitudeColumn, i].Value != null && dataGridView1[LongitudeColumn, i + 1].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i + 1].Value.ToString().Trim() != "")
                    {
                        // Coordinates are written as "lon,lat,alt lon,lat,alt" with the altitude
                        // from LineHightNumbericUpdown at both ends, and the altitude mode is the
                        // text of LineModecomboBox1. Every segment refers to the shared
                        // "lineshare" style, which is added after the loops.
                        kmldata =
                            conplacemarkname + creatpointname(i) + "到" + creatpointname(i + 1) + condescriptiontxt + generaldes + "</description><styleUrl>#lineshare</styleUrl>"
                            + "<LineString><tessellate>1</tessellate><altitudeMode>"
                            + LineModecomboBox1.Text + linemodend
                            + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " "
                            + dataGridView1[LongitudeColumn, i + 1].Value.ToString() + "," + dataGridView1[LatitudeColumn, i + 1].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString()
                            + lineplaceend;
                        linecolcet = linecolcet + kmldata;
                    }
                }
            }
            #endregion

            #region//第三种方案，同一个excel多个点之间的标注方案
            // Each qualifying row becomes one line whose coordinates are the raw text of its
            // LonLatColumn cell, copied unchanged, so the cell must already be in KML coordinate
            // form. Rows whose cell is blank are skipped.
            if (isinsamexls)
            {
                //这一块准备通用的AB列整体结合，两个主要的参数就是开始参数combox1的横纵列，针对行的了
                //只需要这个循环在表格中函装一个横排，就能自动的画线了。
                //如果需要跨列那就在制作一份xls数据，就好了可以达到一样的效果，省去了N + （N*1/2）个闭合。比如1-2-.....-n的直线区别于1-2-3-4-1的形状。
                for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                {
                    //在此通用XLS之间的点连线方案进行重组。
                    //目前保证连线的经纬度参数正常(xx.xxxx,31.xxxx)格式lon,lat不是lat,lon这个是保证合法直接进kml使用的。
                    if (dataGridView1[LonLatColumn, i].Value != null && dataGridView1[LonLatColumn, i].Value.ToString().Trim() != "")
                    {

                        //备注描述，如果想扩展描述的项目，尽管往这个for循环里加载气泡描述
                        for (int j = 0; j < pointdescriptionarray.Count; j++)
                        {
                            // This row's balloon text is appended to generaldes after the starting
                            // advertisement text, in the same "<hr>header:value</hr>" form that
                            // creatdescriptiontxt uses.
                            generaldes =
                                generaldes + "<hr>" +
                                dataGridView1.Columns[System.Convert.ToInt32(pointdescriptionarray[j])].HeaderCell.Value.ToString() +
                                ":" +
                                dataGridView1[System.Convert.ToInt32(pointdescriptionarray[j]), i].Value.ToString() + "</hr>";
                        }

                        // Each row gets its own style named "linestyle" plus the row index, for
                        // example "linestyle5" for row 5, with normal and highlight color and
                        // width read from that row. The placemark below refers to the same id, so
                        // each row's style id is distinct.
                        linestyletxt = linestyletxt
                            +
                            cr.creatlinearraystyle("linestyle" + i.ToString(),
                            dataGridView1[NormalLineColor, i].Value.ToString(),
                            dataGridView1[NormalLineScale, i].Value.ToString(),
                            dataGridView1[HighlightLineColor, i].Value.ToString(),
                            dataGridView1[HighlightLineScale, i].Value.ToString());

                        // The altitude mode here comes from the row's LineHightMode cell, not from
                        // LineModecomboBox1.
                        kmldata =
                            conplacemarkname + creatpointname(i) + condescriptiontxt + generaldes + "</description><styleUrl>#linestyle"
                            + i.ToString() +
                            conattiduemode
                            + dataGridView1[LineHightMode, i].Value.ToString() + linemodend
                              + dataGridView1[LonLatColumn, i].Value.ToString()
                              + lineplaceend;
                        linecolcet = linecolcet + kmldata;
                    }


                    // The description is reset for each row so it does not carry into the next
                    // line; it keeps the advertisement text it started with.
                    generaldes = startdes;//清空单条LONLAT对应行的描述符
                }
            }
                #endregion

                #region//第4种方案也是常见的AB之间的线路，多了一个判断前面有没有高亮字样，给所有KML文档一个统一的样式noghiricon（普通非高亮）
                //这是公用线路，起点和终点在同一行的不同列上，公用一个样式
                if (isSameRow)
                {
                    // One line per row, from the start columns to the end columns of the same row;
                    // rows with a blank start longitude or latitude are skipped. The balloon is
                    // generaldes, which at this point is back to startdes.
                    for (int i = LonLatStartRow - 1; i < dataGridView1.RowCount; i++)
                    {
                        if (dataGridView1[LongitudeColumn, i].Value != null && dataGridView1[LongitudeColumn, i].Value.ToString().Trim() != "" && dataGridView1[LatitudeColumn, i].Value.ToString().Trim() != "")
                        {
                            // Same layout as the same-column case, except that the end point is
                            // read from endLongitudeColumn and endLatitudeColumn of row i and the
                            // name is only this row's name.
                            kmldata =
                                conplacemarkname + creatpointname(i) + condescriptiontxt + generaldes + "</description><styleUrl>#lineshare</styleUrl>"
                                + "<LineString><tessellate>1</tessellate><altitudeMode>"
                                + LineModecomboBox1.Text + linemodend
                                + dataGridView1[LongitudeColumn, i].Value.ToString() + "," + dataGridView1[LatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString() + " "
                                + dataGridView1[endLongitudeColumn, i].Value.ToString() + "," + dataGridView1[endLatitudeColumn, i].Value.ToString() + "," + LineHightNumbericUpdown.Value.ToString()
                                + lineplaceend;
                            linecolcet = linecolcet + kmldata;
                        }

                    }
                }
                #endregion
                //只能有1和2至少其中一个开启
                if (isSameColumn || isSameRow)
                {
                    // "lineshare" is the id that the same-column and same-row placemarks
                    // reference. Its colors come from the color buttons and its widths from the
                    // numeric controls. It is added after the per-row "linestyle" styles.
                    linestyletxt = linestyletxt + cr.creatlinearraystyle("lineshare",
                        ToHexColor(NormalLineColorButton8.BackColor),
                        NormalLineScalnumericUpDown6.Value.ToString(),
                        ToHexColor(HighLightLineColorbutton9.BackColor),
                        HighlighLineScalnumericUpDown8.Value.ToString());
                }

                // Nothing is written if the dialog is cancelled. The saved text is all styles,
                // then all placemarks, between the same header and closing fragments as in the
                // tower mode.
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string savepath = saveFileDialog1.FileName;
                    // As in the tower mode, a ".kml" extension in any case is left as it is.
                    if (System.IO.Path.GetExtension(savepath).ToLower() != ".kml")
                    {
                        // Example: "lines" becomes "lines.kml".
                        savepath = savepath + ".kml";
                    }
                    System.IO.File.WriteAllText(savepath,
                        kmlstartconname + System.IO.Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "</name>"
                        + linestyletxt + linecolcet + "</Document></kml>");
                }
                button4.Enabled = true;
        }
        #endregion
    }
}
