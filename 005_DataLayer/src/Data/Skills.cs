/*
 * Reads and rewrites the skill links of employees and of services. The two read methods return the
 * current links, as a table or as an id-to-name map. The two update methods replace a whole set of
 * links at once: they first remove the old set, then insert one new row per id. They handle
 * removal differently. Employee links are only stamped with deletedAt, so the old rows stay in the
 * table as history. Service links are deleted outright.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Data
{
    public class Skills : Repository
    {
        public Skills(string connectionString) : base(connectionString) { }

        /// <summary>
        /// Returns only links that are still active and whose skill is not deleted, sorted by skill
        /// name. The rows carry every EmployeeSkill column plus the skill's name.
        /// </summary>
        public DataTable GetSkillByEmployee(string idEmployee) =>
            Query("SELECT es.*, s.name FROM [EmployeeSkill] es INNER JOIN [Skills] s ON s.idSkills = es.idSkill WHERE es.idEmployee = @idEmployee AND es.deletedAt IS NULL AND s.deletedAt IS NULL ORDER BY s.name", new { idEmployee });

        /// <summary>Skill id to skill name, for the skills the service requires.</summary>
        public Dictionary<string, string> GetSkillsDictByService(string idService)
        {
            // Uses indexer assignment rather than Add, so a skill linked twice to the service
            // keeps one entry with the last name read instead of throwing.
            var skills = new Dictionary<string, string>();
            foreach (DataRow row in Query("SELECT s.idSkills, s.name FROM [ScalesServicesSkills] ss INNER JOIN [Skills] s ON s.idSkills = ss.idSkills WHERE ss.idScalesServices = @idService AND s.deletedAt IS NULL", new { idService }).Rows)
                skills[row["idSkills"].ToString()] = row["name"].ToString();
            return skills;
        }

        /// <summary>Replaces the employee's skills; dates[i] is the end date of idSkills[i].</summary>
        public int UpdateEmpSkill(string idEmp, List<string> idSkills, List<DateTime> dates)
        {
            DateTime now = DateTime.Now;
            // The same timestamp closes the old rows and becomes createdAt of the new ones, so the
            // two sets of rows can be matched up later.
            Execute("UPDATE [EmployeeSkill] SET deletedAt = @now WHERE idEmployee = @idEmp AND deletedAt IS NULL", new { idEmp, now });
            int count = 0;
            // dates must hold at least idSkills.Count items, or indexing throws. An empty idSkills
            // only closes the current skills and returns 0. The result counts inserted rows only,
            // not closed ones.
            for (int i = 0; i < idSkills.Count; i++)
                count += Execute("INSERT INTO [EmployeeSkill] (idEmployeeSkill, idEmployee, idSkill, dateEnd, createdAt) VALUES (@id, @idEmp, @idSkill, @dateEnd, @now)", new { id = Guid.NewGuid(), idEmp, idSkill = idSkills[i], dateEnd = dates[i], now });
            return count;
        }

        /// <summary>Replaces the skills the service requires.</summary>
        public int UpdateServSkill(string idServ, List<string> idSkills)
        {
            // Hard delete, so earlier service skills leave no history. An empty list leaves the
            // service with no required skills.
            Execute("DELETE FROM [ScalesServicesSkills] WHERE idScalesServices = @idServ", new { idServ });
            int count = 0;
            foreach (string idSkill in idSkills)
                count += Execute("INSERT INTO [ScalesServicesSkills] (idScalesServicesSkills, idScalesServices, idSkills) VALUES (@id, @idServ, @idSkill)", new { id = Guid.NewGuid(), idServ, idSkill });
            return count;
        }
    }
}
