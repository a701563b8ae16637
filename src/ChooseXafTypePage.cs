/*
 * Wizard page where the user picks a business object type for an object data source. Every change
 * of the chosen type raises Changed again so the wizard re-evaluates Finish. Finish is enabled
 * only once a type is chosen, and Next is always disabled.
 */
using System;
using DevExpress.DashboardCommon;
using DevExpress.Data.WizardFramework;
using DevExpress.Entity.ProjectModel;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public class ChooseXafTypePage<TModel> : WizardPageBase<IChooseXafTypePageView, TModel> where TModel : DashboardDataSourceModel {
		private void WizardParameters_DataTypeChanged(object sender, EventArgs e) {
            RaiseChanged();
        }

		public ChooseXafTypePage(IChooseXafTypePageView view) : base(view) { }
		public override void Begin() {
			View.WizardParameters.DataTypeChanged -= WizardParameters_DataTypeChanged;
			View.WizardParameters.DataTypeChanged += WizardParameters_DataTypeChanged;
        }
        /// <summary>
        /// With no type chosen, Commit leaves the model untouched.
        /// </summary>
        public override void Commit() {
			Type dataType = View.WizardParameters.DataType;
			if(dataType != null) {
				Model.Assembly = new DXAssemblyInfo(dataType.Assembly, false, true, null);
				Model.ObjectType = new DXTypeInfo(dataType);
				Model.ObjectMember = null;
				Model.ObjectConstructor = null;
			}
        }

		public override bool FinishEnabled => View.WizardParameters.DataType != null;
        public override bool MoveNextEnabled => false;
	}
}
