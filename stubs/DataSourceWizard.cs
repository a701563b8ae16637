// Stand-in for the control suite's data source wizard: model, customization, pages, views, runner
// and its modal form. Plain; pages and views are made through their constructors from what is registered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data.WizardFramework;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.DataSourceWizard;
using DevExpress.DashboardWin;
using DevExpress.DashboardWin.DataSourceWizard;
using DevExpress.DataAccess.UI.Wizard;
using DevExpress.DataAccess.UI.Wizard.Views;
using DevExpress.DataAccess.Wizard;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.DataAccess.Wizard.Presenters;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.DataAccess.Wizard.Views;
using DevExpress.Entity.ProjectModel;
using DevExpress.Entity.ProjectModel.Native;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.Entity.ProjectModel {
    public interface IDXAssemblyInfo { Assembly Assembly { get; } }
    public interface IDXTypeInfo { Type Type { get; } }
    public class DXAssemblyInfo : IDXAssemblyInfo {
        public DXAssemblyInfo(Assembly assembly, bool isProjectAssembly, bool isSolutionAssembly, IEnumerable<IDXTypeInfo> types) { Assembly = assembly; }
        public Assembly Assembly { get; }
    }
    public class DXTypeInfo : IDXTypeInfo {
        public DXTypeInfo(Type type) { Type = type; }
        public Type Type { get; }
    }
    public interface ISolutionTypesProvider { IEnumerable<Type> GetTypes(); }
    public abstract class SolutionTypesProviderBase : ISolutionTypesProvider {
        public IEnumerable<Type> GetTypes() => GetActiveProjectTypes() ?? new Type[0];
        protected abstract IEnumerable<Type> GetActiveProjectTypes();
        protected virtual string GetActiveProjectAssemblyFullName() => null;
        protected virtual IDXAssemblyInfo GetAssemblyCore(string assemblyName) => null;
        protected virtual string GetOutputDir() => null;
        protected virtual string[] GetProjectOutputs() => null;
        protected virtual IEnumerable<string> GetSolutionAssemblyFullNames() => null;
    }
}
namespace DevExpress.Entity.ProjectModel.Native {
    // The wizard's default: the public types of the entry assembly.
    public class EntryAssemblyTypesProvider : SolutionTypesProviderBase {
        protected override IEnumerable<Type> GetActiveProjectTypes() => Assembly.GetEntryAssembly()?.GetExportedTypes();
    }
}
namespace DevExpress.Data.WizardFramework {
    public interface IWizardPage<TModel> {
        TModel Model { get; set; }
        object View { get; }
        bool FinishEnabled { get; }
        bool MoveNextEnabled { get; }
        void Begin();
        void Commit();
        Type GetNextPageType();
        event EventHandler Changed;
    }
    public abstract class WizardPageBase<TView, TModel> : IWizardPage<TModel> {
        protected WizardPageBase(TView view) { View = view; }
        public TView View { get; }
        object IWizardPage<TModel>.View => View;
        public TModel Model { get; set; }
        public virtual void Begin() { }
        public virtual void Commit() { }
        public virtual bool FinishEnabled => false;
        public virtual bool MoveNextEnabled => false;
        public virtual Type GetNextPageType() => null;
        public event EventHandler Changed;
        protected void RaiseChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }
}
namespace DevExpress.DataAccess.Visualizer.DataSourceWizard {
    public enum OperationMode { Both, DataOnly, SchemaOnly }
}
namespace DevExpress.DataAccess.Wizard {
    [Flags] public enum SqlWizardOptions { None = 0 }
    public interface IWizardRunnerContext { bool IsAvailable(DataSourceType type); }
}
namespace DevExpress.DataAccess.Wizard.Services {
    public interface IConnectionStorageService { }
}
namespace DevExpress.DataAccess.Wizard.Model {
    public class DataSourceType {
        public static readonly DataSourceType Sql = new DataSourceType(), Excel = new DataSourceType(), File = new DataSourceType(), Object = new DataSourceType();
    }
    public interface IDataSourceModel {
        DataSourceType DataSourceType { get; set; }
        IDXAssemblyInfo Assembly { get; set; }
        IDXTypeInfo ObjectType { get; set; }
    }
    public interface IDataComponentModelWithConnection { object DataConnection { get; } }
}
namespace DevExpress.DataAccess.Wizard.Views {
    public interface IChooseDataSourceTypePageView {
        DataSourceType DataSourceType { get; }
        void Initialize(Func<DataSourceType, bool> isAvailable);
        event EventHandler Changed;
    }
    public interface IChooseDataProviderPageView : IChooseDataSourceTypePageView { }
    public interface IChooseObjectAssemblyPageView {
        Type SelectedType { get; }
        void Initialize(IEnumerable<Type> types);
        event EventHandler Changed;
    }
}
namespace DevExpress.DataAccess.Wizard.Presenters {
    public class ChooseObjectAssemblyPage<TModel> : WizardPageBase<IChooseObjectAssemblyPageView, TModel> where TModel : IDataSourceModel {
        readonly ISolutionTypesProvider typesProvider;
        public ChooseObjectAssemblyPage(IChooseObjectAssemblyPageView view, ISolutionTypesProvider typesProvider) : base(view) { this.typesProvider = typesProvider; }
        public override void Begin() { View.Initialize(typesProvider.GetTypes()); View.Changed += (s, e) => RaiseChanged(); }
        public override void Commit() {
            if(View.SelectedType != null) {
                Model.Assembly = new DXAssemblyInfo(View.SelectedType.Assembly, true, true, null);
                Model.ObjectType = new DXTypeInfo(View.SelectedType);
            }
        }
        /// <summary>
        /// Finish becomes available as soon as a type is selected, and there is no next page. In
        /// the suite this page picks only the assembly, and later pages pick the type, the data
        /// member and the constructor.
        /// </summary>
        public override bool FinishEnabled => View.SelectedType != null;
    }
}
namespace DevExpress.DataAccess.UI.Wizard {
    public interface IWizardCustomization<TModel> {
        TModel Model { get; }
        Type StartPage { get; set; }
        void RegisterPage<TPage, TPageImplementation>();
        void RegisterPageView<TView, TViewImplementation>();
        void RegisterInstance<T>(T instance);
        void RegisterType<TService, TImplementation>();
    }
}
namespace DevExpress.DataAccess.UI.Wizard.Views {
    public class WizardViewBase : UserControl {
        protected Panel panelBaseContent = new Panel { Dock = DockStyle.Fill };
        public WizardViewBase() { Controls.Add(panelBaseContent); }
        public virtual string HeaderDescription => "";
    }
    public class ChooseObjectAssemblyPageView : WizardViewBase, IChooseObjectAssemblyPageView {
        /// <summary>
        /// Types are listed directly by full name, where the suite's view lists assemblies instead.
        /// </summary>
        readonly ListBox types = new ListBox { Dock = DockStyle.Fill, Name = "Types", DisplayMember = "FullName" };
        public ChooseObjectAssemblyPageView() { panelBaseContent.Controls.Add(types); types.SelectedIndexChanged += (s, e) => Changed?.Invoke(this, EventArgs.Empty); }
        public override string HeaderDescription => "Select a type";
        public Type SelectedType => types.SelectedItem as Type;
        public void Initialize(IEnumerable<Type> types) { this.types.Items.AddRange(types.Cast<object>().ToArray()); }
        public event EventHandler Changed;
    }
}
namespace DevExpress.DashboardCommon.DataSourceWizard {
    public interface IDashboardDataSourceModel : IDataSourceModel { }
    public class DashboardChooseDataSourceTypePage<TModel> : WizardPageBase<IChooseDataSourceTypePageView, TModel> where TModel : class, IDashboardDataSourceModel {
        readonly IWizardRunnerContext context;
        public DashboardChooseDataSourceTypePage(IChooseDataSourceTypePageView view, IWizardRunnerContext context, IConnectionStorageService connectionStorageService,
            IServiceProvider serviceProvider, ISolutionTypesProvider solutionTypesProvider, SqlWizardOptions options) : base(view) { this.context = context; }
        public override void Begin() { View.Initialize(context.IsAvailable); View.Changed += (s, e) => RaiseChanged(); }
        public override void Commit() { Model.DataSourceType = View.DataSourceType; }
        public override bool MoveNextEnabled => GetNextPageType() != null;
        /// <summary>
        /// Only Object leads on. For Sql, Excel or File there is no next page and FinishEnabled
        /// stays false, so the wizard can only be cancelled, whereas the suite's wizard goes on to
        /// connection and file pages.
        /// </summary>
        public override Type GetNextPageType() => View.DataSourceType == DataSourceType.Object ? typeof(ChooseObjectAssemblyPage<TModel>) : null;
    }
    public class DashboardChooseDataProviderPage<TModel> : DashboardChooseDataSourceTypePage<TModel> where TModel : class, IDashboardDataSourceModel {
        public DashboardChooseDataProviderPage(IChooseDataProviderPageView view, IWizardRunnerContext context, IConnectionStorageService connectionStorageService,
            IServiceProvider serviceProvider, ISolutionTypesProvider solutionTypesProvider, SqlWizardOptions options)
            : base(view, context, connectionStorageService, serviceProvider, solutionTypesProvider, options) { }
        public new IChooseDataProviderPageView View => (IChooseDataProviderPageView)base.View;
    }
}
namespace DevExpress.DashboardCommon {
    public class DashboardDataSourceModel : IDashboardDataSourceModel, IDataComponentModelWithConnection {
        public DataSourceType DataSourceType { get; set; }
        public IDXAssemblyInfo Assembly { get; set; }
        public IDXTypeInfo ObjectType { get; set; }
        public object ObjectMember { get; set; }
        public object ObjectConstructor { get; set; }
        public object DataSchema { get; set; }
        public object DataConnection { get; set; }
    }
}
namespace DevExpress.DashboardWin.ServiceModel {
    public interface IDashboardDataSourceWizardCustomization { void CustomizeDataSourceWizard(IWizardCustomization<DashboardDataSourceModel> customization); }
}
namespace DevExpress.DashboardWin.DataSourceWizard {
    // A gallery of the data source kinds that the wizard settings allow.
    public class DashboardChooseDataSourceTypePageView : WizardViewBase, IChooseDataSourceTypePageView {
        readonly ListBox gallery = new ListBox { Dock = DockStyle.Fill, Name = "Gallery" };
        Func<DataSourceType, bool> isAvailable = type => true;
        public DashboardChooseDataSourceTypePageView() { panelBaseContent.Controls.Add(gallery); gallery.SelectedIndexChanged += (s, e) => Changed?.Invoke(this, EventArgs.Empty); }
        public override string HeaderDescription => "Select the data source type";
        public DataSourceType DataSourceType => (gallery.SelectedItem as GalleryItem)?.Value as DataSourceType;
        public void Initialize(Func<DataSourceType, bool> isAvailable) {
            this.isAvailable = isAvailable;
            gallery.Items.AddRange(GetGalleryItems().ToArray());
        }
        /// <summary>
        /// Gallery items carry captions only and null images, whereas the suite's gallery shows an
        /// icon for each kind.
        /// </summary>
        protected virtual IList<GalleryItem> GetGalleryItems() {
            var result = new List<GalleryItem>();
            foreach(var kind in new[] { ("Database", DataSourceType.Sql), ("Excel", DataSourceType.Excel), ("File", DataSourceType.File), ("Object", DataSourceType.Object) })
                if(isAvailable(kind.Item2)) AddGalleryItem(result, kind.Item1, null, kind.Item2);
            return result;
        }
        protected void AddGalleryItem(IList<GalleryItem> items, string caption, object image, DataSourceType type) {
            items.Add(new GalleryItem { Caption = caption, Image = image, Value = type });
        }
        public event EventHandler Changed;
    }
    public class DashboardChooseDataProviderPageView : DashboardChooseDataSourceTypePageView, IChooseDataProviderPageView {
        public override string HeaderDescription => "Select the data provider";
    }
}
namespace DevExpress.Dashboard.Native {
    public class WizardCustomization<TModel> : IWizardCustomization<TModel> {
        readonly Dictionary<Type, Type> types = new Dictionary<Type, Type>();
        readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        public WizardCustomization(TModel model) { Model = model; }
        public TModel Model { get; }
        public Type StartPage { get; set; }
        public void RegisterPage<TPage, TPageImplementation>() { types[typeof(TPage)] = typeof(TPageImplementation); }
        public void RegisterPageView<TView, TViewImplementation>() { types[typeof(TView)] = typeof(TViewImplementation); }
        public void RegisterInstance<T>(T instance) { instances[typeof(T)] = instance; }
        public void RegisterType<TService, TImplementation>() { types[typeof(TService)] = typeof(TImplementation); }
        // A registered instance, else the registered or the concrete type made through its constructor; null or default otherwise.
        public object Resolve(Type type) {
            if(instances.TryGetValue(type, out var instance)) return instance;
            if(types.TryGetValue(type, out var implementation)) type = implementation;
            if(type.IsValueType) return Activator.CreateInstance(type);
            if(type.IsInterface || type.IsAbstract) return null;
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
    public class DataSourceWizardRunner : IWizardRunnerContext {
        readonly DashboardDesigner designer;
        public DataSourceWizardRunner(DashboardDesigner designer) { this.designer = designer; }
        public bool IsAvailable(DataSourceType type) {
            var kind = type == DataSourceType.Sql ? DashboardDesignerDataSourceType.Sql : type == DataSourceType.Excel ? DashboardDesignerDataSourceType.Excel
                : type == DataSourceType.File ? DashboardDesignerDataSourceType.LocalFile : type == DataSourceType.Object ? DashboardDesignerDataSourceType.ObjectBinding : 0;
            return kind == 0 || (designer.DataSourceWizard.AvailableDataSourceTypes & kind) != 0;
        }
        // Shows the wizard; on Finish, the data source that the model describes.
        public IDashboardDataSource Run() {
            var customization = new WizardCustomization<DashboardDataSourceModel>(new DashboardDataSourceModel()) {
                StartPage = designer.DataSourceWizard.UseMergedConnectionTypePage ? typeof(DashboardChooseDataProviderPage<DashboardDataSourceModel>) : typeof(DashboardChooseDataSourceTypePage<DashboardDataSourceModel>)
            };
            customization.RegisterPageView<IChooseDataSourceTypePageView, DashboardChooseDataSourceTypePageView>();
            customization.RegisterPageView<IChooseDataProviderPageView, DashboardChooseDataProviderPageView>();
            customization.RegisterPageView<IChooseObjectAssemblyPageView, ChooseObjectAssemblyPageView>();
            customization.RegisterType<ISolutionTypesProvider, EntryAssemblyTypesProvider>();
            customization.RegisterInstance<IWizardRunnerContext>(this);
            designer.DataSourceWizardCustomization?.CustomizeDataSourceWizard(customization);
            using(var form = new DataSourceWizardForm(customization)) {
                if(form.ShowDialog() != DialogResult.OK || customization.Model.ObjectType == null) return null;
                var type = customization.Model.ObjectType.Type;
                // Only an object data source named after the type comes out, whereas the suite's
                // runner also builds SQL, Excel and file data sources.
                return new DashboardObjectDataSource(type.Name) { DataSource = type };
            }
        }
    }
    public class DataSourceWizardForm : XtraEditors.XtraForm {
        readonly WizardCustomization<DashboardDataSourceModel> customization;
        readonly Label header = new Label { Dock = DockStyle.Top, Height = 30 };
        readonly Panel content = new Panel { Dock = DockStyle.Fill };
        public DataSourceWizardForm(WizardCustomization<DashboardDataSourceModel> customization) {
            this.customization = customization;
            Text = "Data Source Wizard";
            Size = new System.Drawing.Size(600, 450);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            // There is no Back button, so a page cannot be revisited once it is left, whereas the
            // suite's wizard form has one.
            buttons.Controls.AddRange(new Control[] { CancelButton, FinishButton, NextButton });
            Controls.AddRange(new Control[] { content, header, buttons });
            NextButton.Click += (s, e) => { Page.Commit(); ShowPage(Page.GetNextPageType()); };
            FinishButton.Click += (s, e) => { Page.Commit(); DialogResult = DialogResult.OK; };
            CancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            ShowPage(customization.StartPage);
        }
        public new Button CancelButton { get; } = new Button { Text = "Cancel" };
        public Button FinishButton { get; } = new Button { Text = "Finish" };
        public Button NextButton { get; } = new Button { Text = "Next" };
        public IWizardPage<DashboardDataSourceModel> Page { get; private set; }
        void ShowPage(Type pageType) {
            (Page?.View as Control)?.Dispose();
            Page = (IWizardPage<DashboardDataSourceModel>)customization.Resolve(pageType);
            Page.Model = customization.Model;
            Page.Begin();
            Page.Changed += (s, e) => UpdateButtons();
            content.Controls.Clear();
            var view = (Control)Page.View;
            view.Dock = DockStyle.Fill;
            content.Controls.Add(view);
            header.Text = (view as WizardViewBase)?.HeaderDescription;
            UpdateButtons();
        }
        void UpdateButtons() {
            NextButton.Enabled = Page.MoveNextEnabled;
            FinishButton.Enabled = Page.FinishEnabled;
        }
        protected override void Dispose(bool disposing) {
            if(disposing) (Page?.View as Control)?.Dispose();
            base.Dispose(disposing);
        }
    }
}
