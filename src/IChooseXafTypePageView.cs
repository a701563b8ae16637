/*
 * Declares settable wizard parameters and an object space for an XAF type-choice page view.
 */
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public interface IChooseXafTypePageView {
        XafWizardParameters WizardParameters { get; set; }
        IObjectSpace ObjectSpace { get; set; }
    }
}
