/*
 * Lists the selected aircraft's sensor values, one "object.field = value" line each. Clicking the
 * button logs whether the operator ticked the box as the testSensor result. Init empties the list
 * and unticks the box; SetValues refills it.
 */
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using HostShare.Service;
using HostShare.UAV;

namespace GISView.Wizard
{
    /// <summary>
    /// 传感器检查: the sensor values the wizard read from the selected aircraft; the operator marks
    /// them as checked.
    /// </summary>
    public partial class SensorCheck : UserControl
    {
        public SensorCheck()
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
            // SelectMany flattens every object's fields into one list, keeping the objects in the
            // order given.
            ListValues.ItemsSource = GetSensorTransact.Sensors(UAVAdmin.CurUav)
                .SelectMany(o => o.Fields.Select(f => $"{o.UObjName}.{f.Name} = {f.Value}")).ToList();
        }

        public void UnchkChkbox()
        {
            ChkDone.IsChecked = false;
        }

        private void OnBtnClick(object sender, RoutedEventArgs e)
        {
            Hashtable ht = Hashtable.Synchronized(new Hashtable { { "Result", ChkDone.IsChecked == true } });
            LogHelper.WriteMsg(LogHelper.LogType.Operate, "testSensor", ht);
        }
    }
}
