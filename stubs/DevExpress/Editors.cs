// Stand-in for DevExpress.Web, which is not served: only the classes, members and events the portal (003) uses,
// written on System.Web.UI.WebControls and rendering plain HTML.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public class ASPxLabel : Label { }

    public class ASPxTextBox : TextBox { }

    public class ASPxButton : Button { }

    public class ASPxCheckBox : CheckBox { }

    public class ASPxTimeEdit : TextBox
    {
        /// <summary>
        /// Read-only here, parsed from Text, and MinValue when Text does not parse; DevExpress's
        /// ASPxTimeEdit lets DateTime be set as well.
        /// </summary>
        public DateTime DateTime => System.DateTime.TryParse(Text, out var d) ? d : System.DateTime.MinValue;
    }

    public class ListEditItem
    {
        public string Text { get; set; }
        public object Value { get; set; }
        public int Index { get; internal set; }
    }

    public class ListEditItemCollection : Collection<ListEditItem>
    {
        public void AddRange(ICollection values)
        {
            foreach (var v in values)
                Add(v as ListEditItem ?? new ListEditItem { Text = Convert.ToString(v), Value = v });
        }

        protected override void InsertItem(int index, ListEditItem item)
        {
            base.InsertItem(index, item);
            for (int i = 0; i < Count; i++)
                this[i].Index = i;
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxComboBox : WebControl, IPostBackDataHandler
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get; } = new ListEditItemCollection();
        public int SelectedIndex { get => (int?)ViewState["i"] ?? -1; set => ViewState["i"] = value; }
        public ListEditItem SelectedItem => SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null;
        public bool AutoPostBack { get; set; }
        public event EventHandler SelectedIndexChanged;

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Select;

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (AutoPostBack)
                writer.AddAttribute("onchange", Page.ClientScript.GetPostBackEventReference(this, ""));
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (var item in Items)
                writer.Write("<option value=\"" + item.Index + "\"" + (item.Index == SelectedIndex ? " selected" : "") + ">" + HttpUtility.HtmlEncode(item.Text) + "</option>");
        }

        protected override object SaveViewState() => new object[] { base.SaveViewState(), Items.Select(i => i.Text).ToArray(), Items.Select(i => i.Value).ToArray() };

        protected override void LoadViewState(object state)
        {
            var s = (object[])state;
            base.LoadViewState(s[0]);
            var texts = (string[])s[1];
            var values = (object[])s[2];
            Items.Clear();
            for (int i = 0; i < texts.Length; i++)
                Items.Add(new ListEditItem { Text = texts[i], Value = values[i] });
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (!int.TryParse(postCollection[postDataKey], out var index) || index == SelectedIndex)
                return false;
            SelectedIndex = index;
            return true;
        }

        public void RaisePostDataChangedEvent() => SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
    }

    public class DropDownEditClientSideEvents
    {
        public string CloseUp { get; set; }
    }

    // Text box over a panel holding DropDownWindowTemplate; checking inputs carrying data-text in the panel writes their texts into the box.
    [ParseChildren(true), PersistChildren(false)]
    public class ASPxDropDownEdit : WebControl, INamingContainer, IPostBackDataHandler
    {
        public string Text { get => (string)ViewState["Text"] ?? ""; set => ViewState["Text"] = value; }
        /// <summary>
        /// ClientInstanceName and the CloseUp handler are stored but never rendered, so no
        /// client-side object exists and no CloseUp script runs, unlike DevExpress.
        /// </summary>
        public string ClientInstanceName { get; set; }
        public DropDownEditClientSideEvents ClientSideEvents { get; } = new DropDownEditClientSideEvents();
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ASPxDropDownEdit))]
        public ITemplate DropDownWindowTemplate { get; set; }
        public event EventHandler TextChanged;

        protected override void CreateChildControls()
        {
            Controls.Clear();
            DropDownWindowTemplate?.InstantiateIn(this);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"text\" readonly id=\"" + ClientID + "_I\" name=\"" + UniqueID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(Text) + "\"" + (IsEnabled ? "" : " disabled") + " style=\"width:100%\" />");
            // The drop-down panel is always shown under the box here, not opened in a popup window
            // as in DevExpress; a change inside it rewrites the box on the client.
            writer.Write("<div style=\"border:1px solid #ccc;max-height:300px;overflow:auto\" onchange=\"var t=[],c=this.getElementsByTagName('input');for(var i=0;i<c.length;i++)if(c[i].checked&&c[i].getAttribute('data-text')!=null)t.push(c[i].getAttribute('data-text'));document.getElementById('" + ClientID + "_I').value=t.join(', ')\">");
            RenderChildren(writer);
            writer.Write("</div>");
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var text = postCollection[postDataKey];
            if (text == null || text == Text)
                return false;
            Text = text;
            return true;
        }

        public void RaisePostDataChangedEvent() => TextChanged?.Invoke(this, EventArgs.Empty);
    }

    [ParseChildren(false), PersistChildren(true)]
    public class ASPxPageControl : WebControl
    {
        /// <summary>
        /// A new list is built on each read, so adding to it adds no page, whereas DevExpress's
        /// TabPages collection adds pages to the control.
        /// </summary>
        public List<TabPage> TabPages => Controls.OfType<TabPage>().ToList();
    }

    public class TabPage : Control
    {
        public string Text { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<fieldset><legend>" + HttpUtility.HtmlEncode(Text) + "</legend>");
            RenderChildren(writer);
            writer.Write("</fieldset>");
        }
    }

    public class TreeViewNode
    {
        public string Text { get; set; }
    }

    public class TreeViewNodeEventArgs : EventArgs
    {
        public TreeViewNodeEventArgs(TreeViewNode node) { Node = node; }
        public TreeViewNode Node { get; }
    }

    static class DataField
    {
        public static object Get(object item, string name) => item == null || string.IsNullOrEmpty(name) ? null : TypeDescriptor.GetProperties(item).Find(name, true)?.GetValue(item);
    }
}
