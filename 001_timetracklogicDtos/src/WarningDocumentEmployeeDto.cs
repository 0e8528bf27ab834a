/*
 * Records, for each pair of employee and warning document, whether the document was downloaded and
 * read, as a row of WarningsDocumentsEmployees.
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("WarningsDocumentsEmployees")]
    public class WarningDocumentEmployeeDto
    {

        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid IdWarningsDocuments { get; set; } = Guid.Empty;
        public Guid IdEmployees { get; set; } = Guid.Empty;
        /// <summary>
        /// Each bool has a matching date that starts at SharedUtils.GetMinimunDate(); nothing here
        /// updates the date when the flag changes.
        /// </summary>
        public bool Download { get; set; } = false;
        public DateTime DateDownload { get; set; } = SharedUtils.GetMinimunDate();
        public bool Readed { get; set; } = false;
        public DateTime DateReaded { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
