/*
 * Checks the shared helpers with fixed inputs: classifying movements and reasons, day bounds and
 * date parsing, next-run scheduling, SQL id lists and row filters, and reading unencrypted fields.
 * The facts share no state, so each can run alone.
 */
using System;
using System.Data;
using time.track.logic;
using Xunit;

namespace tests
{
    public class UtilsTests
    {
        [Fact]
        public void MovementTypesAreClassifiedAsEntryOrExit()
        {
            // The first two movement strings must count as entries and the third as an exit. The
            // fourth, checked here as an entry, must not count as one.
            Assert.True("47dbbf47-5a16-4c7b-85eb-f85f88e83cce".IsEntryMovement());
            Assert.True("e1129b5a-e175-4e50-8a4c-01a4f89d5a53".IsEntryMovement());
            Assert.True("537680e4-965b-4464-a75d-9571fca36bb5".IsExitMovement());
            Assert.False("15fdeb65-f005-4af2-bce3-b65007b2044a".IsEntryMovement());
            Assert.False(Oids.oidMovimentsTypeTaskStart.IsExitMovement());
            Assert.False("3".IsWorkCodeMovement());
            Assert.True("T100".IsWorkCodeMovement());
            Assert.True(Oids.idReasonsLate.IsSystemFault(false));
            Assert.False(Oids.idReasonsFaultJustify.ToString().IsSystemFault());
        }

        [Fact]
        public void DayWindowAndSqlTextFollowTheBaseRules()
        {
            var day = new DateTime(2026, 3, 5, 8, 30, 15);
            // GetEndDay keeps the date and sets the clock to 23:59:59, so 08:30:15 becomes the
            // last second of the same day.
            Assert.Equal("2026-03-05 23:59:59", day.GetEndDay().DateTimeToString("yyyy-MM-dd HH:mm:ss"));
            Assert.Equal(new DateTime(2001, 1, 1), SharedUtils.GetMinimunDate());
            // A database null reads as the minimum date asserted just above.
            Assert.Equal(SharedUtils.GetMinimunDate(), SharedUtils.GetDateTime(DBNull.Value));
            // With true, the parsed text loses its seconds: 08:30:15 reads as 08:30:00.
            Assert.Equal(new DateTime(2026, 3, 5, 8, 30, 0), SharedUtils.GetDateTime("2026-03-05 08:30:15", true));
            // a night schedule: 02:00 lies in the next day of a day that starts at 20:00
            DateTime start = new DateTime(2026, 3, 5, 20, 0, 0);
            Assert.Equal(new DateTime(2026, 3, 6, 2, 0, 0), SharedUtils.CorrectDate(SharedUtils.GetMinimunDate().AddHours(2), start, start.AddHours(23)));
            // The date passed is a Sunday and gives "1". This matches the numbering that the next
            // fact builds as DayOfWeek + 1, where Sunday is 1 and Saturday is 7.
            Assert.Equal("1", false.GetDayOhWeek(new DateTime(2026, 3, 8)));
        }

        [Fact]
        public void NextRunFollowsDaysMonthAndOneTimeRules()
        {
            DateTime now = DateTime.Now;
            DateTime weekly = SharedUtils.GetNextRunDate(true, now.Date.AddDays(-10), ((int)now.AddDays(2).DayOfWeek + 1).ToString(), "03:15", false, "", "", false, 1);
            Assert.Equal(now.Date.AddDays(2).AddHours(3).AddMinutes(15), weekly);
            DateTime monthly = SharedUtils.GetNextRunDate(true, now.Date, "", "00:00", false, "", "", true, 31);
            Assert.Equal(DateTime.DaysInMonth(monthly.Year, monthly.Month), monthly.Day);
            Assert.Equal(DateTime.MaxValue.Date, SharedUtils.GetNextRunDate(false, now.Date.AddDays(-1), "", "10:00", false, "", "", false, 1));
        }

        [Fact]
        public void IdListsAndFiltersKeepTheirSqlForm()
        {
            var table = new DataTable();
            table.Columns.Add("id");
            table.Columns.Add("n", typeof(int));
            table.Rows.Add("a", 1);
            table.Rows.Add("b", 2);
            Assert.Equal("'a','b'", table.ConvertDataTableToListString("id"));
            // The loose list, with a space, one quoted item and a trailing comma, comes back in
            // the same quoted, comma-joined form that ConvertDataTableToListString gives.
            Assert.Equal("'a','b'", "a, 'b',".CheckGuidStartAndEndChars());
            Assert.Single(table.FilterTable("n > 1").Rows);
            // A filter that matches nothing still returns a table, only with no rows.
            Assert.Empty(table.FilterTable("n > 5").Rows);
            // In 15-minute steps with true, 31 minutes lies between 30 and 45 and rounds up to 45.
            Assert.Equal(TimeSpan.FromMinutes(45), SharedUtils.RoundTimeSpan(TimeSpan.FromMinutes(31), 15, true));
        }

        [Fact]
        public void UnencryptedPersonalFieldsReadAsTheyAre()
        {
            // Plain digit strings come back from Decrypt unchanged.
            Assert.Equal("123456789", CryptorEngine.Decrypt("123456789"));
            Assert.Equal("1234", CryptorEngine.Decrypt("1234"));
        }
    }
}
