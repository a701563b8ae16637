/*
 * Adapts the dashboard designer's data source wizard to XAF. It replaces some standard start pages
 * with XAF pages and registers those pages and their views. It also registers the shared wizard
 * parameters, object space and application so the pages can resolve them. SetDataType writes to
 * the same XafWizardParameters instance that is registered, so a type set before the wizard opens
 * is what the XAF pages see.
 */
using System;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.DataSourceWizard;
using DevExpress.DashboardWin.ServiceModel;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.DataAccess.Wizard.Presenters;
using DevExpress.DataAccess.Wizard.Views;
using DevExpress.DataAccess.UI.Wizard;
using DevExpress.ExpressApp;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public class XafDashboardDataSourceWizardCustomization : IDashboardDataSourceWizardCustomization {
        XafWizardParameters wizardParameters;
        IObjectSpace objectSpace;
        XafApplication application;
        public XafDashboardDataSourceWizardCustomization(XafWizardParameters wizardParameters, IObjectSpace objectSpace, XafApplication application) {
            this.wizardParameters = wizardParameters;
            this.objectSpace = objectSpace;
            this.application = application;
        }
        public void SetDataType(Type dataType) {
            wizardParameters.DataType = dataType;
        }
        public void CustomizeDataSourceWizard(IWizardCustomization<DashboardDataSourceModel> customization) {
            // When the model already has an object type, for example when editing an existing
            // object source, the assembly-choosing page is replaced by the XAF type page.
            if (customization.Model.ObjectType != null && customization.StartPage == typeof(ChooseObjectAssemblyPage<DashboardDataSourceModel>)) {
                customization.StartPage = typeof(ChooseXafTypePage<DashboardDataSourceModel>);
            } 
            // The start pages are only swapped for a new source: no data schema yet, and no model
            // carrying a data connection. Existing sources keep their standard start page.
            if (customization.Model.DataSchema == null && !(customization.Model is IDataComponentModelWithConnection withConnection && withConnection.DataConnection != null)) {
                if (customization.StartPage == typeof(DashboardChooseDataSourceTypePage<DashboardDataSourceModel>)) {
                    customization.StartPage = typeof(XafDashboardChooseDataSourceTypePage<DashboardDataSourceModel>);
                }
                if (customization.StartPage == typeof(DashboardChooseDataProviderPage<DashboardDataSourceModel>)) {
                    customization.StartPage = typeof(XafDashboardChooseDataProviderPage<DashboardDataSourceModel>);
                }
            }
            // The registrations are made whether or not a start page was replaced, because the XAF
            // pages can also be reached from other wizard pages.
            customization.RegisterPage<XafDashboardChooseDataSourceTypePage<DashboardDataSourceModel>, XafDashboardChooseDataSourceTypePage<DashboardDataSourceModel>>();
            customization.RegisterPage<XafDashboardChooseDataProviderPage<DashboardDataSourceModel>, XafDashboardChooseDataProviderPage<DashboardDataSourceModel>>();
            customization.RegisterPageView<IChooseDataSourceTypePageView, XafDashboardChooseDataSourceTypePageView>();
            customization.RegisterPageView<IChooseDataProviderPageView, XafDashboardChooseDataProviderPageView>();
            customization.RegisterPage<ChooseXafTypePage<DashboardDataSourceModel>, ChooseXafTypePage<DashboardDataSourceModel>>();
            customization.RegisterPageView<IChooseXafTypePageView, ChooseXafTypePageView>();
            // These instances are handed to the pages, so every XAF page in one wizard run shares
            // the same parameters, object space and application.
            customization.RegisterInstance<XafWizardParameters>(wizardParameters);
            customization.RegisterInstance<IObjectSpace>(objectSpace);
            customization.RegisterInstance<XafApplication>(application);
        }
    }
}
