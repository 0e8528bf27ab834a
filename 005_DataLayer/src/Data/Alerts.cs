/*
 * Repository over the alert tables, opened with a connection string; it reads one employee alert's
 * e-mails that are not deleted, oldest first.
 */
using System.Data;

namespace Data
{
    public partial class Alerts : Repository
    {
        public Alerts(string connectionString) : base(connectionString) { }

        /// <summary>The e-mails of the employee alert idAlerts (EmployeesAlerts).</summary>
        public DataTable GetAlertsEmailByAlert(string idAlerts) => Query("SELECT * FROM [AlertsEmail] WHERE idEmployeesAlerts = @idAlerts AND deletedAt IS NULL ORDER BY createdAt", new { idAlerts });
    }
}
