namespace time.track.portal.Users
{
    public partial class SelectionTree
    {
        protected global::DevExpress.Web.ASPxDropDownEdit ddNodes;
    }
}
