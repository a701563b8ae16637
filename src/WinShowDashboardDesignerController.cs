/*
 * Gives other controllers one entry point to the dashboard designer. Both ShowDesigner overloads
 * and GetDashboardData forward to a DashboardDesignerManager, and the two-argument overload passes
 * a null record for a new dashboard. The manager is created from the application on first access
 * and kept until the setter replaces it. A GetDashboardData call after ShowDesigner therefore
 * reads the same manager, which the new-dashboard controller depends on.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using DevExpress.Persistent.Base;
namespace DevExpress.ExpressApp.Dashboards.Win
{
	public class WinShowDashboardDesignerController : ViewController
	{
		DashboardDesignerManager dashboardDesignerManager;
		public void ShowDesigner(IObjectSpace objectSpace, Type dashboardDataType, IDashboardData dashboardData)
		{
			DashboardDesignerManager.ShowDesigner(objectSpace, dashboardDataType, dashboardData);
		}
		public void ShowDesigner(IObjectSpace objectSpace, Type dashboardDataType)
		{
			DashboardDesignerManager.ShowDesigner(objectSpace, dashboardDataType, null);
		}
		public IDashboardData GetDashboardData()
		{
			return DashboardDesignerManager.GetDashboardData();
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DashboardDesignerManager DashboardDesignerManager {
			get {
				if(dashboardDesignerManager == null) {
					dashboardDesignerManager = new DashboardDesignerManager(Application);
				}
				return dashboardDesignerManager;
			}
			set {
				dashboardDesignerManager = value;
			}
		}
	}
}
