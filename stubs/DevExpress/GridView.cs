// Stands in for DevExpress web controls (commercial, not served): the grid, rendered as a plain
// table. Its state (filter row, filter values, row being edited, columns shown) travels in a
// hidden field, so it survives both postbacks and client callbacks. Row commands post back;
// PerformCallback and the filter row use ASP.NET client callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.Data;

namespace DevExpress.Web.ASPxGridView
{
    public class GridViewColumn
    {
        public GridViewColumn() { Visible = true; }
        public string Caption { get; set; }
        public bool Visible { get; set; }
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public string FieldName { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class GridViewDataTextColumn : GridViewDataColumn
    {
    }

    public class ComboBoxProperties
    {
        readonly ListEditItemCollection items = new ListEditItemCollection();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get { return items; } }

        public string DataSourceID { get; set; }
        public string TextField { get; set; }
        public string ValueField { get; set; }
        public string ClientInstanceName { get; set; }

        readonly ClientSideEvents clientSideEvents = new ClientSideEvents();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ClientSideEvents ClientSideEvents { get { return clientSideEvents; } }
    }

    public class GridViewDataComboBoxColumn : GridViewDataColumn
    {
        readonly ComboBoxProperties properties = new ComboBoxProperties();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ComboBoxProperties PropertiesComboBox { get { return properties; } }
    }

    public class GridViewCommandColumn : GridViewColumn
    {
        public bool ShowEditButton { get; set; }
        public bool ShowDeleteButton { get; set; }
        public bool ShowNewButton { get; set; }
    }

    public class GridViewColumnCollection : List<GridViewColumn>
    {
    }

    public class ASPxGridViewSettings
    {
        public bool ShowFilterRow { get; set; }
    }

