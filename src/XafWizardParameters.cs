/*
 * Non-persistent domain component that holds the data type chosen in the dashboard wizard and
 * reports changes through DataTypeChanged.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Dashboards.Win {
[DomainComponent, ModelGeneration(ModelNodes.All)]
    public class XafWizardParameters {
        Type dataType;
        void OnDataTypeChanged() {
            if (DataTypeChanged != null) {
                DataTypeChanged(this, EventArgs.Empty);
            }
        }
        [ImmediatePostData]
[TypeConverter(typeof(DashboardDataTypeConverter))]
        public Type DataType {
            get { return dataType; }
            set {
                // The event fires only when a different type is assigned. Setting the same type
                // again, including null twice, raises nothing.
                if (dataType != value) {
                    dataType = value;
                    OnDataTypeChanged();
                }
            }
        }
        public event EventHandler DataTypeChanged;
    }

}
