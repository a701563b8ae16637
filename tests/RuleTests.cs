/*
 * Rules and error paths behind the features that JobTests covers: designer form style, saving of
 * credentials, custom designer forms, cancelled edits, skipping the wizard, edit rights, and how
 * the data source wizard is customized. Most tests open a record through OpenDesigner, which
 * registers the designer handler, runs the edit action and returns when the designer closes. Loops
 * inside a test build a fresh application or record on each pass, except where one frame is
 * reused, so no case sees state from another.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Dashboard.Native;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.DataSourceWizard;
using DevExpress.DashboardWin;
using DevExpress.DashboardWin.Bars;
using DevExpress.DataAccess.Wizard;
using DevExpress.DataAccess.Wizard.Presenters;
using DevExpress.DataAccess.Wizard.Views;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using Xunit;

namespace Dashboards.Tests {
    // The rules and error paths that the jobs rest on.
    public class RuleTests : HostTest {
        /// <summary>
        /// Returns the frame only after the designer has closed, since the edit action blocks in
        /// its modal loop.
        /// </summary>
        static Frame OpenDesigner(XafApplication application, object record, Action<DashboardDesigner, Form> action) {
            var frame = Host.Open(application, record);
            Host.WhenDesigner(action);
            frame.GetController<WinEditDashboardController>().ShowDesignerAction.DoExecute();
            return frame;
        }

        [Fact]
        public void DesignerStyleComesFromModuleElseModelAndLosesNewAndSkins() {
            // Each tuple is a module style, a model style and whether bars are expected. Bars with
            // Ribbon gives bars, null with Bars gives bars, and Ribbon with Bars gives a ribbon,
            // so the module option wins and the model is used only when it is null.
            foreach(var (moduleStyle, modelStyle, bars) in new[] { ((RibbonFormStyle?)RibbonFormStyle.Bars, RibbonFormStyle.Ribbon, true), (null, RibbonFormStyle.Bars, true), (RibbonFormStyle.Ribbon, RibbonFormStyle.Bars, false) }) {
                // The callback sets the style only when a value is given, so the null case keeps
                // the module default.
                var application = Host.Create(o => { if(moduleStyle != null) o.DesignerFormStyle = moduleStyle; });
                ((IModelOptionsWin)application.Model.Options).FormStyle = modelStyle;
                OpenDesigner(application, Host.Record(application, "Sales"), (designer, form) => {
                    Assert.Equal(bars, !(form is RibbonForm));
                    Assert.Equal(bars, designer.MenuManager is BarManager);
                    var manager = Host.Bars(designer);
                    // In either style the designer has no New item and no skins item.
                    Assert.DoesNotContain(manager.Items, i => i is FileNewBarItem || i is DashboardSkinsBarItem);
                    // Equal counts mean every item the manager holds is placed on its bar.
                    Assert.Equal(manager.Items.Count, manager.Bar.Items.Count);
                });
            }
        }

        [Fact]
        public void SqlConnectionsKeepOnlyTheirNameUnlessCredentialsAreSaved() {
            // Each behavior gets its own application and record, so the second pass starts from
            // the original content.
            foreach(var behavior in new[] { SensitiveInfoSavingBehavior.DoNotSave, SensitiveInfoSavingBehavior.Save }) {
                var application = Host.Create();
                var record = Host.Record(application, "Sales", "<SqlDataSource Name=\"Db\" ConnectionName=\"Northwind\" ConnectionString=\"Server=db\" />");
                OpenDesigner(application, record, (designer, form) => {
                    designer.DataSourceWizard.SqlWizardSettings.DatabaseCredentialsSavingBehavior = behavior;
                    Host.Save(designer);
                });
                // The connection name is always kept; the connection string survives only with
                // Save.
                Assert.Contains("ConnectionName=\"Northwind\"", record.Content);
                Assert.Equal(behavior == SensitiveInfoSavingBehavior.Save, record.Content.Contains("Server=db"));
            }
        }

        [Fact]
        public void CustomFormIsUsedOnlyWhenItHoldsADesigner() {
            var application = Host.Create();
            var record = Host.Record(application, "Sales");
            var frame = Host.Open(application, record);
            var manager = frame.GetController<WinShowDashboardDesignerController>().DashboardDesignerManager;
            // One frame and one designer manager serve both cases; the handler is removed at the
            // end of each pass so only the current form is offered.
            foreach(var holdsDesigner in new[] { true, false }) {
                var custom = new DevExpress.XtraEditors.XtraForm();
                // The designer is added as a direct child, which is also what WhenDesigner looks
                // for.
                if(holdsDesigner) custom.Controls.Add(new DashboardDesigner());
                EventHandler<CreateCustomFormEventArgs> handler = (s, e) => e.Form = custom;
                manager.CreateCustomForm += handler;
                Form shown = null;
                Host.WhenDesigner((designer, form) => shown = form);
                frame.GetController<WinEditDashboardController>().ShowDesignerAction.DoExecute();
                // A form without a designer is not used, and the module shows its own designer
                // form.
                Assert.Equal(holdsDesigner, shown == custom);
                manager.CreateCustomForm -= handler;
            }
        }

        [Fact]
        public void ClosingTheDesignerUnsavedChangesNothing() {
            var application = Host.Create();
            var record = Host.Record(application, "Sales");
            var content = record.Content;
            // The handler edits the title but does not save, so When closes the designer and
            // leaves the record unchanged.
            OpenDesigner(application, record, (designer, form) => Host.Find<TextBox>(designer, "Title").Text = "Lost");
            // Same checks that the very same Content instance remains, not just equal text.
            Assert.Same(content, record.Content);

            var frame = Host.Open(application, record);
            NewObjectViewController newController = frame.GetController<NewObjectViewController>();
            ObjectCreatingEventArgs creating = null;
            newController.ObjectCreating += (s, e) => creating = e;
            // Both forms close without saving, so the new dashboard is never stored.
            Host.When<DataSourceWizardForm>(wizard => Host.WhenDesigner((designer, form) => { }));
            newController.NewObjectAction.DoExecute();
            // An unsaved new dashboard cancels ObjectCreating and disposes the object space made
            // for it.
            Assert.True(creating.Cancel);
            Assert.True(creating.ObjectSpace.IsDisposed);
            // The view keeps the record that was shown before.
            Assert.Same(record, frame.View.CurrentObject);
        }

        [Fact]
        public void SkipDataSourceWizardOpensTheNewDesignerAlone() {
            var application = Host.Create();
            var frame = Host.Open(application, Host.Record(application, "Sales"));
            // Set on the manager before New runs, so this one creation skips the wizard.
            frame.GetController<WinShowDashboardDesignerController>().DashboardDesignerManager.SkipDataSourceWizard = true;
            bool wizardOpen = true;
            Host.WhenDesigner((designer, form) => {
                wizardOpen = Application.OpenForms.OfType<DataSourceWizardForm>().Any();
                // Any wizard found is closed so that none stays open after the test.
                foreach(var wizard in Application.OpenForms.OfType<DataSourceWizardForm>().ToList()) wizard.Close();
            });
            frame.GetController<NewObjectViewController>().NewObjectAction.DoExecute();
            Assert.False(wizardOpen);
        }

        [Fact]
        public void EditActionFollowsTheEditRight() {
            // Only Edit is denied, so the record can still be read and shown.
            DevExpress.ExpressApp.DataManipulationRight.Rule = (operation, type, obj) => operation != "Edit";
            var application = Host.Create();
            var frame = Host.Open(application, Host.Record(application, "Sales"));
            Assert.False(frame.GetController<WinEditDashboardController>().ShowDesignerAction.Enabled);
        }

        [Fact]
        public void CustomizationReplacesStartPagesAndRegistersXafPagesAndViews() {
            // Builds a model set up by the given callback, runs the module's customization on a
            // wizard that starts at start, and returns the start page it leaves behind, also
            // handing back the customization.
            Type StartPage(Type start, Action<DashboardDataSourceModel> setup, out WizardCustomization<DashboardDataSourceModel> customization) {
                var model = new DashboardDataSourceModel();
                setup(model);
                customization = new WizardCustomization<DashboardDataSourceModel>(model) { StartPage = start };
                new XafDashboardDataSourceWizardCustomization(new XafWizardParameters(), null, null).CustomizeDataSourceWizard(customization);
                return customization.StartPage;
            }
            // The standard data source type page is replaced, and the module's page views are
            // registered.
            Assert.Equal(typeof(XafDashboardChooseDataSourceTypePage<DashboardDataSourceModel>), StartPage(typeof(DashboardChooseDataSourceTypePage<DashboardDataSourceModel>), m => { }, out var registered));
            Assert.IsType<XafDashboardChooseDataSourceTypePageView>(registered.Resolve(typeof(IChooseDataSourceTypePageView)));
            Assert.IsType<XafDashboardChooseDataProviderPageView>(registered.Resolve(typeof(IChooseDataProviderPageView)));
            // The data provider page is replaced too when the model has no schema yet.
            Assert.Equal(typeof(XafDashboardChooseDataProviderPage<DashboardDataSourceModel>), StartPage(typeof(DashboardChooseDataProviderPage<DashboardDataSourceModel>), m => { }, out _));
            // A model that already has a schema keeps the standard provider page.
            Assert.Equal(typeof(DashboardChooseDataProviderPage<DashboardDataSourceModel>), StartPage(typeof(DashboardChooseDataProviderPage<DashboardDataSourceModel>), m => m.DataSchema = new object(), out _));
            // A model that already has a connection keeps the standard type page.
            Assert.Equal(typeof(DashboardChooseDataSourceTypePage<DashboardDataSourceModel>), StartPage(typeof(DashboardChooseDataSourceTypePage<DashboardDataSourceModel>), m => m.DataConnection = new object(), out _));
            // When an object type is already set, the object assembly page gives way to the
            // business type page.
            Assert.Equal(typeof(ChooseXafTypePage<DashboardDataSourceModel>), StartPage(typeof(ChooseObjectAssemblyPage<DashboardDataSourceModel>), m => m.ObjectType = new DevExpress.Entity.ProjectModel.DXTypeInfo(typeof(Order)), out _));
        }

        [Fact]
        public void WizardHidesDirectConnectionsAndPresetsTheEditedType() {
            var application = Host.Create(o => o.HideDirectDataSourceConnections = true);
            OpenDesigner(application, Host.Record(application, "Sales", Host.OrdersSource), (designer, form) => {
                Host.When<DataSourceWizardForm>(wizard => {
                    var gallery = Host.Find<ListBox>(wizard, "Gallery");
                    // With direct connections hidden, the gallery offers exactly these three
                    // kinds, in this order.
                    Assert.Equal(new[] { "Business Objects", "File", "Object" }, gallery.Items.Cast<object>().Select(i => i.ToString()));
                    gallery.SelectedIndex = 0;
                    wizard.NextButton.PerformClick();
                    // The page is preset with Order, the type of the record's ObjectDataSource, so
                    // Finish is enabled at once.
                    Assert.Equal(typeof(Order), ((IChooseXafTypePageView)((ChooseXafTypePage<DashboardDataSourceModel>)wizard.Page).View).WizardParameters.DataType);
                    Assert.True(wizard.FinishButton.Enabled);
                });
                designer.ShowDataSourceWizard();
            });
        }
    }
}
