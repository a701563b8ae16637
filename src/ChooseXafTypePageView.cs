/*
 * Hosts the wizard page's content: a detail view over the XafWizardParameters object, built in its
 * own object space and placed in the page's content panel. The page reads the same parameters
 * object that this detail view edits. Dispose tears the view down and releases the parameters
 * object space.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.DataAccess.UI.Wizard.Views;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Layout;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public class ChooseXafTypePageView : WizardViewBase, IChooseXafTypePageView {
        private DetailView paramsView;
        private IObjectSpace paramsObjectSpace;
        public override string HeaderDescription => CaptionHelper.GetLocalizedText("Captions", "ChooseXafType");
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public XafWizardParameters WizardParameters { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IObjectSpace ObjectSpace { get; set; }
		public ChooseXafTypePageView(XafWizardParameters parameters, IObjectSpace objectSpace, XafApplication application) {
			ObjectSpace = objectSpace;
			WizardParameters = parameters;
			// The parameters get their own object space, created here and disposed in Dispose,
			// separate from the object space passed in.
			paramsObjectSpace = application.CreateObjectSpace(typeof(XafWizardParameters));
            paramsView = application.CreateDetailView(paramsObjectSpace, parameters);
            paramsView.CreateControls();
            // The customization form is disabled, so users cannot rearrange the embedded layout.
            paramsView.LayoutManager.CustomizationFormEnabled = false;
            panelBaseContent.Controls.Add((XafLayoutControl)paramsView.LayoutManager.Container);
        }
        protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			if(disposing && paramsView != null) {
				Controls.Remove((XafLayoutControl)paramsView.LayoutManager.Container);
				paramsView.Dispose();
				paramsView = null;
			}
			if(paramsObjectSpace != null) {
				paramsObjectSpace.Dispose();
				paramsObjectSpace = null;
			}
		}
	}
}
