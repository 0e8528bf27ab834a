namespace time.track.utils.Enums
{
    public enum TreeType
    {
        Departments = 0,
        DepartmentsEmployees = 1,
        CostCenters = 2,
        CostCentersTasks = 3,
        WarningsEmployees = 4,
        SectorsMovements = 5,
        CanteenPlatesType = 6,
        CanteenPlates = 7,
        SectorsAddMovements = 8,
        DepartmentsEmployeesAll = 9,
        DepartmentsEmployeesOfTheDepartment = 10
    }
}
