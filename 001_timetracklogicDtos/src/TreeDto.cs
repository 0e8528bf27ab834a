/*
 * Holds one tree node: its id, a nullable parent id, a display number and name, and a
 * TreeChildType kind.
 */
using time.track.utils.Enums;
using System;

namespace time.track.logic.Dtos
{
    public class TreeDto
    {
        public Guid Id { get; set; }
        public Guid? FatherId { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        public TreeChildType Type { get; set; }
    }
}
