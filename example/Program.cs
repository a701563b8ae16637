// Plays the host: builds an application with the dashboards module, loads the dashboard XML files named
// on the command line into records and opens the viewer of the first one with a toolbar of the frame's
// actions. With --model FILE.xml it edits that XML in a property grid, as the model editor does.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.ApplicationBuilder;
using DevExpress.Persistent.BaseImpl;

namespace Example {
    public class Product { public string Name { get; set; } }
    public class ModelNode {
        /// <summary>
        /// PropertyGrid opens DashboardDesignerEditor for this string through the Editor attribute,
        /// and whatever the editor writes back is printed once the form closes.
        /// </summary>
        [Editor(typeof(DashboardDesignerEditor), typeof(UITypeEditor))]
        public string DashboardXml { get; set; }
    }
    static class Program {
        [STAThread]
        static void Main(string[] args) {
            var builder = WinApplication.CreateBuilder();
            builder.Modules.AddDashboards(o => { o.DashboardDataType = typeof(DashboardData); });
            var application = builder.Build();
            application.BusinessTypes.Add(typeof(Product));
            // Setup runs each module's Setup, where DashboardsModule hands this application to the
            // static DataProvider. Fill services later create their object spaces from that
            // application.
            application.Setup();
            // Only the exact pair --model FILE takes this path, and it returns before any record
            // is made.
            if(args.Length == 2 && args[0] == "--model") {
                var node = new ModelNode { DashboardXml = File.ReadAllText(args[1]) };
                Application.Run(new Form { Text = "Model", Width = 500, Height = 300, Controls = { new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = node } } });
                Console.WriteLine(node.DashboardXml);
                return;
            }
            if(args.Length == 0) {
                Console.Error.WriteLine("usage: Example.exe FILE.xml... | --model FILE.xml");
                return;
            }
            var objectSpace = application.CreateObjectSpace(typeof(Product));
            foreach(var name in new[] { "Chai", "Chang", "Tofu" }) ((Product)objectSpace.CreateObject(typeof(Product))).Name = name;
            foreach(var file in args) {
                var record = (DashboardData)objectSpace.CreateObject(typeof(DashboardData));
                record.Content = File.ReadAllText(file);
                // The file text is stored as is and parsed only for its Title. An empty file
                // leaves the title null, and text that is not XML throws here.
                record.Title = record.LoadDashboard().Title;
            }
            // The commit has to come before the view opens, because the dashboard fill service
            // reads objects through its own new object space, which sees only stored objects.
            objectSpace.CommitChanges();
            var view = application.CreateDetailView(objectSpace, "DashboardViewer_DetailView", objectSpace.GetObjects(typeof(DashboardData)).First());
            view.CreateControls();
            var frame = application.CreateFrame();
            frame.SetView(view);
            var toolbar = new ToolStrip();
            foreach(var action in frame.Actions) {
                if(action is SingleChoiceAction choice) {
                    // Enabled is copied only once, so a button does not follow later changes of
                    // its action.
                    var dropDown = new ToolStripDropDownButton(action.Caption) { Enabled = action.Enabled };
                    // A foreach variable is fresh on each pass, so each menu entry runs its own
                    // item.
                    foreach(var item in choice.Items) dropDown.DropDownItems.Add(item.Caption, null, (s, e) => choice.DoExecute(item));
                    toolbar.Items.Add(dropDown);
                }
                else if(action is SimpleAction simple)
                    toolbar.Items.Add(new ToolStripButton(action.Caption, null, (s, e) => simple.DoExecute()) { Enabled = action.Enabled });
            }
            var form = new Form { Text = "Dashboards", Width = 800, Height = 600 };
            form.Controls.Add(view.Control);
            form.Controls.Add(toolbar);
            Application.Run(form);
            // After the form closes, the view is detached from the frame and a fresh object space
            // reads the records back, so only committed changes are printed.
            frame.SetView(null);
            foreach(DashboardData record in application.CreateObjectSpace(typeof(DashboardData)).GetObjects(typeof(DashboardData)))
                Console.WriteLine(record.Title + Environment.NewLine + record.Content);
        }
    }
}
