/*
 * Shows a dashboard record inside an XAF view through a DashboardViewer. The control gets a fill
 * service attached for the current object, printing and the wait form are off, object data sources
 * load as is, and it uses the async mode given to the constructor. When the control is created and
 * on every change of current object, the dashboard is reloaded from the record if the user may
 * read it, and cleared otherwise. The loaded dashboard is tracked in a field and disposed when
 * replaced, cleared, or when the viewer is disposed.
 */
using System;
using DevExpress.DashboardWin;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.DashboardCommon;
using DevExpress.DataAccess;
using DevExpress.ExpressApp.Actions;
using System.ComponentModel.Design;



namespace DevExpress.ExpressApp.Dashboards.Win {
    public class WinDashboardViewerViewItem : ViewItem {
        Dashboard dashboard;
        IObjectDataSourceCustomFillService fillService;
        /// <summary>
        /// False unless the three-argument constructor is used.
        /// </summary>
        bool asyncMode;

        void AssignDashboard(DashboardViewer control) {
            var dashboardData = CurrentObject as IDashboardData;
            // The viewer is cleared when the current object is not an IDashboardData or read
            // permission for it is denied.
            if(dashboardData != null && DataManipulationRight.CanRead(View.ObjectTypeInfo.Type, null, dashboardData, null, View.ObjectSpace)) {
                Dashboard currentdashboard = control.Dashboard;
                // The old dashboard is detached before it is disposed, so the viewer never holds a
                // disposed dashboard.
                if(currentdashboard != null) {
                    control.Dashboard = null;
                    currentdashboard.Dispose();
                }
                dashboard = dashboardData.LoadDashboard();
                control.Dashboard = dashboard;
            }
            else {
                control.Dashboard = null;
                // Reuses the disposal handler to dispose the tracked dashboard and null the field.
                DashboardViewer_Disposed(control, EventArgs.Empty);
            }
        }
        void DashboardViewer_Disposed(object sender, EventArgs e) {
            if(dashboard != null) {
                dashboard.Dispose();
                dashboard = null;
            }
        }

        void SetupFillService() {
            var objectDataSourceFillServiceBase = fillService as DashboardObjectDataSourceFillServiceBase;
            if(objectDataSourceFillServiceBase != null) {
                objectDataSourceFillServiceBase.AllowObjectSpaceDisposing = false;
            }
        }

        void RefreshFillService() {
            var objectDataSourceFillServiceBase = fillService as DashboardObjectDataSourceFillServiceBase;
            if(objectDataSourceFillServiceBase != null) {
                objectDataSourceFillServiceBase.Refresh();
            }
        }

        protected override object CreateControlCore() {
            var viewerCore = new DevExpress.DashboardWin.DashboardViewer();
            // The view's current object must be IDashboardData or null, or this cast throws.
            fillService = DashboardsModule.DataProvider.AttachViewService(viewerCore.ServiceContainer, (IDashboardData)View.CurrentObject);
            SetupFillService();
            viewerCore.AllowPrintDashboard = false;
            viewerCore.EnableWaitForm = false;
            viewerCore.Disposed += DashboardViewer_Disposed;
            viewerCore.DataSourceOptions.ObjectDataSourceLoadingBehavior = DevExpress.DataAccess.DocumentLoadingBehavior.LoadAsIs;
            viewerCore.AsyncMode = asyncMode;
            return viewerCore;
        }
        protected override void OnControlCreated() {
            base.OnControlCreated();
            AssignDashboard(Viewer);
        }
        protected override void OnCurrentObjectChanged() {
            base.OnCurrentObjectChanged();
            // Viewer is null until the control exists; the first assignment then happens in
            // OnControlCreated.
            if(Viewer != null) {
                // The fill service is refreshed before the next dashboard is assigned.
                RefreshFillService();
                AssignDashboard(Viewer);
            }
        }
        public WinDashboardViewerViewItem(string id, Type objectType, bool asyncMode) : base(objectType, id) {
            this.asyncMode = asyncMode;        
        }
        public WinDashboardViewerViewItem(string id, Type objectType) : base(objectType, id) {
        }
        public DevExpress.DashboardWin.DashboardViewer Viewer {
            get {
                return Control as DevExpress.DashboardWin.DashboardViewer;
            }
        }
    }
}
