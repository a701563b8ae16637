/*
 * Adds an Edit-category action to views of dashboard records that opens the dashboard designer on
 * the single selected record. On execute it asks the frame's WinShowDashboardDesignerController to
 * show the designer with the view's object space, the application's dashboard data type and the
 * current record. It then refreshes the object space so that changes made in the designer show up.
 * If the frame has no such controller, nothing happens.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public partial class WinEditDashboardController : ViewController {
        public const string ShowDesignerActionId = "ShowDashboardDesigner";
        SimpleAction showDesignerAction;
        void CreateShowDashboardDesignerAction() {
            showDesignerAction = new SimpleAction(this, ShowDesignerActionId, PredefinedCategory.Edit);
            showDesignerAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            showDesignerAction.ImageName = "Action_Dashboard_ShowDesigner";
            showDesignerAction.Execute += ShowDesignerAction_Execute;
        }
        void ShowDesignerAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            WinShowDashboardDesignerController controller = Frame.GetController<WinShowDashboardDesignerController>();
            if (controller != null) {
                controller.ShowDesigner(View.ObjectSpace, DashboardsModule.FindDashboardDataType(Application), GetDashboardData());
                ObjectSpace.Refresh();
            }
        }
        /// <summary>
        /// An IObjectRecord current object is first passed through View.ObjectSpace.GetObject and
        /// the result is cast. Any other object is cast directly. Either cast yields null when the
        /// object is not IDashboardData.
        /// </summary>
        protected IDashboardData GetDashboardData() {
            object currentObject = View.CurrentObject;
            if (currentObject is IObjectRecord) {
                return View.ObjectSpace.GetObject(currentObject) as IDashboardData;
            }
            else {
                return currentObject as IDashboardData;
            }
        }
        void UpdateActionState() {
            showDesignerAction.Enabled["DataManipulationRight"] = DataManipulationRight.CanEdit(View.ObjectTypeInfo.Type, null, null, null, View.ObjectSpace);
        }
        protected override void OnActivated() {
            base.OnActivated();
            UpdateActionState();
        }
        public WinEditDashboardController() : base() {
            TargetObjectType = typeof(IDashboardData);
            CreateShowDashboardDesignerAction();
        }
        public SimpleAction ShowDesignerAction {
            get { return showDesignerAction; }
        }
    }
}
