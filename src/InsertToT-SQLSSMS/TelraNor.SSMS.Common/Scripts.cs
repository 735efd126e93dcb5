using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace TelraNor.SSMS.Common
{
    /// <summary>
    /// Scripts a table's rows as INSERT statements in the syntax of SQL Server, MySQL or Oracle.
    /// </summary>
    public static class Scripts
    {
        /// <summary>
        /// How many records a demo copy scripts.
        /// </summary>
        private const int DemoRecords = 10;

        /// <summary>
        /// Reads the table's rows and shows them as INSERT statements of the chosen syntax (MSSQL, MySQL or Oracle); a demo copy scripts the first 10.
        /// </summary>
        public static void InsertItem(object sender, EventArgs e, string productTitle, string scriptType, string tableName, string connectionString)
        {
            bool registered = License.IsRegistered(true);
            StringBuilder script = new StringBuilder();
            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand("SELECT * FROM " + tableName, connection))
                {
                    connection.Open();
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        object[] values = new object[reader.FieldCount];
                        string[] columns = new string[reader.FieldCount];
                        for (int i = 0; i < columns.Length; i++)
                        {
                            columns[i] = Quote(reader.GetName(i), scriptType);
                        }
                        string insert = "INSERT INTO " + Quote(tableName, scriptType) + " (" + string.Join(", ", columns) + ") VALUES (";
                        for (int records = 0; (registered || records < DemoRecords) && reader.Read(); records++)
                        {
                            reader.GetValues(values);
                            script.AppendLine(insert + string.Join(", ", Array.ConvertAll(values, value => Literal(value, scriptType))) + ");");
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, productTitle);
                return;
            }
            if (!registered)
            {
                script.AppendLine("-- The Demo version only allows 10 records to export until you activate this product");
            }
            Form window = new Form { Text = productTitle, Width = 800, Height = 500 };
            window.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9), Text = script.ToString() });
            window.Show();
        }

        /// <summary>
        /// Quotes a table or column name in the syntax's own way.
        /// </summary>
        private static string Quote(string name, string scriptType)
        {
            switch (scriptType)
            {
                case "MySQL": return "`" + name.Replace("`", "``") + "`";
                case "Oracle": return "\"" + name.Replace("\"", "\"\"") + "\"";
                default: return "[" + name.Replace("]", "]]") + "]";
            }
        }

        /// <summary>
        /// Writes a value as a literal of the syntax: NULL, numbers in the invariant culture, booleans as 1/0, dates as ISO text, binary as hex, the rest as quoted text.
        /// </summary>
        private static string Literal(object value, string scriptType)
        {
            if (value is DBNull)
            {
                return "NULL";
            }
            if (value is bool)
            {
                return (bool)value ? "1" : "0";
            }
            if (value is DateTime)
            {
                string date = "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                return scriptType == "Oracle" ? "TO_DATE(" + date + ", 'YYYY-MM-DD HH24:MI:SS')" : date;
            }
            if (value is byte[])
            {
                string hex = BitConverter.ToString((byte[])value).Replace("-", "");
                return scriptType == "Oracle" ? "HEXTORAW('" + hex + "')" : "0x" + hex;
            }
            TypeCode type = Convert.GetTypeCode(value);
            if (type >= TypeCode.SByte && type <= TypeCode.Decimal)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            string text = Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''");
            if (scriptType == "MySQL")
            {
                text = text.Replace(@"\", @"\\");
            }
            return (scriptType == "MSSQL" ? "N'" : "'") + text + "'";
        }
    }
}
