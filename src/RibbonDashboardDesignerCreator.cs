/*
 * Ribbon variant of the designer creator. It hosts the designer in a RibbonForm, lets the designer
 * build its own ribbon as the menu, and exposes that ribbon's bar manager to the base class.
 */
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin;
using DevExpress.ExpressApp;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;


namespace DevExpress.ExpressApp.Dashboards.Win {
    public class RibbonDashboardDesignerCreator : DashboardDesignerCreatorBase {
        /// <summary>
        /// Null when the designer's menu manager is not a RibbonControl.
        /// </summary>
        RibbonControl GetRibbonControl(DashboardDesigner dashboardDesigner)
        {
            return dashboardDesigner.MenuManager as RibbonControl;
        }
        protected override XtraForm CreateForm() {
            return new RibbonForm();
        }
        protected override void CreateMenu(DashboardDesigner dashboardDesigner) {
            dashboardDesigner.CreateRibbon();
            RibbonControl ribbonControl = GetRibbonControl(dashboardDesigner);
            // Hides ribbon items and groups that would otherwise show empty.
            ribbonControl.AutoHideEmptyItems = true;
        }
        
        protected override BarManager GetBarManager(DashboardDesigner dashboardDesigner) {
            RibbonControl ribbonControl = GetRibbonControl(dashboardDesigner);
            // Returns null when there is no ribbon rather than dereferencing it.
            return ribbonControl == null ? null : ribbonControl.Manager;
        }

        public RibbonDashboardDesignerCreator(XafApplication application) : base(application) {
        }
    }
}
