/*
 * Replaces standard creation of a new dashboard record with the designer. When the object being
 * created implements IDashboardData, the designer opens in the creating object space, and the
 * record it returns becomes the new object. If the designer yields no record, or the frame has no
 * designer controller, creation is cancelled and its object space is disposed.
 */
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Dashboards;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public partial class WinNewDashboardController : NewDashboardController {
        protected override void ProcessObjectCreating(ObjectCreatingEventArgs e) {
            if(typeof(IDashboardData).IsAssignableFrom(e.ObjectType)) {
                CreateNewDashboard(e);
            }
        }
        private void CreateNewDashboard(ObjectCreatingEventArgs e) {
            WinShowDashboardDesignerController controller = Frame.GetController<WinShowDashboardDesignerController>();
            IDashboardData dashboardData = null;
            if(controller != null) {
                controller.ShowDesigner(e.ObjectSpace, e.ObjectType);
                dashboardData = controller.GetDashboardData();
            }
            if(dashboardData == null) {
                e.Cancel = true;
                e.DisposeObjectSpaceOnCancel = true;
            }
            else {
                e.NewObject = dashboardData;
                View.ObjectSpace.Refresh();
            }
        }
    }
}
