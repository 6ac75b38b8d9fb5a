/*
 * Fills the list with the selected aircraft's actuator outputs, one "object.field = value" line
 * each, and arms or disarms that aircraft to start or stop its motors. Any other button logs the
 * check box as the testMotor result. Init empties the list and unticks the box.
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
    /// 电机启停检查 (multirotor): arms the selected aircraft to spin the motors up and disarms it
    /// to stop them; the actuator outputs read by the wizard show beside.
    /// </summary>
    public partial class ActuatorCheckMC : UserControl
    {
        public ActuatorCheckMC()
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
            // Start and stop return before anything is logged.
            if (sender == BtnStart || sender == BtnStop)
            {
                // Without a selected, connected aircraft the click does nothing.
                if (UAVAdmin.CurUav?.IsConnected != true)
                    return;
                if (sender == BtnStart)
                    UAVUtil.DoArm(UAVAdmin.CurUav);
                else
                    UAVUtil.DoDisArm(UAVAdmin.CurUav);
                return;
            }
            // Result is true only when the box is ticked; an unset box logs false.
            Hashtable ht = Hashtable.Synchronized(new Hashtable { { "Result", ChkDone.IsChecked == true } });
            LogHelper.WriteMsg(LogHelper.LogType.Operate, "testMotor", ht);
        }
    }
}
