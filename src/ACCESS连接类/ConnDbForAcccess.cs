// 原为 Access（.mdb，OleDb/Jet）数据库连接类。Access 数据库引擎在这里不能运行，
// 所以这是自己的类，用 SQLite（Mono.Data.Sqlite，Mono 自带）存同样的表；
// 表结构见同目录 schema.sql，建库方法见 README。调用者给出的 SQL 原样执行。
using Mono.Data.Sqlite;

namespace ACCESS连接类
{
    /// <summary>
    /// Holds only a connection string. Each call opens its own connection to the SQLite file and
    /// disposes of it before returning, so no connection stays open between calls.
    /// </summary>
    public class ConnDbForAcccess
    {
        private readonly string connstr;

        public ConnDbForAcccess(string path)
        {
            connstr = "Data Source=" + path;
        }

        /// <summary>
        /// 执行增删改语句，返回受影响的行数
        /// </summary>
        public int ExeSQL(string sql)
        {
            // The using blocks dispose of the connection and the command even when Open or the
            // statement throws, and the exception still reaches the caller.
            using (SqliteConnection conn = new SqliteConnection(connstr))
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行查询语句，返回结果的行数
        /// </summary>
        public int ReturnSqlResultCount(string sql)
        {
            using (SqliteConnection conn = new SqliteConnection(connstr))
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                conn.Open();
                // Rows are counted by reading through the whole result set, so the cost grows with
                // the result size. An empty result gives 0.
                int count = 0;
                using (SqliteDataReader reader = cmd.ExecuteReader())
                    while (reader.Read()) count++;
                return count;
            }
        }
    }
}
