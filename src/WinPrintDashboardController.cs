/*
 * Adds a Ctrl+P print preview action to the dashboard viewer detail view. While that view is
 * active, it switches off the frame's PrintingController. Execution takes the viewer of the first
 * dashboard viewer item and opens either the plain or the ribbon preview, depending on the
 * application's form style. Activation sets the "DashboardAction" key of the printing controller's
 * Active list to false, and deactivation sets it back to true.
 */
using System.Collections.Generic;
using DevExpress.DashboardWin;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.XtraPrinting;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public class WinPrintDashboardController : ViewController<DetailView> {
        public const string PrintActionId = "PrintDashboard";
        private SimpleAction printAction;
        private void InitPrintAction() {
            printAction = new SimpleAction(this, PrintActionId, PredefinedCategory.Tools);
            printAction.Caption = "Print Preview...";
            printAction.Shortcut = "CtrlP";
            printAction.ToolTip = "Print Preview";
            printAction.ImageName = "Action_Printing_Preview";
            printAction.Execute += PrintAction_OnExecute;            
        }
        /// <summary>
        /// True only when the options model is IModelOptionsWin and its FormStyle is Standard. Any
        /// other style, or options of another kind, selects the ribbon preview.
        /// </summary>
        private bool IsStandardFormStyle() {
            return Application.Model.Options is IModelOptionsWin 
                && ((IModelOptionsWin)Application.Model.Options).FormStyle == DevExpress.XtraBars.Ribbon.RibbonFormStyle.Standard;
        }
        private void ShowPrintPreview(DashboardViewer viewer) {
            if(IsStandardFormStyle()) {
                viewer.ShowPrintPreview();
            }
            else {
                viewer.ShowRibbonPrintPreview();
            }
        }
        private void PrintAction_OnExecute(object sender, SimpleActionExecuteEventArgs e) {
            IList<WinDashboardViewerViewItem> items = View.GetItems<WinDashboardViewerViewItem>();
            DashboardViewer viewer = items.Count > 0 ? items[0].Viewer : null;
            if(viewer != null) {
                ShowPrintPreview(viewer);
            }
        }
        protected override void OnActivated() {
            base.OnActivated();
            PrintingController printingController = Frame.GetController<PrintingController>();
            if(printingController != null) {
                printingController.Active["DashboardAction"] = false;
            }
        }
        protected override void OnDeactivated() {
            // The key is restored only when the controller is not being disposed and the view is
            // not just being soft-changed. Otherwise the printing controller is left switched off.
            if(!IsDisposing && !IsSoftViewChanging) {
                PrintingController printingController = Frame.GetController<PrintingController>();
                if(printingController != null) {
                    printingController.Active["DashboardAction"] = true;
                }
            }
            base.OnDeactivated();
        }
        public WinPrintDashboardController() {
            InitPrintAction();
            TargetViewId = "DashboardViewer_DetailView";
        }
        public SimpleAction PrintAction {
            get { return printAction; }
        }
    }
}
