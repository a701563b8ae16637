/*
 * Opens a modal DevExpress dashboard designer for an XAF dashboard record and stores the edited
 * dashboard back through an object space. ShowDesigner records the object space, record type and
 * optional record. ShowDesignerCore then takes the designer and form from a CreateCustomForm
 * handler, or else builds them with the creator chosen by DesignerFormStyle. It raises
 * DashboardDesignerCreated, initializes the designer and shows the dialog. Save and Save As are
 * intercepted so the dashboard is written into the record, which is created if none was passed,
 * and committed. The form style is resolved once in the constructor: the module setting first,
 * then the application model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.Wizard;
using DevExpress.DataAccess;
using System.ComponentModel.Design;
using DevExpress.DataAccess.UI.Wizard;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public class DashboardDesignerManager {
        /// <summary>
        /// Limits the data source wizard to these two source types when
        /// DashboardsModule.HideDirectDataSourceConnections is on.
        /// </summary>
        const DashboardDesignerDataSourceType NoDbConnectionDataSources = DashboardDesignerDataSourceType.LocalFile | DashboardDesignerDataSourceType.ObjectBinding;
        
        /// <summary>
        /// Starts true and is recomputed on every Save or Save As; ProcessDashboardBeforeSaving
        /// reads it.
        /// </summary>
        bool removeConnectionCredentials = true;
        DashboardDesignerCreatorBase dashboardDesignerCreator;
        IDashboardData dashboardData;
        bool skipDataSourceWizard;

        protected Type dashboardDataType;
        protected XafApplication application;
        protected IObjectSpace objectSpace;

        void DashboardDesigner_DashboardSaving(object sender, DashboardSavingEventArgs e) {
            if(e.Command == DashboardSaveCommand.Save  || e.Command == DashboardSaveCommand.SaveAs) {
                // Becomes true only when the whole chain resolves and equals DoNotSave. If the
                // sender is not a DashboardDesigner or any link is null, the lifted comparison
                // yields false and credentials are kept.
                removeConnectionCredentials = (sender as DashboardDesigner)?.DataSourceWizard?.SqlWizardSettings?.DatabaseCredentialsSavingBehavior == SensitiveInfoSavingBehavior.DoNotSave;
                SaveDashboard(e.Dashboard);
                // Marks the save as done here, so the designer does not run its own saving.
                e.Handled = true;
            }
        }

        void OnDashboardDesignerCreated(DashboardDesigner dashboardDesigner) {
            if (DashboardDesignerCreated != null) {
                DashboardDesignerCreated(this, new DashboardDesignerShownEventArgs(dashboardDesigner));
            }
        }

        void OnCreateCustomForm(CreateCustomFormEventArgs args) {
            if (CreateCustomForm != null) {
                CreateCustomForm(this, args);
            }
        }

        RibbonFormStyle? GetModuleFormStyle() {
            DashboardsWindowsFormsModule module = application.Modules.FindModule<DashboardsWindowsFormsModule>();
            return module == null ? null : module.DesignerFormStyle;
        }

        /// <summary>
        /// Falls back to Ribbon when the model options do not implement IModelOptionsWin.
        /// </summary>
        RibbonFormStyle GetModelFormStyle() {
            IModelOptionsWin modelOptions = application.Model.Options as IModelOptionsWin;
            return modelOptions == null ? RibbonFormStyle.Ribbon : modelOptions.FormStyle;
        }

        RibbonFormStyle GetFormStyle() {
            RibbonFormStyle? moduleStyle = GetModuleFormStyle();
            return moduleStyle ?? GetModelFormStyle();
        }

        /// <summary>
        /// When the provider returned for the service container is a
        /// DashboardObjectDataSourceFillServiceBase, its AllowObjectSpaceDisposing flag is cleared.
        /// </summary>
        void AttachService(IServiceContainer serviceContainer, IDashboardData dashboardData) {
            var provider = DashboardsModule.DataProvider.AttachService(serviceContainer, dashboardData);
            var fillService = provider as DashboardObjectDataSourceFillServiceBase;
            if(fillService != null) {
                fillService.AllowObjectSpaceDisposing = false;
            }
        }

        /// <summary>
        /// Only direct child controls are searched, and the first DashboardDesigner wins. Returns
        /// null for a null form or when none is found.
        /// </summary>
        DashboardDesigner FindDashboardDesigner(XtraForm form) {
            if (form == null) {
                return null;
            }
            DashboardDesigner designer = null;
            foreach (Control control in form.Controls) {
                if (control is DashboardDesigner) {
                    designer = control as DashboardDesigner;
                    break;
                }
            }
            return designer;
        }
        /// <summary>
        /// The merged connection-type page is always turned off. The source types are narrowed only
        /// when DashboardsModule is registered and hides direct connections; otherwise the wizard
        /// keeps its current types.
        /// </summary>
        void InitAvailableDataSourceTypes(DashboardDesignerDataSourceWizardSettings dataSourceWizardSettings) {
            dataSourceWizardSettings.UseMergedConnectionTypePage = false;
            DashboardsModule dashboardsModule = application.Modules.FindModule<DashboardsModule>();
            if (dashboardsModule != null && dashboardsModule.HideDirectDataSourceConnections) {
                dataSourceWizardSettings.AvailableDataSourceTypes = NoDbConnectionDataSources;
            }
        }

        /// <summary>
        /// The wizard customization is assigned before the data source types and the data service
        /// are set up. The save handler is attached before any dashboard is loaded.
        /// </summary>
        protected void InitDashboardDesigner(DashboardDesigner dashboardDesigner) {
            dashboardDesigner.DataSourceWizardCustomization = DashboardDesignerCreator.CreateDataSourceWizardCustomization();
            InitAvailableDataSourceTypes(dashboardDesigner.DataSourceWizard);
            AttachService(dashboardDesigner.ServiceContainer, dashboardData);
            dashboardDesigner.DashboardSaving += DashboardDesigner_DashboardSaving;
            if (dashboardData != null) {
                dashboardDesigner.Dashboard = dashboardData.LoadDashboard();
                // If the loaded dashboard has data sources and the first is an object data source,
                // its DataSource is cast to Type. A non-null type is passed to the XAF wizard
                // customization.
                if ((dashboardDesigner.Dashboard.DataSources as ICollection<IDashboardDataSource>)?.Count > 0) {
                    Type objectType = (Type)(((IList<IDashboardDataSource>)dashboardDesigner.Dashboard.DataSources)[0] as DashboardObjectDataSource)?.DataSource;
                    if (objectType != null) {
                        ((XafDashboardDataSourceWizardCustomization)dashboardDesigner.DataSourceWizardCustomization).SetDataType(objectType);
                    }
                }
            }
        }

        /// <summary>
        /// Bars gives the bar-menu creator; every other style gives the ribbon creator.
        /// </summary>
        protected virtual DashboardDesignerCreatorBase CreateDashboardDesignerCreator() {
            if(DesignerFormStyle == RibbonFormStyle.Bars) {
                return new BarsDashboardDesignerCreator(application);
            }
            else {
                return new RibbonDashboardDesignerCreator(application);
            }
        }
        /// <summary>
        /// Returns early when there is neither a record nor a dashboard. The first save of a new
        /// dashboard creates a record of dashboardDataType with SynchronizeTitle on and keeps it in
        /// dashboardData, so a second Save updates that same record and GetDashboardData returns
        /// it.
        /// </summary>
        protected virtual void SaveDashboard(Dashboard dashboard) {
            if(dashboardData == null && dashboard == null) {
                return;
            }
            ProcessDashboardBeforeSaving(dashboard);
            if(dashboardData == null) {
                dashboardData = objectSpace.CreateObject(dashboardDataType) as IDashboardData;
                dashboardData.SynchronizeTitle = true;
            }
            dashboardData.SaveDashboard(dashboard);
            objectSpace.CommitChanges();
        }
        /// <summary>
        /// Each SQL data source is set to keep only its connection name, so the saved dashboard
        /// carries the name rather than the full connection.
        /// </summary>
        protected virtual void ProcessDashboardBeforeSaving(Dashboard dashboard) {
            if(removeConnectionCredentials) {
                foreach(IDashboardDataSource dataSource in dashboard.DataSources) {
                var sqlDataSource = dataSource as DashboardSqlDataSource;
                if(sqlDataSource != null) {
                    sqlDataSource.Connection.StoreConnectionNameOnly = true;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the wizard automatically only for a new dashboard (no record), unless
        /// SkipDataSourceWizard is set.
        /// </summary>
        protected virtual void OnDesignerShown(DashboardDesigner dashboardDesigner) {
            if (!SkipDataSourceWizard && dashboardData == null) {
                dashboardDesigner.ShowDataSourceWizard();
            }
        }

        /// <summary>
        /// The parameter is not read; initialization uses the dashboardData field set by
        /// ShowDesigner. A custom form is used only if one of its direct controls is a
        /// DashboardDesigner. The Shown handler is attached before ShowDialog, which blocks until
        /// the dialog closes; then the designer and form are disposed.
        /// </summary>
        protected virtual void ShowDesignerCore(IDashboardData dashboardData) {
            var args = new CreateCustomFormEventArgs();
            OnCreateCustomForm(args);
            DashboardDesigner dashboardDesigner = FindDashboardDesigner(args.Form);
            XtraForm dashboardDesignerForm;
            if (args.Form != null && dashboardDesigner != null) {
                dashboardDesignerForm = args.Form;
            } else {
                dashboardDesigner = DashboardDesignerCreator.CreateDesigner();
                dashboardDesignerForm = DashboardDesignerCreator.CreateDesignerForm(dashboardDesigner);
            }
            OnDashboardDesignerCreated(dashboardDesigner);
            InitDashboardDesigner(dashboardDesigner);
            dashboardDesignerForm.Shown += (o, e) => OnDesignerShown(dashboardDesigner);
            dashboardDesignerForm.ShowDialog();
            dashboardDesigner.Dispose();
            dashboardDesignerForm.Dispose();
            dashboardDesigner = null;
            dashboardDesignerForm = null;
        }

        /// <summary>
        /// The style is resolved here once, so later module or model changes take effect only by
        /// setting DesignerFormStyle.
        /// </summary>
        public DashboardDesignerManager(XafApplication application) {
            Guard.ArgumentNotNull(application, "application");
            this.application = application;
            DesignerFormStyle = GetFormStyle();
        }
        /// <summary>
        /// A null dashboardData means a new dashboard. Each call replaces the state left by the
        /// previous one.
        /// </summary>
        public void ShowDesigner(IObjectSpace objectSpace, Type dashboardDataType, IDashboardData dashboardData) {
            Guard.ArgumentNotNull(objectSpace, "objectSpace");
            Guard.ArgumentNotNull(dashboardDataType, "dashboardDataType");
            this.objectSpace = objectSpace;
            this.dashboardDataType = dashboardDataType;
            this.dashboardData = dashboardData;
            ShowDesignerCore(dashboardData);
        }
        public void ShowDesigner(IObjectSpace objectSpace, Type dashboardDataType) {
            ShowDesigner(objectSpace, dashboardDataType, null);
        }

        /// <summary>
        /// After a new dashboard's first save, this returns the record that save created; before
        /// that it is null.
        /// </summary>
        public IDashboardData GetDashboardData() {
            return this.dashboardData;
        }

        /// <summary>
        /// Built lazily from DesignerFormStyle on first access and cached. Changing the style
        /// afterwards has no effect unless this property is set to null or to another creator.
        /// </summary>
        public DashboardDesignerCreatorBase DashboardDesignerCreator {
            get {
                if (dashboardDesignerCreator == null) {
                    dashboardDesignerCreator = CreateDashboardDesignerCreator();
                }
                return dashboardDesignerCreator;
            }
            set { dashboardDesignerCreator = value; }
        }

        /// <summary>
        /// Raised before InitDashboardDesigner, so handlers see the designer before the wizard
        /// settings and dashboard are applied.
        /// </summary>
        public event EventHandler<DashboardDesignerShownEventArgs> DashboardDesignerCreated;
        /// <summary>
        /// A handler may set Form. It is used only if the form contains a DashboardDesigner.
        /// </summary>
        public event EventHandler<CreateCustomFormEventArgs> CreateCustomForm;

        public RibbonFormStyle DesignerFormStyle { get; set; }
        public bool SkipDataSourceWizard {
            get { return skipDataSourceWizard; }
            set { skipDataSourceWizard = value; }
        }
        
    }
    public class DashboardDesignerShownEventArgs : EventArgs {
        public DashboardDesignerShownEventArgs(DashboardDesigner dashboardDesigner) {
            DashboardDesigner = dashboardDesigner;
        }
        public DashboardDesigner DashboardDesigner { get; private set; }
    }

    public class CreateCustomFormEventArgs : EventArgs {
        public XtraForm Form { get; set; }
    }
}
