/*
 * Modal property editor that lets a dashboard stored as an XML string be edited in a ribbon
 * designer window. EditValue parses the incoming string into a Dashboard, shows the designer as a
 * dialog, and returns either the original value or the dashboard serialized back to UTF-8 XML. The
 * isChanged flag and the dashboard field are shared between EditValue and the DashboardSaving
 * handler. That handler is the only place that records a change.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin;
using DevExpress.DashboardWin.ServiceModel;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public class DashboardDesignerEditor : UITypeEditor {
        Dashboard dashboard;
        bool isChanged;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            return UITypeEditorEditStyle.Modal;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            LoadDashboard(value);
            DashboardDesigner designer = CreateDesigner();
            using (RibbonForm designerForm = CreateDesignerForm(designer)) {
                designerForm.ShowDialog();
                // Closing the designer without a Save command returns the value unchanged, even if
                // the dashboard was edited.
                if (!isChanged) {
                    return value;
                }
                return SaveDashboard();
            }
        }
        string SaveDashboard() {
            if (isChanged) {

                MemoryStream stream = new MemoryStream();
                dashboard.SaveToXml(stream);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            return string.Empty;
        }
        void LoadDashboard(object value) {
            isChanged = false;
            dashboard = new Dashboard();
            // A null or empty string leaves a new blank dashboard. Any non-string value fails at
            // the cast.
            if (!string.IsNullOrEmpty((string)value)) {
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes((string)value))) {
                    dashboard.LoadFromXml(ms);
                }
            }
        }
        DashboardDesigner CreateDesigner() {
            DashboardDesigner dashboardDesigner = new DashboardDesigner();
            dashboardDesigner.Dock = DockStyle.Fill;
            dashboardDesigner.Dashboard = dashboard;
            dashboardDesigner.DataSourceWizardCustomization = new ModelDashboardCustomization();
            dashboardDesigner.DashboardSaving += DashboardDesigner_DashboardSaving;
            // The object data source type is added to the wizard's existing source types, so the
            // other types stay available.
            dashboardDesigner.DataSourceWizard.AvailableDataSourceTypes |= DashboardDesignerDataSourceType.Object;
            return dashboardDesigner;
        }
        RibbonForm CreateDesignerForm(DashboardDesigner designer) {
            RibbonForm designerForm = new RibbonForm();
            designerForm.Width = 800;
            designerForm.Height = 600;
            designerForm.Text = "Dashboard Designer";
            designerForm.SuspendLayout();
            designerForm.Controls.Add(designer);
            designer.CreateRibbon();
            designerForm.ResumeLayout(false);
            return designerForm;
        }
        /// <summary>
        /// On Save, the edited dashboard is captured instead of being written anywhere. Handled and
        /// Saved tell the designer the save is done, and isChanged makes EditValue return the new
        /// XML. Other save commands are left to the designer.
        /// </summary>
        void DashboardDesigner_DashboardSaving(object sender, DashboardSavingEventArgs e) {
            if (e.Command == DashboardSaveCommand.Save) {
                dashboard = e.Dashboard;
                e.Handled = true;
                e.Saved = true;
                isChanged = true;
            }
        }
    }
}
