using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using time.track.logic;
using Shared = time.track.utils.Shared;

namespace time.track
{
    partial class timetrackService
    {
        // Alert types raised by the portal's own events: the worker only parks them, so they need no time test.
        private static readonly string[] EventAlertTypes = { "f2c5c798-6c3f-45f2-b943-00db280ca1a1", "a09ef9a1-0b2a-45eb-a11d-9d55572efee1", "520c60be-a294-4a5d-a37a-e2b20fafb567",
            "48dedf33-5a46-4842-a112-01c15a3f46bb", "c843159b-7162-46b3-93fa-6620b5e95190", "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc", "6534b33a-e945-432a-90fa-645669c3eb03",
            "9b2888f4-b719-4c9c-9201-3964eab4e3e6", "08d8268f-7d1f-4cc5-9380-0238302a9f27" };

        private void CheckAlerts()
        {
            try
            {
                LoadAlertsVariables();
                ProcessEmployeesAlerts(Logic.DbMethods.GetEmployeesAlertsDue(DateTime.Now));
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error checking alerts: " + ex.Message, ex);
            }
        }

        // Sends the queued e-mails; rows marked mergeEmailsIntoOne with the same address and subject go as one mail.
        private void CheckEmails()
        {
            try
            {
                foreach (var mail in Logic.DbMethods.GetAlertsEmailToSend().Rows.Cast<DataRow>()
                    .GroupBy(r => r["mergeEmailsIntoOne"].GetBool() ? r["email"] + "\n" + r["subject"] : r["idAlertsEmail"].ToString()))
                {
                    DataRow first = mail.First();
                    bool error = false;
                    try
                    {
                        Utils.SendEmail(Logic, first["subject"].ToString(), string.Join(Environment.NewLine + Environment.NewLine, mail.Select(r => r["body"].ToString())), first["email"].ToString(), "");
                    }
                    catch (Exception ex)
                    {
                        error = true;
                        Shared.Log.Error((UseCloud ? ClientId : "") + " Error sending e-mail to " + first["email"] + ": " + ex.Message, ex);
                    }
                    foreach (DataRow r in mail)
                    {
                        Logic.DbMethods.UpdateAlertsEmailSent(r["idAlertsEmail"].ToString(), !error, error);
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error checking e-mails: " + ex.Message, ex);
            }
        }

        // Sends the queued SMS through the gateway of the setting SmsGatewayUrl: an HTTP POST of the fields number and text.
        private void CheckSMS()
        {
            try
            {
                string url = ConfigurationManager.AppSettings["SmsGatewayUrl"];
                DataTable sms = Logic.DbMethods.GetAlertsSMSToSend();
                if (string.IsNullOrEmpty(url) || sms.Rows.Count == 0)
                {
                    return;
                }
                using (WebClient client = new WebClient())
                {
                    foreach (DataRow r in sms.Rows)
                    {
                        client.UploadValues(url, new NameValueCollection { { "number", r["phone"].ToString() }, { "text", r["message"].ToString() } });
                        Logic.DbMethods.UpdateAlertsSMSSent(r["idAlertsSMS"].ToString(), true);
                        Shared.Log.Debug((UseCloud ? ClientId : "") + " SMS sent to " + r["phone"]);
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((UseCloud ? ClientId : "") + " Error sending SMS: " + ex.Message, ex);
            }
        }

        // Queues the alert's mails and SMS (Core.needToSendAlert); the device list goes to the template as {listOfDates}.
        private void NeedToSendEmails(DataRow alert, DateTime occurrence, string movimentFailure = "", string alertLimit = "", string hoursTotal = "", string daysTotal = "",
            string s7 = "", bool b8 = false, bool b9 = false, string documentType = "", bool noAttachment = false, string devices = "")
        {
            Logic.Core.needToSendAlert(alert["idEmployees"].ToString(), alert["idAlertType"].ToString(), occurrence, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, "", "", "", devices, "");
        }

        // The employee had a schedule on day and that day's working window is over.
        private bool AlertCanBeProcessed(string idEmployees, DateTime day, out Schedules sch, DateTime now)
        {
            sch = new Schedules(Logic, idEmployees, day, true, false, false, false);
            return sch.SchedulesDto.EmployeeHasSchedule && now > sch.SchedulesDto.EndOfDay;
        }

        private bool NeedFingerPrintToSendAlert(bool onlySendIfEmployeeHasFingerPrint, string idEmployees)
        {
            return onlySendIfEmployeeHasFingerPrint && (Logic.DbMethods.GetEmployeeFingerPrint(idEmployees)?.Rows.Count ?? 0) == 0;
        }

        private bool AlertsToCheckExecution(string idAlertType) => !EventAlertTypes.Contains(idAlertType);

        // lastProcess holds the next time the alert is due (ProcessEmployeesAlerts writes it back even when not run, so CheckAlerts loads only due rows).
        private bool NeedToExecute(DataRow alert, DateTime now) => alert["lastProcess"] == DBNull.Value || Convert.ToDateTime(alert["lastProcess"]) <= now;

        // "days;idDocumentsType": warn that many days before a document of that type expires.
        private (int days, string documentClass) ParseProperties(string properties)
        {
            string[] parts = properties.Split(';');
            return parts.Length > 1 ? (SharedUtils.GetInt(parts[0]), parts[1].Trim()) : (0, "");
        }

        private void CheckAndSendAlertsDocumentsEnding(DataRow alert, string idEmployees, string documentClass, DateTime until)
        {
            foreach (DataRow document in Logic.DbMethods.GetEmployeeDocuments(idEmployees, documentClass).Rows)
            {
                if (document["expirationDate"] != DBNull.Value && Convert.ToDateTime(document["expirationDate"]) <= until)
                {
                    NeedToSendEmails(alert, Convert.ToDateTime(document["expirationDate"]), "", "", "", "", "", false, false, document["documentsTypeName"].ToString());
                }
            }
        }
    }
}
