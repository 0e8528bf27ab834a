using DevExpress.Web;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Data;
using System.Web.UI.WebControls;
using System.Web;

using System.Web.Security;

using time.track.portal.logic.WebAPIModels;
using Newtonsoft.Json;
using time.track.utils;

using RestSharp;
using time.track.portal.logic.WebAPIModels.UkgPro;
using System.Xml.Serialization;
using System.Security.Policy;
using time.track.logic;
using DevExpress.Web.Rendering;

public partial class AddNewEmployee : BasePageExtended
{

    private void BindDetails(string id)
    {
        dtEmployeeDetails = TimeTrackLogic.Logic.DbMethods.getEmployee(id, true);
        if (dtEmployeeDetails != null && dtEmployeeDetails.Rows.Count > 0)
        {
            DataRow dr = dtEmployeeDetails.Rows[0];
            LoadEmployeeDetails(dr, id);
        }
    }


}
