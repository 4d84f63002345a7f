using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Text;

namespace Scales
{
    /// <summary>
    /// The program's local SQLite database: the file beside the program and its measures table.
    /// </summary>
    public static class SqlUtils
    {
        public static string connString = "Data Source=" +
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scales.db") + ";Version=3;";

        public static void createDbIfNotExist()
        {
            // is_send stays NULL until a send is tried; retry_count counts the tries.
            query("CREATE TABLE IF NOT EXISTS measures (" +
                "id INTEGER PRIMARY KEY AUTOINCREMENT, " +
                "DT DATETIME, code TEXT, v1 TEXT, v2 TEXT, v3 TEXT, v4 TEXT, v5 TEXT, v6 TEXT, " +
                "is_send INTEGER NULL, retry_count INTEGER NOT NULL DEFAULT 0, sql_id INTEGER NULL)");
        }

        public static bool IsDatabaseLocked()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(connString))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand("BEGIN IMMEDIATE; ROLLBACK;", conn))
                    {
                        cmd.CommandTimeout = 1;
                        cmd.ExecuteNonQuery();
                    }
                }
                return false;
            }
            catch (SQLiteException)
            {
                return true;
            }
        }

        /// <returns>rows changed</returns>
        public static int query(string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connString))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <returns>the first cell as text, null when there is no row or the cell is NULL</returns>
        public static string select_one(string sql)
        {
            string[] row = select_row(sql);
            return row == null ? null : row[0];
        }

        /// <returns>the first cell as a number, 0 when there is no row or the cell is NULL</returns>
        public static int select_one_int(string sql)
        {
            string value = select_one(sql);
            return value == null ? 0 : (int)parseDouble(value);
        }

        /// <returns>the first row, NULL cells as null; null when there is no row</returns>
        public static string[] select_row(string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connString))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        return null;
                    }
                    string[] row = new string[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row[i] = cellText(reader, i);
                    }
                    return row;
                }
            }
        }

        /// <summary>
        /// The rows of the query as CSV separated by ';', with a header row of the column names.
        /// With decimalComma, numbers are written with a decimal comma, as Excel reads them in
        /// Russian and Ukrainian.
        /// </summary>
        public static string queryCsv(string sql, bool decimalComma = true)
        {
            StringBuilder csv = new StringBuilder();
            using (SQLiteConnection conn = new SQLiteConnection(connString))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    List<string> cells = new List<string>();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        cells.Add(reader.GetName(i));
                    }
                    csv.AppendLine(String.Join(";", cells));
                    while (reader.Read())
                    {
                        cells.Clear();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            string cell = cellText(reader, i) ?? "";
                            double number;
                            if (decimalComma && Double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                            {
                                cell = cell.Replace('.', ',');
                            }
                            cells.Add(cell.Contains(";") || cell.Contains("\"") ? "\"" + cell.Replace("\"", "\"\"") + "\"" : cell);
                        }
                        csv.AppendLine(String.Join(";", cells));
                    }
                }
            }
            return csv.ToString();
        }

        private static string cellText(SQLiteDataReader reader, int i)
        {
            if (reader.IsDBNull(i))
            {
                return null;
            }
            object value = reader.GetValue(i);
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A number written with a decimal point or comma; 0 when the text is no number.
        /// </summary>
        public static double parseDouble(string text)
        {
            double number;
            if (Double.TryParse((text ?? "").Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            return 0;
        }
    }
}
