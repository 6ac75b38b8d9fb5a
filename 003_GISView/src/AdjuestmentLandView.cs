/*
 * Wraps a UavAdjustmentLand so a WPF window can bind to it. It exposes six direction distances, a
 * pause flag and two commands. The constructor subscribes to the object's PauseLandChage and
 * DisChange events and re-raises PropertyChanged under the matching property names, so bindings
 * re-read the getters, which always query the object live. Cmd turns a direction name into a
 * SetJoy call, and PauseCmd toggles the pause. The pause command's CanExecute check also copies
 * the object's PauseStatus string into the pause flag.
 */
using HostShare.UAV;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace GISView
{
    /// <summary>
    /// 动态校准数据交互控制
    /// </summary>
    public class AdjuestmentLandView : INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// 数据交互对象
        /// </summary>
        private UavAdjustmentLand _muavAdjustmentLand = null;
        /// <summary>
        /// 发送命令类
        /// </summary>
        private readonly ButtonStrCmd mCmd;
        /// <summary>
        /// 暂停命令
        /// </summary>
        private readonly ButtonStrCmd isPauseCmd;
        /// <summary>
        /// 属性变化事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 暂停动态校准的值
        /// </summary>
        private bool isEnable = false;
        /// <summary>
        /// 获取或设置窗口使能
        /// </summary>
        public bool IsEnable
        {
            get
            {
                // Every null check in this class guards the same field, and that field is assigned
                // only in the constructor.
                if (_muavAdjustmentLand == null)
                    return false;
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// 获取窗口使能
        /// </summary>
        public bool AdEnable
        {
            get
            {
                if (_muavAdjustmentLand == null)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// 命令
        /// </summary>
        public ICommand Cmd
        {
            get { return mCmd; }
        }

        /// <summary>
        /// 暂停命令
        /// </summary>
        public ICommand PauseCmd
        {
            get { return isPauseCmd; }
        }

        /// <summary>
        /// 是否暂停(Yaw)
        /// </summary>
        public bool IsPauseLand
        {
            get
            {
                if (_muavAdjustmentLand == null)
                    return false;
                // This reads the object's IsPauseLand flag, not PauseStatus. The two are only
                // reconciled in VerificationData.
                return _muavAdjustmentLand.IsPauseLand;
            }

            set
            {
                // No notification is raised here; SentPauseCmd raises it after toggling, and
                // otherwise the object's PauseLandChage event does.
                _muavAdjustmentLand?.PauseLand(value);
            }
        }


        /// <summary>
        /// 获取+北调整值
        /// </summary>
        public float DisNorth { get { return _muavAdjustmentLand == null ? 0 : _muavAdjustmentLand.Distance(AdjustmentCtrlType.North); } }

        /// <summary>
        /// 获取+南调整值
        /// </summary>
        public float DisSouth { get { return _muavAdjustmentLand == null ? 0 : _muavAdjustmentLand.Distance(AdjustmentCtrlType.South); } }

        /// <summary>
        /// 获取+西调整值
        /// </summary>
        public float DisWest { get { return _muavAdjustmentLand == null ? 0 : _muavAdjustmentLand.Distance(AdjustmentCtrlType.West); } }

        /// <summary>
        /// 获取+东调整值
        /// </summary>
        public float DisEast { get { return _muavAdjustmentLand == null ? 0 : _muavAdjustmentLand.Distance(AdjustmentCtrlType.East); } }

        /// <summary>
        /// 获取+天调整值
        /// </summary>
        public float DisUp { get { return _muavAdjustmentLand == null ? 0 : _muavAdjustmentLand.Distance(AdjustmentCtrlType.Up); } }

        /// <summary>
        /// 获取+地调整值
        /// </summary>
        public float DisDown { get { return _muavAdjustmentLand == null ? 0 : _muavAdjustmentLand.Distance(AdjustmentCtrlType.Down); } }
        #endregion

        #region MPublic Methods
        public AdjuestmentLandView(UavAdjustmentLand uavAdjustmentLand)
        {
            // The argument must not be null, because the event subscriptions below dereference it
            // and would throw NullReferenceException before either command exists.
            _muavAdjustmentLand = uavAdjustmentLand;

            //注册消息事件
            _muavAdjustmentLand.PauseLandChage += _muavAdjustmentLand_PauseLandChage;
            // A single DisChange updates every direction, since its handler notifies all six Dis
            // properties.
            _muavAdjustmentLand.DisChange += _muavAdjustmentLand_DisChange;

            //命令类
            mCmd = new ButtonStrCmd(sentJoyCmd, VerificationCmd);
            //暂停命令
            isPauseCmd = new ButtonStrCmd(SentPauseCmd, VerificationData);
        }

        #endregion

        #region MPrivate Method
        /// <summary>
        /// The message text is ignored. Only IsPauseLand is re-read, and its value comes from
        /// the object's IsPauseLand rather than from msg.
        /// </summary>
        private void _muavAdjustmentLand_PauseLandChage(object sender, string msg)
        {
            // Passing null as the sender is accepted by WPF bindings, which match only on the
            // property name.
            this.PropertyChanged?.Invoke(null, new PropertyChangedEventArgs("IsPauseLand"));
        }

        private void _muavAdjustmentLand_DisChange(object sender, UavAdjustmentLand.DisValueArgs e)
        {
            // The event arguments are never read, because each getter recomputes its value from
            // Distance. If Up alone changed, all six bindings would still re-read, and the other
            // five would simply get unchanged values.
            this.PropertyChanged?.Invoke(null, new PropertyChangedEventArgs("DisNorth"));
            this.PropertyChanged?.Invoke(null, new PropertyChangedEventArgs("DisSouth"));
            this.PropertyChanged?.Invoke(null, new PropertyChangedEventArgs("DisWest"));
            this.PropertyChanged?.Invoke(null, new PropertyChangedEventArgs("DisEast"));
            this.PropertyChanged?.Invoke(null, new PropertyChangedEventArgs("DisUp"));
            this.PropertyChanged?.Invoke(null, new PropertyChangedEventArgs("DisDown"));
        }

        /// <summary>
        /// 验证动态校准发送
        /// </summary>
        /// <returns>是否满足条件</returns>
        private bool VerificationCmd()
        {
            // Joystick commands are enabled whenever the object exists, whatever its pause state.
            if (_muavAdjustmentLand == null)
                return false;
            return true;
        }

        /// <summary>
        /// 发送暂停命令
        /// </summary>
        private void SentPauseCmd(string obj)
        {
            // The flag is read, negated and written back through the setter. For example, if the
            // flag is false, this calls PauseLand(true). The explicit notification that follows
            // makes the bound toggle re-read the flag at once.
            IsPauseLand = !IsPauseLand;
            this.PropertyChanged?.Invoke(null, new PropertyChangedEventArgs("IsPauseLand"));
        }

        /// <summary>
        /// 验证暂停命令
        /// </summary>
        private bool VerificationData()
        {
            if (_muavAdjustmentLand == null)
                return false;
            // This runs each time WPF evaluates CanExecute for PauseCmd, and it aligns the flag
            // with the reported status. "TRUE" with the flag clear calls PauseLand(true), and
            // "FALSE" with the flag set calls PauseLand(false). The comparison is exact and
            // case-sensitive, so "true" matches neither branch.
            if ("TRUE" == this._muavAdjustmentLand.PauseStatus && this.IsPauseLand == false)
            {
                this.IsPauseLand = true;
                return true;
            }
            if ("FALSE" == this._muavAdjustmentLand.PauseStatus && this.IsPauseLand == true)
            {
                this.IsPauseLand = false;
                return true;
            }

            // Any other status, such as null, an unknown string or one that already agrees with
            // the flag, leaves the flag unchanged. Once the object exists, the command is enabled
            // in every branch.
            return true;
        }

        /// <summary>
        /// 发送摇杆命令
        /// </summary>
        private void sentJoyCmd(string para)
        {
            // The parameter names the direction, e.g. "North"; an unknown name sends nothing.
            if (System.Enum.TryParse(para, out AdjustmentCtrlType type))
                _muavAdjustmentLand.SetJoy(type);
        }
        #endregion
    }
}
