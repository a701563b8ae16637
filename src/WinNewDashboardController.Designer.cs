using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System.Windows.Forms;
using DevExpress.DashboardWin;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.SystemModule;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public partial class WinNewDashboardController : NewDashboardController {
    }
}
