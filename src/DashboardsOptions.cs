/*
 * Holds the dashboard settings a caller passes to AddDashboards. Each public property reads and
 * writes the Value of an internal OptionHolder field. The builder extension reads those internal
 * fields directly, not the properties. The first three holders end up on DashboardsModule and the
 * last two on DashboardsWindowsFormsModule.
 */
using System;
using DevExpress.ExpressApp.ApplicationBuilder.Internal;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.ExpressApp.Dashboards.Win {
	public class DashboardsOptions {
		/// <summary>
		/// Type? lets the data type be null, and the holder's value is handed on as is to
		/// DashboardsModule.DashboardDataType.
		/// </summary>
		internal DevExpress.ExpressApp.ApplicationBuilder.Internal.Utils.OptionHolder<Type?> dashboardDataType = new();
		public Type? DashboardDataType { 
			get => dashboardDataType.Value; 
			set => dashboardDataType.Value = value; 
		}

		internal DevExpress.ExpressApp.ApplicationBuilder.Internal.Utils.OptionHolder<bool> generateNavigationItem = new();
		public bool GenerateNavigationItem  { 
			get => generateNavigationItem.Value; 
			set => generateNavigationItem.Value = value; 
		}

		internal DevExpress.ExpressApp.ApplicationBuilder.Internal.Utils.OptionHolder<bool> hideDirectDataSourceConnections = new();
		public bool HideDirectDataSourceConnections { 
			get => hideDirectDataSourceConnections.Value; 
			set => hideDirectDataSourceConnections.Value = value; 
		}

		/// <summary>
		/// Nullable style that ends up on DashboardsWindowsFormsModule.DesignerFormStyle.
		/// </summary>
		internal DevExpress.ExpressApp.ApplicationBuilder.Internal.Utils.OptionHolder<RibbonFormStyle?> designerFormStyle = new();
		public RibbonFormStyle? DesignerFormStyle { 
			get => designerFormStyle.Value; 
			set => designerFormStyle.Value = value; 
		}

		internal DevExpress.ExpressApp.ApplicationBuilder.Internal.Utils.OptionHolder<bool> asyncMode = new();
		public bool AsyncMode { 
			get => asyncMode.Value; 
			set => asyncMode.Value = value; 
		}
	}
}
