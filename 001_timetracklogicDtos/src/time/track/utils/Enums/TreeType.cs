/*
 * Lists the kinds of tree, each with a fixed integer value. NoTree is -1, so the enum's default
 * value of 0 is TreeForEmployees, not NoTree.
 */
namespace time.track.utils.Enums
{
    public enum TreeType
    {
        NoTree = -1,
        TreeForEmployees = 0,
        TreeDepartmentEmployee = 1,
        TreeCostCenter = 2,
        TreeCostCenterTasks = 3,
        TreeWarningsEmployees = 4,
        TreeSectorsMovements = 5,
        TreeCanteenPlatesType = 6,
        TreeCanteenPlates = 7,
        SectorsAddMovements = 8,
        TreeDepartmentEmployeeAll = 9,
        TreeDepartmentEmployeeOfTheDepartment = 10
    }
}
