// Stand-in for the application framework's core (application, builder, modules, model, types info,
// object space, views, frames, controllers, actions, security). Plain; not the real framework.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Layout;
using DevExpress.ExpressApp.Win.SystemModule;

namespace DevExpress.ExpressApp {
    public class ModuleList : List<ModuleBase> {
        public T FindModule<T>() where T : ModuleBase => this.OfType<T>().FirstOrDefault();
    }
    public abstract class ModuleBase {
        public XafApplication Application { get; private set; }
        public virtual void Setup(XafApplication application) { Application = application; }
        public virtual void CustomizeTypesInfo(ITypesInfo typesInfo) { }
        public virtual ICollection<Type> GetXafResourceLocalizerTypes() => new Type[0];
        protected virtual IEnumerable<Type> GetDeclaredExportedTypes() => null;
        protected virtual IEnumerable<Type> GetDeclaredControllerTypes() => null;
        protected virtual IEnumerable<Type> GetRegularTypes() => null;
        public IEnumerable<Type> GetExportedTypes() => GetDeclaredExportedTypes() ?? new Type[0];
        public IEnumerable<Type> GetControllerTypes() => GetDeclaredControllerTypes() ?? new Type[0];
    }
    public class DetailViewCreatedEventArgs : EventArgs {
        public DetailViewCreatedEventArgs(DetailView view) { View = view; }
        public DetailView View { get; }
    }
    public abstract class XafApplication {
        internal readonly List<object> Store = new List<object>();
        public ModuleList Modules { get; } = new ModuleList();
        public List<Type> BusinessTypes { get; } = new List<Type>();
        public IModelApplication Model { get; } = new ModelApplication();
        public event EventHandler<DetailViewCreatedEventArgs> DetailViewCreated;
        public void Setup() {
            CaptionHelper.ApplicationModel = Model;
            foreach(var assembly in Modules.Select(m => m.GetType().Assembly).Distinct())
                foreach(var name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xafml")))
                    using(var stream = assembly.GetManifestResourceStream(name))
                        ((ModelApplication)Model).Localization.Load(XDocument.Load(stream));
            foreach(var module in Modules) module.Setup(this);
            foreach(var type in Modules.SelectMany(m => m.GetExportedTypes()).Concat(BusinessTypes)) {
                XafTypesInfo.Instance.RegisterEntity(type);
                ((ModelBOModel)Model.BOModel).Add(type);
            }
            foreach(var module in Modules) module.CustomizeTypesInfo(XafTypesInfo.Instance);
            foreach(var type in Modules.SelectMany(m => m.GetXafResourceLocalizerTypes()))
                ((IXafResourceLocalizer)Activator.CreateInstance(type)).Setup(Model);
        }
        /// <summary>
        /// The type argument is ignored, and every object space shares the application's Store
        /// list. The framework instead picks an object space provider registered for the given
        /// type.
        /// </summary>
        public IObjectSpace CreateObjectSpace(Type type) => new ObjectSpace(Store);
        public DetailView CreateDetailView(IObjectSpace objectSpace, object obj) => CreateDetailView(objectSpace, obj.GetType().Name + "_DetailView", obj);
        public DetailView CreateDetailView(IObjectSpace objectSpace, string viewId, object obj) {
            var view = new DetailView(viewId, objectSpace, obj, viewId == obj.GetType().Name + "_DetailView");
            DetailViewCreated?.Invoke(this, new DetailViewCreatedEventArgs(view));
            return view;
        }
        public Frame CreateFrame() => new Frame(this);
    }
    public interface IObjectRecord { }
    public interface IObjectSpace : IDisposable {
        object CreateObject(Type type);
        object GetObject(object obj);
        IList<object> GetObjects(Type type);
        void CommitChanges();
        void Refresh();
        event EventHandler Reloaded;
        bool IsDisposed { get; }
    }
    class ObjectSpace : IObjectSpace {
        readonly List<object> store, created = new List<object>();
        public ObjectSpace(List<object> store) { this.store = store; }
        public object CreateObject(Type type) { var obj = Activator.CreateInstance(type); created.Add(obj); return obj; }
        /// <summary>
        /// Returns the very instance it is given. The framework's GetObject returns the matching
        /// object loaded in this object space, which is usually a different instance.
        /// </summary>
        public object GetObject(object obj) => obj;
        public IList<object> GetObjects(Type type) => store.Concat(created).Where(type.IsInstanceOfType).ToList();
        public void CommitChanges() { store.AddRange(created); created.Clear(); }
        public void Refresh() { created.Clear(); Reloaded?.Invoke(this, EventArgs.Empty); }
        public event EventHandler Reloaded;
        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; }
    }
    public static class XafTypesInfo {
        public static ITypesInfo Instance { get; } = new TypesInfo();
    }
    class TypesInfo : ITypesInfo {
        readonly List<ITypeInfo> types = new List<ITypeInfo>();
        public IEnumerable<ITypeInfo> PersistentTypes => types.Where(t => t.IsPersistent);
        public ITypeInfo FindTypeInfo(Type type) => types.FirstOrDefault(t => t.Type == type) ?? new TypeInfo(type);
        public void RegisterEntity(Type type) { if(types.All(t => t.Type != type)) types.Add(new TypeInfo(type)); }
    }
    class TypeInfo : ITypeInfo {
        public TypeInfo(Type type) { Type = type; }
        public Type Type { get; }
        /// <summary>
        /// Any type without DomainComponentAttribute counts as persistent in this stub, while the
        /// framework marks only the types its persistence layer maps.
        /// </summary>
        public bool IsPersistent => !Type.IsDefined(typeof(DomainComponentAttribute), true);
    }
    public class BoolList {
        readonly Dictionary<string, bool> values = new Dictionary<string, bool>();
        public bool this[string key] { get => !values.TryGetValue(key, out bool v) || v; set => values[key] = value; }
        public static implicit operator bool(BoolList list) => list.values.Values.All(v => v);
    }
    public static class DataManipulationRight {
        // Settable rule: (operation "Read"/"Edit", object type, object) -> allowed.
        public static Func<string, Type, object, bool> Rule = (operation, type, obj) => true;
        /// <summary>
        /// The member, collection source and object space arguments are ignored, and the answer
        /// comes only from Rule. The framework asks its security system instead.
        /// </summary>
        public static bool CanRead(Type type, string member, object obj, object collectionSource, IObjectSpace objectSpace) => Rule("Read", type, obj);
        public static bool CanEdit(Type type, string member, object obj, object collectionSource, IObjectSpace objectSpace) => Rule("Edit", type, obj);
    }
    public abstract class View : IDisposable {
        object currentObject;
        protected View(string id, IObjectSpace objectSpace, object obj) {
            Id = id; ObjectSpace = objectSpace; currentObject = obj;
            objectSpace.Reloaded += (s, e) => CurrentObject = CurrentObject;
            ObjectTypeInfo = XafTypesInfo.Instance.FindTypeInfo(obj.GetType());
        }
        public string Id { get; }
        public IObjectSpace ObjectSpace { get; }
        public ITypeInfo ObjectTypeInfo { get; }
        public object CurrentObject { get => currentObject; set { currentObject = value; OnCurrentObjectChanged(); } }
        protected virtual void OnCurrentObjectChanged() { }
        public virtual void Dispose() { }
    }
    public class CompositeView : View {
        protected readonly List<ViewItem> items = new List<ViewItem>();
        public CompositeView(string id, IObjectSpace objectSpace, object obj) : base(id, objectSpace, obj) { }
        public void AddItem(ViewItem item) { item.View = this; item.CurrentObject = CurrentObject; items.Add(item); }
        public IList<T> GetItems<T>() => items.OfType<T>().ToList();
        protected override void OnCurrentObjectChanged() { foreach(var item in items) item.CurrentObject = CurrentObject; }
    }
    public class LayoutManager {
        public object Container { get; internal set; }
        public bool CustomizationFormEnabled { get; set; } = true;
    }
    public class DetailView : CompositeView {
        readonly bool propertyEditors;
        public DetailView(string id, IObjectSpace objectSpace, object obj, bool propertyEditors) : base(id, objectSpace, obj) { this.propertyEditors = propertyEditors; }
        public LayoutManager LayoutManager { get; } = new LayoutManager();
        public Control Control => (Control)LayoutManager.Container;
        public void CreateControls() {
            var layout = new XafLayoutControl { Dock = DockStyle.Fill };
            foreach(var item in items) {
                item.CreateControl();
                if(item.Control is Control control) { control.Dock = DockStyle.Fill; layout.Controls.Add(control); }
            }
            if(propertyEditors)
                foreach(PropertyDescriptor property in TypeDescriptor.GetProperties(CurrentObject).Cast<PropertyDescriptor>().Where(p => !p.IsReadOnly).Reverse())
                    layout.AddEditor(CurrentObject, property);
            LayoutManager.Container = layout;
        }
        public override void Dispose() { Control?.Dispose(); }
    }
    public class Frame {
        public Frame(XafApplication application) {
            foreach(var type in application.Modules.SelectMany(m => m.GetControllerTypes())) {
                var controller = (Controller)Activator.CreateInstance(type);
                controller.Frame = this; controller.Application = application;
                Controllers.Add(controller);
            }
        }
        public View View { get; private set; }
        public List<Controller> Controllers { get; } = new List<Controller>();
        public T GetController<T>() where T : Controller => Controllers.OfType<T>().FirstOrDefault();
        public IEnumerable<ActionBase> Actions => Controllers.Where(c => c.IsActivated && c.Active).SelectMany(c => c.Actions).Where(a => a.Active);
        public void SetView(View view) {
            foreach(var controller in Controllers.Where(c => c.IsActivated)) controller.Deactivate();
            View = view;
            foreach(var controller in Controllers.OfType<ViewController>()) controller.SetView(view);
            if(view != null)
                foreach(var controller in Controllers.OfType<ViewController>().Where(c => c.Fits(view))) controller.Activate();
        }
    }
    public abstract class Controller : IDisposable {
        public XafApplication Application { get; internal set; }
        public Frame Frame { get; internal set; }
        public BoolList Active { get; } = new BoolList();
        public List<ActionBase> Actions { get; } = new List<ActionBase>();
        public bool IsActivated { get; private set; }
        protected bool IsDisposing { get; private set; }
        internal void Activate() { IsActivated = true; OnActivated(); }
        internal void Deactivate() { IsActivated = false; OnDeactivated(); }
        protected virtual void OnActivated() { }
        protected virtual void OnDeactivated() { }
        public void Dispose() { IsDisposing = true; if(IsActivated) Deactivate(); }
    }
    public class ViewController : Controller {
        public View View { get; private set; }
        public IObjectSpace ObjectSpace => View?.ObjectSpace;
        public string TargetViewId { get; set; }
        public Type TargetObjectType { get; set; }
        protected bool IsSoftViewChanging => false;
        internal void SetView(View view) { View = view; }
        internal virtual bool Fits(View view) => (TargetViewId == null || TargetViewId == view.Id)
            && (TargetObjectType == null || TargetObjectType.IsAssignableFrom(view.ObjectTypeInfo.Type));
    }
    public class ViewController<TView> : ViewController where TView : View {
        public new TView View => base.View as TView;
        internal override bool Fits(View view) => view is TView && base.Fits(view);
    }
}
namespace DevExpress.ExpressApp.Editors {
    public abstract class ViewItem {
        object currentObject;
        /// <summary>
        /// The objectType argument is dropped here, whereas the framework keeps it as the item's
        /// ObjectType.
        /// </summary>
        protected ViewItem(Type objectType, string id) { Id = id; }
        public string Id { get; }
        public CompositeView View { get; internal set; }
        public object Control { get; private set; }
        public object CurrentObject { get => currentObject; set { currentObject = value; OnCurrentObjectChanged(); } }
        public void CreateControl() { Control = CreateControlCore(); OnControlCreated(); }
        protected abstract object CreateControlCore();
        protected virtual void OnControlCreated() { }
        protected virtual void OnCurrentObjectChanged() { }
    }
}
namespace DevExpress.ExpressApp.DC {
    public interface ITypeInfo { Type Type { get; } bool IsPersistent { get; } }
    public interface ITypesInfo {
        IEnumerable<ITypeInfo> PersistentTypes { get; }
        ITypeInfo FindTypeInfo(Type type);
        void RegisterEntity(Type type);
    }
    [AttributeUsage(AttributeTargets.Class)] public class DomainComponentAttribute : Attribute { }
}
namespace DevExpress.ExpressApp.Model {
    public enum ModelNodes { All }
    [AttributeUsage(AttributeTargets.Class)] public class ModelGenerationAttribute : Attribute { public ModelGenerationAttribute(ModelNodes nodes) { } }
    public interface IModelOptions { }
    public interface IModelClass { }
    public interface IModelBOModel { IModelClass this[string fullName] { get; } }
    public interface IModelApplication {
        IModelOptions Options { get; set; }
        IModelBOModel BOModel { get; }
        ModelLocalization Localization { get; }
    }
    class ModelClass : IModelClass { }
    class ModelBOModel : IModelBOModel {
        readonly Dictionary<string, IModelClass> classes = new Dictionary<string, IModelClass>();
        public IModelClass this[string fullName] => classes.TryGetValue(fullName, out var c) ? c : null;
        public void Add(Type type) { classes[type.FullName] = new ModelClass(); }
    }
    // Localization groups of named strings; model differences files: <Application><Localization>
    // <LocalizationGroup Name=".."><LocalizationItem Name=".." Value=".."/></LocalizationGroup>...
    public class ModelLocalization : Dictionary<string, Dictionary<string, string>> {
        public Dictionary<string, string> Group(string name) {
            if(!TryGetValue(name, out var group)) this[name] = group = new Dictionary<string, string>();
            return group;
        }
        internal void Load(XDocument document) {
            foreach(var group in document.Descendants("LocalizationGroup"))
                foreach(var item in group.Elements("LocalizationItem"))
                    Group((string)group.Attribute("Name"))[(string)item.Attribute("Name")] = (string)item.Attribute("Value");
        }
    }
    class ModelApplication : IModelApplication {
        public IModelOptions Options { get; set; } = new ModelOptionsWin();
        public IModelBOModel BOModel { get; } = new ModelBOModel();
        public ModelLocalization Localization { get; } = new ModelLocalization();
    }
}
namespace DevExpress.ExpressApp.Utils {
    public static class CaptionHelper {
        public static IModelApplication ApplicationModel { get; set; }
        public static string GetLocalizedText(string group, string name) =>
            ApplicationModel != null && ApplicationModel.Localization.TryGetValue(group, out var g) && g.TryGetValue(name, out var text) ? text : name;
    }
    public static class Guard {
        public static void ArgumentNotNull(object value, string name) { if(value == null) throw new ArgumentNullException(name); }
    }
}
namespace DevExpress.ExpressApp.Actions {
    public enum SelectionDependencyType { Independent, RequireSingleObject }
    public enum SingleChoiceActionItemType { ItemIsMode, ItemIsOperation }
    public enum EmptyItemsBehavior { None, Disable, Deactivate }
    public abstract class ActionBase {
        /// <summary>
        /// The category argument is ignored, so no action in this stub has a Category. The
        /// framework keeps it to place the action in a toolbar or menu group.
        /// </summary>
        protected ActionBase(Controller owner, string id, object category) { Id = Caption = id; owner.Actions.Add(this); }
        public string Id { get; }
        public string Caption { get; set; }
        public string ToolTip { get; set; }
        public string ImageName { get; set; }
        public string Shortcut { get; set; }
        public SelectionDependencyType SelectionDependencyType { get; set; }
        public BoolList Active { get; } = new BoolList();
        public BoolList Enabled { get; } = new BoolList();
    }
    public class SimpleActionExecuteEventArgs : EventArgs { }
    public class SimpleAction : ActionBase {
        public SimpleAction(Controller owner, string id, object category) : base(owner, id, category) { }
        public event EventHandler<SimpleActionExecuteEventArgs> Execute;
        public void DoExecute() { if(Active && Enabled) Execute?.Invoke(this, new SimpleActionExecuteEventArgs()); }
    }
    public class ChoiceActionItem {
        public ChoiceActionItem(string caption, object data) { Caption = caption; Data = data; }
        public string Caption { get; set; }
        public object Data { get; set; }
        public string ImageName { get; set; }
    }
    public class SingleChoiceActionExecuteEventArgs : EventArgs {
        public SingleChoiceActionExecuteEventArgs(ChoiceActionItem item) { SelectedChoiceActionItem = item; }
        public ChoiceActionItem SelectedChoiceActionItem { get; }
    }
    public class SingleChoiceAction : ActionBase {
        public SingleChoiceAction(Controller owner, string id, object category) : base(owner, id, category) { }
        public List<ChoiceActionItem> Items { get; } = new List<ChoiceActionItem>();
        public SingleChoiceActionItemType ItemType { get; set; }
        public EmptyItemsBehavior EmptyItemsBehavior { get; set; }
        /// <summary>
        /// Both are empty in this stub. In the framework they suspend and then resume change
        /// notifications, so that a batch of item edits is applied at once.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public event EventHandler<SingleChoiceActionExecuteEventArgs> Execute;
        public void DoExecute(ChoiceActionItem item) { if(Active && Enabled) Execute?.Invoke(this, new SingleChoiceActionExecuteEventArgs(item)); }
    }
}
