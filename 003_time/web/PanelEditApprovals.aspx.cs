using System;

/// <summary>
/// Opens the panel on one employee and day (?idEmployee=&amp;date=yyyy-MM-dd), the state that the list of days to treat keeps in the session.
/// </summary>
public partial class PanelEditApprovals
{
    protected override void OnPreLoad(EventArgs e)
    {
        if (!IsPostBack && TimeTrackLogic != null && DateTime.TryParse(Request.QueryString["date"], out DateTime date))
        {
            idEmployeeEdit = Request.QueryString["idEmployee"];
            dateEmployeeEdit = date;
            dtResultTreatment = TimeTrackLogic.Logic.DbMethods.GetWorkResume(date, date.AddDays(1).AddSeconds(-1), idEmployeeEdit);
            idExceptionTrated = dtResultTreatment.Rows.Count > 0 ? dtResultTreatment.Rows[0]["idWorkResume"].ToString() : "-1";
        }
        base.OnPreLoad(e);
    }
}
