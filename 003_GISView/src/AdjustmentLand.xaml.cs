/*
 * Hosts the landing-adjustment controls. The view model is created the first time the enable
 * toggle is checked, and it becomes the DataContext. The north button, the hover toggle and the
 * keyboard bindings are then wired to its commands. Closing the window unbinds the keys. The
 * public uavAdjustmentLand field must be set before the toggle is first checked, because the view
 * model's constructor dereferences it.
 */
using HostShare.UAV;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GISView
{
    /// <summary>
    /// AdjustmentLand.xaml 的交互逻辑
    /// </summary>
    public partial class AdjustmentLand : Window
    {
        /// <summary>
        /// 交互对象
        /// </summary>
        public UavAdjustmentLand uavAdjustmentLand = null;
        /// <summary>
        /// Created once and kept for the window's lifetime. Rechecking the toggle reuses it, even
        /// if uavAdjustmentLand has been replaced since.
        /// </summary>
        private AdjuestmentLandView adjuestmentLandView = null;
        //所有控件的绑定命令
        Dictionary<string, KeyBinding> KeyBindings = new Dictionary<string, KeyBinding>();
        /// <summary>
        /// The dictionary maps direction names to the XAML key bindings.
        /// </summary>
        public AdjustmentLand()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 交互命令
        /// </summary>
        private void AdjustmentLand_DoExecuteChange(string para)
        {
        }



        private void OnClosed(object sender, EventArgs e)
        {
            // This only detaches commands from the keys; the view model stays subscribed to the
            // object's events.
            SetKeyBidng(false);
        }

        /// <summary>
        /// 命令查询实时状态
        /// </summary>
        private void CmdIsPause(object sender, ExecutedRoutedEventArgs e)
        {
        }


        private void AdEnable_Checked(object sender, RoutedEventArgs e)
        {
            // With the toggle checked, bindings resolve through the view model, so DataContext and
            // the command wiring are set together.
            if (adjuestmentLandView == null)
                DataContext = adjuestmentLandView = new AdjuestmentLandView(uavAdjustmentLand);
            BtnNorth.Command = adjuestmentLandView.Cmd;
            // The string "North" is what sentJoyCmd parses back into AdjustmentCtrlType.North.
            BtnNorth.CommandParameter = nameof(AdjustmentCtrlType.North);
            TogBtnHover.Command = adjuestmentLandView.PauseCmd;
            SetKeyBidng(true);
        }


        private void SetKeyBidng(bool val)
        {
            // The dictionary is filled only on the first call. Later calls only rebind, so each
            // KeyBinding gets its parameter string just once per call.
            if (KeyBindings.Count == 0)
            {
                KeyBindings[nameof(AdjustmentCtrlType.North)] = keyW;
                KeyBindings[nameof(AdjustmentCtrlType.South)] = keyS;
                KeyBindings[nameof(AdjustmentCtrlType.West)] = keyA;
                KeyBindings[nameof(AdjustmentCtrlType.East)] = keyD;
                KeyBindings[nameof(AdjustmentCtrlType.Up)] = keyUp;
                KeyBindings[nameof(AdjustmentCtrlType.Down)] = keyDown;
                // Enter sends the name "Idle" through the same joystick command as the direction
                // keys.
                KeyBindings[nameof(AdjustmentCtrlType.Idle)] = keyEnter;
            }
            // Off (or before the view exists) every key is unbound; Space toggles the pause.
            foreach (var kb in KeyBindings)
            {
                // If val is true but the view model is not yet created, the null-conditional
                // leaves the key unbound instead of throwing.
                kb.Value.Command = val ? adjuestmentLandView?.Cmd : null;
                kb.Value.CommandParameter = kb.Key;
            }
            keySpace.Command = val ? adjuestmentLandView?.PauseCmd : null;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
