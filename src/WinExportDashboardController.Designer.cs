using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.Win;
using DevExpress.XtraPrinting;
using System.Collections.Generic;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Persistent.Base;
namespace DevExpress.ExpressApp.Dashboards.Win {
    partial class WinExportDashboardController {
        public const string ExportActionId = "ExportDashboard";
        private SingleChoiceAction exportAction;
        private void InitExportAction() {
            exportAction = new SingleChoiceAction(this, ExportActionId, PredefinedCategory.Export);
            exportAction.Caption = "Export to";
            exportAction.ImageName = "Action_Export";
            exportAction.SelectionDependencyType = SelectionDependencyType.Independent;
            exportAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            exportAction.Execute += ExportAction_OnExecute;
            exportAction.EmptyItemsBehavior = EmptyItemsBehavior.Disable;
        }
        private void FillExportActionItems() {
            exportAction.BeginUpdate();
            try {
                exportAction.Items.Clear();
                foreach (ExportTarget exportTarget in supportedExportFormats) {
                    ChoiceActionItem item = new ChoiceActionItem(ExportTargetHelper.GetCaption(exportTarget, "Unknown"), exportTarget);
                    item.ImageName = ExportTargetHelper.GetImage(exportTarget);
                    exportAction.Items.Add(item);
                }
            }
            finally {
                exportAction.EndUpdate();
            }
        }
        private void ExportAction_OnExecute(object sender, SingleChoiceActionExecuteEventArgs args) {
            Guard.ArgumentNotNull(args.SelectedChoiceActionItem.Data, "args.SelectedChoiceActionItem.Data");
            ExportTarget exportTarget = (ExportTarget)args.SelectedChoiceActionItem.Data;
            Export(exportTarget);
        }
        private DashboardViewer GetViewer() {
            IList<WinDashboardViewerViewItem> items = View.GetItems<WinDashboardViewerViewItem>();
            return items.Count > 0 ? items[0].Viewer : null;
        }
        private void Export(ExportTarget exportTarget) {
            DashboardViewer viewer = GetViewer();
            if(exportTarget == ExportTarget.Pdf) {
                viewer.ShowExportForm(DashboardExportFormat.PDF);
            } else if(exportTarget == ExportTarget.Image) {
                viewer.ShowExportForm(DashboardExportFormat.Image);
            } else if(exportTarget == ExportTarget.Xlsx) {
                viewer.ShowExportForm(DashboardExportFormat.Excel);
            }
        }
    }
}
