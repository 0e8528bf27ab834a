// Stands in for the package ExcelDataReader.DataSet (not served): AsDataSet with its default
// configuration, one DataTable per sheet named after it, columns Column0..n, no header row.
using System.Data;

namespace ExcelDataReader
{
    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader reader)
        {
            DataSet ds = new DataSet();
            do
            {
                DataTable table = ds.Tables.Add(reader.Name);
                while (reader.Read())
                {
                    while (table.Columns.Count < reader.FieldCount)
                        table.Columns.Add("Column" + table.Columns.Count, typeof(object));
                    object[] values = new object[table.Columns.Count];
                    for (int i = 0; i < reader.FieldCount; i++)
                        values[i] = reader.GetValue(i);
                    table.Rows.Add(values);
                }
            } while (reader.NextResult());
            return ds;
        }
    }
}
