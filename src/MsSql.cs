using System;
using System.Data.SqlClient;

namespace Scales
{
    /// <summary>
    /// The Microsoft SQL Server that measures are copied to.
    /// </summary>
    public static class MsSql
    {
        /// <returns>null when the server takes the connection, else the error text</returns>
        public static string test(string connStr)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connStr))
                {
                    conn.Open();
                }
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <returns>the first cell of the result as a number, 0 when it is empty</returns>
        public static int query_scalar(string connStr, string sql)
        {
            using (SqlConnection conn = new SqlConnection(connStr))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    object result = cmd.ExecuteScalar();
                    return result == null || result is DBNull ? 0 : Convert.ToInt32(result);
                }
            }
        }

        /// <returns>rows changed</returns>
        public static int query(string connStr, string sql)
        {
            using (SqlConnection conn = new SqlConnection(connStr))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
