/*
 * Holds one face template: an index, an active flag, the template as bytes and as a string, count,
 * flag and length ints, and captured image bytes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Face")]
    public class FaceDto
    {
        [Key]
        public Guid IdFace { get; set; } = Guid.NewGuid();
        public int Index { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// TemplateBytes and ImageData have no initializer, so they are null on a new instance,
        /// unlike Template, which starts empty. Check them for null before reading Length.
        /// </summary>
        public byte[] TemplateBytes { get; set; }
        public int NumOfTemplate { get; set; }
        public int Flag { get; set; }
        public int ImageLen { get; set; }
        public string Template { get; set; } = string.Empty;
        public byte[] ImageData { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
