// Stand-in for Microsoft.Office.Interop.Excel (Excel automation; Excel is a host program that can't
// run here). Only the members KML转换类 calls. It keeps the cells it is given (formatting is taken and
// dropped); Workbook.SaveCopyAs writes the cells as a real .xls through NPOI. Every Excel started stays
// in Application.Running until Quit, as a running Excel would (this is how the user, or a test, gets
// at a workbook the code left open).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlVAlign { xlVAlignCenter = -4108 }
    public enum XlHAlign { xlHAlignCenter = -4108, xlHAlignCenterAcrossSelection = 7 }
    public enum XlBordersIndex { xlEdgeLeft = 7, xlEdgeTop = 8, xlEdgeBottom = 9, xlEdgeRight = 10 }
    public enum XlBorderWeight { xlThick = 4 }

    public class _Application
    {
        public static readonly List<Application> Running = new List<Application>();
        public _Application() { Running.Add((Application)this); }
        public Application Application => (Application)this;
        public Workbooks Workbooks { get; } = new Workbooks();
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; } = true;
        public bool AlertBeforeOverwriting { get; set; } = true;
        /// <summary>Cells of the active sheet; with no workbook open, a blank one is started.</summary>
        public Range Cells => ((_Worksheet)(Workbooks.Count == 0 ? Workbooks.Add(true) : Workbooks[Workbooks.Count]).ActiveSheet).Cells;
        public void Quit() { Workbooks.Close(); Running.Remove(Application); }
    }

    public class Application : _Application { }

    public class ApplicationClass : Application { }

    public class Workbooks
    {
        readonly List<Workbook> books = new List<Workbook>();
        public int Count => books.Count;
        public Workbook this[object index] => books[Convert.ToInt32(index) - 1];
        public Workbook Add(object template) { var b = new Workbook(); books.Add(b); return b; }
        public void Close() => books.Clear();
    }

    public class Workbook
    {
        public object ActiveSheet { get; } = new Worksheet();

        /// <summary>Writes the active sheet as an .xls; a leading ' keeps text, numeric text becomes a number.</summary>
        public void SaveCopyAs(object filename)
        {
            var book = new HSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            foreach (var c in ((_Worksheet)ActiveSheet).cells)
            {
                if (c.Value == null) continue;
                var row = sheet.GetRow(c.Key.Item1 - 1) ?? sheet.CreateRow(c.Key.Item1 - 1);
                var cell = row.CreateCell(c.Key.Item2 - 1);
                string s = Convert.ToString(c.Value, CultureInfo.InvariantCulture);
                double d;
                if (s.StartsWith("'")) cell.SetCellValue(s.Substring(1));
                else if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) cell.SetCellValue(d);
                else cell.SetCellValue(s);
            }
            using (var f = File.Create(filename.ToString())) book.Write(f);
        }
    }

    public class _Worksheet
    {
        internal readonly Dictionary<Tuple<int, int>, object> cells = new Dictionary<Tuple<int, int>, object>();
        public Range Cells => new Range(this, 1, 1, 65536, 256);
        public Range get_Range(object cell1, object cell2)
        {
            Range a = (Range)cell1, b = (Range)cell2;
            return new Range(this, a.row, a.column, b.lastrow, b.lastcolumn);
        }
    }

    public class Worksheet : _Worksheet { }

    public class Range
    {
        readonly _Worksheet sheet;
        internal readonly int row, column, lastrow, lastcolumn;
        internal Range(_Worksheet sheet, int row, int column, int lastrow, int lastcolumn)
        {
            this.sheet = sheet; this.row = row; this.column = column; this.lastrow = lastrow; this.lastcolumn = lastcolumn;
        }
        /// <summary>Get: the one-cell Range at (r, c) of this range; set: that cell's value.</summary>
        public object this[object r, object c]
        {
            get { int y = row + Convert.ToInt32(r) - 1, x = column + Convert.ToInt32(c) - 1; return new Range(sheet, y, x, y, x); }
            set { sheet.cells[Tuple.Create(row + Convert.ToInt32(r) - 1, column + Convert.ToInt32(c) - 1)] = value; }
        }
        public object HorizontalAlignment { get; set; }
        public object Select() => true;
        public Interior Interior { get; } = new Interior();
        public Font Font { get; } = new Font();
        public Range Columns => this;
        public object AutoFit() => true;
        public Borders Borders { get; } = new Borders();
    }

    public class Interior { public object ColorIndex { get; set; } }

    public class Font { public object Bold { get; set; } public object Size { get; set; } }

    public class Borders
    {
        public object LineStyle { get; set; }
        public Border this[XlBordersIndex index] => new Border();
    }

    public class Border { public object Weight { get; set; } }
}
