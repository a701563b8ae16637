// Stand-in for the application framework's Windows Forms part (builder, application, layout, system
// controllers, options), its localization services and persistent base types. Plain; not the real framework.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.ApplicationBuilder;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrinting;

namespace DevExpress.ExpressApp.ApplicationBuilder {
    public interface IModuleBuilder<TBuilder> {
        IModuleBuilder<TBuilder> Add<TModule>(Action<TModule> configure = null) where TModule : ModuleBase, new();
    }
}
namespace DevExpress.ExpressApp.ApplicationBuilder.Internal.Utils {
    public class OptionHolder<T> {
        T value;
        bool isSet;
        public T Value { get => value; set { this.value = value; isSet = true; } }
        public void ApplyIfSet(Action<T> apply) { if(isSet) apply(value); }
    }
}
namespace DevExpress.ExpressApp.Win.ApplicationBuilder {
    public interface IWinApplicationBuilder {
        IModuleBuilder<IWinApplicationBuilder> Modules { get; }
        WinApplication Build();
    }
    class WinApplicationBuilder : IWinApplicationBuilder, IModuleBuilder<IWinApplicationBuilder> {
        readonly List<Func<ModuleBase>> modules = new List<Func<ModuleBase>>();
        public IModuleBuilder<IWinApplicationBuilder> Modules => this;
        public IModuleBuilder<IWinApplicationBuilder> Add<TModule>(Action<TModule> configure = null) where TModule : ModuleBase, new() {
            modules.Add(() => { var module = new TModule(); configure?.Invoke(module); return module; });
            return this;
        }
        public WinApplication Build() {
            var application = new WinApplication();
            application.Modules.AddRange(modules.Select(create => create()));
            return application;
        }
    }
}
namespace DevExpress.ExpressApp.Win {
    public class WinApplication : XafApplication {
        public WinApplication() { Modules.Add(new SystemModule.SystemWindowsFormsModule()); }
        public static ApplicationBuilder.IWinApplicationBuilder CreateBuilder() => new ApplicationBuilder.WinApplicationBuilder();
    }
}
namespace DevExpress.ExpressApp.Win.Utils {
    public static class ImageOptionsHelper {
        // The framework's images are not rebuilt: the icon stays blank.
        public static void SetFormIcon(Form form, string imageName, int width, int height, bool large) { }
    }
}
namespace DevExpress.ExpressApp.Win.Layout {
    public class XafLayoutControl : Panel {
        public XafLayoutControl() { AutoScroll = true; }
        // An editor per property: a combo of the converter's standard values, else a text box; changes are written back.
        internal void AddEditor(object obj, PropertyDescriptor property) {
            var row = new Panel { Dock = DockStyle.Top, Height = 26 };
            Control editor;
            var converter = property.Converter;
            if(converter.GetStandardValuesSupported()) {
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = property.Name };
                foreach(var value in converter.GetStandardValues()) combo.Items.Add(new EditorItem(value, converter.ConvertToString(value)));
                foreach(EditorItem item in combo.Items) if(Equals(item.Value, property.GetValue(obj))) combo.SelectedItem = item;
                combo.SelectedIndexChanged += (s, e) => property.SetValue(obj, ((EditorItem)combo.SelectedItem).Value);
                editor = combo;
            }
            else {
                var text = new TextBox { Text = converter.ConvertToString(property.GetValue(obj)), Name = property.Name, ReadOnly = !converter.CanConvertFrom(typeof(string)) };
                text.TextChanged += (s, e) => { if(!text.ReadOnly) property.SetValue(obj, converter.ConvertFromString(text.Text)); };
                editor = text;
            }
            editor.Dock = DockStyle.Fill;
            row.Controls.Add(editor);
            row.Controls.Add(new Label { Text = CaptionHelper.GetLocalizedText("Captions", property.Name), Dock = DockStyle.Left, Width = 120 });
            Controls.Add(row);
        }
        public class EditorItem {
            public EditorItem(object value, string text) { Value = value; Text = text; }
            public object Value { get; }
            public string Text { get; }
            public override string ToString() => Text;
        }
    }
}
namespace DevExpress.ExpressApp.Win.SystemModule {
    public interface IModelOptionsWin : IModelOptions { RibbonFormStyle FormStyle { get; set; } }
    public class ModelOptionsWin : IModelOptionsWin { public RibbonFormStyle FormStyle { get; set; } = RibbonFormStyle.Ribbon; }
    /// <summary>
    /// Declares no actions in this stub, unlike the framework's controller, which supplies print
    /// and print preview actions.
    /// </summary>
    public class PrintingController : ViewController { }
    public class SystemWindowsFormsModule : ModuleBase {
        protected override IEnumerable<Type> GetDeclaredControllerTypes() => new[] { typeof(ExpressApp.SystemModule.NewObjectViewController), typeof(PrintingController) };
    }
    public static class ExportTargetHelper {
        public static string GetCaption(ExportTarget target, string defaultCaption) => Enum.IsDefined(typeof(ExportTarget), target) ? target.ToString() : defaultCaption;
        public static string GetImage(ExportTarget target) => "Export_To_" + target;
    }
}
namespace DevExpress.ExpressApp.SystemModule {
    public class ObjectCreatingEventArgs : CancelEventArgs {
        public ObjectCreatingEventArgs(Type objectType, IObjectSpace objectSpace) { ObjectType = objectType; ObjectSpace = objectSpace; }
        public Type ObjectType { get; }
        public IObjectSpace ObjectSpace { get; }
        public bool DisposeObjectSpaceOnCancel { get; set; }
        public object NewObject { get; set; }
    }
    public class NewObjectViewController : ViewController {
        public NewObjectViewController() {
            NewObjectAction = new SimpleAction(this, "New", Persistent.Base.PredefinedCategory.ObjectsCreation);
            NewObjectAction.Execute += (s, e) => New();
        }
        public SimpleAction NewObjectAction { get; }
        public event EventHandler<ObjectCreatingEventArgs> ObjectCreating;
        // Shows the created object by making it the view's current object.
        void New() {
            var type = View.ObjectTypeInfo.Type;
            var args = new ObjectCreatingEventArgs(type, Application.CreateObjectSpace(type));
            ObjectCreating?.Invoke(this, args);
            if(args.Cancel) {
                if(args.DisposeObjectSpaceOnCancel) args.ObjectSpace.Dispose();
                return;
            }
            View.CurrentObject = View.ObjectSpace.GetObject(args.NewObject ?? args.ObjectSpace.CreateObject(type));
        }
    }
}
namespace DevExpress.ExpressApp.Localization {
    public interface IXafResourceLocalizer { void Setup(IModelApplication applicationNode); void Reset(); }
    public interface IXafResourceManagerParameters { string Name { get; } string Prefix { get; } }
    public interface IXafResourceManagerParametersProvider { IXafResourceManagerParameters XafResourceManagerParameters { get; } }
    public class XafResourceManagerParameters : IXafResourceManagerParameters {
        /// <summary>
        /// The baseName and assembly arguments are dropped here. The framework uses them to locate
        /// the compiled resources behind the localizer.
        /// </summary>
        public XafResourceManagerParameters(string name, string baseName, string prefix, System.Reflection.Assembly assembly) { Name = name; Prefix = prefix; }
        public string Name { get; }
        public string Prefix { get; }
    }
    // Answers a resource name (prefix + id) with the item named by the id in the model's localization
    // group that the parameters name; null when missing, before Setup and after Reset.
    public class ControlResourcesLocalizerLogic {
        readonly IXafResourceManagerParametersProvider provider;
        IModelApplication model;
        public ControlResourcesLocalizerLogic(IXafResourceManagerParametersProvider provider) { this.provider = provider; Manager = new ModelResourceManager(this); }
        public ResourceManager Manager { get; }
        public void Setup(IModelApplication applicationNode) { model = applicationNode; }
        public void Reset() { model = null; }
        class ModelResourceManager : ResourceManager {
            readonly ControlResourcesLocalizerLogic logic;
            public ModelResourceManager(ControlResourcesLocalizerLogic logic) { this.logic = logic; }
            public override string GetString(string name, CultureInfo culture) {
                var parameters = logic.provider.XafResourceManagerParameters;
                return logic.model != null && logic.model.Localization.TryGetValue(parameters.Name, out var group)
                    && name.StartsWith(parameters.Prefix) && group.TryGetValue(name.Substring(parameters.Prefix.Length), out var text) ? text : null;
            }
        }
    }
}
namespace DevExpress.Persistent.Base {
    public enum PredefinedCategory { Edit, Export, Tools, ObjectsCreation }
    [AttributeUsage(AttributeTargets.Property)] public class ImmediatePostDataAttribute : Attribute { }
    // Offers types as standard values, shown by caption.
    public class LocalizedClassInfoTypeConverter : TypeConverter {
        /// <summary>
        /// Never read in this stub, so non-persistent types are never offered. In the framework,
        /// setting it adds non-persistent types to the source collection.
        /// </summary>
        public bool AllowAddNonPersistentObjects { get; set; }
        public virtual List<Type> GetSourceCollection(ITypeDescriptorContext context) => ExpressApp.XafTypesInfo.Instance.PersistentTypes.Select(t => t.Type).ToList();
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(GetSourceCollection(context));
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) =>
            value is Type type ? CaptionHelper.GetLocalizedText("Classes", type.Name) : "";
    }
}
