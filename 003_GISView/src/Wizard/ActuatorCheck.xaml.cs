using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using HostShare.Service;
using HostShare.UAV;

namespace GISView.Wizard
{
    /// <summary>
    /// 舵机行程检查 (fixed wing): the actuator outputs the wizard read from the selected aircraft;
    /// the operator moves the surfaces and marks their travel as checked.
    /// </summary>
    public partial class ActuatorCheck : UserControl
    {
        public ActuatorCheck()
        {
            InitializeComponent();
        }

        public void Init()
        {
            ListValues.ItemsSource = null;
            UnchkChkbox();
        }

        public void SetValues()
        {
            ListValues.ItemsSource = GetActuatorTransact.Actuators(UAVAdmin.CurUav)
                .SelectMany(o => o.Fields.Select(f => $"{o.UObjName}.{f.Name} = {f.Value}")).ToList();
        }

        public void UnchkChkbox()
        {
            ChkDone.IsChecked = false;
        }

        private void OnBtnClick(object sender, RoutedEventArgs e)
        {
            Hashtable ht = Hashtable.Synchronized(new Hashtable { { "Result", ChkDone.IsChecked == true } });
            LogHelper.WriteMsg(LogHelper.LogType.Operate, "testActuator", ht);
        }
    }
}
