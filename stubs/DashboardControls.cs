// Stand-in for the dashboard control suite: data sources, designer, viewer, localizer. Plain Windows
// Forms controls; no dashboard items are drawn and no PDF, image, sheet or printout is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Resources;
using System.Windows.Forms;
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin.Bars;
using DevExpress.DashboardWin.Localization;
using DevExpress.DashboardWin.ServiceModel;
using DevExpress.DataAccess;
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.Wizard;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;

namespace DevExpress.DataAccess {
    public enum DocumentLoadingBehavior { Prompt, LoadAsIs, LoadSafely }
    public class ResFinder { }
    public interface IObjectDataSourceCustomFillService { IList GetData(ObjectDataSource dataSource); }
}
namespace DevExpress.DataAccess.ObjectBinding {
    public class ObjectDataSource {
        public string Name { get; set; }
        public object DataSource { get; set; }
    }
}
namespace DevExpress.DataAccess.Sql {
    public class SqlDataConnection {
        public SqlDataConnection(string name, string connectionString) { Name = name; ConnectionString = connectionString; }
        public string Name { get; set; }
        public string ConnectionString { get; set; }
        public bool StoreConnectionNameOnly { get; set; }
    }
    public class SqlDataSource {
        public string Name { get; set; }
        public SqlDataConnection Connection { get; set; }
    }
}
namespace DevExpress.DataAccess.Wizard {
    public enum SensitiveInfoSavingBehavior { DoNotSave, Save, Prompt }
    public class SqlWizardSettings { public SensitiveInfoSavingBehavior DatabaseCredentialsSavingBehavior { get; set; } }
}
namespace DevExpress.DashboardCommon {
    public enum DashboardExportFormat { PDF, Image, Excel }
    public interface IDashboardDataSource { string Name { get; set; } }
    public class DashboardObjectDataSource : ObjectDataSource, IDashboardDataSource {
        public DashboardObjectDataSource(string name) { Name = name; }
    }
    public class DashboardSqlDataSource : SqlDataSource, IDashboardDataSource {
        public DashboardSqlDataSource(string name, SqlDataConnection connection) { Name = name; Connection = connection; }
    }
}
namespace DevExpress.Utils.Localization {
    public abstract class XtraResXLocalizer<T> {
        public static XtraResXLocalizer<T> Active { get; set; }
        public abstract string GetLocalizedString(T id);
    }
}
namespace DevExpress.DashboardWin.Localization {
    public enum DashboardWinStringId { CommandSaveDashboardCaption }
    public abstract class DashboardWinResLocalizer : DevExpress.Utils.Localization.XtraResXLocalizer<DashboardWinStringId> {
        protected DashboardWinResLocalizer() { Manager = CreateResourceManagerCore(); }
        public ResourceManager Manager { get; }
        protected abstract ResourceManager CreateResourceManagerCore();
    }
}
namespace DevExpress.DashboardWin.Bars {
    public class FileNewBarItem : BarItem { public FileNewBarItem() : base("New") { } }
    public class DashboardSkinsBarItem : BarItem { public DashboardSkinsBarItem() : base("Skins") { } }
    public class FileSaveBarItem : BarItem { public FileSaveBarItem(string caption) : base(caption) { } }
    public class AddDataSourceBarItem : BarItem { public AddDataSourceBarItem() : base("New Data Source") { } }
}
namespace DevExpress.DashboardWin {
    using Dashboard = DevExpress.ExpressApp.Dashboards.Dashboard;
    public enum DashboardSaveCommand { Save, SaveAs }
    [Flags]
    public enum DashboardDesignerDataSourceType { Sql = 1, Excel = 2, LocalFile = 4, ObjectBinding = 8, Object = ObjectBinding, All = 15 }
    public class DashboardSavingEventArgs : EventArgs {
        public DashboardSavingEventArgs(Dashboard dashboard, DashboardSaveCommand command) { Dashboard = dashboard; Command = command; }
        public Dashboard Dashboard { get; }
        public DashboardSaveCommand Command { get; }
        public bool Handled { get; set; }
        public bool Saved { get; set; }
    }
    public class DashboardDataSourceOptions { public DocumentLoadingBehavior ObjectDataSourceLoadingBehavior { get; set; } }
    public class DashboardDesignerDataSourceWizardSettings {
        public DashboardDesignerDataSourceType AvailableDataSourceTypes { get; set; } = DashboardDesignerDataSourceType.All;
        public bool UseMergedConnectionTypePage { get; set; } = true;
        public SqlWizardSettings SqlWizardSettings { get; } = new SqlWizardSettings();
    }
    // Shows the dashboard's title in an editable box and its data sources in a list.
    public class DashboardDesigner : UserControl {
        readonly TextBox title = new TextBox { Dock = DockStyle.Top, Name = "Title" };
        readonly ListBox dataSources = new ListBox { Dock = DockStyle.Fill };
        Dashboard dashboard;
        public DashboardDesigner() {
            Controls.Add(dataSources);
            Controls.Add(title);
            title.TextChanged += (s, e) => { if(title.Text != (dashboard.Title ?? "")) dashboard.Title = title.Text; };
            Dashboard = new Dashboard();
        }
        public Dashboard Dashboard {
            get => dashboard;
            set { dashboard = value ?? new Dashboard(); title.Text = dashboard.Title; ShowDataSources(); }
        }
        void ShowDataSources() {
            dataSources.Items.Clear();
            foreach(var dataSource in dashboard.DataSources) dataSources.Items.Add(dataSource.Name);
        }
        public DashboardDataSourceOptions DataSourceOptions { get; } = new DashboardDataSourceOptions();
        public bool AsyncMode { get; set; }
        public IServiceContainer ServiceContainer { get; } = new ServiceContainer();
        public IDashboardDataSourceWizardCustomization DataSourceWizardCustomization { get; set; }
        public DashboardDesignerDataSourceWizardSettings DataSourceWizard { get; } = new DashboardDesignerDataSourceWizardSettings();
        public object MenuManager { get; private set; }
        public event EventHandler<DashboardSavingEventArgs> DashboardSaving;
        /// <summary>
        /// The ribbon and the bars get the same four items on a plain ToolStrip, whereas the
        /// suite's designer builds full ribbon pages or bars of its commands.
        /// </summary>
        public void CreateRibbon() { var ribbon = new RibbonControl(); CreateItems(ribbon.Manager); MenuManager = ribbon; }
        public void CreateBars() { var bars = new BarManager(); CreateItems(bars); MenuManager = bars; }
        void CreateItems(BarManager manager) {
            Controls.Add(manager.Bar);
            var caption = DevExpress.Utils.Localization.XtraResXLocalizer<DashboardWinStringId>.Active?.GetLocalizedString(DashboardWinStringId.CommandSaveDashboardCaption);
            var items = new BarItem[] { new FileNewBarItem(), new FileSaveBarItem(caption ?? "Save"), new AddDataSourceBarItem(), new DashboardSkinsBarItem() };
            items[0].ItemClick += (s, e) => Dashboard = new Dashboard();
            // Handled and Saved are never read, so nothing more happens after the event. The
            // suite's designer goes on to its own saving when no handler sets Handled.
            items[1].ItemClick += (s, e) => DashboardSaving?.Invoke(this, new DashboardSavingEventArgs(Dashboard, DashboardSaveCommand.Save));
            items[2].ItemClick += (s, e) => ShowDataSourceWizard();
            foreach(var item in items) manager.Items.Add(item);
        }
        public void ShowDataSourceWizard() {
            var dataSource = new DevExpress.Dashboard.Native.DataSourceWizardRunner(this).Run();
            if(dataSource != null) {
                dashboard.DataSources.Add(dataSource);
                ShowDataSources();
            }
        }
    }
    // Shows the dashboard's title and, per object data source, the row count that the fill service gives.
    public class DashboardViewer : UserControl {
        readonly Label title = new Label { Dock = DockStyle.Top, Name = "Title" };
        readonly ListBox dataSources = new ListBox { Dock = DockStyle.Fill, Name = "DataSources" };
        Dashboard dashboard;
        public DashboardViewer() { Controls.Add(dataSources); Controls.Add(title); }
        public Dashboard Dashboard {
            get => dashboard;
            set {
                dashboard = value;
                title.Text = value?.Title ?? "";
                dataSources.Items.Clear();
                var fillService = (IObjectDataSourceCustomFillService)ServiceContainer.GetService(typeof(IObjectDataSourceCustomFillService));
                foreach(var dataSource in (IEnumerable<IDashboardDataSource>)value?.DataSources ?? new IDashboardDataSource[0]) {
                    // Object sources are filled whatever DataSourceOptions says, because
                    // ObjectDataSourceLoadingBehavior is never read in this stub. In the suite,
                    // that setting decides whether the object data sources of a loaded dashboard
                    // are filled.
                    if(dataSource is DashboardObjectDataSource objectSource && objectSource.DataSource is Type && fillService != null)
                        dataSources.Items.Add(dataSource.Name + ": " + fillService.GetData(objectSource).Count + " rows");
                    else
                        dataSources.Items.Add(dataSource.Name);
                }
            }
        }
        public IServiceContainer ServiceContainer { get; } = new ServiceContainer();
        public DashboardDataSourceOptions DataSourceOptions { get; } = new DashboardDataSourceOptions();
        /// <summary>
        /// AllowPrintDashboard, EnableWaitForm and AsyncMode are never read here. In the suite they
        /// govern printing, the wait form shown while data loads, and asynchronous processing.
        /// </summary>
        public bool AllowPrintDashboard { get; set; } = true;
        public bool EnableWaitForm { get; set; } = true;
        public bool AsyncMode { get; set; }
        public void ShowExportForm(DashboardExportFormat format) { ShowForm("Export to " + format); }
        public void ShowPrintPreview() { ShowForm("Print Preview"); }
        public void ShowRibbonPrintPreview() { ShowForm("Ribbon Print Preview"); }
        void ShowForm(string kind) {
            using(var form = new XtraForm { Text = kind + ": " + dashboard?.Title }) {
                form.Controls.Add(new Label { Text = form.Text, Dock = DockStyle.Fill });
                form.ShowDialog();
            }
        }
    }
}
