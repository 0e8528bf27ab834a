/*
 * Lists the kinds of node a TreeDto can hold, each with a fixed integer value; the default value 0
 * is All.
 */
namespace time.track.utils.Enums
{
    public enum TreeChildType
    {
        All = 0,
        Department = 1,
        Employee = 2,
        CostCenter = 3,
        Task = 4,
        Sector = 5,
        CanteenPlateType = 6,
        CanteenPlate = 7,
        None = 8,
        CanteenPlateEmployee = 9,
    }
}
