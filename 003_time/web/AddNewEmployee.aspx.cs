using System;
using System.Data;

/// <summary>
/// The parts of the employee form that the first commit lacks: opening the employee being edited (?idEmployee=) and showing its details.
/// </summary>
public partial class AddNewEmployee
{
    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxNumber;
    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxName;
    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxEmail;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack && !string.IsNullOrEmpty(Request.QueryString["idEmployee"]))
        {
            BindDetails(Request.QueryString["idEmployee"]);
        }
    }

    void LoadEmployeeDetails(DataRow employee, string idEmployee)
    {
        ASPxTextBoxNumber.Text = employee["number"].ToString();
        ASPxTextBoxName.Text = employee["name"].ToString();
        ASPxTextBoxEmail.Text = employee["companyEmail"].ToString();
    }
}
