namespace time.track.logic.Enums
{
    /// <summary>
    /// Ids of the movement types that the classification of punches gives.
    /// </summary>
    public static class MovimentTypesDto
    {
        public const string ScheduleEntry = "47dbbf47-5a16-4c7b-85eb-f85f88e83cce";
        public const string ScheduleExit = "15fdeb65-f005-4af2-bce3-b65007b2044a";
        public const string ExtraHoursIn = "efbee471-0088-4938-b963-2d3ef7b63a55";
        public const string ExtraHoursOut = "537680e4-965b-4464-a75d-9571fca36bb5";
        public const string BreakIn = "e1129b5a-e175-4e50-8a4c-01a4f89d5a53";
        public const string BreakOut = "0570cc01-35b1-4060-a64b-dc047fcb5276";

        /// <summary>The punch direction (attState) a stored movement had: 1 for the outward types, 0 for the rest.</summary>
        public static int AttState(string movimentType) => movimentType == ScheduleExit || movimentType == BreakOut || movimentType == ExtraHoursOut ? 1 : 0;
    }
}
