/*
 * Test host for the dashboards module: it builds a real application, stores dashboard records, and
 * opens them in frames. Because designers, wizards and previews are modal, a test first registers
 * a handler with When or WhenDesigner and then runs the action that shows the form. The handler
 * runs from a timer inside the modal loop, closes the form, and stores any exception in Failure.
 * HostTest.Dispose rethrows that exception after the test and restores the permissive
 * DataManipulationRight rule, so state shared by all tests is reset each time.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.DashboardWin;
using DevExpress.DashboardWin.Bars;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.ApplicationBuilder;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dashboards.Tests {
    /// <summary>
    /// Business type registered by Create; each created application commits three instances, which
    /// the viewer reports as "Orders: 3 rows".
    /// </summary>
    public class Order { public string Number { get; set; } }

    /// <summary>
    /// Base for test classes: xUnit disposes the class after each test, so a failure caught inside
    /// a modal loop is reported against the test that caused it.
    /// </summary>
    public abstract class HostTest : IDisposable {
        public void Dispose() {
            // Some tests narrow the rule to deny Read or Edit; resetting it here stops that
            // leaking into the next test.
            DataManipulationRight.Rule = (operation, type, obj) => true;
            var failure = Host.Failure;
            // Cleared before throwing, so one failure is reported once and not again by a later
            // test.
            Host.Failure = null;
            if(failure != null) throw failure;
        }
    }

    // Plays the host: builds the application with the module, keeps records, opens views in frames.
    static class Host {
        public static WinApplication Create(Action<DashboardsOptions> configure = null) {
            // The options callback goes to AddDashboards; with null, the module defaults stay, as
            // J1 checks.
            var builder = WinApplication.CreateBuilder();
            builder.Modules.AddDashboards(configure);
            var application = builder.Build();
            application.BusinessTypes.Add(typeof(Order));
            // Order must be added before Setup, or CreateObjectSpace for it below would have no
            // registered type.
            application.Setup();
            var objectSpace = application.CreateObjectSpace(typeof(Order));
            for(int i = 0; i < 3; i++) objectSpace.CreateObject(typeof(Order));
            objectSpace.CommitChanges();
            return application;
        }
        public static DashboardData Record(XafApplication application, string title, string dataSources = "") {
            var objectSpace = application.CreateObjectSpace(typeof(DashboardData));
            var record = (DashboardData)objectSpace.CreateObject(typeof(DashboardData));
            record.Title = title;
            // The title also goes into the XML, so viewer and designer read it from Content;
            // dataSources is placed inside the Dashboard element unchanged.
            record.Content = $"<Dashboard Title=\"{title}\">{dataSources}</Dashboard>";
            objectSpace.CommitChanges();
            return record;
        }
        public const string OrdersSource = "<ObjectDataSource Name=\"Orders\" Type=\"Dashboards.Tests.Order, Tests\" />";
        public static Frame Open(XafApplication application, object record, string viewId = "DashboardViewer_DetailView") {
            var view = application.CreateDetailView(application.CreateObjectSpace(record.GetType()), viewId, record);
            // Controls are created at once so that Viewer can reach the viewer control without
            // showing the view.
            view.CreateControls();
            var frame = application.CreateFrame();
            frame.SetView(view);
            return frame;
        }
        // A failure inside a modal loop is kept here, so that it does not unwind through the loop.
        public static Exception Failure;
        // Runs the action on the next shown form of type T from a timer, which ticks inside modal loops too.
        public static void When<T>(Action<T> action, Func<T, bool> match = null) where T : Form {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) => {
                // LastOrDefault picks the most recently opened visible match, so a nested modal
                // form wins over the one beneath it.
                var form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && (match == null || match(f)));
                if(form == null) return;
                // Stopped and disposed before the action runs, so each When fires once; a test
                // that opens several forms registers one When per form.
                timer.Stop();
                timer.Dispose();
                try { action(form); }
                catch(Exception ex) { Failure = Failure ?? ex; }
                finally { form.Close(); }
            };
            timer.Start();
        }
        public static void WhenDesigner(Action<DashboardDesigner, Form> action) {
            // The match looks only at the form's direct child controls, so a form that holds the
            // designer deeper down is not picked.
            When<Form>(form => action(form.Controls.OfType<DashboardDesigner>().First(), form), form => form.Controls.OfType<DashboardDesigner>().Any());
        }
        public static DashboardViewer Viewer(Frame frame) => ((DetailView)frame.View).GetItems<WinDashboardViewerViewItem>().Single().Viewer;
        /// <summary>
        /// A bars designer has a BarManager as its menu manager; otherwise the cast assumes a
        /// ribbon and uses the ribbon's manager.
        /// </summary>
        public static BarManager Bars(DashboardDesigner designer) => designer.MenuManager as BarManager ?? ((RibbonControl)designer.MenuManager).Manager;
        public static void Save(DashboardDesigner designer) { Bars(designer).Items.OfType<FileSaveBarItem>().Single().PerformClick(); }
        /// <summary>
        /// Controls.Find searches all levels below parent; Single throws unless exactly one control
        /// has the name.
        /// </summary>
        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();
    }
}
