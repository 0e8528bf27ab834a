/*
 * Fetches one employee's table by id, keeps it in dtEmployeeDetails and hands its first row, with
 * the id, to LoadEmployeeDetails.
 */
using DevExpress.Web;
using System.Data;
using System.Web.UI.WebControls;
using System.Web;

using System.Web.Security;

using Newtonsoft.Json;
using time.track.utils;

using System.Xml.Serialization;
using System.Security.Policy;
using time.track.logic;

public partial class AddNewEmployee : BasePageExtended
{

    private void BindDetails(string id)
    {
        dtEmployeeDetails = TimeTrackLogic.Logic.DbMethods.getEmployee(id, true);
        // A null or empty result stops here, though dtEmployeeDetails has already been overwritten
        // with it.
        if (dtEmployeeDetails != null && dtEmployeeDetails.Rows.Count > 0)
        {
            DataRow dr = dtEmployeeDetails.Rows[0];
            LoadEmployeeDetails(dr, id);
        }
    }


}
