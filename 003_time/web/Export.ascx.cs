using System;
using System.Data;
using System.Web.UI;
using DevExpress.Web;

/// <summary>
/// Export button of a list page: writes the table bound to the grid named by GridViewID to an .xlsx file and opens it.
/// </summary>
public class Export : UserControl
{
    public string GridViewID { get; set; }

    protected void ButtonExcel_Click(object sender, EventArgs e)
    {
        if (((ASPxGridView)NamingContainer.FindControl(GridViewID)).DataSource is DataTable table)
        {
            ((BasePageExtended)Page).DownloadExcelFile(GridViewID, table);
        }
    }
}
