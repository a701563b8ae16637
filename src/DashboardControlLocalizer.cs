/*
 * Serves localized strings for the Windows dashboard control from XAF resources. The resource
 * manager is built through ControlResourcesLocalizerLogic. Each DashboardWinStringId is looked up
 * under a name made of the "DashboardWinStringId." prefix and the enum member name, in the current
 * thread's UI culture. XafResourceManagerParameters gives the same prefix, the resource base name
 * and the assembly, so those keys line up with the XAF resource set.
 */
using System.ComponentModel;
using System.Resources;
using System.Threading;
using DevExpress.DashboardWin.Localization;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Dashboards.Win {
    // This class should be registered using the implementation of the IModule.GetXafResourceLocalizerTypes method
    [DisplayName(@"Dashboard Control")]
    public class DashboardControlLocalizer : DashboardWinResLocalizer, IXafResourceLocalizer, IXafResourceManagerParametersProvider {
        private ControlResourcesLocalizerLogic logic;
        private IXafResourceManagerParameters xafResourceManagerParameters;
        /// <summary>
        /// Setup and Reset call logic, so they depend on this override having run first, because
        /// logic is only assigned here.
        /// </summary>
        protected override ResourceManager CreateResourceManagerCore() {
            logic = new ControlResourcesLocalizerLogic(this);
            return logic.Manager;
        }
        /// <summary>
        /// After setting up the logic, this instance becomes the active localizer for
        /// DashboardWinStringId, so the dashboard control's string lookups come here.
        /// </summary>
        public void Setup(IModelApplication applicationNode) {
            logic.Setup(applicationNode);
            DevExpress.Utils.Localization.XtraResXLocalizer<DashboardWinStringId>.Active = this;
        }
        public void Reset() {
            logic.Reset();
        }
        string GetStringName(DashboardWinStringId id) {
            return "DashboardWinStringId." + id.ToString();
        }
        /// <summary>
        /// For example, member X is looked up as "DashboardWinStringId.X" in
        /// Thread.CurrentThread.CurrentUICulture.
        /// </summary>
        public override string GetLocalizedString(DashboardWinStringId id) {
            return Manager.GetString(GetStringName(id), Thread.CurrentThread.CurrentUICulture);
        }
        public IXafResourceManagerParameters XafResourceManagerParameters {
            get {
                // The parameters object is created on first access and then reused.
                if (xafResourceManagerParameters == null) {
                    xafResourceManagerParameters = new XafResourceManagerParameters(
                        "DevExpress.Dashboard",
                        "DevExpress.DashboardWin.LocalizationRes",
                        "DashboardWinStringId.",
                        typeof(DashboardWinResLocalizer).Assembly);
                }
                return xafResourceManagerParameters;
            }
        }
    }
}
