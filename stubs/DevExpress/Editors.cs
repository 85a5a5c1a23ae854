// Stands in for DevExpress web controls (commercial, not served): the combo box and the date edit,
// rendered as a plain select and a plain text box.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxEditors
{
    public class ListEditItem
    {
        public ListEditItem() { }
        public ListEditItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; }
        public object Value { get; set; }
        public override string ToString() { return Text; }
    }

    public class ListEditItemCollection : List<ListEditItem>
    {
        public ListEditItem Add(string text, object value)
        {
            ListEditItem item = new ListEditItem(text, value);
            Add(item);
            return item;
        }

        /// <summary>Adds an item for each row of the data source <paramref name="sourceID"/>.</summary>
        internal void AddFromSource(Control from, string sourceID, string textField, string valueField)
        {
            DataSources.View(from, sourceID).Select(DataSourceSelectArguments.Empty, delegate (IEnumerable data)
            {
                foreach (object row in data)
                    Add(Convert.ToString(DataBinder.Eval(row, textField)), DataBinder.Eval(row, valueField));
            });
        }
    }

    /// <summary>
    /// A select list. Value selects the item with that value, else the item with that text; a value
    /// that is neither is kept (and shown) with no item selected. Items, value and enabling survive
    /// postbacks in view state.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    public class ASPxComboBox : WebControl, IPostBackDataHandler, ICallbackEventHandler
    {
        readonly ListEditItemCollection items = new ListEditItemCollection();
        readonly ClientSideEvents clientSideEvents = new ClientSideEvents();
        object value;
        string text;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get { return items; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ClientSideEvents ClientSideEvents { get { return clientSideEvents; } }

        public string ClientInstanceName { get; set; }
        public bool AutoPostBack { get; set; }
        public string DataSourceID { get; set; }
        public string TextField { get; set; }
        public string ValueField { get; set; }
        public bool ClientEnabled { get; set; }

        public event EventHandler SelectedIndexChanged;
        public event CallbackEventHandlerBase Callback;
        public event CustomJSPropertiesEventHandler CustomJSProperties;

        public ASPxComboBox() { ClientEnabled = true; }

        public object Value
        {
            get { ListEditItem item = SelectedItem; return item != null ? item.Value : value; }
            set { this.value = value; text = null; }
        }

        public string Text
        {
            get { ListEditItem item = SelectedItem; return item != null ? item.Text : text ?? Convert.ToString(value); }
            set { text = value; this.value = null; }
        }

        public ListEditItem SelectedItem
        {
            get { int i = SelectedIndex; return i >= 0 ? items[i] : null; }
        }

        public int SelectedIndex
        {
            get
            {
                if (value != null)
                {
                    string given = Convert.ToString(value);
                    int index = items.FindIndex(i => Convert.ToString(i.Value) == given);
                    return index >= 0 ? index : items.FindIndex(i => i.Text == given);
                }
                return text != null ? items.FindIndex(i => i.Text == text) : -1;
            }
            set
            {
                this.value = value >= 0 && value < items.Count ? items[value].Value : null;
                text = null;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!Page.IsPostBack && !string.IsNullOrEmpty(DataSourceID))
                items.AddFromSource(this, DataSourceID, TextField, ValueField);
        }

        protected override object SaveViewState()
        {
            string[] pairs = new string[items.Count * 2];
            for (int i = 0; i < items.Count; i++)
            {
                pairs[2 * i] = items[i].Text;
                pairs[2 * i + 1] = Convert.ToString(items[i].Value);
            }
            return new object[] { base.SaveViewState(), pairs, Convert.ToString(Value), text, ClientEnabled };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] state = (object[])savedState;
            base.LoadViewState(state[0]);
            string[] pairs = (string[])state[1];
            items.Clear();
            for (int i = 0; i < pairs.Length; i += 2)
                items.Add(pairs[i], string.Intern(pairs[i + 1]));
            SetPosted((string)state[2]);
            if (state[3] != null) text = (string)state[3];
            ClientEnabled = (bool)state[4];
        }

        void SetPosted(string posted)
        {
            value = string.IsNullOrEmpty(posted) ? null : string.Intern(posted);
            text = null;
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string before = Convert.ToString(Value);
            SetPosted(postCollection[postDataKey]);
            return before != Convert.ToString(Value);
        }

        public void RaisePostDataChangedEvent()
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
        }

        string callbackResult;

        public void RaiseCallbackEvent(string eventArgument)
        {
            if (Callback != null) Callback(this, new CallbackEventArgsBase(eventArgument));
            List<string[]> list = items.ConvertAll(i => new[] { i.Text, Convert.ToString(i.Value) });
            Dictionary<string, object> result = new Dictionary<string, object>();
            result["items"] = list;
            result["value"] = Convert.ToString(Value);
            result["props"] = JSProperties();
            callbackResult = DevExpress.Web.ASPxClasses.ClientScript.Json.Serialize(result);
        }

        public string GetCallbackResult() { return callbackResult; }

        Dictionary<string, object> JSProperties()
        {
            CustomJSPropertiesEventArgs args = new CustomJSPropertiesEventArgs();
            if (CustomJSProperties != null) CustomJSProperties(this, args);
            return args.Properties;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            DevExpress.Web.ASPxClasses.ClientScript.Register(this);
            DevExpress.Web.ASPxClasses.ClientScript.CreateObject(this, ClientInstanceName ?? ClientID, "ASPxClientComboBox",
                ClientID, UniqueID, JSProperties(), clientSideEvents);
        }

        /// <summary>The value travels in a hidden input, so a disabled list still posts it.</summary>
        protected override void Render(HtmlTextWriter writer)
        {
            string current = Convert.ToString(Value);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, current);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_S");
            if (!Enabled || !ClientEnabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            writer.AddAttribute("onchange", "document.getElementById('" + ClientID + "').value=this.value;" +
                (AutoPostBack ? Page.ClientScript.GetPostBackEventReference(this, "") : ""));
            writer.RenderBeginTag(HtmlTextWriterTag.Select);
            int selected = SelectedIndex;
            if (selected < 0) Option(writer, text ?? current, current, true);
            for (int i = 0; i < items.Count; i++)
                Option(writer, items[i].Text, Convert.ToString(items[i].Value), i == selected);
            writer.RenderEndTag();
        }

        static void Option(HtmlTextWriter writer, string text, string value, bool selected)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Value, value);
            if (selected) writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
            writer.RenderBeginTag(HtmlTextWriterTag.Option);
            writer.WriteEncodedText(text ?? "");
            writer.RenderEndTag();
        }
    }

    /// <summary>A date typed as text in EditFormatString (dd-MM-yyyy unless set).</summary>
    public class ASPxDateEdit : WebControl, IPostBackDataHandler
    {
        /// <summary>
        /// When no format is set, this stub uses dd-MM-yyyy; DevExpress instead falls back to the
        /// culture's short date pattern.
        /// </summary>
        public string EditFormatString
        {
            get { return (string)ViewState["Format"] ?? "dd-MM-yyyy"; }
            set { ViewState["Format"] = value; }
        }

        public object Value
        {
            get { return ViewState["Value"]; }
            set { ViewState["Value"] = value is string && (string)value == "" ? null : value; }
        }

        public DateTime Date
        {
            get { return Value is DateTime ? (DateTime)Value : DateTime.MinValue; }
            set { Value = value; }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = (postCollection[postDataKey] ?? "").Trim();
            DateTime date;
            if (posted == "")
                Value = null;
            else if (DateTime.TryParseExact(posted, EditFormatString, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                Value = date;
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Value is DateTime ? ((DateTime)Value).ToString(EditFormatString, CultureInfo.InvariantCulture) : "");
            writer.AddAttribute("placeholder", EditFormatString.ToLowerInvariant());
            if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }
}
