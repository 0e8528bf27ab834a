/*
 * Holds one visible-light face template as both a string and a byte array, with its Index, Active
 * flag and the MajorVer and MinorVer numbers.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("FaceVisibleLight")]
    public class FaceVisibleLightDto
    {
        [Key]
        public Guid IdFaceVisibleLight { get; set; } = Guid.NewGuid();
        public int Index { get; set; }
        public bool Active { get; set; }
        public string Template { get; set; } = "";
        /// <summary>
        /// Starts as an empty array, so it is not null after construction; MajorVer and MinorVer
        /// start at 0.
        /// </summary>
        public byte[] TemplateBytes { get; set; } = new byte[0];
        public int MajorVer { get; set; }
        public int MinorVer { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
