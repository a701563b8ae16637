/*
 * One test per feature of the dashboards module, each driven through Host as a user would drive
 * it: create an application, store records, open a frame, run actions and check the records and
 * controls afterwards. Tests that show modal forms register their Host.When handlers before
 * executing the action, because the action returns only after the form closes. The assertions made
 * after the action therefore see what the handler did inside the form.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Dashboard.Native;
using DevExpress.DashboardWin;
using DevExpress.DashboardWin.Localization;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.Layout;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Utils.Localization;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using Xunit;

namespace Dashboards.Tests {
    // One test a job, through the module as the host joins it.
    public class JobTests : HostTest {

        [Fact]
        public void J1_SetOptionsLandOnModulesAndUnsetOnesKeepDefaults() {
            var application = Host.Create(o => { o.DashboardDataType = typeof(Order); o.HideDirectDataSourceConnections = true; o.DesignerFormStyle = RibbonFormStyle.Bars; });
            var dashboards = application.Modules.FindModule<DashboardsModule>();
            var win = application.Modules.FindModule<DashboardsWindowsFormsModule>();
            Assert.Equal(typeof(Order), dashboards.DashboardDataType);
            Assert.True(dashboards.HideDirectDataSourceConnections);
            Assert.Equal(RibbonFormStyle.Bars, win.DesignerFormStyle);
            Assert.True(dashboards.GenerateNavigationItem);
            Assert.False(win.AsyncMode);

            // With no callback, the data type falls back to DashboardData and the designer style
            // stays null, so a model setting can decide it later.
            var plain = Host.Create(null);
            Assert.Equal(typeof(DashboardData), plain.Modules.FindModule<DashboardsModule>().DashboardDataType);
            Assert.Null(plain.Modules.FindModule<DashboardsWindowsFormsModule>().DesignerFormStyle);
            // AsyncMode is checked on a third application because the first one set other options.
            Assert.True(Host.Create(o => o.AsyncMode = true).Modules.FindModule<DashboardsWindowsFormsModule>().AsyncMode);
        }

        [Fact]
        public void J2_ViewerShowsTheCurrentRecordsDashboard() {
            var application = Host.Create(o => o.AsyncMode = true);
            // Created before the frame opens, so the view can later be switched to it without
            // opening another view.
            var other = Host.Record(application, "Other");
            var frame = Host.Open(application, Host.Record(application, "Sales", Host.OrdersSource));
            var viewer = Host.Viewer(frame);
            Assert.Equal("Sales", Host.Find<Label>(viewer, "Title").Text);
            // The count comes from the three Order objects committed by Host.Create.
            Assert.Equal("Orders: 3 rows", Host.Find<ListBox>(viewer, "DataSources").Items[0]);
            Assert.True(viewer.AsyncMode);

            // Changing CurrentObject alone has to reload the viewer; the frame and view stay the
            // same.
            frame.View.CurrentObject = other;
            Assert.Equal("Other", viewer.Dashboard.Title);
            // An object that is not a dashboard record leaves the viewer empty instead of keeping
            // the last dashboard.
            frame.View.CurrentObject = new Order();
            Assert.Null(viewer.Dashboard);
            // When Read is denied, even a valid record shows nothing. HostTest.Dispose restores
            // the rule.
            DataManipulationRight.Rule = (operation, type, obj) => operation != "Read";
            frame.View.CurrentObject = other;
            Assert.Null(viewer.Dashboard);
        }

        [Fact]
        public void J3_ShowDesignerEditsTheRecordAndSaves() {
            var application = Host.Create();
            var record = Host.Record(application, "Sales");
            var frame = Host.Open(application, record);
            DashboardDesigner created = null;
            // Subscribed before the action, because DashboardDesignerCreated is raised while the
            // designer opens.
            frame.GetController<WinShowDashboardDesignerController>().DashboardDesignerManager.DashboardDesignerCreated += (s, e) => created = e.DashboardDesigner;
            Host.WhenDesigner((designer, form) => {
                // With no style option and the default model style, the designer opens in a ribbon
                // form.
                Assert.IsType<RibbonForm>(form);
                Assert.Equal("Sales", designer.Dashboard.Title);
                Host.Find<TextBox>(designer, "Title").Text = "Revenue";
                Host.Save(designer);
            });
            // DoExecute blocks in the designer's modal loop until the handler above saves and
            // closes it.
            frame.GetController<WinEditDashboardController>().ShowDesignerAction.DoExecute();
            Assert.NotNull(created);
            Assert.Contains("Title=\"Revenue\"", record.Content);
            // After saving, the open viewer shows the new title without the view being reopened.
            Assert.Equal("Revenue", Host.Viewer(frame).Dashboard.Title);
        }

        [Fact]
        public void J4_NewOpensTheWizardThenTheDesignerAndSaveAddsTheRecord() {
            var application = Host.Create();
            var frame = Host.Open(application, Host.Record(application, "Sales"));
            // The designer handler is registered only once the wizard appears, so the two handlers
            // match the wizard and then the designer that follows it.
            Host.When<DataSourceWizardForm>(wizard => Host.WhenDesigner((designer, form) => {
                Host.Find<TextBox>(designer, "Title").Text = "Created";
                Host.Save(designer);
            }));
            // The new dashboard starts from the data source wizard and not from a detail view of
            // an empty record.
            frame.GetController<NewObjectViewController>().NewObjectAction.DoExecute();
            var created = Assert.IsType<DashboardData>(frame.View.CurrentObject);
            Assert.Equal("Created", created.Title);
            // A dashboard created this way has its record title kept in step with the dashboard
            // title.
            Assert.True(created.SynchronizeTitle);
            // A fresh object space is used so the check reads the stored record, not the frame's
            // copy.
            Assert.Contains(created, application.CreateObjectSpace(typeof(DashboardData)).GetObjects(typeof(DashboardData)));
        }

        [Fact]
        public void J5_EachExportItemOpensTheExportFormForItsFormat() {
            var application = Host.Create();
            var frame = Host.Open(application, Host.Record(application, "Sales"));
            var action = frame.GetController<WinExportDashboardController>().ExportAction;
            // Zip pairs the export items in order with PDF, Image and Excel; it stops at the
            // shorter list, so any further item is not checked.
            foreach(var (item, format) in action.Items.Zip(new[] { "PDF", "Image", "Excel" }, (i, f) => (i, f))) {
                string shown = null;
                // A new handler for each item, because each When fires only once.
                Host.When<XtraForm>(form => shown = form.Text);
                action.DoExecute(item);
                Assert.Equal("Export to " + format + ": Sales", shown);
            }
        }

        [Fact]
        public void J6_PrintPreviewFollowsFormStyleAndPrintingControllerIsOffWhileActive() {
            var application = Host.Create();
            var frame = Host.Open(application, Host.Record(application, "Sales"));
            var printing = frame.GetController<PrintingController>();
            // PrintingController stays off while a dashboard view is shown; the dashboard's own
            // print action replaces it.
            Assert.False(printing.Active);
            var action = frame.GetController<WinPrintDashboardController>().PrintAction;
            string shown = null;
            Host.When<XtraForm>(form => shown = form.Text);
            action.DoExecute();
            // The default model form style is a ribbon, so the preview opens in its ribbon form.
            Assert.Equal("Ribbon Print Preview: Sales", shown);
            ((IModelOptionsWin)application.Model.Options).FormStyle = RibbonFormStyle.Standard;
            Host.When<XtraForm>(form => shown = form.Text);
            action.DoExecute();
            Assert.Equal("Print Preview: Sales", shown);
            // With no view the dashboard controller no longer applies, and the standard printing
            // controller comes back.
            frame.SetView(null);
            Assert.True(printing.Active);
            frame.SetView(Host.Open(application, Host.Record(application, "Other")).View);
            // Once the dashboard print controller is disposed while a dashboard view is set, the
            // standard controller stays off.
            frame.GetController<WinPrintDashboardController>().Dispose();
            Assert.False(printing.Active);
        }

        [Fact]
        public void J7_BusinessObjectKindLeadsToTypeChoiceAndAddsAnObjectDataSource() {
            var application = Host.Create();
            // NotInModel is known to the types info but is not an application business type, so it
            // must not appear in the type list.
            XafTypesInfo.Instance.RegisterEntity(typeof(NotInModel));
            var record = Host.Record(application, "Sales");
            var frame = Host.Open(application, record);
            Host.WhenDesigner((designer, form) => {
                // This nested handler must be registered before ShowDataSourceWizard, which blocks
                // inside the designer's own modal loop.
                Host.When<DataSourceWizardForm>(wizard => {
                    Assert.IsType<XafDashboardChooseDataSourceTypePage<DevExpress.DashboardCommon.DashboardDataSourceModel>>(wizard.Page);
                    var gallery = Host.Find<ListBox>(wizard, "Gallery");
                    Assert.Equal("Business Objects", gallery.Items[0].ToString());
                    gallery.SelectedIndex = 0;
                    wizard.NextButton.PerformClick();
                    Assert.IsType<ChooseXafTypePage<DevExpress.DashboardCommon.DashboardDataSourceModel>>(wizard.Page);
                    // Finish stays disabled until a business type is chosen.
                    Assert.False(wizard.FinishButton.Enabled);
                    var types = Host.Find<ComboBox>(wizard, "DataType").Items.Cast<XafLayoutControl.EditorItem>().Select(i => i.Value).ToList();
                    Assert.Contains(typeof(Order), types);
                    Assert.DoesNotContain(typeof(NotInModel), types);
                    Host.Find<ComboBox>(wizard, "DataType").SelectedIndex = types.IndexOf(typeof(Order));
                    Assert.True(wizard.FinishButton.Enabled);
                    // Finishing adds an ObjectDataSource for Order; the Save that follows writes
                    // it to the record.
                    wizard.FinishButton.PerformClick();
                });
                designer.ShowDataSourceWizard();
                Host.Save(designer);
            });
            frame.GetController<WinEditDashboardController>().ShowDesignerAction.DoExecute();
            Assert.Contains("Type=\"Dashboards.Tests.Order, Tests\"", record.Content);
        }
        public class NotInModel { }

        [Fact]
        public void J8_ModelEditorReturnsSavedXmlAndItsWizardListsRuntimeTypes() {
            // The application from Host.Create is not kept; the editor below is used on its own.
            Host.Create();
            var editor = new DashboardDesignerEditor();
            var value = "<Dashboard Title=\"Sales\" />";
            Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.Modal, editor.GetEditStyle(null));
            Host.WhenDesigner((designer, form) => {
                // The wizard started from this editor lists types of the running program in its
                // Object page.
                Host.When<DataSourceWizardForm>(wizard => {
                    Host.Find<ListBox>(wizard, "Gallery").SelectedItem = Host.Find<ListBox>(wizard, "Gallery").Items.Cast<object>().Single(i => i.ToString() == "Object");
                    wizard.NextButton.PerformClick();
                    var types = Host.Find<ListBox>(wizard, "Types").Items.Cast<Type>().ToList();
                    Assert.Contains(typeof(Order), types);
                    // The wizard's own parameter type is kept out of that list.
                    Assert.DoesNotContain(typeof(XafWizardParameters), types);
                });
                designer.ShowDataSourceWizard();
                Host.Find<TextBox>(designer, "Title").Text = "Model";
                Host.Save(designer);
            });
            // After a save, EditValue returns the designer's new XML in place of the value passed
            // in.
            Assert.Contains("Title=\"Model\"", (string)editor.EditValue(null, null, value));
            Form shown = null;
            // This designer is closed without saving.
            Host.WhenDesigner((designer, form) => shown = form);
            // Without a save, the same string instance comes back, and the designer form has been
            // disposed.
            Assert.Same(value, editor.EditValue(null, null, value));
            Assert.True(shown.IsDisposed);
        }

        [Fact]
        public void J9_ModelStringsLocalizeTheDashboardControlUntilReset() {
            var application = Host.Create();
            // Once the application exists, the module's localizer is the active one for dashboard
            // control strings.
            var localizer = Assert.IsType<DashboardControlLocalizer>(XtraResXLocalizer<DashboardWinStringId>.Active);
            // A string set in the model's DevExpress.Dashboard localization group is returned for
            // the matching string id.
            application.Model.Localization.Group("DevExpress.Dashboard")["CommandSaveDashboardCaption"] = "Store";
            Assert.Equal("Store", localizer.GetLocalizedString(DashboardWinStringId.CommandSaveDashboardCaption));
            var designer = new DashboardDesigner();
            // Bars built after the change use the model's caption.
            designer.CreateBars();
            Assert.Contains(Host.Bars(designer).Items, i => i.Caption == "Store");
            localizer.Reset();
            // After Reset the model's value is no longer used, and the localizer returns null for
            // that id.
            Assert.Null(localizer.GetLocalizedString(DashboardWinStringId.CommandSaveDashboardCaption));
        }
    }
}
