/*
 * Base class for building the dashboard designer and the window that hosts it. Subclasses decide
 * the form type, how the menu is created and where its BarManager comes from. CreateDesigner
 * configures the designer control, and CreateDesignerForm puts it in a maximized form and then
 * builds the menu. The menu is trimmed of the new-file and skins items. The designer's async mode
 * follows the DashboardsWindowsFormsModule setting of the application passed to the constructor.
 */
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.DashboardWin;
using System.Windows.Forms;
using DevExpress.ExpressApp.Win.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars;
using DevExpress.DashboardWin.Bars;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public abstract class DashboardDesignerCreatorBase {
        XafApplication application;
        protected abstract XtraForm CreateForm();
        protected abstract void CreateMenu(DashboardDesigner dashboardDesigner);
        protected abstract DevExpress.XtraBars.BarManager GetBarManager(DashboardDesigner dashboardDesigner);
        /// <summary>
        /// Matches are gathered into a separate list and removed afterwards, because removing items
        /// from the collection while the foreach is enumerating it would break the enumeration.
        /// </summary>
        void RemoveUnnecessaryBarItems(BarItems allItems) {
            List<BarItem> itemsToRemove = new List<BarItem>();
            foreach (BarItem item in allItems) {
                if (item is FileNewBarItem) {
                    itemsToRemove.Add(item);
                }
                if(item is DashboardSkinsBarItem) {
                    itemsToRemove.Add(item);
                }
            }
            foreach (BarItem item in itemsToRemove) {
                allItems.Remove(item);
            }
        }
        void AssignMenu(DashboardDesigner dashboardDesigner) {
            // The menu has to exist before its bar manager is read and trimmed, so CreateMenu runs
            // first.
            CreateMenu(dashboardDesigner);
            var barManager = GetBarManager(dashboardDesigner);
            if (barManager != null) {
                RemoveUnnecessaryBarItems(barManager.Items);
            }
        }
        protected bool AsyncMode {
            get {
                // Gives false when the module is not registered in the application.
                var module = application.Modules.FindModule<DashboardsWindowsFormsModule>();
                return module != null && module.AsyncMode;
            }
        }

        /// <summary>
        /// Each call creates new wizard parameters and a new object space for XafWizardParameters,
        /// so wizard sessions do not share state.
        /// </summary>
        protected virtual XafDashboardDataSourceWizardCustomization CreateXafDataSourceWizardCustomization() {
            var wizardParameters = new XafWizardParameters();
            var objectSpace = application.CreateObjectSpace(typeof(XafWizardParameters));
            return new XafDashboardDataSourceWizardCustomization(wizardParameters, objectSpace, application);
        }
        public XafDashboardDataSourceWizardCustomization CreateDataSourceWizardCustomization() {
            return CreateXafDataSourceWizardCustomization();
        }
        public virtual DashboardDesigner CreateDesigner() {
            DashboardDesigner dashboardDesigner = new DashboardDesigner();
            dashboardDesigner.Dock = DockStyle.Fill;
            dashboardDesigner.DataSourceOptions.ObjectDataSourceLoadingBehavior = DevExpress.DataAccess.DocumentLoadingBehavior.LoadAsIs;
            dashboardDesigner.AsyncMode = AsyncMode;
            return dashboardDesigner;
        }
        public virtual XtraForm CreateDesignerForm(DashboardDesigner dashboardDesigner) {
            XtraForm designerForm = CreateForm();
            ImageOptionsHelper.SetFormIcon(designerForm, "Action_Dashboard_ShowDesigner", 32, 32, true);
            // The designer is added and the menu is built while layout is suspended, so the form
            // is laid out once when ResumeLayout runs.
            designerForm.SuspendLayout();
            designerForm.Controls.Add(dashboardDesigner);
            AssignMenu(dashboardDesigner);
            designerForm.WindowState = FormWindowState.Maximized;
            designerForm.StartPosition = FormStartPosition.CenterParent;
            designerForm.Text = "Dashboard Designer";
            // The form opens maximized, so this size only applies after the user restores the
            // window.
            designerForm.Size = new System.Drawing.Size(1024, 670);
            designerForm.ResumeLayout(false);
            return designerForm;
        }
        public DashboardDesignerCreatorBase(XafApplication application) {
            this.application = application;
        }
    }
}
