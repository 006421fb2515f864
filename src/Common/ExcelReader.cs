/*
 * Loads spreadsheet or comma-separated files into DataTables whose cells are all strings. Read and
 * ReadCsv both hand each row's cell texts to AddRow. AddRow treats the first row of each table as
 * column names and every later row as data, deciding by whether the table has any columns yet.
 */
using System;
using System.Data;
using System.IO;
using ExcelDataReader;

namespace 读取EXCEL
{
    /// <summary>
    /// 读取EXCEL和CSV文件：第一行为列名，其余各行为数据，单元格都读为文本
    /// </summary>
    public static class ExcelReader
    {
        public static DataSet Read(string file)
        {
            DataSet ds = new DataSet();
            // FileShare.ReadWrite allows the open to succeed while another process holds the file
            // open for reading or writing.
            using (FileStream stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                // The do/while reads the first sheet before NextResult advances, giving one
                // DataTable per sheet, named after that sheet.
                do
                {
                    DataTable table = new DataTable(reader.Name);
                    while (reader.Read())
                    {
                        string[] cells = new string[reader.FieldCount];
                        for (int i = 0; i < cells.Length; i++)
                        {
                            // Convert.ToString turns an empty (null) cell into an empty string.
                            cells[i] = Convert.ToString(reader.GetValue(i));
                        }
                        AddRow(table, cells);
                    }
                    ds.Tables.Add(table);
                } while (reader.NextResult());
            }
            return ds;
        }

        public static DataTable ReadCsv(string file)
        {
            DataTable table = new DataTable(Path.GetFileNameWithoutExtension(file));
            foreach (string line in File.ReadAllLines(file))
            {
                // Each line is split at every comma with no quote handling, so each field is
                // exactly the text between commas.
                AddRow(table, line.Split(','));
            }
            return table;
        }

        /// <summary>
        /// 表中还没有列时这一行是列头（空的或重复的列名改为"列n"），否则是数据行
        /// </summary>
        private static void AddRow(DataTable table, string[] cells)
        {
            if (table.Columns.Count == 0)
            {
                for (int i = 0; i < cells.Length; i++)
                {
                    string name = cells[i].Trim();
                    // For example, header cells "A", "", "A" give the columns A, 列2 and 列3.
                    table.Columns.Add(name == "" || table.Columns.Contains(name) ? "列" + (i + 1) : name);
                }
                return;
            }
            DataRow row = table.NewRow();
            for (int i = 0; i < table.Columns.Count; i++)
            {
                // Short rows are padded with empty strings, and cells beyond the header's width
                // are dropped.
                row[i] = i < cells.Length ? cells[i] : "";
            }
            table.Rows.Add(row);
        }
    }
}
