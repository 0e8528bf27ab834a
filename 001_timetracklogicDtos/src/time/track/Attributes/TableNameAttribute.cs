/*
 * Puts a read-only table name on a class; Inherited = false stops a derived class from picking up
 * its base class's name.
 */
using System;

namespace time.track.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class TableNameAttribute : Attribute
    {
        public string Name { get; }
        public TableNameAttribute(string name)
        {
            Name = name;
        }
    }   
}
