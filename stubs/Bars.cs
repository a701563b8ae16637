// Stand-in for the control suite's forms, bars, ribbon, gallery items and utility attributes. Plain
// Windows Forms: a bar is a ToolStrip whose buttons follow its items.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace DevExpress.XtraEditors {
    public class XtraForm : Form { }
}
namespace DevExpress.XtraBars {
    public class BarItem {
        internal readonly ToolStripButton Button;
        public BarItem(string caption) { Button = new ToolStripButton(caption); Button.Click += (s, e) => ItemClick?.Invoke(this, EventArgs.Empty); }
        public string Caption { get => Button.Text; set => Button.Text = value; }
        public event EventHandler ItemClick;
        public void PerformClick() { Button.PerformClick(); }
    }
    public class BarItems : Collection<BarItem> {
        readonly ToolStrip bar;
        internal BarItems(ToolStrip bar) { this.bar = bar; }
        /// <summary>
        /// Inserting into Items also puts the item's button on the manager's single bar. In the
        /// suite, a manager's items show on a bar only through item links added to that bar.
        /// </summary>
        protected override void InsertItem(int index, BarItem item) { base.InsertItem(index, item); bar.Items.Insert(index, item.Button); }
        protected override void RemoveItem(int index) { bar.Items.Remove(this[index].Button); base.RemoveItem(index); }
    }
    public class BarManager {
        public BarManager() { Items = new BarItems(Bar); }
        public ToolStrip Bar { get; } = new ToolStrip { Dock = DockStyle.Top };
        public BarItems Items { get; }
    }
}
namespace DevExpress.XtraBars.Ribbon {
    public enum RibbonFormStyle { Standard, Ribbon, Bars }
    public class RibbonForm : DevExpress.XtraEditors.XtraForm { }
    public class RibbonControl {
        public BarManager Manager { get; } = new BarManager();
        public bool AutoHideEmptyItems { get; set; }
    }
    public class GalleryItem {
        public string Caption { get; set; }
        public object Image { get; set; }
        public object Value { get; set; }
        public override string ToString() => Caption;
    }
}
namespace DevExpress.Utils {
    [AttributeUsage(AttributeTargets.Class)] public class DXToolboxItemAttribute : Attribute { public DXToolboxItemAttribute(bool value) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ToolboxTabNameAttribute : Attribute { public ToolboxTabNameAttribute(string name) { } }
    public static class ResourceImageHelperCore {
        // No svg rendering: hands back the resource's stream, or null when the assembly has none.
        public static Stream CreateSvgImageFromResources(string name, Assembly assembly) => assembly.GetManifestResourceStream(name);
    }
}
namespace DevExpress.XtraPrinting {
    public enum ExportTarget { Pdf, Image, Xlsx }
}
