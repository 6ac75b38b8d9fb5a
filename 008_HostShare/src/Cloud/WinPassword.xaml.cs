/*
 * A draggable WPF login dialog that checks a typed image captcha and a numeric password, then
 * posts the phone number and password as JSON to the cloud endpoint. The reply code picks the
 * outcome. The codes -1 to -4 show a reason and close the window, 0 records the login and closes,
 * and any other text is shown while the window stays open. On load the window builds a
 * six-character code and puts focus in the password box. A countdown tick re-enables the captcha
 * button when it reaches zero.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using HostShare.Util;
using MahApps.Metro.Controls;
using NLog;

namespace HostShare.Cloud
{
    /// <summary>
    /// WinPassword.xaml 的交互逻辑
    /// </summary>
    public partial class WinPassword
    {
        public WinPassword()
        {
            InitializeComponent();

            #region 加入窗体拖动功能

            // The window can be dragged from any point that raises MouseMove while the left button
            // is held.
            MouseMove += (s, e) =>
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    DragMove();
                }
            };

            #endregion
        }

        public string Mobile
        {
            get => _mobile;
            set => _mobile = value;
        }


        /// <summary>
        /// Set through Mobile, either from outside or by OnMouseDown.
        /// </summary>
        private string _mobile;


        #region 口令生成相关

        private int _mClock; // 60秒倒计时器
        private DispatcherTimer _mTmrGetCode;

        private string _mValidCode; // 口令的6位md5码


        /**
         * 生成6位md5
         */

        private void CreateValidCode()
        {
            // Takes the MD5 text from uM.GetMd5Hash and keeps only its first six characters,
            // lower-cased. The result is held in _mValidCode.
            _mValidCode = (uM.GetMd5Hash(""));
            _mValidCode = _mValidCode.Substring(0, 6).ToLower();
        }

        #endregion

        #region Event

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // The hand cursor goes on the parent tab control, not on the element that raised the
            // event. Any other parent is ignored.
            var button = (sender as FrameworkElement)?.Parent as MetroAnimatedSingleRowTabControl;
            if (button != null)
            {
                button.Cursor = Cursors.Hand;
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            var button = (sender as FrameworkElement)?.Parent as MetroAnimatedSingleRowTabControl;
            if (button != null)
            {
                button.Cursor = Cursors.Arrow;
            }
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mobile is the DataContext text without its first eight characters. For example, a
            // 19-character string leaves its last 11.
            var newContent = (sender as MetroAnimatedSingleRowTabControl)?.DataContext;

            if (newContent != null)
                Mobile = newContent.ToString().Substring(8);
        }

        private void WinPassword_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The code is built before focus moves, so it exists once the user can type.
            CreateValidCode();
            TextPwd.Focus();
        }

        private void WinPassword_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void BtnCaptcha_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                #region 核对验证码

                // The two boxes are compared as exact, case-sensitive strings, so "aB3" and "ab3"
                // do not match.
                if (TextImgCaptcha.Text != TextCaptcha.Text)
                {
                    uClient.ShowMsg("图形验证码不一致.");
                    TextCaptcha.Focus();
                    return;
                }

                #endregion
            }
            catch (Exception ex)
            {
                LogHelper.Error(tu.c(), "BtnCaptcha", ex);

                uClient.ShowMsg(ex.Message);
                return;
            }

            // Focus moves to the password box only when the captcha matched.
            TextPwd.Focus();
        }

        /**
         * 确认注册
         */

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                #region 核对验证码

                // The captcha is checked again here because OK can be pressed without using the
                // captcha button.
                if (TextImgCaptcha.Text != TextCaptcha.Text)
                {
                    uClient.ShowMsg("图形验证码不一致.");
                    TextCaptcha.Focus();
                    return;
                }

                #endregion
            }
            catch (Exception ex)
            {
                LogHelper.Error(tu.c(), "BtnCaptcha", ex);

                uClient.ShowMsg(ex.Message);
                return;
            }

            #region 核对口令

            // If uS.yesNumberId rejects the password, the rule text is shown and no request is
            // sent.
            if (!uS.yesNumberId(TextPwd.Password))
            {
                uClient.ShowMsg("口令至少8位,且必须为数字的组合.");
                TextPwd.Focus();
                return;
            }

            #endregion

            #region 从服务器上取出口令,验证校核是否正确

            // Set only when the reply is null. A thrown exception shows its own "Post:" message
            // and leaves this flag false.
            var blsErr = false;

            {
                var parms = new
                {
                    Method = "RegLogin",
                    Mobile_x = TextPhone.Text,
                    Password_x = TextPwd.Password
                };
                var url = WebReqJson.Mzb + "/API/Cloud.ashx";

                var s = default(string);
                var rq = WebReqJson.CreateRq(url);
                // 2000 ms, so a slow server fails within about two seconds.
                rq.Timeout = 2000;
                rq.ContentType = "application/json;charset=utf-8"; //设置HTTP会话的类型

                try
                {
                    // The JSON body is fully written and the stream disposed before GetRsp reads
                    // the reply.
                    using (var reqStream = rq.GetRequestStream())
                    {
                        var postStr = Com.ToJson(parms);
                        var data = System.Text.Encoding.UTF8.GetBytes(postStr);
                        reqStream.Write(data, 0, data.Length);
                        reqStream.Close();
                    }

                    s = WebReqJson.GetRsp(rq);
                    if (s == null) blsErr = true;
                }
                catch (Exception ex)
                {
                    uClient.ShowMsg("Post:" + ex.Message);
                }


                if (blsErr) uClient.ShowMsg("请求异常或未连接.");

                // The click handler already runs on the UI thread, so Invoke runs this block
                // inline before the method returns.
                Dispatcher.Invoke(() =>
                {
                    switch (s)
                    {
                        case "-1":
                            uClient.ShowMsg("手机未注册.");
                            Close();
                            break;

                        case "-2":
                            uClient.ShowMsg("口令错误.");
                            Close();
                            break;

                        case "-3":
                            uClient.ShowMsg("费用不足.");
                            Close();
                            break;

                        case "-4":
                            uClient.ShowMsg("执行错误.");
                            Close();
                            break;

                        // Only a reply of "0" logs the login, calls TryCache and sends the offline
                        // notice.
                        case "0":
                            //保存数据
                            iTool.FrmMain.As.AddLog("登录", "执行", TextPhone.Text, "", "成功");


                            iTool.FrmMain.TryCache(9527);

                            try
                            {
                                // A failure here is only logged, so the success message and
                                // closing still happen.
                                iTool.doc.media.Loop("WeChat_login", "OffLine", "");
                            }
                            catch (Exception ex)
                            {
                                LogHelper.Error(tu.c(), "SetWeChatSender", ex);
                            }
                            uClient.ShowMsg("恭喜，登录成功.");
                            Close();
                            break;

                        // Unknown replies, including null after a failed request, are shown as
                        // they are and the window stays open.
                        default:
                            uClient.ShowMsg(s);
                            break;
                    }
                });
            }

            #endregion
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each tick takes one from _mClock and shows the new count on the button. At zero or below
        /// the timer stops and the button is enabled again.
        /// </summary>
        private void OnTimerGetCodeTick(object sender, EventArgs e)
        {
            _mClock--;
            if (_mClock <= 0)
            {
                _mTmrGetCode.Stop();
                BtnCaptcha.IsEnabled = true;
            }

            BtnCaptcha.Content = _mClock.ToString();
        }

        #endregion
    }
}
