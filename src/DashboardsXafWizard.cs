/*
 * Extends the dashboard data source wizard with an extra data source kind for business object
 * types. XAFDataSourceType.XAF is one shared instance. The data source type and provider gallery
 * views list it ahead of the base items, and both page classes send the wizard to ChooseXafTypePage
 * when it is chosen. On commit they store it in the model as an ordinary object data source, so
 * later steps treat it like one, and ChooseXafTypePage fills in the type.
 */
using System;
using System.Collections.Generic;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.DataSourceWizard;
using DevExpress.DataAccess.Wizard;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.DataAccess.Wizard.Views;
using DevExpress.Entity.ProjectModel;
using DevExpress.ExpressApp.Utils;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public class XAFDataSourceType : DataSourceType {
		public static readonly DataSourceType XAF = new XAFDataSourceType();
	}
	public class XafDashboardChooseDataSourceTypePage<TModel> : DashboardChooseDataSourceTypePage<TModel> where TModel : class, IDashboardDataSourceModel {
		public XafDashboardChooseDataSourceTypePage(IChooseDataSourceTypePageView view, IWizardRunnerContext context, IConnectionStorageService connectionStorageService, ISolutionTypesProvider solutionTypesProvider, SqlWizardOptions options)
			: base(view, context, connectionStorageService, null, solutionTypesProvider, options) {
		}

		/// <summary>
		/// base.Commit runs first. When the XAF kind was chosen, its DataSourceType is then
		/// overwritten with Object; any other kind keeps the base result.
		/// </summary>
		public override void Commit() {
			base.Commit();
            if(View.DataSourceType == XAFDataSourceType.XAF) 
				Model.DataSourceType = DataSourceType.Object;
		}
		public override Type GetNextPageType() {
			if(View.DataSourceType == XAFDataSourceType.XAF)
				return typeof(ChooseXafTypePage<DashboardDataSourceModel>);
			return base.GetNextPageType();
		}
	}
	public class XafDashboardChooseDataSourceTypePageView : DevExpress.DashboardWin.DataSourceWizard.DashboardChooseDataSourceTypePageView {
		public XafDashboardChooseDataSourceTypePageView() { }

		protected override IList<GalleryItem> GetGalleryItems() {
			var result = new List<GalleryItem>();
			AddGalleryItem(result, CaptionHelper.GetLocalizedText("Captions", "XafObjectDataSource"), ResourceImageHelperCore.CreateSvgImageFromResources("DevExpress.DataAccess.Images.DataSourceWizard.Object.svg", typeof(DevExpress.DataAccess.ResFinder).Assembly), XAFDataSourceType.XAF);
			result.AddRange(base.GetGalleryItems());
			return result;
		}
	}
	public class XafDashboardChooseDataProviderPageView : DevExpress.DashboardWin.DataSourceWizard.DashboardChooseDataProviderPageView {
		public XafDashboardChooseDataProviderPageView() { }

		protected override IList<GalleryItem> GetGalleryItems() {
			var result = new List<GalleryItem>();
			// The object data source icon is taken from the DataAccess assembly resources, and the
			// item carries XAF as its data source type.
			AddGalleryItem(result, CaptionHelper.GetLocalizedText("Captions", "XafObjectDataSource"), ResourceImageHelperCore.CreateSvgImageFromResources("DevExpress.DataAccess.Images.DataSourceWizard.Object.svg", typeof(DevExpress.DataAccess.ResFinder).Assembly), XAFDataSourceType.XAF);
            result.AddRange(base.GetGalleryItems());
			return result;
		}
	}
	public class XafDashboardChooseDataProviderPage<TModel> : DashboardChooseDataProviderPage<TModel> where TModel : class, IDashboardDataSourceModel {
		public XafDashboardChooseDataProviderPage(IChooseDataProviderPageView view, IWizardRunnerContext context, IConnectionStorageService connectionStorageService, ISolutionTypesProvider solutionTypesProvider, SqlWizardOptions options)
			: base(view, context, connectionStorageService, null, solutionTypesProvider, options) {
		}
		public override void Commit() {
			base.Commit();
			if(View.DataSourceType == XAFDataSourceType.XAF) 
				Model.DataSourceType = DataSourceType.Object;
		}
		public override Type GetNextPageType() {
			if(View.DataSourceType == XAFDataSourceType.XAF)
				return typeof(ChooseXafTypePage<DashboardDataSourceModel>);
			return base.GetNextPageType();
		}
	}
}
