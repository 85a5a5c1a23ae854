// Stands in for DevExpress web controls (commercial, not served): the shared event types and the
// client script of the stand-in's controls, which render plain HTML.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.Script.Serialization;
using System.Web.UI;

namespace DevExpress.Web.ASPxClasses
{
    public class CallbackEventArgsBase : EventArgs
    {
        public CallbackEventArgsBase(string parameter) { Parameter = parameter; }
        public string Parameter { get; private set; }
    }

    public delegate void CallbackEventHandlerBase(object source, CallbackEventArgsBase e);

    public class CustomJSPropertiesEventArgs : EventArgs
    {
        public CustomJSPropertiesEventArgs() { Properties = new Dictionary<string, object>(); }
        public Dictionary<string, object> Properties { get; private set; }
    }

    public delegate void CustomJSPropertiesEventHandler(object sender, CustomJSPropertiesEventArgs e);

    /// <summary>Client-side event handlers set in markup (a JavaScript function each).</summary>
    public class ClientSideEvents
    {
        public string SelectedIndexChanged { get; set; }
        public string EndCallback { get; set; }
    }

    /// <summary>The client script shared by the stand-in's controls.</summary>
    public static class ClientScript
    {
        public static readonly JavaScriptSerializer Json = new JavaScriptSerializer();

        /// <summary>
        /// DeleteRow always asks for confirmation in this stub; DevExpress asks only when the
        /// grid's SettingsBehavior.ConfirmDelete is set.
        /// </summary>
        const string Script = @"
var ASPx = {
  callback: function (uid, arg, done) {
    window.__theFormPostData = ''; window.__theFormPostCollection = []; WebForm_InitCallback();
    WebForm_DoCallback(uid, arg, function (r) { done(JSON.parse(r)); }, null, function (m) { alert(m); }, true);
  },
  assign: function (target, props) { for (var p in props) target[p] = props[p]; },
  handler: function (code) { return code ? eval('(' + code + ')') : null; }
};
function ASPxClientComboBox(id, uid, props, events) {
  var self = this; this.uid = uid; this.el = document.getElementById(id + '_S'); this.input = document.getElementById(id);
  ASPx.assign(this, props);
  this.SelectedIndexChanged = ASPx.handler(events.SelectedIndexChanged);
  this.EndCallback = ASPx.handler(events.EndCallback);
  if (this.SelectedIndexChanged) this.el.addEventListener('change', function () { self.SelectedIndexChanged(self, {}); });
}
ASPxClientComboBox.prototype = {
  GetValue: function () { return this.input.value; },
  GetText: function () { var o = this.el.options[this.el.selectedIndex]; return o ? o.text : ''; },
  SetValue: function (v) { this.el.value = v; this.input.value = v; },
  GetSelectedIndex: function () { return this.el.selectedIndex; },
  SetEnabled: function (b) { this.el.disabled = !b; },
  GetEnabled: function () { return !this.el.disabled; },
  PerformCallback: function (arg) {
    var self = this;
    ASPx.callback(this.uid, arg, function (r) {
      self.el.options.length = 0;
      for (var i = 0; i < r.items.length; i++) self.el.options.add(new Option(r.items[i][0], r.items[i][1]));
      self.SetValue(r.value);
      ASPx.assign(self, r.props);
      if (self.EndCallback) self.EndCallback(self, {});
    });
  }
};
function ASPxClientGridView(name, uid, props) {
  this.name = name; this.uid = uid; ASPx.assign(this, props);
}
ASPxClientGridView.prototype = {
  PerformCallback: function (arg) { this.callback('C|' + arg); },
  ApplyFilter: function () { this.callback('F|'); },
  callback: function (arg) {
    var self = this;
    ASPx.callback(this.uid, arg, function (r) {
      document.getElementById(self.name).innerHTML = r.html;
      ASPx.assign(self, r.props);
    });
  },
  Command: function (command) { __doPostBack(this.uid, command); },
  AddNewRow: function () { this.Command('ADDNEW'); },
  StartEditRow: function (key) { this.Command('EDIT|' + key); },
  DeleteRow: function (key) { if (confirm('Delete this row?')) this.Command('DELETE|' + key); },
  UpdateEdit: function () { this.Command('UPDATE'); },
  CancelEdit: function () { this.Command('CANCEL'); }
};
";

        public static void Register(Control control)
        {
            Page page = control.Page;
            page.ClientScript.GetCallbackEventReference(control, "''", "null", "null");
            page.ClientScript.GetPostBackEventReference(control, "");
            page.ClientScript.RegisterClientScriptBlock(typeof(ClientScript), "ASPx", Script, true);
        }

        /// <summary>Creates the client object <paramref name="name"/> once the page has loaded.</summary>
        public static void CreateObject(Control control, string name, string constructor, params object[] args)
        {
            string[] json = Array.ConvertAll(args, a => Json.Serialize(a));
            control.Page.ClientScript.RegisterStartupScript(control.GetType(), control.UniqueID,
                "window['" + name + "'] = new " + constructor + "(" + string.Join(", ", json) + ");", true);
        }
    }
}

namespace DevExpress.Web.ASPxClasses
{
    /// <summary>Finds a control by id in the naming containers from a control up to the page.</summary>
    internal static class DataSources
    {
        public static Control Find(Control from, string id)
        {
            for (Control c = from.NamingContainer; c != null; c = c.NamingContainer)
            {
                Control found = c.FindControl(id);
                if (found != null) return found;
            }
            return null;
        }

        public static DataSourceView View(Control from, string id)
        {
            return ((IDataSource)Find(from, id)).GetView("");
        }
    }
}

namespace DevExpress.Web.Data
{
    /// <summary>
    /// These arguments carry only keys and new values; the DevExpress classes also give the row's
    /// old values (Values on delete, OldValues on update).
    /// </summary>
    public class ASPxDataDeletingEventArgs : EventArgs
    {
        public ASPxDataDeletingEventArgs(OrderedDictionary keys) { Keys = keys; }
        public OrderedDictionary Keys { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void ASPxDataDeletingEventHandler(object sender, ASPxDataDeletingEventArgs e);

    public class ASPxDataUpdatingEventArgs : EventArgs
    {
        public ASPxDataUpdatingEventArgs(OrderedDictionary keys, OrderedDictionary newValues) { Keys = keys; NewValues = newValues; }
        public OrderedDictionary Keys { get; private set; }
        public OrderedDictionary NewValues { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void ASPxDataUpdatingEventHandler(object sender, ASPxDataUpdatingEventArgs e);

    public class ASPxDataValidationEventArgs : EventArgs
    {
        public ASPxDataValidationEventArgs(OrderedDictionary keys, OrderedDictionary newValues) { Keys = keys; NewValues = newValues; }
        public OrderedDictionary Keys { get; private set; }
        public OrderedDictionary NewValues { get; private set; }
        public string RowError { get; set; }
    }

    public delegate void ASPxDataValidationEventHandler(object sender, ASPxDataValidationEventArgs e);
}
