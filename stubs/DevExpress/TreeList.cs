/*
 * Imitates ASPxTreeList as nested lists. OnDataBinding turns DataSource items into nodes linked by
 * KeyFieldName and ParentFieldName, and makes any node whose parent key is absent or equal to its
 * own key a root. RenderLevel then writes each level recursively. Selected keys and the focused
 * key come back from posted checkboxes and radios through LoadPostData into ViewState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxTreeList
{
    public class TreeListDataColumn
    {
        public string FieldName { get; set; }
    }

    public class TreeListSettingsBehavior
    {
        public bool AllowFocusedNode { get; set; }
    }

    public class TreeListSettingsSelection
    {
        public bool AllowSelectAll { get; set; }
        public bool Enabled { get; set; }
        public bool Recursive { get; set; }
    }

    public class TreeListNode
    {
        readonly ASPxTreeList owner;

        internal TreeListNode(ASPxTreeList owner, object dataItem)
        {
            this.owner = owner;
            DataItem = dataItem;
            Key = Convert.ToString(DataField.Get(dataItem, owner.KeyFieldName));
            ParentKey = Convert.ToString(DataField.Get(dataItem, owner.ParentFieldName));
        }

        public object DataItem { get; }
        public string Key { get; }
        internal string ParentKey { get; set; }

        public bool Selected
        {
            get => owner.SelectedKeys.Contains(Key);
            set => owner.SelectedKeys = value ? owner.SelectedKeys.Union(new[] { Key }).ToArray() : owner.SelectedKeys.Where(k => k != Key).ToArray();
        }

        public void Focus() => owner.FocusedKey = Key;
    }

    // Nested <ul> of nodes built at DataBind from KeyFieldName/ParentFieldName; selected keys (checkboxes) and the
    // focused key (radios) are posted back and kept in ViewState, so they survive the rebind each request does.
    [ParseChildren(true), PersistChildren(false)]
    public class ASPxTreeList : WebControl, IPostBackDataHandler
    {
        List<TreeListNode> nodes = new List<TreeListNode>();

        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public string ClientInstanceName { get; set; }
        public object DataSource { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<TreeListDataColumn> Columns { get; } = new List<TreeListDataColumn>();
        public TreeListSettingsBehavior SettingsBehavior { get; } = new TreeListSettingsBehavior();
        public TreeListSettingsSelection SettingsSelection { get; } = new TreeListSettingsSelection();
        internal string[] SelectedKeys { get => (string[])ViewState["s"] ?? new string[0]; set => ViewState["s"] = value; }
        internal string FocusedKey { get => (string)ViewState["f"]; set => ViewState["f"] = value; }

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            nodes = (DataSource as IEnumerable)?.Cast<object>().Select(item => new TreeListNode(this, item)).ToList() ?? new List<TreeListNode>();
            var keys = new HashSet<string>(nodes.Select(n => n.Key));
            foreach (var node in nodes.Where(n => !keys.Contains(n.ParentKey) || n.ParentKey == n.Key))
                node.ParentKey = null;
        }

        public List<TreeListNode> GetSelectedNodes() => nodes.Where(n => n.Selected).ToList();

        public TreeListNode FocusedNode => nodes.FirstOrDefault(n => n.Key == FocusedKey);

        public TreeListNode FindNodeByFieldValue(string fieldName, object value) => nodes.FirstOrDefault(n => Equals(DataField.Get(n.DataItem, fieldName), value));

        public void UnselectAll(bool recursive) => SelectedKeys = new string[0];

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.RegisterRequiresPostBack(this);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (SettingsSelection.Enabled)
                writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "$S\" value=\"\"" + (IsEnabled ? "" : " disabled") + " />");
            RenderLevel(writer, nodes.ToLookup(n => n.ParentKey ?? ""), "");
        }

        void RenderLevel(HtmlTextWriter writer, ILookup<string, TreeListNode> children, string parentKey)
        {
            if (!children.Contains(parentKey))
                return;
            // Focus and selection exclude each other here: with AllowFocusedNode on, nodes get
            // radios and no checkboxes, whereas DevExpress draws a table that can show a focused
            // node and selection checkboxes together.
            bool focus = SettingsBehavior.AllowFocusedNode, select = SettingsSelection.Enabled && !focus;
            writer.Write("<ul>");
            foreach (var node in children[parentKey])
            {
                var text = HttpUtility.HtmlAttributeEncode(string.Join(" ", Columns.Select(c => Convert.ToString(DataField.Get(node.DataItem, c.FieldName)))));
                writer.Write("<li><label>");
                if (focus || select)
                    writer.Write("<input type=\"" + (focus ? "radio" : "checkbox") + "\" name=\"" + UniqueID + (focus ? "$F" : "$S") + "\" value=\"" + HttpUtility.HtmlAttributeEncode(node.Key) + "\" data-text=\"" + text + "\""
                        + ((focus ? node.Key == FocusedKey : node.Selected) ? " checked" : "") + (IsEnabled ? "" : " disabled")
                        + (select && SettingsSelection.Recursive ? " onclick=\"var c=this.parentNode.parentNode.getElementsByTagName('input');for(var i=0;i<c.length;i++)c[i].checked=this.checked\"" : "") + " /> ");
                writer.Write(text + "</label>");
                RenderLevel(writer, children, node.Key);
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var selected = postCollection.GetValues(UniqueID + "$S");
            if (selected != null)
                SelectedKeys = selected.Where(k => k != "").ToArray();
            if (postCollection[UniqueID + "$F"] != null)
                FocusedKey = postCollection[UniqueID + "$F"];
            return false;
        }

        public void RaisePostDataChangedEvent() { }
    }
}
