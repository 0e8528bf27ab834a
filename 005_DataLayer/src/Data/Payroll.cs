/*
 * A repository that only passes its connection string on to Repository.
 */
namespace Data
{
    public class Payroll : Repository
    {
        public Payroll(string connectionString) : base(connectionString) { }
    }
}
