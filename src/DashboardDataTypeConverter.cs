using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Dashboards.Win {
    /// <summary>
    /// Lists the types offered as a dashboard data type. These are the types known to
    /// DashboardsVisibleTypesProvider, narrowed to those that have a class in the application
    /// model's business object model.
    /// </summary>
    public class DashboardDataTypeConverter : LocalizedClassInfoTypeConverter {
		public DashboardDataTypeConverter() {
			AllowAddNonPersistentObjects = true;
		}
		public override List<Type> GetSourceCollection(ITypeDescriptorContext context) {
			var types = new List<Type>(DashboardsVisibleTypesProvider.GetTypesCaptions().Keys);
			if(CaptionHelper.ApplicationModel == null)
				return types;
			IModelBOModel bo = CaptionHelper.ApplicationModel.BOModel;
			if(bo == null)
				return types;
			var result = new List<Type>();
			foreach(Type type in types) {
				// A null entry is kept as is. When the application model or its BOModel is
				// unavailable, the full unfiltered list is returned instead.
				if(type == null) {
					result.Add(null);
				}
				else {
					IModelClass cls = bo[type.FullName];
					if(cls != null)
						result.Add(type);
				}
			}
			return result;
		}
	}
}
