/*
 * Builds the toolbar-style variant of the dashboard designer window: a plain XtraForm, bars that
 * the designer creates itself, and the designer's menu manager handed to the base class as a
 * BarManager.
 */
using DevExpress.XtraEditors;
using DevExpress.DashboardWin;
using DevExpress.XtraBars;
using DevExpress.DashboardWin.Bars;
using DevExpress.ExpressApp.Win.Utils;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public class BarsDashboardDesignerCreator : DashboardDesignerCreatorBase {
        protected override XtraForm CreateForm() {
            return new XtraForm();
        }
        protected override void CreateMenu(DashboardDesigner dashboardDesigner) {
            dashboardDesigner.CreateBars();
        }
        protected override DevExpress.XtraBars.BarManager GetBarManager(DashboardDesigner dashboardDesigner) {
            // The result is null when the menu manager is not a BarManager, and the base class
            // then leaves the bar items alone.
            return dashboardDesigner.MenuManager as DevExpress.XtraBars.BarManager;
        }
        public BarsDashboardDesignerCreator(XafApplication application) : base(application) { }
    }
}