    public class GridViewTemplates
    {
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewEditFormTemplateContainer), BindingDirection.TwoWay)]
        public ITemplate EditForm { get; set; }
    }

    /// <summary>Holds the edit form of the row being edited; its DataItem is that row.</summary>
    public class GridViewEditFormTemplateContainer : Control, INamingContainer, IDataItemContainer
    {
        public GridViewEditFormTemplateContainer(object dataItem) { DataItem = dataItem; }
        public object DataItem { get; private set; }
        public int DataItemIndex { get { return 0; } }
        public int DisplayIndex { get { return 0; } }
    }

    /// <summary>The data item of a new row's edit form: every field it is asked for is empty.</summary>
    class NewRowItem : CustomTypeDescriptor
    {
        public override PropertyDescriptorCollection GetProperties() { return new AnyFields(); }
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return new AnyFields(); }

        class AnyFields : PropertyDescriptorCollection
        {
            public AnyFields() : base(new PropertyDescriptor[0]) { }
            public override PropertyDescriptor Find(string name, bool ignoreCase) { return new EmptyField(name); }
        }

        class EmptyField : PropertyDescriptor
        {
            public EmptyField(string name) : base(name, null) { }
            public override Type ComponentType { get { return typeof(NewRowItem); } }
            public override Type PropertyType { get { return typeof(object); } }
            public override bool IsReadOnly { get { return true; } }
            public override bool CanResetValue(object component) { return false; }
            public override object GetValue(object component) { return null; }
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }

    /// <summary>In an edit form template: the Update (or Cancel) command of the grid that holds it.</summary>
    public class ASPxGridViewTemplateReplacement : Control
    {
        public string ReplacementType { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            Control grid = Parent;
            while (!(grid is ASPxGridView)) grid = grid.Parent;
            // Any ReplacementType other than EditFormCancelButton renders an Update link here. The
            // real control also renders other parts of the form, such as the column editors for
            // EditFormEditors.
            bool cancel = ReplacementType == "EditFormCancelButton";
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + Page.ClientScript.GetPostBackEventReference(grid, cancel ? "CANCEL" : "UPDATE"));
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.Write(cancel ? "Cancel" : "Update");
            writer.RenderEndTag();
        }
    }

    public class ASPxGridViewCustomCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters) { Parameters = parameters; }
        public string Parameters { get; private set; }
    }

    public delegate void ASPxGridViewCustomCallbackEventHandler(object sender, ASPxGridViewCustomCallbackEventArgs e);

    public class ASPxGridViewClientJSPropertiesEventArgs : CustomJSPropertiesEventArgs
    {
    }

    public delegate void ASPxGridViewClientJSPropertiesEventHandler(object sender, ASPxGridViewClientJSPropertiesEventArgs e);

    public class ASPxGridViewEditorEventArgs : EventArgs
    {
        public ASPxGridViewEditorEventArgs(GridViewDataColumn column, object keyValue, Control editor)
        {
            Column = column; KeyValue = keyValue; Editor = editor;
        }
        public GridViewDataColumn Column { get; private set; }
        public object KeyValue { get; private set; }
        public Control Editor { get; private set; }
    }

    public delegate void ASPxGridViewEditorEventHandler(object sender, ASPxGridViewEditorEventArgs e);

    public class ASPxGridViewTableDataCellEventArgs : EventArgs
    {
        public ASPxGridViewTableDataCellEventArgs(GridViewDataColumn column, object value, TableCell cell)
        {
            DataColumn = column; CellValue = value; Cell = cell;
        }
        public GridViewDataColumn DataColumn { get; private set; }
        public object CellValue { get; private set; }
        public TableCell Cell { get; private set; }
    }

    public delegate void ASPxGridViewTableDataCellEventHandler(object sender, ASPxGridViewTableDataCellEventArgs e);

    /// <summary>
    /// The arguments carry nothing in this stub, unlike the real ones, which give the row, its type
    /// and its visible index.
    /// </summary>
    public class ASPxGridViewTableRowEventArgs : EventArgs
    {
    }

    public delegate void ASPxGridViewTableRowEventHandler(object sender, ASPxGridViewTableRowEventArgs e);

    public class ASPxGridViewEditFormEventArgs : EventArgs
    {
    }

    public delegate void ASPxGridViewEditFormEventHandler(object sender, ASPxGridViewEditFormEventArgs e);

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxGridView : WebControl, INamingContainer, IPostBackEventHandler, ICallbackEventHandler
    {
        readonly GridViewColumnCollection columns = new GridViewColumnCollection();
        readonly ASPxGridViewSettings settings = new ASPxGridViewSettings();
        readonly GridViewTemplates templates = new GridViewTemplates();
        Dictionary<string, string> filterValues = new Dictionary<string, string>();
        string filterExpression = "";
        string editKey;
        bool isNew;
        string rowError;
        DataView rows;
        GridViewEditFormTemplateContainer editForm;
        readonly Dictionary<GridViewDataColumn, Control> editors = new Dictionary<GridViewDataColumn, Control>();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get { return columns; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewSettings Settings { get { return settings; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewTemplates Templates { get { return templates; } }

        public string KeyFieldName { get; set; }
        public string DataSourceID { get; set; }
        public object DataSource { get; set; }
        public string ClientInstanceName { get; set; }

        public event ASPxGridViewCustomCallbackEventHandler CustomCallback;
        public event ASPxGridViewClientJSPropertiesEventHandler CustomJSProperties;
        public event ASPxDataDeletingEventHandler RowDeleting;
        public event ASPxDataUpdatingEventHandler RowUpdating;
        public event ASPxDataValidationEventHandler RowValidating;
        public event ASPxGridViewEditorEventHandler CellEditorInitialize;
        public event ASPxGridViewTableDataCellEventHandler HtmlDataCellPrepared;
        public event ASPxGridViewTableRowEventHandler HtmlRowCreated;
        public event ASPxGridViewEditFormEventHandler HtmlEditFormCreated;
        public event EventHandler BeforePerformDataSelect;

        string StateKey { get { return UniqueID + "$State"; } }

        /// <summary>The filter applied to the rows, as a DataView row filter ("" shows all).</summary>
        public string FilterExpression
        {
            get { return filterExpression; }
            set
            {
                filterExpression = value ?? "";
                if (filterExpression == "") filterValues.Clear();
                rows = null;
            }
        }

        public bool IsNewRowEditing { get { return isNew; } }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            string state = Page.IsPostBack ? Page.Request.Form[StateKey] : null;
            if (!string.IsNullOrEmpty(state))
            {
                Dictionary<string, object> s = ClientScript.Json.Deserialize<Dictionary<string, object>>(state);
                settings.ShowFilterRow = (bool)s["f"];
                editKey = (string)s["k"];
                isNew = (bool)s["n"];
                filterExpression = (string)s["x"];
                filterValues = ((Dictionary<string, object>)s["v"]).ToDictionary(p => p.Key, p => (string)p.Value);
                string visible = (string)s["c"];
                for (int i = 0; i < columns.Count && i < visible.Length; i++) columns[i].Visible = visible[i] == '1';
            }
        }

        string State()
        {
            Dictionary<string, object> s = new Dictionary<string, object>();
            s["f"] = settings.ShowFilterRow;
            s["k"] = editKey;
            s["n"] = isNew;
            s["x"] = filterExpression;
            s["v"] = filterValues;
            s["c"] = string.Concat(columns.Select(c => c.Visible ? '1' : '0'));
            return ClientScript.Json.Serialize(s);
        }

        /// <summary>
        /// Does nothing, because this stub keeps no sort state. The real grid's ClearSort removes
        /// the sort from every column.
        /// </summary>
        public void ClearSort()
        {
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            rows = null;
            EnsureRows();
        }

        DataView EnsureRows()
        {
            if (rows != null) return rows;
            if (BeforePerformDataSelect != null) BeforePerformDataSelect(this, EventArgs.Empty);
            IEnumerable data = DataSource as IEnumerable;
            if (DataSource == null && !string.IsNullOrEmpty(DataSourceID))
                DataSources.View(this, DataSourceID).Select(DataSourceSelectArguments.Empty, delegate (IEnumerable d) { data = d; });
            DataTable table = data is DataView ? ((DataView)data).ToTable() : data is DataTable ? (DataTable)data : new DataTable();
            rows = new DataView(table);
            rows.RowFilter = filterExpression;
            return rows;
        }

        DataRowView RowByKey(object key)
        {
            foreach (DataRowView row in EnsureRows())
                if (Convert.ToString(row[KeyFieldName]) == Convert.ToString(key)) return row;
            return null;
        }

        public object GetRowValues(int visibleIndex, string fieldName)
        {
            DataView view = EnsureRows();
            return visibleIndex < view.Count ? view[visibleIndex][fieldName] : null;
        }

        public object GetRowValuesByKeyValue(object keyValue, string fieldName)
        {
            DataRowView row = RowByKey(keyValue);
            return row != null ? row[fieldName] : null;
        }

        /// <summary>The key of the row being edited in the grid whose edit form holds this one.</summary>
        public object GetMasterRowKeyValue()
        {
            // Walks up to the enclosing grid and returns the key of the row it is editing, which
            // is null when it edits none or is adding a new row. The real method returns the key
            // of the master row whose detail row holds this grid.
            for (Control c = Parent; c != null; c = c.Parent)
                if (c is ASPxGridView) return ((ASPxGridView)c).editKey;
            return null;
        }

        public void AddNewRow()
        {
            isNew = true;
            editKey = null;
            RecreateEditors();
        }

        public Control FindEditFormTemplateControl(string id)
        {
            EnsureChildControls();
            return editForm != null ? editForm.FindControl(id) : null;
        }

        void RecreateEditors()
        {
            ChildControlsCreated = false;
            EnsureChildControls();
        }

        /// <summary>The edit form (from the template) or the in-row editors of the row being edited.</summary>
        protected override void CreateChildControls()
        {
            Controls.Clear();
            editForm = null;
            editors.Clear();
            if (editKey == null && !isNew) return;
            DataRowView row = isNew ? null : RowByKey(editKey);
            if (templates.EditForm != null)
            {
                editForm = new GridViewEditFormTemplateContainer(row ?? (object)new NewRowItem());
                editForm.ID = "EF";
                templates.EditForm.InstantiateIn(editForm);
                Controls.Add(editForm);
                editForm.DataBind();
                if (HtmlEditFormCreated != null) HtmlEditFormCreated(this, new ASPxGridViewEditFormEventArgs());
                return;
            }
            for (int i = 0; i < columns.Count; i++)
            {
                GridViewDataColumn column = columns[i] as GridViewDataColumn;
                if (column == null || !column.Visible || column.ReadOnly) continue;
                object value = row != null ? row[column.FieldName] : null;
                Control editor;
                GridViewDataComboBoxColumn combo = column as GridViewDataComboBoxColumn;
                if (combo != null)
                {
                    ASPxComboBox box = new ASPxComboBox();
                    box.ClientInstanceName = combo.PropertiesComboBox.ClientInstanceName;
                    box.ClientSideEvents.SelectedIndexChanged = combo.PropertiesComboBox.ClientSideEvents.SelectedIndexChanged;
                    box.Items.AddRange(ComboItems(combo));
                    box.Value = value is DBNull ? null : value;
                    editor = box;
                }
                else
                {
                    // Text columns get a plain ASP.NET TextBox here rather than the DevExpress
                    // text editor the real grid creates. A DateTime value is shown in a fixed
                    // day-month-year pattern.
                    TextBox text = new TextBox();
                    text.Text = value is DateTime ? ((DateTime)value).ToString("dd-MM-yyyy") : Convert.ToString(value);
                    editor = text;
                }
                editor.ID = "E" + i;
                Controls.Add(editor);
                editors[column] = editor;
                if (CellEditorInitialize != null) CellEditorInitialize(this, new ASPxGridViewEditorEventArgs(column, isNew ? null : editKey, editor));
            }
        }

        ListEditItemCollection ComboItems(GridViewDataComboBoxColumn column)
        {
            ComboBoxProperties p = column.PropertiesComboBox;
            ListEditItemCollection items = new ListEditItemCollection();
            items.AddRange(p.Items);
            if (!string.IsNullOrEmpty(p.DataSourceID))
                items.AddFromSource(this, p.DataSourceID, p.TextField, p.ValueField);
            return items;
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            string[] command = eventArgument.Split(new[] { '|' }, 2);
            switch (command[0])
            {
                case "ADDNEW": AddNewRow(); break;
                case "EDIT": editKey = command[1]; isNew = false; rowError = null; RecreateEditors(); break;
                case "CANCEL": EndEdit(); break;
                case "DELETE": Delete(command[1]); break;
                case "UPDATE": Update(); break;
            }
        }

        void EndEdit()
        {
            editKey = null;
            isNew = false;
            rowError = null;
            RecreateEditors();
            DataBind();
        }

        OrderedDictionary Keys(object key)
        {
            OrderedDictionary keys = new OrderedDictionary();
            if (key != null) keys[KeyFieldName] = key;
            return keys;
        }

        DataSourceView View()
        {
            return string.IsNullOrEmpty(DataSourceID) ? null : DataSources.View(this, DataSourceID);
        }

        void Delete(string key)
        {
            ASPxDataDeletingEventArgs args = new ASPxDataDeletingEventArgs(Keys(key));
            try
            {
                if (RowDeleting != null) RowDeleting(this, args);
                if (!args.Cancel && View() != null)
                    View().Delete(args.Keys, new OrderedDictionary(), delegate (int n, Exception ex) { return ex == null; });
            }
            catch (Exception ex) { rowError = ex.Message; }
            DataBind();
        }

        void Update()
        {
            EnsureChildControls();
            OrderedDictionary values = new OrderedDictionary();
            if (editForm != null)
            {
                foreach (DictionaryEntry v in ((IBindableTemplate)templates.EditForm).ExtractValues(editForm))
                    values[v.Key] = v.Value;
            }
            foreach (KeyValuePair<GridViewDataColumn, Control> editor in editors)
            {
                ASPxComboBox box = editor.Value as ASPxComboBox;
                string text = box != null ? null : ((TextBox)editor.Value).Text;
                values[editor.Key.FieldName] = box != null ? box.Value : text == "" ? null : text;
            }
            OrderedDictionary keys = Keys(isNew ? null : editKey);
            ASPxDataValidationEventArgs validation = new ASPxDataValidationEventArgs(keys, values);
            if (RowValidating != null) RowValidating(this, validation);
            if (!string.IsNullOrEmpty(validation.RowError))
            {
                rowError = validation.RowError;
                return;
            }
            DataSourceView view = View();
            try
            {
                if (isNew)
                {
                    // A new row goes straight to the data source's Insert here. The real grid
                    // first raises a RowInserting event, which this stub does not declare.
                    if (view != null) view.Insert(values, delegate (int n, Exception ex) { return ex == null; });
                }
                else
                {
                    ASPxDataUpdatingEventArgs args = new ASPxDataUpdatingEventArgs(keys, values);
                    if (RowUpdating != null) RowUpdating(this, args);
                    if (!args.Cancel && view != null && view.CanUpdate)
                        view.Update(keys, values, new OrderedDictionary(), delegate (int n, Exception ex) { return ex == null; });
                }
            }
            catch (Exception ex)
            {
                rowError = ex.Message;
                return;
            }
            EndEdit();
        }

        string callbackResult;

        public void RaiseCallbackEvent(string eventArgument)
        {
            if (eventArgument.StartsWith("C|"))
            {
                if (CustomCallback != null) CustomCallback(this, new ASPxGridViewCustomCallbackEventArgs(eventArgument.Substring(2)));
            }
            else
            {
                ApplyFilterRow();
            }
            rows = null;
            System.IO.StringWriter html = new System.IO.StringWriter();
            RenderContent(new HtmlTextWriter(html));
            Dictionary<string, object> result = new Dictionary<string, object>();
            result["html"] = html.ToString();
            result["props"] = JSProperties();
            callbackResult = ClientScript.Json.Serialize(result);
        }

        public string GetCallbackResult() { return callbackResult; }

        /// <summary>The typed filter row values, each a "starts with" condition on its column.</summary>
        void ApplyFilterRow()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            List<string> conditions = new List<string>();
            for (int i = 0; i < columns.Count; i++)
            {
                GridViewDataColumn column = columns[i] as GridViewDataColumn;
                string typed = column != null ? (Page.Request.Form[UniqueID + "$F" + i] ?? "").Trim() : "";
                if (typed == "") continue;
                values[column.FieldName] = typed;
                string pattern = typed.Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
                conditions.Add("Convert([" + column.FieldName + "], 'System.String') LIKE '" + pattern + "*'");
            }
            FilterExpression = string.Join(" AND ", conditions);
            filterValues = values;
        }

        Dictionary<string, object> JSProperties()
        {
            ASPxGridViewClientJSPropertiesEventArgs args = new ASPxGridViewClientJSPropertiesEventArgs();
            if (CustomJSProperties != null) CustomJSProperties(this, args);
            return args.Properties;
        }

        string ClientName { get { return ClientInstanceName ?? ClientID; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            EnsureChildControls();
            ClientScript.Register(this);
            ClientScript.CreateObject(this, ClientName, "ASPxClientGridView", ClientID, UniqueID, JSProperties());
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            RenderContent(writer);
            writer.RenderEndTag();
        }

        /// <summary>The visible data columns and the rows after the filter, as text (for the exporter).</summary>
        internal List<string[]> Table(out List<string> headers)
        {
            List<GridViewDataColumn> shown = columns.OfType<GridViewDataColumn>().Where(c => c.Visible).ToList();
            headers = shown.ConvertAll(c => c.Caption ?? c.FieldName);
            List<string[]> table = new List<string[]>();
            foreach (DataRowView row in EnsureRows())
                table.Add(shown.ConvertAll(c => Convert.ToString(row[c.FieldName])).ToArray());
            return table;
        }

        void RenderContent(HtmlTextWriter w)
        {
            w.Write("<input type=\"hidden\" name=\"" + StateKey + "\" value=\"" + HttpUtility.HtmlAttributeEncode(State()) + "\" />");
            w.Write("<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\"><tr>");
            List<GridViewColumn> shown = columns.Where(c => c.Visible).ToList();
            string js = "window['" + ClientName + "']";
            foreach (GridViewColumn c in shown)
            {
                GridViewCommandColumn command = c as GridViewCommandColumn;
                w.Write("<th>" + HttpUtility.HtmlEncode(c.Caption ?? (c is GridViewDataColumn ? ((GridViewDataColumn)c).FieldName : "")));
                if (command != null && command.ShowNewButton) w.Write("<a href=\"javascript:" + js + ".AddNewRow()\">New</a>");
                w.Write("</th>");
            }
            w.Write("</tr>");
            if (settings.ShowFilterRow)
            {
                w.Write("<tr>");
                foreach (GridViewColumn c in shown)
                {
                    GridViewDataColumn data = c as GridViewDataColumn;
                    string value;
                    w.Write("<td>");
                    if (data != null)
                        w.Write("<input type=\"text\" name=\"" + UniqueID + "$F" + columns.IndexOf(c) + "\" value=\"" +
                            HttpUtility.HtmlAttributeEncode(filterValues.TryGetValue(data.FieldName, out value) ? value : "") +
                            "\" onchange=\"" + js + ".ApplyFilter()\" />");
                    w.Write("</td>");
                }
                w.Write("</tr>");
            }
            if (rowError != null)
                w.Write("<tr><td colspan=\"" + shown.Count + "\" class=\"dxgvEditingErrorRow\">" + HttpUtility.HtmlEncode(rowError) + "</td></tr>");
            if (isNew) RenderEditRow(w, shown, js, null);
            Dictionary<GridViewDataComboBoxColumn, ListEditItemCollection> comboItems = columns.OfType<GridViewDataComboBoxColumn>()
                .Where(c => c.Visible).ToDictionary(c => c, c => ComboItems(c));
            // Every filtered row is rendered at once with no pager. The real grid pages its rows,
            // ten to a page by default.
            foreach (DataRowView row in EnsureRows())
            {
                string key = KeyFieldName != null ? Convert.ToString(row[KeyFieldName]) : "";
                if (!isNew && key == editKey)
                {
                    RenderEditRow(w, shown, js, row);
                    continue;
                }
                if (HtmlRowCreated != null) HtmlRowCreated(this, new ASPxGridViewTableRowEventArgs());
                w.Write("<tr>");
                foreach (GridViewColumn c in shown)
                {
                    GridViewDataColumn data = c as GridViewDataColumn;
                    if (data == null)
                    {
                        GridViewCommandColumn command = (GridViewCommandColumn)c;
                        string quoted = HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(key, true));
                        w.Write("<td>");
                        if (command.ShowEditButton) w.Write("<a href=\"javascript:" + js + ".StartEditRow(" + quoted + ")\">Edit</a> ");
                        if (command.ShowDeleteButton) w.Write("<a href=\"javascript:" + js + ".DeleteRow(" + quoted + ")\">Delete</a>");
                        w.Write("</td>");
                        continue;
                    }
                    object value = row[data.FieldName];
                    string text = Convert.ToString(value);
                    GridViewDataComboBoxColumn combo = data as GridViewDataComboBoxColumn;
                    if (combo != null)
                    {
                        ListEditItem item = comboItems[combo].FirstOrDefault(i => Convert.ToString(i.Value) == text);
                        if (item != null) text = item.Text;
                    }
                    TableCell cell = new TableCell();
                    cell.Text = HttpUtility.HtmlEncode(text);
                    if (HtmlDataCellPrepared != null) HtmlDataCellPrepared(this, new ASPxGridViewTableDataCellEventArgs(data, value, cell));
                    w.Write("<td>" + cell.Text + "</td>");
                }
                w.Write("</tr>");
            }
            w.Write("</table>");
        }

        /// <summary>The edit form, or the row's editors with its read-only values as text.</summary>
        void RenderEditRow(HtmlTextWriter w, List<GridViewColumn> shown, string js, DataRowView row)
        {
            if (editForm != null)
            {
                w.Write("<tr><td colspan=\"" + shown.Count + "\">");
                editForm.RenderControl(w);
                w.Write("</td></tr>");
                return;
            }
            w.Write("<tr>");
            foreach (GridViewColumn c in shown)
            {
                Control editor;
                w.Write("<td>");
                if (c is GridViewCommandColumn)
                    w.Write("<a href=\"javascript:" + js + ".UpdateEdit()\">Update</a> <a href=\"javascript:" + js + ".CancelEdit()\">Cancel</a>");
                else if (editors.TryGetValue((GridViewDataColumn)c, out editor))
                    editor.RenderControl(w);
                else if (row != null)
                    w.Write(HttpUtility.HtmlEncode(Convert.ToString(row[((GridViewDataColumn)c).FieldName])));
                w.Write("</td>");
            }
            w.Write("</tr>");
        }
    }
}
