/*
 * Registers the dashboards module and its Windows Forms module on a WinForms application builder.
 * The optional callback fills a fresh DashboardsOptions before any module is added. Each Add
 * lambda then passes an option holder to ApplyIfSet, with a setter for the matching module
 * property: three go to DashboardsModule and two to DashboardsWindowsFormsModule.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ApplicationBuilder;
using DevExpress.ExpressApp.ApplicationBuilder.Internal;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Dashboards.Win;

// ReSharper disable once CheckNamespace
namespace DevExpress.ExpressApp.Win.ApplicationBuilder {
	public static class DashboardsApplicationBuilderExtensions {
		public static IModuleBuilder<IWinApplicationBuilder> AddDashboards(this IModuleBuilder<IWinApplicationBuilder> builder, Action<DashboardsOptions>? configureOptions = null) {
			DashboardsOptions options = new();
            
            // A null configureOptions is allowed, and the options then stay as constructed.
            configureOptions?.Invoke(options);
			builder.Add<DashboardsModule>(module => {
				options.dashboardDataType.ApplyIfSet(value => module.DashboardDataType = value);
				options.generateNavigationItem.ApplyIfSet(value => module.GenerateNavigationItem = value);
				options.hideDirectDataSourceConnections.ApplyIfSet(value => module.HideDirectDataSourceConnections = value);
			});
			builder.Add<DashboardsWindowsFormsModule>(module => {
				options.designerFormStyle.ApplyIfSet(value => module.DesignerFormStyle = value);
				options.asyncMode.ApplyIfSet(value => module.AsyncMode = value);
			});
			return builder;
		}
	}
}
