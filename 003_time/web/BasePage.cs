/*
 * Derived pages get a sign-in check in OnInit, a JavaScript alert helper and typed properties
 * stored in the ASP.NET session under each property's own name. Those keys belong to the user's
 * session, not to a page, so a value one page sets is what every other page of that session reads.
 * PanelEditApprovals relies on this to leave its employee, date and work-resume table there for
 * later requests. Two open pages that use the same property overwrite each other's value.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.UI;

/// <summary>
/// Base of the portal pages: the signed-in user's session object, the way to the login page, alerts, the page-access log,
/// and the page state that the pages read back on postbacks (kept in the session under its own name).
/// </summary>
public class BasePage : Page
{
    /// <summary>
    /// Per-instance counter that makes each alert's startup-script key unique (alert0, alert1, …),
    /// so several alerts in one request all register rather than later ones being dropped as
    /// duplicate keys.
    /// </summary>
    int alerts;

    /// <summary>
    /// Read from the session on every access; null when the session holds no TimeTrack under that
    /// key, which is what OnInit tests.
    /// </summary>
    public TimeLogic.TimeTrack TimeTrackLogic => Session["timeTrackLogic"] as TimeLogic.TimeTrack;

    protected override void OnInit(EventArgs e)
    {
        // Response.Redirect(string) ends the response by throwing ThreadAbortException, so
        // base.OnInit does not run for a user without the session object.
        if (TimeTrackLogic == null)
        {
            RedirectToLoginN();
        }
        base.OnInit(e);
    }

    public static void RedirectToLoginN()
    {
        HttpContext context = HttpContext.Current;
        // RawUrl keeps path and query and starts with "/", which the login page requires before it
        // sends the user back there.
        context.Response.Redirect("~/Login.aspx?ReturnUrl=" + HttpUtility.UrlEncode(context.Request.RawUrl));
    }

    public void ShowAlertBox(string message, string type, string url = "")
    {
        // Encoding with quotes yields a quoted JavaScript string literal, so quotes or line breaks
        // in the message cannot end the script.
        string script = "alert(" + HttpUtility.JavaScriptStringEncode(message, true) + ");";
        if (!string.IsNullOrEmpty(url))
        {
            script += "window.location.href = " + HttpUtility.JavaScriptStringEncode(url, true) + ";";
        }
        ScriptManager.RegisterStartupScript(this, GetType(), "alert" + alerts++, script, true);
    }

    public void SaveLog(string path)
    {
        // Needs a signed-in session: TimeTrackLogic and its EmployeeDetails.User must both be set.
        time.track.utils.Shared.Log.Info("Page " + path + " opened by " + TimeTrackLogic.Logic.EmployeeDetails.User.Username);
    }

    T Get<T>(T empty = default, [CallerMemberName] string key = null)
    {
        // A missing key or a value of another type returns empty, default(T) unless given; for
        // DateTime that is DateTime.MinValue.
        return Session[key] is T value ? value : empty;
    }

    void Set(object value, [CallerMemberName] string key = null)
    {
        // The key defaults to the calling member's name; for a property setter that is the
        // property's name, matching its getter.
        Session[key] = value;
    }

    public string tempPath { get => Get<string>(); set => Set(value); }
    /// <summary>
    /// The query string wins: while ?idScalesEdit= is in the URL, a value set here is stored but
    /// not returned; with neither present it reads "-1".
    /// </summary>
    protected string idScalesEdit { get => Request.QueryString["idScalesEdit"] ?? Get("-1"); set => Set(value); }
    protected DataRow[] dtProfile { get => Get<DataRow[]>(); set => Set(value); }
    protected DataTable dtDepartment { get => Get<DataTable>(); set => Set(value); }
    protected DataTable dtCostCenterDetails { get => Get<DataTable>(); set => Set(value); }
    protected DataTable dtEmployeeDetails { get => Get<DataTable>(); set => Set(value); }
    protected DataTable _dtDevices { get => Get<DataTable>(); set => Set(value); }
    protected DataTable _dtAllHolidays { get => Get<DataTable>(); set => Set(value); }
    protected DataTable _dtHolidaysYear { get => Get<DataTable>(); set => Set(value); }
    protected DataTable dtExcel { get => Get<DataTable>(); set => Set(value); }
    protected DataTable sessionDataTableApprovals { get => Get<DataTable>(); set => Set(value); }
    protected DataTable sessionDataTableAbsences { get => Get<DataTable>(); set => Set(value); }
    protected DataTable sessionDataTableVacations { get => Get<DataTable>(); set => Set(value); }
    protected DataTable sessionDataTableExtraHours { get => Get<DataTable>(); set => Set(value); }
    protected DataTable sessionDataTablePackageHours { get => Get<DataTable>(); set => Set(value); }
    protected DataTable sessionDataTableBreaks { get => Get<DataTable>(); set => Set(value); }
    protected DataTable breakTypes { get => Get<DataTable>(); set => Set(value); }
    protected DataTable dtResultTreatment { get => Get<DataTable>(); set => Set(value); }
    protected string sessionSelBreakId { get => Get<string>(); set => Set(value); }
    protected string idEmployeeEdit { get => Get<string>(); set => Set(value); }
    protected DateTime dateEmployeeEdit { get => Get<DateTime>(); set => Set(value); }
    /// <summary>
    /// Reads "-1" when unset, the same value PanelEditApprovals writes when the day has no
    /// work-resume row.
    /// </summary>
    protected string idExceptionTrated { get => Get("-1"); set => Set(value); }
    protected string idApprovalsTreatment { get => Get<string>(); set => Set(value); }
}
