using System;
using System.Data;

namespace Data
{
    public class CostCenter : Repository
    {
        public CostCenter(string connectionString) : base(connectionString) { }

        /// <summary>Returns the new id, or "-1" when nothing was written.</summary>
        public string AddCostCenter(string idFather, string name, string description, string code)
        {
            Guid id = Guid.NewGuid();
            return Execute("INSERT INTO [CostCenter] (idCostCenter, idParent, name, description, code, createdAt) VALUES (@id, @idFather, @name, @description, @code, @now)",
                new { id, idFather, name, description, code, now = DateTime.Now }) > 0 ? id.ToString() : "-1";
        }

        /// <summary>0 when changed, -1 otherwise (the portal tests for 0).</summary>
        public int ChangeCostCenter(string idCostCenter, string idFather, string name, string description, string code) =>
            Execute("UPDATE [CostCenter] SET idParent = @idFather, name = @name, description = @description, code = @code, updatedAt = @now WHERE idCostCenter = @idCostCenter",
                new { idCostCenter, idFather, name, description, code, now = DateTime.Now }) > 0 ? 0 : -1;

        public int DeleteCostCenter(string idCostCenter) => Execute("UPDATE [CostCenter] SET deletedAt = @now WHERE idCostCenter = @idCostCenter", new { idCostCenter, now = DateTime.Now });

        /// <summary>The user's cost centers (UsersCostCenter); all of them when the user has none assigned.</summary>
        public DataTable GetAllCostCenter(string idUser) =>
            Query("SELECT * FROM [CostCenter] WHERE deletedAt IS NULL AND (NOT EXISTS (SELECT 1 FROM [UsersCostCenter] WHERE idUsers = @idUser AND deletedAt IS NULL) OR idCostCenter IN (SELECT idCostCenter FROM [UsersCostCenter] WHERE idUsers = @idUser AND deletedAt IS NULL)) ORDER BY name",
                new { idUser });

        /// <summary>name holds the cost center id.</summary>
        public DataTable GetAllCostCenterByID(string name) => Query("SELECT * FROM [CostCenter] WHERE idCostCenter = @name AND deletedAt IS NULL", new { name });

        public string GetCentroCustoName(string idCostCenter) => Scalar("SELECT name FROM [CostCenter] WHERE idCostCenter = @idCostCenter AND deletedAt IS NULL", new { idCostCenter })?.ToString() ?? "";

        /// <summary>Name of a construction that uses the cost center, "" when none does.</summary>
        public string HasConstruction(string idCostCenter) => Scalar("SELECT name FROM [Constructions] WHERE idCostCenter = @idCostCenter AND deletedAt IS NULL", new { idCostCenter })?.ToString() ?? "";
    }
}
