/*
 * Type source for the object data source wizard. It presents the running application as the active
 * project, and its types are the XAF persistent types that DashboardsVisibleTypesProvider marks as
 * visible in dashboards. Solution assemblies, output directory and project outputs are reported as
 * empty or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Entity.ProjectModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Dashboards;

namespace DevExpress.ExpressApp.Dashboards.Win {
    public class XAFRuntimeTypesProvider : SolutionTypesProviderBase {
        List<Type> typeList;
        protected override string GetActiveProjectAssemblyFullName() {
            // The entry assembly can be null, for example when code runs from an unmanaged host,
            // and then no name is reported.
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly != null)
                return assembly.FullName;
            return null;
        }
        protected override IEnumerable<Type> GetActiveProjectTypes() {
            // The list is built on first request and cached for this instance, so types registered
            // later are not picked up.
            if (typeList == null) {
                CreateTypeList();
            }
            return typeList;
        }
        protected override IDXAssemblyInfo GetAssemblyCore(string assemblyName) {
            return null;
        }
        protected override string GetOutputDir() {
            return null;
        }
        protected override string[] GetProjectOutputs() {
            return null;
        }
        protected override IEnumerable<string> GetSolutionAssemblyFullNames() {
            return Enumerable.Empty<string>();
        }
        void CreateTypeList() {
            typeList = new List<Type>();
            foreach (ITypeInfo typeInfo in XafTypesInfo.Instance.PersistentTypes) {
                // Only persistent types that pass the dashboard visibility check are offered. All
                // others are skipped.
                if (DashboardsVisibleTypesProvider.IsTypeVisibleInDashboards(typeInfo)) {
                    typeList.Add(typeInfo.Type);
                }
            }
        }
    }
}
