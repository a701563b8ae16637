// Stand-in for the framework's dashboards base module, its dashboard business class and the dashboard
// document. Plain; not the real module. Dashboard XML (the stand-in's own format):
// <Dashboard Title=".."><ObjectDataSource Name=".." Type="Namespace.Class, Assembly"/>
// <SqlDataSource Name=".." ConnectionName=".." ConnectionString=".."/></Dashboard>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using DevExpress.DashboardCommon;
using DevExpress.DataAccess;
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.DataAccess.Sql;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Dashboards {
    public class Dashboard : IDisposable {
        public string Title { get; set; }
        public Collection<IDashboardDataSource> DataSources { get; } = new Collection<IDashboardDataSource>();
        public void LoadFromXml(Stream stream) {
            var root = XDocument.Load(stream).Root;
            Title = (string)root.Attribute("Title");
            DataSources.Clear();
            foreach(var element in root.Elements()) {
                if(element.Name == "ObjectDataSource")
                    DataSources.Add(new DashboardObjectDataSource((string)element.Attribute("Name")) { DataSource = Type.GetType((string)element.Attribute("Type")) });
                else if(element.Name == "SqlDataSource")
                    DataSources.Add(new DashboardSqlDataSource((string)element.Attribute("Name"), new SqlDataConnection((string)element.Attribute("ConnectionName"), (string)element.Attribute("ConnectionString"))));
            }
        }
        public void SaveToXml(Stream stream) {
            var root = new XElement("Dashboard", new XAttribute("Title", Title ?? ""));
            foreach(var dataSource in DataSources) {
                if(dataSource is DashboardObjectDataSource objectSource)
                    root.Add(new XElement("ObjectDataSource", new XAttribute("Name", objectSource.Name ?? ""),
                        objectSource.DataSource is Type type ? new XAttribute("Type", type.FullName + ", " + type.Assembly.GetName().Name) : null));
                else if(dataSource is DashboardSqlDataSource sqlSource)
                    root.Add(new XElement("SqlDataSource", new XAttribute("Name", sqlSource.Name ?? ""), new XAttribute("ConnectionName", sqlSource.Connection.Name ?? ""),
                        sqlSource.Connection.StoreConnectionNameOnly ? null : new XAttribute("ConnectionString", sqlSource.Connection.ConnectionString ?? "")));
            }
            using(var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true })) root.Save(writer);
        }
        public void Dispose() { }
    }
    public class DashboardsModule : ModuleBase {
        public Type DashboardDataType { get; set; } = typeof(Persistent.BaseImpl.DashboardData);
        /// <summary>
        /// GenerateNavigationItem and HideDirectDataSourceConnections are never read in this stub,
        /// whereas in the framework the first adds a navigation item for dashboards.
        /// </summary>
        public bool GenerateNavigationItem { get; set; } = true;
        public bool HideDirectDataSourceConnections { get; set; }
        public static DashboardDataProvider DataProvider { get; } = new DashboardDataProvider();
        public static Type FindDashboardDataType(XafApplication application) => application.Modules.FindModule<DashboardsModule>()?.DashboardDataType;
        public override void Setup(XafApplication application) { base.Setup(application); DataProvider.Application = application; }
        protected override IEnumerable<Type> GetDeclaredExportedTypes() => new[] { DashboardDataType };
    }
    public class DashboardDataProvider {
        public XafApplication Application { get; set; }
        public IObjectDataSourceCustomFillService AttachService(IServiceContainer serviceContainer, IDashboardData dashboardData) {
            var service = new DashboardObjectDataSourceFillService(Application);
            serviceContainer.RemoveService(typeof(IObjectDataSourceCustomFillService));
            serviceContainer.AddService(typeof(IObjectDataSourceCustomFillService), service);
            return service;
        }
        public IObjectDataSourceCustomFillService AttachViewService(IServiceContainer serviceContainer, IDashboardData dashboardData) => AttachService(serviceContainer, dashboardData);
    }
    // Fills an object data source with the objects of its type from an object space of the application.
    public abstract class DashboardObjectDataSourceFillServiceBase : IObjectDataSourceCustomFillService {
        readonly XafApplication application;
        IObjectSpace objectSpace;
        protected DashboardObjectDataSourceFillServiceBase(XafApplication application) { this.application = application; }
        public bool AllowObjectSpaceDisposing { get; set; } = true;
        public IList GetData(ObjectDataSource dataSource) {
            var type = (Type)dataSource.DataSource;
            objectSpace = objectSpace ?? application.CreateObjectSpace(type);
            var data = objectSpace.GetObjects(type).ToList();
            if(AllowObjectSpaceDisposing) { objectSpace.Dispose(); objectSpace = null; }
            return data;
        }
        public void Refresh() { objectSpace?.Refresh(); }
    }
    class DashboardObjectDataSourceFillService : DashboardObjectDataSourceFillServiceBase {
        public DashboardObjectDataSourceFillService(XafApplication application) : base(application) { }
    }
    public static class DashboardsVisibleTypesProvider {
        public static bool IsTypeVisibleInDashboards(ITypeInfo typeInfo) => typeInfo.IsPersistent;
        public static IDictionary<Type, string> GetTypesCaptions() => XafTypesInfo.Instance.PersistentTypes.Where(IsTypeVisibleInDashboards)
            .ToDictionary(t => t.Type, t => Utils.CaptionHelper.GetLocalizedText("Classes", t.Type.Name));
    }
    public abstract class NewDashboardController : ViewController {
        protected NewDashboardController() { TargetObjectType = typeof(IDashboardData); }
        protected override void OnActivated() {
            base.OnActivated();
            var controller = Frame.GetController<NewObjectViewController>();
            if(controller != null) controller.ObjectCreating += ObjectCreating;
        }
        protected override void OnDeactivated() {
            var controller = Frame.GetController<NewObjectViewController>();
            if(controller != null) controller.ObjectCreating -= ObjectCreating;
            base.OnDeactivated();
        }
        void ObjectCreating(object sender, ObjectCreatingEventArgs e) { ProcessObjectCreating(e); }
        protected abstract void ProcessObjectCreating(ObjectCreatingEventArgs e);
    }
}
namespace DevExpress.Persistent.Base {
    public interface IDashboardData {
        string Title { get; set; }
        string Content { get; set; }
        bool SynchronizeTitle { get; set; }
        ExpressApp.Dashboards.Dashboard LoadDashboard();
        void SaveDashboard(ExpressApp.Dashboards.Dashboard dashboard);
    }
}
namespace DevExpress.Persistent.BaseImpl {
    /// <summary>
    /// This is a plain class and is not persisted, whereas the framework's DashboardData is a
    /// persistent business class whose Title and Content are stored in the database.
    /// </summary>
    public class DashboardData : IDashboardData {
        public string Title { get; set; }
        public string Content { get; set; }
        public bool SynchronizeTitle { get; set; }
        public ExpressApp.Dashboards.Dashboard LoadDashboard() {
            var dashboard = new ExpressApp.Dashboards.Dashboard();
            if(!string.IsNullOrEmpty(Content))
                using(var stream = new MemoryStream(Encoding.UTF8.GetBytes(Content))) dashboard.LoadFromXml(stream);
            return dashboard;
        }
        public void SaveDashboard(ExpressApp.Dashboards.Dashboard dashboard) {
            using(var stream = new MemoryStream()) {
                dashboard.SaveToXml(stream);
                Content = Encoding.UTF8.GetString(stream.ToArray());
            }
            if(SynchronizeTitle) Title = dashboard.Title;
        }
    }
}
