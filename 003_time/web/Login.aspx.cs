using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic.Dtos;

/// <summary>
/// The start of the portal: signs a user in and puts the session object in place, then goes back to the page asked for or home.
/// </summary>
public class LoginPage : Page
{
    protected TextBox TextBoxUser;
    protected TextBox TextBoxPassword;
    protected Label LabelMessage;

    protected void ButtonLogin_Click(object sender, EventArgs e)
    {
        try
        {
            TimeLogic.TimeTrack timeTrack = new TimeLogic.TimeTrack();
            UserDto user = timeTrack.Logic.DbMethods.GetUserDto(null, TextBoxUser.Text, TextBoxPassword.Text);
            if (user == null)
            {
                LabelMessage.Text = "Wrong user or password.";
                return;
            }
            timeTrack.Logic.LoadEmployeeDetails(user, null, true);
            timeTrack.Logic.LoadDetails(true);
            Session["timeTrackLogic"] = timeTrack;
            string returnUrl = Request.QueryString["ReturnUrl"];
            Response.Redirect(returnUrl != null && returnUrl.StartsWith("/") ? returnUrl : timeTrack.Logic.EmployeeDetails.HomeUrl, false);
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error signing in: " + ex.Message, ex);
            LabelMessage.Text = "Sign-in failed.";
        }
    }
}
