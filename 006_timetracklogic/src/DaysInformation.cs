/*
 * Gathers everything known about one calendar date: holiday rows, employees on vacation, on
 * absence and in the fault list, core schedules and employees. The date constructor starts each
 * collection empty, with a zero-length holiday array and new lists, so readers can loop over them
 * without null checks. The parameterless constructor leaves every collection null, so code that
 * uses it must assign each one before reading.
 */
using System;
using System.Collections;
using System.Data;

namespace time.track.logic
{
    public class DaysInformation
    {
        public DaysInformation(){}

        #region Attributes

        private DateTime date;
        private DataRow[] holidays;
        private ArrayList employeesOnVacations;
        private ArrayList employeesOnAbsences;
        private ArrayList employeesFault;
        private ArrayList coreSchedules;
        private ArrayList employees;
        #endregion

         #region Constructors

        public DaysInformation(DateTime date)
        {
            this.date = date;
            // A zero-length array rather than null, so a day without holidays gives
            // Holidays.Length == 0.
            holidays = new DataRow[0];
            employeesOnVacations = new ArrayList();
            employeesOnAbsences = new ArrayList();
            employeesFault = new ArrayList();
            coreSchedules = new ArrayList();
            employees = new ArrayList();
        }

        #endregion

        #region Properties

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public DataRow[] Holidays
        {
            get { return holidays; }
            // The setter accepts any array, including null, which would remove the empty-array
            // default set by the date constructor.
            set { holidays = value; }
        }

        public ArrayList EmployeesOnVacations
        {
            get { return employeesOnVacations; }
            set { employeesOnVacations = value; }
        }

        public ArrayList EmployeesOnAbsences
        {
            get { return employeesOnAbsences; }
            set { employeesOnAbsences = value; }
        }

        public ArrayList EmployeesFault
        {
            get { return employeesFault; }
            set { employeesFault = value; }
        }

        public ArrayList CoreSchedules
        {
            get { return coreSchedules; }
            set { coreSchedules = value; }
        }

        public ArrayList Employees
        {
            get { return employees; }
            set { employees = value; }
        }

        #endregion
    }
}
