/*
 * Runs a registration dialog: a captcha image is fetched over REST on a background task while a
 * one-second DispatcherTimer counts the captcha button down before re-enabling it. Registration
 * checks that every field is filled and that the typed captcha equals _mValidCode, then posts the
 * user as JSON. The window closes with DialogResult true only when the server returns code "0".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using HostShare.Cloud.DataModel;
using MahApps.Metro.Controls;
using NLog;
using RestSharp;

namespace HostShare.Cloud
{
    /// <summary>
    /// WinRegister.xaml 的交互逻辑
    /// </summary>
    public partial class WinRegister : MetroWindow
    {
        #region # 定义变量

        /// <summary>
        /// Seconds left before the captcha button is re-enabled. The click handler sets it to 59
        /// and each timer tick lowers it by one.
        /// </summary>
        private int _mClock;
        private System.Windows.Threading.DispatcherTimer _mTmrGetCode;
        /// <summary>
        /// Compared with the typed captcha on register and cleared to an empty string after a
        /// successful registration.
        /// </summary>
        private string _mValidCode;

        #endregion

        #region # 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public WinRegister()
        {
            this.InitializeComponent();
            // DispatcherTimer ticks run on the UI thread, so OnTimerGetCodeTick can update
            // BtnCaptcha directly.
            _mTmrGetCode = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            _mTmrGetCode.Tick += OnTimerGetCodeTick;
        }

        #endregion

        #region # 生成验证码
        /// <summary>
        /// 生成验证码
        /// </summary>
        private void CreateValidCode()
        {
            // Runs on a background task, sends the phone number as a parameter and treats the
            // response body as image bytes.
            var rest = new RestClient(CloudConfig.RestUrl);
            var request = new RestRequest(CloudConfig.AuthCaptcha);
            request.AddParameter("phone", TextPhone.Text);
            var resp = rest.Execute(request);
            if (resp.StatusCode == System.Net.HttpStatusCode.OK)
            {
                using (Stream imgCode = new MemoryStream(resp.RawBytes))
                {
                    // Invoke is synchronous, so the stream is still open while the bitmap decodes.
                    // OnLoad reads it fully in EndInit, so disposing it afterwards is fine.
                    Dispatcher.Invoke(() =>
                    {
                        var bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.StreamSource = imgCode;
                        bitmap.EndInit();
                        ImgCaptcha.Source = bitmap;
                    });
                }
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    // On any non-OK status the image is replaced with a relative-URI fallback
                    // image.
                    ImgCaptcha.Source = new BitmapImage(new Uri("BadImage.png", UriKind.Relative));
                });
            }
        }

        #endregion

        #region = 光标样式设置 - OnMouseEnter(),OnMouseLeave()
        /// <summary>
        /// 光标设置-进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // OverrideCursor applies to the whole application until OnMouseLeave resets it.
            Mouse.OverrideCursor = Cursors.Hand;
        }

        /// <summary>
        /// 光标设置-离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// 窗口拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #endregion

        #region # 获取验证码 - BtnCaptcha_OnClick()
        /// <summary>
        /// 响应事件 - BtnCaptcha_OnClick()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCaptcha_OnClick(object sender, RoutedEventArgs e)
        {
            // Only the tick handler re-enables the button. Starting the timer before setting
            // _mClock is fine because no tick can run until this UI-thread handler returns.
            BtnCaptcha.IsEnabled = false;
            BtnCaptcha.Content = "59秒";
            _mTmrGetCode.Start();
            _mClock = 59;
            // Keeps the HTTP call off the UI thread; CreateValidCode marshals its result back
            // through Dispatcher.
            System.Threading.Tasks.Task.Factory.StartNew(CreateValidCode);
        }
        #endregion

        #region # 注册 - BtnRegister_OnClick()
        /// <summary>
        /// 注册 - BtnRegister_OnClick()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRegister_OnClick(object sender, RoutedEventArgs e)
        {
            var phone = TextPhone.Text;
            var name = TextName.Text;
            var pwd = TexPwd.Password;
            var company = TextCompany.Text;
            var auth = TextImgCaptcha.Text;

            // Any empty field stops registration before a network call.
            if (string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pwd) || string.IsNullOrEmpty(company) || string.IsNullOrEmpty(auth))
            {
                MessageBox.Show(@"注册信息输入不完整！");
                return;
            }

            //#. 验证注册码
            if (auth != _mValidCode)
            {
                MessageBox.Show(@"验证码输入错误！");
                return;
            }

            // Serialized with AddJsonBody as the registration request body.
            var user = new IUser
            {
                cmpName = company,
                userName = name,
                phone = phone,
                passwd = pwd
            };
            var req = new RestClient(CloudConfig.RestUrl);
            var request = new RestRequest(CloudConfig.UserReg);
            request.AddJsonBody(user);
            // Synchronous call on the UI thread, so the window does not respond until the server
            // answers.
            var resp = req.Execute(request);
            if (resp.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var json = resp.Content;
                // Expects a flat JSON object of string values, where code "0" means success.
                var res = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                if (res["code"] == "0")
                {
                    MessageBox.Show(@"注册成功！", @"注册提示", MessageBoxButton.OK);
                    _mValidCode = "";
                    // Setting DialogResult makes the caller's ShowDialog return true.
                    DialogResult = true;
                    Close();
                }
                else
                {
                    MessageBox.Show(@"注册失败！", @"注册提示", MessageBoxButton.OK);
                }
            }
            else
            {
                MessageBox.Show(resp.StatusDescription);
            }
        }
        #endregion

        #region # 取消 - BtnCancel_OnClick()

        /// <summary>
        /// BtnCancel_OnClick()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so a ShowDialog caller gets false.
            Close();
        }
        #endregion

        #region # 验证码计时 - OnTimerGetCodeTick()
        /// <summary>
        /// 计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimerGetCodeTick(object sender, EventArgs e)
        {
            // Starting from 59, ticks show "59秒" down to "1秒". The tick after _mClock reaches 0
            // restores the label, so the button re-enables about 60 seconds after the click.
            if (_mClock == 0)
            {
                BtnCaptcha.Content = "获得验证码";
                BtnCaptcha.IsEnabled = true;
                _mTmrGetCode.Stop();
            }
            else
            {
                BtnCaptcha.Content = _mClock + "秒";
                --_mClock;
            }
        }
        #endregion
    }
}
