/*
 * Drop-down user control with an embedded DevExpress tree that lets a page pick departments,
 * employees, cost centers, sectors or canteen plates, either by checking nodes or by focusing one.
 * On every request, Page_Load sets the focus-or-check behavior and binds the data source that Type
 * selects. On first load it also gives the client objects names based on the control ID and
 * restores the previous choice. Tree lists are built lazily from database tables into TreeDto
 * lists cached on the session's EmployeeDetails, each with an "All" root node. Check selections
 * flow back there through ddNodes_TextChanged, and pages can also drive the tree through the
 * public set, get and CheckSelectedEmployeesTree methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using time.track.utils.Enums;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.logic;

namespace time.track.portal.Users
{
    public partial class SelectionTree : System.Web.UI.UserControl
    {
        // Propriedades principais.
        public TreeType Type { get; set; }
        public bool AllowFocusedNode { get; set; } // indica se define qual o departamento focado ao sair do dropdown
        public bool TreeFromEmployeesDepartments { get; set; } // Assume dos departamentos dos empregados
        /// <summary>
        /// Defaults to true. When false, the tree restores the single TreeEmployeeSelected instead
        /// of the ListTreeEmployeesSelected list.
        /// </summary>
        public bool SelectEmployeesFromFilter { set; get; } = true;
        /// <summary>
        /// When set, the selection is restored from ListTreeCustomEmployeesSelected, and
        /// ddNodes_TextChanged does not overwrite the shared employee list.
        /// </summary>
        public bool CustomSelection { get; set; }
        /// <summary>
        /// Read from session on every access. It is null when the session holds no logic object,
        /// and Page_Load then does nothing.
        /// </summary>
        public TimeLogic.TimeTrack TimeTrackLogic => (TimeLogic.TimeTrack)Session["timeTrackLogic"];

        protected string ClientInstanceName { get; set; }
        protected string TreeClientInstanceName { get; set; }
        protected string TreeUpdateScript { get; set; }


        /// <summary>
        /// Looked up inside the drop-down's template on each access. It is null if the template has
        /// no TreeDeps control.
        /// </summary>
        public ASPxTreeList TreeDeps => ddNodes.FindControl("TreeDeps") as ASPxTreeList;
        public ASPxDropDownEdit DdNodes => ddNodes;


        protected void Page_Load(object sender, EventArgs e)
        {
            // Every step below needs both the session logic and the inner tree.
            if (TimeTrackLogic == null || TreeDeps == null)
                return;

            // Behavior and data are set on every request, postbacks included, so the nodes exist
            // again for lookups and for ddNodes_TextChanged.
            ConfigureTreeBehavior();
            if (Type != TreeType.NoTree)
                SetTreeDataSource();

            // Because the selection is restored only on first load, a postback does not overwrite
            // choices the user made in the tree.
            if (!IsPostBack)
            {
                InitializeClientScripts();
                CheckInitialSelection();
            }
        }

        private void InitializeClientScripts()
        {
            // Adding the control ID keeps client names unique when a page hosts several of these
            // controls. For example, ID "Sel1" gives ddNodes_Sel1, TreeDeps_Sel1 and
            // UpdateText_Sel1.
            ClientInstanceName = "ddNodes_" + ID;
            TreeClientInstanceName = "TreeDeps_" + ID;
            TreeUpdateScript = "UpdateText_" + ID;

            ddNodes.ClientInstanceName = ClientInstanceName;
            TreeDeps.ClientInstanceName = TreeClientInstanceName;

            // On close, focus mode reads the 'name' of the focused node only, while check mode
            // reads 'name' from all selected nodes. In both cases the values go to the function
            // named by TreeUpdateScript.
            ddNodes.ClientSideEvents.CloseUp = AllowFocusedNode
                ? "function(s, e) { var key = " + TreeClientInstanceName + ".GetFocusedNodeKey(); " + TreeClientInstanceName + ".GetNodeValues(key, 'name', " + TreeUpdateScript + "); }"
                : "function(s, e) { " + TreeClientInstanceName + ".GetSelectedNodeValues('name', " + TreeUpdateScript + "); }";
        }

        private void ConfigureTreeBehavior()
        {
            // Focus mode and checkbox selection exclude each other. With AllowFocusedNode,
            // checkboxes, select-all and recursive checking are off; without it, focusing is off.
            TreeDeps.SettingsBehavior.AllowFocusedNode = AllowFocusedNode;
            TreeDeps.SettingsSelection.AllowSelectAll = !AllowFocusedNode;
            TreeDeps.SettingsSelection.Enabled = !AllowFocusedNode;
            TreeDeps.SettingsSelection.Recursive = !AllowFocusedNode;
        }

        private void SetTreeDataSource()
        {
            // A Type with no case here leaves DataSource unchanged, and DataBind still runs.
            switch (Type)
            {
                case TreeType.TreeForEmployees:
                    // The first four cases use lists already held on EmployeeDetails as they are.
                    // The remaining cases build their lists on first use.
                    TreeDeps.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartments;
                    break;
                case TreeType.TreeDepartmentEmployee:
                    TreeDeps.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartmentsEmployees;
                    break;
                case TreeType.TreeCostCenter:
                    TreeDeps.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ListTreeCostCenter;
                    break;
                case TreeType.TreeCostCenterTasks:
                    TreeDeps.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ListTreeCostCenterTasks;
                    break;
                case TreeType.TreeWarningsEmployees:
                    TreeDeps.DataSource = GetWarningsEmployeesDataSource();
                    break;
                case TreeType.TreeSectorsMovements:
                    TreeDeps.DataSource = GetSectorsMovementsDataSource();
                    break;
                case TreeType.TreeCanteenPlatesType:
                    TreeDeps.DataSource = GetCanteenPlatesTypeDataSource();
                    break;
                case TreeType.TreeCanteenPlates:
                    TreeDeps.DataSource = GetCanteenPlatesDataSource();
                    break;
                case TreeType.TreeDepartmentEmployeeAll:
                    TreeDeps.DataSource = GetDepartmentsEmployeesAllDataSource();
                    break;
                case TreeType.TreeDepartmentEmployeeOfTheDepartment:
                    TreeDeps.DataSource = GetDepartmentsEmployeesOfTheDepartmentDataSource();
                    break;
            }
            TreeDeps.DataBind();
        }

        private List<TreeDto> GetWarningsEmployeesDataSource()
        {
            // With the warnings-to-all parameter set, the full department and employee tree is
            // used, built if needed. Otherwise the same list as TreeDepartmentEmployee is used.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AllowToSendWarningsToAll)
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartmentsEmployeesAll == null)
                    InitializeTreeDepartmentEmployeesAll();
                return TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartmentsEmployeesAll;
            }
            return TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartmentsEmployees;
        }

        private List<TreeDto> GetSectorsMovementsDataSource()
        {
            // Each getter builds its list only when the cached one is null, so it is built once
            // per session object until something else clears it.
            if (TimeTrackLogic.Logic.EmployeeDetails.ListTreeSectorsMovements == null)
                InitializeSectorsMovementsDataSource();
            return TimeTrackLogic.Logic.EmployeeDetails.ListTreeSectorsMovements;
        }

        private List<TreeDto> GetCanteenPlatesTypeDataSource()
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.ListTreeCanteenPlatesType == null)
                InitializeCanteenPlatesTypeDataSource();
            return TimeTrackLogic.Logic.EmployeeDetails.ListTreeCanteenPlatesType;
        }

        private List<TreeDto> GetCanteenPlatesDataSource()
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.ListTreeCanteenPlates == null)
                InitializeCanteenPlatesDataSource();
            return TimeTrackLogic.Logic.EmployeeDetails.ListTreeCanteenPlates;
        }

        private List<TreeDto> GetDepartmentsEmployeesAllDataSource()
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartmentsEmployeesAll == null)
                InitializeTreeDepartmentEmployeesAll();
            return TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartmentsEmployeesAll;
        }

        private List<TreeDto> GetDepartmentsEmployeesOfTheDepartmentDataSource()
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartmentsEmployeesOfTheDepartment == null)
                InitializeEmployeesOfTheDepartment();
            return TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartmentsEmployeesOfTheDepartment;
        }

        /// <summary>
        /// Builds a flat list that the tree nests through FatherId: an "All" root, then the
        /// departments, then each employee from the query placed under its idDepartment.
        /// </summary>
        private void InitializeTreeDepartmentEmployeesAll()
        {
            var departments = TimeTrackLogic.Logic.DbMethods.getAllDepartments();
            var employees = TimeTrackLogic.Logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", false, false);
            var list = new List<TreeDto>
    {
        new TreeDto
        {
            Id = Oids.idDepartment,
            FatherId = null,
            Number = "",
            Name = Resx.AllM,
            Type = TreeChildType.Department
        }
    };

            // A DBNull idFather makes a department top-level. Guid.Parse throws if an id column
            // holds text that is not a GUID.
            foreach (DataRow dr in departments.Rows)
            {
                string id = dr["idDepartment"].ToString();
                // One fixed department id is left out of the nodes.
                if (id != "623e6c22-5f51-469d-851e-818b95d5bf33")
                {
                    list.Add(new TreeDto
                    {
                        Id = Guid.Parse(id),
                        FatherId = dr["idFather"] != DBNull.Value ? Guid.Parse(dr["idFather"].ToString()) : (Guid?)null,
                        Number = dr["code"].ToString(),
                        Name = dr["name"].ToString(),
                        Type = TreeChildType.Department
                    });
                }
            }

            foreach (DataRow dr in employees.Rows)
            {
                list.Add(new TreeDto
                {
                    Id = Guid.Parse(dr["idEmployees"].ToString()),
                    FatherId = Guid.Parse(dr["idDepartment"].ToString()),
                    Number = dr["number"].ToString(),
                    Name = dr["name"].ToString(),
                    Type = TreeChildType.Employee
                });
            }

            // Cached on EmployeeDetails and shared by the TreeWarningsEmployees and
            // TreeDepartmentEmployeeAll types.
            TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartmentsEmployeesAll = list;
        }

        private void InitializeSectorsMovementsDataSource()
        {
            string departmentFilter = "";
            string employeeFilter = "";

            // Admins pass both filters empty. Other users are limited to their own employee id
            // when OnlyIsDataBool is set, and otherwise to the department list from AllAuxTab.
            if (!TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                    employeeFilter = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
                else
                    departmentFilter = TimeTrackLogic.Logic.Parameters.AllAuxTab.ListDepartments;
            }

            var employees = TimeTrackLogic.Logic.DbMethods.GetEmployeesBySectorAvailable(departmentFilter, employeeFilter);
            var list = new List<TreeDto>
    {
        new TreeDto
        {
            Id = Oids.idDepartment,
            FatherId = null,
            Number = "",
            Name = Resx.AllM,
            Type = TreeChildType.Department
        }
    };

            // Departments come from the cached AllAuxTab table rather than a new query, with the
            // same fixed id excluded as in the all-employees tree.
            foreach (DataRow dr in TimeTrackLogic.Logic.Parameters.AllAuxTab.Departments.Rows)
            {
                var id = dr["idDepartment"].ToString();
                if (id != "623e6c22-5f51-469d-851e-818b95d5bf33")
                {
                    list.Add(new TreeDto
                    {
                        Id = Guid.Parse(id),
                        FatherId = dr["idFather"] != DBNull.Value ? Guid.Parse(dr["idFather"].ToString()) : (Guid?)null,
                        Number = dr["code"].ToString(),
                        Name = dr["name"].ToString(),
                        Type = TreeChildType.Department
                    });
                }
            }

            foreach (DataRow dr in employees.Rows)
            {
                list.Add(new TreeDto
                {
                    Id = Guid.Parse(dr["idEmployees"].ToString()),
                    FatherId = Guid.Parse(dr["idDepartment"].ToString()),
                    Number = dr["number"].ToString(),
                    Name = dr["name"].ToString(),
                    Type = TreeChildType.Employee
                });
            }

            TimeTrackLogic.Logic.EmployeeDetails.ListTreeSectorsMovements = list;
        }

        private void InitializeCanteenPlatesTypeDataSource()
        {
            // Plate types are read with an empty filter. The "All" root uses
            // Oids.idCanteenPlatesType, one fixed type id is skipped, and type nodes carry no
            // Number.
            var dt = TimeTrackLogic.Logic.DbMethods.GetCanteenPlatesType("");
            var list = new List<TreeDto>
    {
        new TreeDto { Id = Oids.idCanteenPlatesType, FatherId = null, Number = "", Name = Resx.AllM, Type = TreeChildType.CanteenPlateType }
    };

            foreach (DataRow dr in dt.Rows)
            {
                var id = dr["id"].ToString();
                if (id != "f218c7c4-a0dc-44e6-9b59-e14d0fc546f0")
                {
                    list.Add(new TreeDto
                    {
                        Id = Guid.Parse(id),
                        FatherId = dr["idFather"] != DBNull.Value ? Guid.Parse(dr["idFather"].ToString()) : (Guid?)null,
                        Number = "",
                        Name = dr["name"].ToString(),
                        Type = TreeChildType.CanteenPlateType
                    });
                }
            }

            TimeTrackLogic.Logic.EmployeeDetails.ListTreeCanteenPlatesType = list;
        }

        private void InitializeCanteenPlatesDataSource()
        {
            var types = TimeTrackLogic.Logic.DbMethods.GetCanteenPlatesType("");
            var plates = TimeTrackLogic.Logic.DbMethods.GetCanteenPlates("", "");
            var list = new List<TreeDto>
    {
        new TreeDto { Id = Oids.idCanteenPlatesType, FatherId = null, Number = "", Name = Resx.AllM, Type = TreeChildType.CanteenPlateType }
    };

            foreach (DataRow dr in types.Rows)
            {
                var id = dr["id"].ToString();
                if (id != "f218c7c4-a0dc-44e6-9b59-e14d0fc546f0")
                {
                    list.Add(new TreeDto
                    {
                        Id = Guid.Parse(id),
                        FatherId = dr["idFather"] != DBNull.Value ? Guid.Parse(dr["idFather"].ToString()) : (Guid?)null,
                        Number = "",
                        Name = dr["name"].ToString(),
                        Type = TreeChildType.CanteenPlateType
                    });
                }
            }

            // Each plate is placed under its idCanteenPlatesType and typed CanteenPlateEmployee,
            // which keeps it apart from the type nodes.
            foreach (DataRow dr in plates.Rows)
            {
                list.Add(new TreeDto
                {
                    Id = Guid.Parse(dr["id"].ToString()),
                    FatherId = Guid.Parse(dr["idCanteenPlatesType"].ToString()),
                    Number = "",
                    Name = dr["name"].ToString(),
                    Type = TreeChildType.CanteenPlateEmployee
                });
            }

            TimeTrackLogic.Logic.EmployeeDetails.ListTreeCanteenPlates = list;
        }

        private void InitializeEmployeesOfTheDepartment()
        {
            var dtLayer = TimeTrackLogic.Logic.DbMethods;
            // Only employees from the current user's department are read.
            var employees = dtLayer.GetEmployeesFromSameDepartment(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdDepartment.ToString());
            // The root takes the user's own department id, and every employee is placed directly
            // under it. This gives a two-level tree with no other departments.
            var list = new List<TreeDto>
    {
        new TreeDto { Id = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdDepartment, FatherId = null, Number = "", Name = Resx.AllM, Type = TreeChildType.Department }
    };

            foreach (DataRow dr in employees.Rows)
            {
                list.Add(new TreeDto
                {
                    Id = Guid.Parse(dr["idEmployees"].ToString()),
                    FatherId = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdDepartment,
                    Number = dr["number"].ToString(),
                    Name = dr["name"].ToString(),
                    Type = TreeChildType.Employee
                });
            }

            TimeTrackLogic.Logic.EmployeeDetails.ListTreeDepartmentsEmployeesOfTheDepartment = list;
        }

        private void CheckInitialSelection()
        {
            // Focus mode restores the remembered department and shows its name as the drop-down
            // text. Check mode restores selections only for the two employee tree types; other
            // types start empty.
            if (AllowFocusedNode && TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentFocused != null)
            {
                SetFocusedNode(TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentFocused.Id);
                ddNodes.Text = TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentFocused.Name;
            }
            else if (!AllowFocusedNode && (Type == TreeType.TreeForEmployees || Type == TreeType.TreeDepartmentEmployee))
            {
                CheckSelectedEmployeesTree();
            }
        }

        public void CheckSelectedEmployeesTree()
        {
            // Clearing first stops an earlier restore from adding to this one.
            TreeDeps.UnselectAll(false);
            var names = new List<string>();

            // Sources are tried in a fixed priority: employee departments, then the custom list,
            // then the single employee, then the filter list. Only the first matching mode is
            // used, even when its source is null.
            if (TreeFromEmployeesDepartments)
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.DtUserDepartment != null)
                    names = GetSelectedNodesFromDataTable(TimeTrackLogic.Logic.EmployeeDetails.DtUserDepartment, "idDepartment", "name");
            }
            else if (CustomSelection)
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.ListTreeCustomEmployeesSelected != null)
                    names = GetSelectedNodesFromList(TimeTrackLogic.Logic.EmployeeDetails.ListTreeCustomEmployeesSelected);
            }
            else if (!SelectEmployeesFromFilter)
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.TreeEmployeeSelected != null)
                {
                    SetSelectedNode(TimeTrackLogic.Logic.EmployeeDetails.TreeEmployeeSelected.Id);
                    names.Add(TimeTrackLogic.Logic.EmployeeDetails.TreeEmployeeSelected.Name);
                }
            }
            else if (TimeTrackLogic.Logic.EmployeeDetails.ListTreeEmployeesSelected != null)
            {
                names = GetSelectedNodesFromList(TimeTrackLogic.Logic.EmployeeDetails.ListTreeEmployeesSelected);
            }

            // The text is the names joined with ", ", so nodes named Sales and Finance give
            // "Sales, Finance". It is empty when nothing was restored, and a name is listed even
            // when no node matched its id.
            ddNodes.Text = string.Join(", ", names);
        }

        private List<string> GetSelectedNodesFromDataTable(DataTable table, string idColumn, string nameColumn)
        {
            var list = new List<string>();
            foreach (DataRow dr in table.Rows)
            {
                // The id column must hold GUID text, because Guid.Parse throws otherwise.
                SetSelectedNode(Guid.Parse(dr[idColumn].ToString()));
                list.Add(dr[nameColumn].ToString());
            }
            return list;
        }

        private List<string> GetSelectedNodesFromList(List<TreeDto> list)
        {
            var names = new List<string>();
            foreach (var item in list)
            {
                SetSelectedNode(item.Id);
                names.Add(item.Name);
            }
            return names;
        }

        protected void ddNodes_TextChanged(object sender, EventArgs e)
        {
            // Only the plain check-mode employee trees write back. The focus, department and
            // custom modes leave the shared list untouched.
            if ((Type == TreeType.TreeForEmployees || Type == TreeType.TreeDepartmentEmployee)
                && !TreeFromEmployeesDepartments && !AllowFocusedNode && !CustomSelection)
            {
                // The list is replaced rather than merged, so unchecking a node drops it. Each
                // selected node's DataItem is stored as it is.
                TimeTrackLogic.Logic.EmployeeDetails.ListTreeEmployeesSelected = new List<TreeDto>();
                foreach (var node in TreeDeps.GetSelectedNodes())
                {
                    TimeTrackLogic.Logic.EmployeeDetails.ListTreeEmployeesSelected.Add((TreeDto)node.DataItem);
                }
            }
        }

        public void SetFocusedNode(Guid id)
        {
            // Nodes are matched on the TreeDto Id field. An unknown id leaves the focus unchanged.
            var node = TreeDeps.FindNodeByFieldValue("Id", id);
            node?.Focus();
        }

        public void SetSelectedNode(Guid id)
        {
            var node = TreeDeps.FindNodeByFieldValue("Id", id);
            // An id with no matching node is ignored.
            if (node != null)
                node.Selected = true;
        }

        public TreeDto GetFocusedNode()
        {
            // Returns null when no node is focused.
            return TreeDeps.FocusedNode == null ? null : (TreeDto)TreeDeps.FocusedNode.DataItem;
        }
    }
}
