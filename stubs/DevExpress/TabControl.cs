// Stands in for DevExpress web controls (commercial, not served): the page control, rendered with
// every visible tab one below the other, each as a fieldset (disabled when the tab is).
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxTabControl
{
    [ParseChildren(false), PersistChildren(true)]
    public class ASPxPageControl : WebControl
    {
        /// <summary>
        /// Each read wraps the control's TabPage children in a new collection that offers only
        /// FindByName, whereas the DevExpress TabPages collection holds the pages itself and can
        /// also add, remove and index them.
        /// </summary>
        public TabPageCollection TabPages { get { return new TabPageCollection(this); } }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            RenderChildren(writer);
            writer.RenderEndTag();
        }
    }

    public class TabPageCollection
    {
        readonly Control owner;

        public TabPageCollection(Control owner) { this.owner = owner; }

        public TabPage FindByName(string name)
        {
            return owner.Controls.OfType<TabPage>().FirstOrDefault(t => t.Name == name);
        }
    }

    [ParseChildren(false), PersistChildren(true)]
    public class TabPage : Control
    {
        public string Name { get; set; }
        public string Text { get; set; }

        public bool Enabled
        {
            get { return (bool?)ViewState["Enabled"] ?? true; }
            set { ViewState["Enabled"] = value; }
        }

        public new bool Visible
        {
            get { return (bool?)ViewState["Visible"] ?? true; }
            set { ViewState["Visible"] = value; base.Visible = value; }
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            base.Visible = Visible;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            writer.RenderBeginTag(HtmlTextWriterTag.Fieldset);
            writer.Write("<legend>" + System.Web.HttpUtility.HtmlEncode(Text ?? Name) + "</legend>");
            RenderChildren(writer);
            writer.RenderEndTag();
        }
    }

    public class TabControlEventArgs : EventArgs
    {
    }
}
