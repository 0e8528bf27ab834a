/*
 * Holds one employee absence together with its reason's settings, such as how it counts toward
 * expected or effective hours and its display colours, and loads lists of such absences.
 * GetAbsencesArrayList asks the Logic instance's DbMethods for rows and turns each row into a new
 * Absences that shares the same Logic.
 */
using System;
using System.Collections;
using System.Data;

namespace time.track.logic
{
    /// <summary>
    /// One absence of an employee with what its reason says about it.
    /// </summary>
    public class Absences
    {
        /// <summary>
        /// Gives GetAbsencesArrayList its database access; every instance it loads keeps this same
        /// reference.
        /// </summary>
        private readonly Logic _logic;

        public string IdAbsences { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string IdReason { get; set; }
        public int NumberDays { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public bool DiscountFromExpectedHours { get; set; }
        public bool CountToEffectiveHours { get; set; }
        public bool DiscountFromCompensatoryBreak { get; set; }
        public string TextColor { get; set; }
        public string BackColor { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        public bool CountAsDayOff { get; set; }

        public Absences(Logic logic)
        {
            _logic = logic;
        }

        /// <summary>
        /// Chains to the Logic-only constructor, so _logic is set before the property values are
        /// copied.
        /// </summary>
        public Absences(Logic logic, string idAbsences, DateTime startDate, DateTime endDate, string idReason, int numberDays, int hours, int minutes, bool discountFromExpectedHours, bool countToEffectiveHours,
            bool discountFromCompensatoryBreak, string textColor, string backColor, string name, string abbreviation, bool countAsDayOff) : this(logic)
        {
            IdAbsences = idAbsences;
            StartDate = startDate;
            EndDate = endDate;
            IdReason = idReason;
            NumberDays = numberDays;
            Hours = hours;
            Minutes = minutes;
            DiscountFromExpectedHours = discountFromExpectedHours;
            CountToEffectiveHours = countToEffectiveHours;
            DiscountFromCompensatoryBreak = discountFromCompensatoryBreak;
            TextColor = textColor;
            BackColor = backColor;
            Name = name;
            Abbreviation = abbreviation;
            CountAsDayOff = countAsDayOff;
        }

        /// <summary>The employee's approved absences in [startDate, endDate], by start.</summary>
        public ArrayList GetAbsencesArrayList(DateTime startDate, DateTime endDate, string idEmployee, bool isento)
        {
            ArrayList list = new ArrayList();
            // startDate is passed twice, once as given and once cut to its date, and the two
            // trailing flags are fixed at false and true here.
            DataTable dtAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, startDate, endDate, startDate.Date, isento, false, true);
            // A null table gives an empty list rather than null, so callers can iterate without
            // checking.
            if (dtAbsences == null)
            {
                return list;
            }
            foreach (DataRow row in dtAbsences.Rows)
            {
                // Counts are read through SharedUtils.GetInt and flags through GetBool, and the
                // reason's name comes from the nameReason column into Name.
                list.Add(new Absences(_logic, row["idAbsences"].ToString(), row["startDate"].GetDateTime(), row["endDate"].GetDateTime(), row["idReason"].ToString(), SharedUtils.GetInt(row["numberDays"]),
                    SharedUtils.GetInt(row["hours"]), SharedUtils.GetInt(row["minutes"]), row["discountFromExpectedHours"].GetBool(), row["countToEffectiveHours"].GetBool(), row["discountFromCompensatoryBreak"].GetBool(),
                    row["textColor"].ToString(), row["backColor"].ToString(), row["nameReason"].ToString(), row["abbreviation"].ToString(), row["countAsDayOff"].GetBool()));
            }
            // The list holds Absences objects in the order the table returned its rows.
            return list;
        }
    }
}
