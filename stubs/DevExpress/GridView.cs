/*
 * Imitates ASPxGridView as a plain HTML table inside a div. PerformDataBinding builds one template
 * container per row, with one PlaceHolder per column, and stores the row count in ViewState; on
 * postback, CreateChildControls rebuilds empty containers from that count. RenderContents writes
 * the header, the cells, the selection checkboxes and the edit links. The checkboxes and a hidden
 * focus field reach ViewState through LoadPostData, and the Edit, Update and Cancel links post
 * back to RaisePostBackEvent, which sets the edited row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.Data;

namespace DevExpress.Web.Data
{
    /// <summary>
    /// Carries only NewValues, each a posted string or null for an empty field; the DevExpress
    /// class also has Keys and OldValues.
    /// </summary>
    public class ASPxDataUpdatingEventArgs : CancelEventArgs
    {
        public ASPxDataUpdatingEventArgs(OrderedDictionary newValues) { NewValues = newValues; }
        public OrderedDictionary NewValues { get; }
    }

    public delegate void ASPxDataUpdatingEventHandler(object sender, ASPxDataUpdatingEventArgs e);
}

namespace DevExpress.Web
{
    [ParseChildren(true), PersistChildren(false)]
    public class GridViewColumn
    {
        string caption;
        public string Caption { get => caption ?? ""; set => caption = value; }
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class GridViewCommandColumn : GridViewColumn
    {
        public bool ShowSelectCheckbox { get; set; }
        public bool ShowEditButton { get; set; }
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public string FieldName { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewDataItemTemplateContainer))]
        public ITemplate DataItemTemplate { get; set; }
        public virtual string Format(object value) => Convert.ToString(value);
    }

    public class GridViewDataTextColumn : GridViewDataColumn { }

    public class GridViewDataDateColumn : GridViewDataColumn
    {
        public override string Format(object value) => value is DateTime d ? d.ToString("d") : base.Format(value);
    }

    public class GridViewColumnCollection : Collection<GridViewColumn> { }

    // One per row: the binding container of DataItemTemplate, holding one PlaceHolder per column.
    public class GridViewDataItemTemplateContainer : Control, INamingContainer, IDataItemContainer
    {
        public object DataItem { get; set; }
        public int VisibleIndex { get; set; }
        public int DataItemIndex => VisibleIndex;
        public int DisplayIndex => VisibleIndex;
        public string KeyValue { get => (string)ViewState["k"]; set => ViewState["k"] = value; }
    }

    public class GridViewSettingsText
    {
        public string GroupPanel { get; set; }
        public string EmptyDataRow { get; set; }
    }

    public class GridViewPagerText
    {
        public string Text { get; set; }
        public string AllPagesText { get; set; }
    }

    public class GridViewPagerSettings
    {
        public GridViewPagerText Summary { get; } = new GridViewPagerText();
        public GridViewPagerText AllButton { get; } = new GridViewPagerText();
        public GridViewPagerText NextPageButton { get; } = new GridViewPagerText();
        public GridViewPagerText PrevPageButton { get; } = new GridViewPagerText();
    }

    // Plain <table>: rows are rebuilt from ViewState on postbacks; selection (posted checkboxes keyed by KeyFieldName),
    // focused row and the row being edited live in ViewState, so they survive the rebind each page does.
    [ParseChildren(true), PersistChildren(false)]
    public class ASPxGridView : DataBoundControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler
    {
        readonly List<object> rows = new List<object>();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();
        public string KeyFieldName { get => (string)ViewState["KeyFieldName"] ?? ""; set => ViewState["KeyFieldName"] = value; }
        public int FocusedRowIndex { get => (int?)ViewState["f"] ?? 0; set => ViewState["f"] = value; }
        int EditingRowIndex { get => (int?)ViewState["e"] ?? -1; set => ViewState["e"] = value; }
        string[] Selected { get => (string[])ViewState["s"] ?? new string[0]; set => ViewState["s"] = value; }
        public GridViewSettingsText SettingsText { get; } = new GridViewSettingsText();
        /// <summary>
        /// Pager texts are only stored: the stub renders every row in one table with no pager,
        /// where DevExpress splits rows into pages (ten per page by default).
        /// </summary>
        public GridViewPagerSettings SettingsPager { get; } = new GridViewPagerSettings();
        public GridViewPagerText SettingsLoadingPanel { get; } = new GridViewPagerText();
        public event ASPxDataUpdatingEventHandler RowUpdating;

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;

        string KeyOf(object item, int index) => KeyFieldName == "" ? index.ToString() : Convert.ToString(DataField.Get(item, KeyFieldName));

        static object Values(object item, string[] fields) => fields.Length == 1 ? DataField.Get(item, fields[0]) : fields.Select(f => DataField.Get(item, f)).ToArray();

        public List<object> GetSelectedFieldValues(params string[] fieldNames)
        {
            var selected = Selected;
            return rows.Where((r, i) => selected.Contains(KeyOf(r, i))).Select(r => Values(r, fieldNames)).ToList();
        }

        public object GetRowValues(int visibleIndex, params string[] fieldNames) => visibleIndex >= 0 && visibleIndex < rows.Count ? Values(rows[visibleIndex], fieldNames) : null;

        public void CancelEdit() => EditingRowIndex = -1;

        protected override void CreateChildControls()
        {
            Controls.Clear();
            if (ViewState["n"] != null)
                CreateRows(new object[(int)ViewState["n"]], false);
        }

        // A rebind with as many rows as before binds the rows already there, so that a template control whose
        // event is pending (e.g. an ImageButton clicked) stays in the tree.
        protected override void PerformDataBinding(IEnumerable data)
        {
            var items = data?.Cast<object>().ToList() ?? new List<object>();
            EnsureChildControls();
            var existing = Controls.OfType<GridViewDataItemTemplateContainer>().ToList();
            if (existing.Count != items.Count || existing.Any(r => r.Controls.Count != Columns.Count))
            {
                Controls.Clear();
                existing = null;
            }
            CreateRows(items, true, existing);
            ViewState["n"] = items.Count;
        }

        void CreateRows(IList<object> items, bool dataBinding, List<GridViewDataItemTemplateContainer> existing = null)
        {
            rows.Clear();
            for (int index = 0; index < items.Count; index++)
            {
                var item = items[index];
                var row = existing?[index];
                if (row == null)
                {
                    row = new GridViewDataItemTemplateContainer { VisibleIndex = index };
                    Controls.Add(row);
                    foreach (var column in Columns)
                    {
                        var cell = new PlaceHolder();
                        row.Controls.Add(cell);
                        var dataColumn = column as GridViewDataColumn;
                        if (dataColumn?.DataItemTemplate != null)
                            dataColumn.DataItemTemplate.InstantiateIn(cell);
                        else if (dataColumn != null)
                            cell.Controls.Add(new Literal { Mode = LiteralMode.Encode });
                    }
                }
                if (!dataBinding)
                    continue;
                row.DataItem = item;
                row.KeyValue = KeyOf(item, index);
                for (int c = 0; c < Columns.Count; c++)
                    if (Columns[c] is GridViewDataColumn dataColumn && dataColumn.DataItemTemplate == null)
                        ((Literal)row.Controls[c].Controls[0]).Text = dataColumn.Format(DataField.Get(item, dataColumn.FieldName));
                rows.Add(item);
                row.DataBind();
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.RegisterRequiresPostBack(this);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            EnsureChildControls();
            writer.Write("<table><tr>");
            foreach (var column in Columns.Where(c => c.Visible))
                writer.Write("<th>" + HttpUtility.HtmlEncode(column.Caption != "" ? column.Caption : (column as GridViewDataColumn)?.FieldName) + "</th>");
            writer.Write("</tr>");
            var focus = ClientID + "_F";
            var rowControls = Controls.OfType<GridViewDataItemTemplateContainer>().ToList();
            foreach (var row in rowControls)
            {
                int r = row.VisibleIndex;
                writer.Write("<tr" + (r == FocusedRowIndex ? " style=\"background:#dde\"" : "") + " onclick=\"var t=this.parentNode.rows;for(var j=0;j<t.length;j++)t[j].style.background='';this.style.background='#dde';document.getElementById('" + focus + "').value=" + r + "\">");
                for (int c = 0; c < Columns.Count && c < row.Controls.Count; c++)
                {
                    if (!Columns[c].Visible)
                        continue;
                    writer.Write("<td>");
                    if (Columns[c] is GridViewCommandColumn command)
                    {
                        if (command.ShowSelectCheckbox)
                            writer.Write("<input type=\"checkbox\" name=\"" + UniqueID + "$S\" value=\"" + HttpUtility.HtmlAttributeEncode(row.KeyValue) + "\"" + (Selected.Contains(row.KeyValue) ? " checked" : "") + " />");
                        if (command.ShowEditButton)
                            foreach (var action in r == EditingRowIndex ? new[] { "Update", "Cancel" } : new[] { "Edit" })
                                writer.Write(" <a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, action + ":" + r) + "\">" + action + "</a>");
                    }
                    else if (r == EditingRowIndex && Columns[c] is GridViewDataColumn data && data.DataItemTemplate == null)
                        writer.Write("<input type=\"text\" name=\"" + UniqueID + "$E$" + data.FieldName + "\" value=\"" + HttpUtility.HtmlAttributeEncode(((Literal)row.Controls[c].Controls[0]).Text) + "\" />");
                    else
                        row.Controls[c].RenderControl(writer);
                    writer.Write("</td>");
                }
                writer.Write("</tr>");
            }
            if (rowControls.Count == 0)
                writer.Write("<tr><td colspan=\"" + Math.Max(1, Columns.Count(c => c.Visible)) + "\">" + HttpUtility.HtmlEncode(SettingsText.EmptyDataRow) + "</td></tr>");
            writer.Write("</table><input type=\"hidden\" id=\"" + focus + "\" name=\"" + UniqueID + "$F\" value=\"" + FocusedRowIndex + "\" />");
        }

        protected override object SaveViewState() => new object[] { base.SaveViewState(), Columns.SelectMany(c => new object[] { c.Caption, c.Visible }).ToArray() };

        protected override void LoadViewState(object savedState)
        {
            var state = (object[])savedState;
            base.LoadViewState(state[0]);
            var columns = (object[])state[1];
            if (columns.Length == Columns.Count * 2)
                for (int i = 0; i < Columns.Count; i++)
                {
                    Columns[i].Caption = (string)columns[2 * i];
                    Columns[i].Visible = (bool)columns[2 * i + 1];
                }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (Columns.OfType<GridViewCommandColumn>().Any(c => c.ShowSelectCheckbox))
                Selected = postCollection.GetValues(UniqueID + "$S") ?? new string[0];
            if (int.TryParse(postCollection[UniqueID + "$F"], out var focused))
                FocusedRowIndex = focused;
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        /// <summary>
        /// Closes the edited row before RowUpdating is raised, and never reads e.Cancel or writes
        /// to a data source. DevExpress applies NewValues to the bound data source unless the
        /// handler sets Cancel, and after a cancel it keeps the row in edit mode until CancelEdit
        /// is called.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            var parts = eventArgument.Split(':');
            EditingRowIndex = parts[0] == "Edit" ? int.Parse(parts[1]) : -1;
            if (parts[0] == "Update")
            {
                var values = new OrderedDictionary();
                foreach (var column in Columns.OfType<GridViewDataColumn>().Where(c => c.DataItemTemplate == null && !string.IsNullOrEmpty(c.FieldName)))
                {
                    var value = Page.Request.Form[UniqueID + "$E$" + column.FieldName];
                    values[column.FieldName] = string.IsNullOrEmpty(value) ? null : value;
                }
                RowUpdating?.Invoke(this, new ASPxDataUpdatingEventArgs(values));
            }
        }
    }

    /// <summary>
    /// Only holds GridViewID and renders nothing; it has none of the DevExpress exporter's export
    /// methods.
    /// </summary>
    public class ASPxGridViewExporter : Control
    {
        public string GridViewID { get; set; }
    }
}
