/*
 * Runs a login window that lets the user switch between a personal and a business-organisation
 * login, shows a generated captcha image, and sends the phone number and password as a login
 * request. Switching the login type resets the save-password box and the captcha fields, then
 * draws a new captcha. A one-second timer counts `_mClock` down and closes the window when it
 * reaches zero. Any close while `IsLogged` is false exits the whole application, including closes
 * from Cancel or the timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using HostShare.UI.PopupWindow;
using Component.Share;
using MahApps.Metro;
using MahApps.Metro.Controls;
using Component.Share.Comm.WebService;
using Component.Share.Enums;
using Component.Share.Values;

namespace HostShare.Cloud
{
    /// <summary>
    /// WinLogin.xaml 的交互逻辑
    /// </summary>
    public partial class WinLogin
    {
        /// <summary>
        /// Read only when the window closes: if it is false, closing the window exits the
        /// application instead of just the window.
        /// </summary>
        public bool IsLogged;

        /// <summary>
        /// Counts timer ticks left before the session times out. The timer decrements it once per
        /// second and closes the window on the tick after it reaches zero.
        /// </summary>
        private int _mClock;

        private readonly DispatcherTimer _mTmrGetCode = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(1)
        };

        /// <summary>
        /// Filled through the out parameter of VerifyCode.CreateVerifyCode, so it always matches
        /// the captcha image shown most recently.
        /// </summary>
        private string _mValidCode;
        public WinLogin()
        {
            InitializeComponent();
            ThemeManager.AddAccent("AccentBlue", new Uri("pack://application:,,,/Resources/AccentBlue.xaml"));
            ThemeManager.AddAccent("AccentRed", new Uri("pack://application:,,,/Resources/AccentRed.xaml"));
            ThemeManager.AddAppTheme("BaseLight", new Uri("pack://application:,,,/Themes/BaseLight.xaml"));
            ThemeManager.AddAppTheme("BaseDark", new Uri("pack://application:,,,/Themes/BaseDark.xaml"));

            _mTmrGetCode.Tick += OnTimerGetCodeTick;
        }
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Cancel and timeout both go through Close, so both reach this check.
        /// </summary>
        private void WinLogin_OnClosing(object sender, CancelEventArgs e)
        {
            if (!IsLogged)
            {
                CmdManager.Exit();
            }
        }

        private void CreateValidCode()
        {
            // The code text and the image come from one call, which keeps _mValidCode and the
            // displayed picture in step.
            var imgCode = VerifyCode.CreateVerifyCode(out _mValidCode);
            Dispatcher.InvokeAsync(
                () =>
                {
                    var bitImg = new Bitmap(imgCode);
                    // Int32Rect.Empty converts the whole bitmap rather than a cropped region.
                    var img = Imaging.CreateBitmapSourceFromHBitmap(bitImg.GetHbitmap(), IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                    ImgCaptcha.Source = img;
                }
            );
        }

        private void CkPwd_OnClick(object sender, RoutedEventArgs e)
        {
            // A null IsChecked counts as unchecked. The choice is written to the user-info file on
            // every click, not only when the login succeeds.
            if (CkPwd.IsChecked ?? false)
            {
                CmdManager.ULogin.IsSavePwd = true;
            }
            else
            {
                CmdManager.ULogin.IsSavePwd = false;
            }
            DbManager.Db.SaveUserInfo(AppEnv.StrFileUserInfo);
        }

        private void ChangeLoginType()
        {
            // Any type other than LoginCorp switches to the business login. For example,
            // LoginPerson becomes LoginCorp with company type Manufacturer.
            if (CmdManager.ULogin.LoginType == ProtoBuffer.LoginType.LoginCorp)
            {
                CmdManager.ULogin.LoginType = ProtoBuffer.LoginType.LoginPerson;
                CmdManager.ULogin.LoginCompany = CmdManager.ECorpType.Person;
                TextName.Text = "未来创新者";
                BtnHandle.Content = "商业机构入口";
                TextImg.Text = "未来创新者";
                CkPwd.IsChecked = false;
                TextImgCaptcha.Text = "";
                ImgCaptcha.Source = null;

            }
            else
            {
                CmdManager.ULogin.LoginType = ProtoBuffer.LoginType.LoginCorp;
                CmdManager.ULogin.LoginCompany = CmdManager.ECorpType.Manufacturer;
                BtnHandle.Content = "个人用户入口";
                TextImg.Text = "商业机构--";
                TextName.Text = "制造商";
                CkPwd.IsChecked = false;
                TextImgCaptcha.Text = "";
                ImgCaptcha.Source = null;
            }
            // A fresh captcha is drawn after every switch because both branches clear the old
            // image and the typed text.
            CreateValidCode();
        }

        private void BtnHandle_OnClick(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn == null) return;
            ChangeLoginType();
        }

        private void BtnLogin_OnClick(object sender, RoutedEventArgs e)
        {
            // Whitespace-only input counts as empty, so a phone number of spaces stops here with a
            // prompt and no request is sent.
            if (string.IsNullOrWhiteSpace(TextPwd.Password) || string.IsNullOrWhiteSpace(TextPhone.Text))
            {
                Dispatcher.InvokeAsync(() =>
                    PromptBox.Show("手机号或密码不能为空", "提 示"));
                
                return;
            }
            // Sends the USER_LOGIN command with the phone number, password, current login type,
            // system GUID, OS info and company type chosen by ChangeLoginType.
            CommRequest.SendLogin(null, AppEnv.StrCommEntAddress, AppEnv.CommPort, "USER_LOGIN",
                TextPhone.Text, TextPwd.Password,
                CmdManager.ULogin.LoginType, CmdManager.ECOSInfo.SystemGuid, 0, AppEnv.SysInfo.OsInfo,
                CmdManager.ULogin.LoginCompany);
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnTimerGetCodeTick(object sender, EventArgs e)
        {
            // With _mClock at 3, the ticks leave 2, 1 and 0, and the fourth tick stops the timer,
            // shows the timeout prompt and closes the window.
            if (_mClock > 0)
            {
                _mClock--;
            }
            else
            {
                _mTmrGetCode.Stop();
                PromptBox.Show("超时未确认，会话已自动关闭！", "提 示");
                Close();
            }
        }

    }
}
