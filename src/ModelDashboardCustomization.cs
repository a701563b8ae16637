/*
 * Configures the dashboard data source wizard used by the property editor so that its object data
 * source pages take types from XAF instead of from a solution or project, and so that object data
 * sources work in data-only mode.
 */
using DevExpress.Dashboard;
using DevExpress.Dashboard.Native;
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin.ServiceModel;
using DevExpress.DataAccess.Visualizer.DataSourceWizard;
using DevExpress.DataAccess.Wizard;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.Entity.ProjectModel.Native;
using DevExpress.DataAccess.UI.Wizard;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public class ModelDashboardCustomization : IDashboardDataSourceWizardCustomization {
        #region IDashboardDataSourceWizardCustomization Members
        public void CustomizeDataSourceWizard(IWizardCustomization<DashboardDataSourceModel> customization) {
            const OperationMode objectDataSourceWizardOperationMode = OperationMode.DataOnly;
            // The registered provider supplies the XAF persistent types that are visible in
            // dashboards as the list of types the wizard offers.
            customization.RegisterType<DevExpress.Entity.ProjectModel.ISolutionTypesProvider, XAFRuntimeTypesProvider>();
            customization.RegisterInstance<OperationMode>(objectDataSourceWizardOperationMode);
        }
        #endregion
    }
}
