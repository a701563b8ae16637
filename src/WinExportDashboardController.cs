/*
 * Offers an Export action on the dashboard viewer detail view that opens the viewer's export form
 * for PDF, image or Excel. The constructor builds the action, then adds one item per entry of
 * supportedExportFormats. Field initializers run before the constructor body, so that list is
 * already filled.
 */
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin;
using DevExpress.ExpressApp.Actions;
using DevExpress.XtraPrinting;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public partial class WinExportDashboardController : DevExpress.ExpressApp.ViewController<DetailView> {
        private List<ExportTarget> supportedExportFormats = new List<ExportTarget> {
            ExportTarget.Pdf, 
            ExportTarget.Image, 
            ExportTarget.Xlsx
        };
        public WinExportDashboardController() {
            InitExportAction();
            FillExportActionItems();           
            TargetViewId = "DashboardViewer_DetailView";
        }
        public SingleChoiceAction ExportAction {
            get { return exportAction; }
        }
    }
}
