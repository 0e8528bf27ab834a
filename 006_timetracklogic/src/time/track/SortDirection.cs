/*
 * Declares a public sort order enum in which Asc is 0 and Desc is 1.
 */
namespace time.track
{
    public enum SortDirection { Asc, Desc };
}
