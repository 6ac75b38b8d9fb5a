/*
 * A wizard page that writes the cruise airspeed and the return-to-launch airspeed to the current
 * aircraft. Both number inputs start disabled. Init moves the EvTransactEnd subscription to GL.UAV
 * and loads the configured speeds from MisGen.MisCfg. Each button seeds the target register and
 * QBaseCounter from the current value, sets the new target and starts a write. When a transaction
 * ends, the inputs are re-enabled on the UI thread.
 */
using Component.UAV;
using HostShare;
using HostShare.Service;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GISView.Wizard
{
    public partial class FlightSpeedSettingMC : UserControl
    {
        private int _mRtlAir = 0;
        private UAVItem _mUavItem;
        public FlightSpeedSettingMC()
        {
            this.InitializeComponent();
            this.NumAirSpd.IsEnabled = false;
            this.NumRtlSpd.IsEnabled = false;

        }
        public void Init()
        {
            // Unsubscribing from the previous item stops handlers from piling up across repeated
            // Init calls and stops an old aircraft from updating this page.
            if (this._mUavItem != null)
                this._mUavItem.EvTransactEnd -= OnTransactEnd;
            this._mUavItem = GL.UAV;
            if (this._mUavItem != null)
                this._mUavItem.EvTransactEnd += OnTransactEnd;
            NumAirSpd.Value = MisGen.MisCfg.AirSpeed;
            NumRtlSpd.Value = MisGen.MisCfg.RtlAirSpeed;
        }

        private void OnBtnClick(object sender, RoutedEventArgs e)
        {
            try
            {

                if (sender == this.BtnAirSpd)
                {
                    // A chained assignment: the current dma_Q0 goes into dma_tar_Q0 and
                    // QBaseCounter before the target is overwritten below.
                    this._mUavItem.QBaseCounter = this._mUavItem.StatusLct.Dima.dma_tar_Q0 = this._mUavItem.StatusLct.Dima.dma_Q0;
                    // Fractions are dropped by the uint cast; for example, 12.7 becomes 12.
                    this._mUavItem.StatusLct.Dima.dma_tar_Q0 = (uint)Convert.ToDouble(this.NumAirSpd.Value);

                    this._mUavItem.StatusLct.Dima.WriteQ0UntilqExceptionTimeOut(ref StatusDefs.WriteQ0Var);

                }
                else if (sender == this.BtnRtlSpd)
                {
                    this._mUavItem.QBaseCounter = this._mUavItem.StatusLct.Dima.dma_tar_Q26 = this._mUavItem.StatusLct.Dima.dma_Q26;
                    this._mUavItem.StatusLct.Dima.dma_tar_Q26 = (uint)Convert.ToDouble(this.NumRtlSpd.Value);
                    this._mUavItem.StatusLct.Dima.WriteQ26UntilqExceptionTimeOut(ref StatusDefs.WriteQ26Var);
                }
            }

            catch (Exception ex)
            {
                // Failures, including a null _mUavItem when Init never ran or GL.UAV was null, are
                // only logged.
                LogHelper.WriteLog(ex.Message);
            }
        }

        /// <summary>
        /// BeginInvoke queues OnWriteField on the page's dispatcher, because it changes controls
        /// and the event need not arrive on the UI thread.
        /// </summary>
        private void OnTransactEnd(UAVItem sender, TransactBase trans) => Dispatcher.BeginInvoke((Action)(() => OnWriteField(trans)));

        public void SetValues()
        {
            NumAirSpd.Value = MisGen.MisCfg.AirSpeed;
            NumRtlSpd.Value = MisGen.MisCfg.RtlAirSpeed;
        }

        /// <summary>
        /// The inputs stay disabled until a later transaction ends with De equal to 0.
        /// </summary>
        public void UnchkToggleSwitch()
        {
            this.NumAirSpd.IsEnabled = false;
            this.NumRtlSpd.IsEnabled = false;
        }

        private void OnWriteField(TransactBase sender)
        {

            // Only a transaction whose De is 0 enables the inputs, and only while _mRtlAir is 0.
            if (sender.De == 0)
            {
                if (this._mRtlAir == 0)
                {
                    this.NumAirSpd.IsEnabled = true;
                    this.NumRtlSpd.IsEnabled = true;

                }
            }

        }
    }
}
