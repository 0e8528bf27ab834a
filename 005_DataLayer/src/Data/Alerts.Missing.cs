using System;
using System.Data;

namespace Data
{
    public partial class Alerts
    {
        // The employee's alerts of the type, with who gets them and the templates.
        public DataTable getEmployeesAlertsByEmployeeAndType(string idEmployee, string idAlertsType) =>
            Query("SELECT * FROM [EmployeesAlerts] WHERE idEmployees = @idEmployee AND idAlertType = @idAlertsType", new { idEmployee, idAlertsType });

        // The next day the alert is due.
        public int UpdateEmployeesAlertsLastProcess(string idEmployeesAlerts, DateTime lastProcess) =>
            Execute("UPDATE [EmployeesAlerts] SET lastProcess = @lastProcess WHERE idEmployeesAlerts = @idEmployeesAlerts", new { idEmployeesAlerts, lastProcess });

        // An e-mail waiting to be sent; email may hold several addresses separated by ";".
        public int AddAlertsEmail(string idEmployeesAlerts, string email, string subject, string body, string attachment, bool sent, bool error, bool mergeEmailsIntoOne) =>
            Execute("INSERT INTO [AlertsEmail] (idAlertsEmail, idEmployeesAlerts, email, subject, body, attachment, sent, error, mergeEmailsIntoOne, createdAt) VALUES (@id, @idEmployeesAlerts, @email, @subject, @body, @attachment, @sent, @error, @mergeEmailsIntoOne, @now)",
                new { id = Guid.NewGuid(), idEmployeesAlerts, email, subject, body, attachment, sent, error, mergeEmailsIntoOne, now = DateTime.Now });

        public int AddAlertsSMS(string idEmployeesAlerts, string phone, string message, bool sent) =>
            Execute("INSERT INTO [AlertsSMS] (idAlertsSMS, idEmployeesAlerts, phone, message, sent, createdAt) VALUES (@id, @idEmployeesAlerts, @phone, @message, @sent, @now)",
                new { id = Guid.NewGuid(), idEmployeesAlerts, phone, message, sent, now = DateTime.Now });

        // The alerts of the enabled employees that are due (lastProcess holds the next time to process them).
        public DataTable GetEmployeesAlertsDue(DateTime now) =>
            Query("SELECT ea.* FROM [EmployeesAlerts] ea INNER JOIN [Employees] e ON e.idEmployees = ea.idEmployees WHERE e.enable = @enable AND e.deletedAt IS NULL AND (ea.lastProcess IS NULL OR ea.lastProcess <= @now)", new { enable = true, now });

        // The queued e-mails and SMS not sent yet, oldest first, and their marks once sent.
        public DataTable GetAlertsEmailToSend() =>
            Query("SELECT * FROM [AlertsEmail] WHERE COALESCE(sent, @sent) = @sent AND deletedAt IS NULL ORDER BY createdAt", new { sent = false });

        public int UpdateAlertsEmailSent(string idAlertsEmail, bool sent, bool error) =>
            Execute("UPDATE [AlertsEmail] SET sent = @sent, error = @error WHERE idAlertsEmail = @idAlertsEmail", new { idAlertsEmail, sent, error });

        public DataTable GetAlertsSMSToSend() =>
            Query("SELECT * FROM [AlertsSMS] WHERE COALESCE(sent, @sent) = @sent ORDER BY createdAt", new { sent = false });

        public int UpdateAlertsSMSSent(string idAlertsSMS, bool sent) =>
            Execute("UPDATE [AlertsSMS] SET sent = @sent WHERE idAlertsSMS = @idAlertsSMS", new { idAlertsSMS, sent });

        // A portal message about the employee: to the employee, or to the superiors when forSuperiors.
        public int AddMailBox(string idEmployee, string idAlertsType, DateTime date, string message, bool forSuperiors) =>
            Execute("INSERT INTO [MailBox] (idMailBox, idEmployees, idAlertsType, [date], message, forSuperiors, createdAt) VALUES (@id, @idEmployee, @idAlertsType, @date, @message, @forSuperiors, @now)",
                new { id = Guid.NewGuid(), idEmployee, idAlertsType, date, message, forSuperiors, now = DateTime.Now });
    }
}
