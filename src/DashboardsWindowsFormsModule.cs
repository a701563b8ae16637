/*
 * XAF module that adds dashboard support to Windows Forms applications. It registers the dashboard
 * controllers, the XafWizardParameters domain type and the dashboard control localizer. It also
 * hooks detail view creation so that the viewer detail view gets a WinDashboardViewerViewItem.
 * AsyncMode is read by that view item when it is created and by DashboardDesignerCreatorBase when
 * a designer is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.Utils;

namespace DevExpress.ExpressApp.Dashboards.Win {
    [DXToolboxItem(true), ToolboxTabName("DX.26.1: XAF Modules"), ToolboxItemFilter("Xaf.Platform.Win"), ToolboxBitmap(typeof(DashboardsWindowsFormsModule), "Resources.Toolbox_Module_Dashboards_Win.ico")]
    [Description("Uses the DevExpress Dashboards suite to display dashboards in Windows Forms XAF applications.")]
    public sealed class DashboardsWindowsFormsModule: ModuleBase {
        RibbonFormStyle? designerFormStyle = null;
        bool asyncMode = false;
        public override void Setup(DevExpress.ExpressApp.XafApplication application) {
            base.Setup(application);
            // The handler stays attached for the application's lifetime, so it sees every detail
            // view created after setup.
            application.DetailViewCreated += Application_DetailViewCreated;
        }

        private void Application_DetailViewCreated(object sender, DetailViewCreatedEventArgs e) {
            if (e.View.Id == "DashboardViewer_DetailView") {
                // The item is built with the AsyncMode value at the moment the view is created, so
                // changing the property later only affects views created afterwards.
                e.View.AddItem(new WinDashboardViewerViewItem("DashboardViewer", null, AsyncMode));
            }
        }

        public override void CustomizeTypesInfo(ITypesInfo typesInfo) {
            base.CustomizeTypesInfo(typesInfo);
        }
        /// <summary>
        /// Registers the localizer so XAF can call its Setup and Reset.
        /// </summary>
        public override ICollection<Type> GetXafResourceLocalizerTypes() {
            List<Type> result = new List<Type>();
            result.Add(typeof(DashboardControlLocalizer));
            return result;
        }
        /// <summary>
        /// Exported so XafWizardParameters is known to the types info and can have an object space
        /// and model nodes.
        /// </summary>
        protected override IEnumerable<Type> GetDeclaredExportedTypes() {
            return new Type[] { typeof(XafWizardParameters) };
        }
        protected override IEnumerable<Type> GetDeclaredControllerTypes() {
            return new Type[] { typeof(WinEditDashboardController), typeof(WinNewDashboardController), typeof(WinExportDashboardController), typeof(WinPrintDashboardController), typeof(WinShowDashboardDesignerController) };
        }
        protected override IEnumerable<Type> GetRegularTypes() {
            return null;
        }
        [Description("Specifies the dashboard designer form style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public RibbonFormStyle? DesignerFormStyle {
            get { return designerFormStyle; }
            set { designerFormStyle = value; }
        }
        [DefaultValue(false)]
        [Description("")]
        public bool AsyncMode {
            get { return asyncMode; }
            set { asyncMode = value; }
        }
    }
}
