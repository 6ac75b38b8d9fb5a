/*
 * Replays a recorded flight telemetry file on the host's maps and on its current aircraft. Loading
 * a file builds a TlmProc, and its TlmAdmin holds the records and a cursor; the shared TlmTrace
 * reads from the same admin. Timer ticks, Prev/Next and slider drops move that cursor, then pass
 * the record to Render for the aircraft position and to ShowUavTrace for the drawn path, and
 * update _mCurStep to match. The CurState setter is the only writer of the control state and also
 * re-enables the buttons, so the handlers that change mode assign it after acting.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;
using Component.GIS;
using Component.GIS.RenderProperty;
using Component.TPLinkNS;
using Component.UObj;
using HostShare.UAV;
using MahApps.Metro.Controls;

namespace Replayer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        #region 常量

        /// <summary>
        /// Playback modes that drive which buttons are enabled; SetBtnEnable leaves the buttons
        /// unchanged for Init and UnDef.
        /// </summary>
        private enum CtrlState
        {
            Init,
            Open,
            Run,
            Pause,
            Stop,
            UnDef
        }

        #endregion

        #region 变量

        private TlmAdmin       _mTlmAdmin;
        private readonly TlmTrace        _mTlmTrace = new TlmTrace();
        /// <summary>
        /// Index of the record last shown, counted from 0; LoadFile sets it to -1 so the first
        /// forward step lands on 0.
        /// </summary>
        private int            _mCurStep;
        /// <summary>
        /// Requested ticks per second; the PlaySpeed getter reads values above 120 as 0.
        /// </summary>
        private int            _mPlaySpeed;
        /// <summary>
        /// Each tick advances the cursor and _mCurStep by this value plus one records.
        /// </summary>
        private int            _mSlowLevel;
        /// <summary>
        /// Time of day that elapsed times are measured from; set by LoadFile.
        /// </summary>
        private TimeSpan       _mDataSpan;
        /// <summary>
        /// Created on the first Play and kept afterwards; later Plays only change its interval.
        /// </summary>
        private DispatcherTimer _mPlayTmr;
        /// <summary>
        /// Replaced on every LoadFile, together with _mTlmAdmin, which it supplies.
        /// </summary>
        private TlmProc        _mTlmProc;
        private CtrlState      _mCtrlState;

        #endregion

        #region ctor

        public MainWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region 响应

        /// <summary>
        /// A null name only shows a warning and leaves the loaded file and state as they were.
        /// </summary>
        private void OnFileSelectEvent(string fileName)
        {
            if (null == fileName)
            {
                MessageBox.Show("无飞行遥测文件", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            ClearWhenStop();

            LoadFile(fileName);

            CurState = CtrlState.Open;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The trace shows on the host's maps while the window is open.
            GISAdmin.Adapters.ForEach(_mTlmTrace.Reg);
        }

        /// <summary>
        /// The timer is stopped before the trace leaves the adapters, so no late tick draws on a
        /// map that has dropped it.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            _mPlayTmr?.Stop();
            GISAdmin.Adapters.ForEach(_mTlmTrace.UnReg);
            Main.Uninit();
        }

        private void BtnOpen_OnClick(object sender, RoutedEventArgs e)
        {
            // The WinForms dialog is used; only an OK result passes a name on.
            var df = new System.Windows.Forms.OpenFileDialog();
            if (df.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                OnFileSelectEvent(df.FileName);
        }

        private void Btn_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender == BtnPlay)
            {
                // Starting from Open or Stop builds or retunes the timer; from Pause it only
                // re-enables it, so the interval stays as it was.
                if (_mCtrlState == CtrlState.Stop || _mCtrlState == CtrlState.Open)
                {
                    var ps = PlaySpeed;
                    // PlaySpeed gives 0 when no speed was chosen or the choice is above 120, and
                    // Play then refuses to start.
                    if (ps == 0)
                    {
                        MessageBox.Show("请先设置播放速度", "消息", MessageBoxButton.OK,
                            MessageBoxImage.Information);
                        return;
                    }

                    if (_mPlayTmr == null)
                    {
                        _mPlayTmr          = new DispatcherTimer();
                        _mPlayTmr.Tick     += OnPlayTmrTick;
                        // Interval is 1000 / speed ms, so speed 10 gives a tick every 100 ms.
                        _mPlayTmr.Interval = TimeSpan.FromMilliseconds(1000.0 / ps);
                    }
                    else
                    {
                        _mPlaySpeed          = ps;
                        _mPlayTmr.Interval = TimeSpan.FromMilliseconds(1000.0 / ps);
                    }
                    _mPlayTmr.Start();
                    InitUavValue();
                    // The old trace is cleared when playback starts; ticks redraw it from the
                    // records.
                    ClearWhenStop();
                }
                else if (_mCtrlState == CtrlState.Pause)
                {
                    if (_mPlayTmr != null) _mPlayTmr.IsEnabled = true;
                }

                CurState = CtrlState.Run;
            }
            else if (sender == BtnPause)
            {
                if (_mPlayTmr != null) _mPlayTmr.IsEnabled = false;
                CurState = CtrlState.Pause;
            }
            else if (sender == BtnStop)
            {
                if (_mPlayTmr != null) _mPlayTmr.IsEnabled = false;
                // Render(null) turns the aircraft's Replay flag off, and ShowUavTrace(default)
                // returns at once, so the aircraft returns to live data and no trace is drawn.
                Render(null);
                ShowUavTrace(default);
                ClearWhenStop();
                CurState = CtrlState.Stop;
            }
            else if (sender == BtnPrev)
            {
                if (null == _mTlmAdmin) return;
                // The admin's cursor moves back one record; a null result leaves _mCurStep
                // unchanged, but the label still refreshes.
                var rcd = _mTlmAdmin.StepTlm(StdTlmDef.UavDataDef, -1);
                if (null != rcd)
                {
                    Render(rcd);
                    ShowUavTrace(rcd.Utc);
                    _mCurStep--;
                }

                ChangeLab();
                if (_mCurStep == 0) BtnPrev.IsEnabled = false;
                BtnNext.IsEnabled = true;
            }
            else if (sender == BtnNext)
            {
                if (null == _mTlmAdmin) return;
                var rcd = _mTlmAdmin.StepTlm(StdTlmDef.UavDataDef, 1);
                if (null != rcd)
                {
                    Render(rcd);
                    ShowUavTrace(rcd.Utc);
                    _mCurStep++;
                }
                ChangeLab();

                // With 5 records, reaching step 4 disables Next.
                if (_mCurStep == _mTlmAdmin.MaxCount - 1) 
                    BtnNext.IsEnabled = false;
                BtnPrev.IsEnabled = true;
            }
        }

        /// <summary>
        /// Steps one record forward and shows it but, unlike Next, leaves _mCurStep and the buttons
        /// unchanged.
        /// </summary>
        private void OnUavChanged(string name)
        {
            if (null == _mTlmAdmin) return;
            var rcd = _mTlmAdmin.StepTlm(StdTlmDef.UavDataDef, 1);
            if (null != rcd)
            {
                Render(rcd);
                ShowUavTrace(rcd.Utc);
            }
        }

        private void OnPlayTmrTick(object sender, EventArgs e)
        {
            // A null record, as at the end of the data, skips drawing, but _mCurStep still
            // advances, so the end check below still stops the timer.
            var rcd = _mTlmAdmin.NextTlm(StdTlmDef.UavDataDef, _mSlowLevel + 1);
            if (null != rcd)
            {
                Render(rcd);
                ShowUavTrace(rcd.Utc);
                // Elapsed time is the record's time of day less the exit time of day in _mDataSpan;
                // a record at 08:00:05 after an exit at 08:00:00 gives "5.00".
                _mTlmProc.CurTime = (rcd.Utc.TimeOfDay - _mDataSpan).TotalSeconds.ToString("F2");
            }

            _mCurStep += (_mSlowLevel + 1);
            ChangeLab();

            // With MaxCount 100 and one record per tick from -1, the 100th tick brings _mCurStep
            // to 99 and stops the timer.
            if (_mCurStep >= _mTlmAdmin.MaxCount - 1)
            {
                _mPlayTmr.Stop();
                BtnNext.IsEnabled = false;
                CurState = CtrlState.Stop;
            }
            BtnPrev.IsEnabled = true;
        }

        #endregion

        #region 成员

        private void Render(TlmRcrd rcrd)
        {
            // The record is shown through the host's current aircraft, which replays while a record is shown.
            var uav = UAVAdmin.CurUav;
            // Without a current aircraft nothing is shown, though callers still draw the trace.
            if (uav == null) return;
            var replay = uav.Property<bool>("Replay");
            // The flag is written only when it differs, so repeated records cause no repeated
            // Replay changes.
            if (replay.Value != (rcrd != null)) replay.Value = rcrd != null;
            if (rcrd?.Value is AbsPos pos) uav.Property<AbsPos>("Pos").Value = pos;
        }

        private void LoadFile(string fn)
        {
            // The parsers for each standard telemetry type are registered before the file is read;
            // registering again on a later load replaces the same parser.
            StdTlmDef.AddTlmDef(LinkDef.TlmType.EStd0, StdTlm0.Parse);
            StdTlmDef.AddTlmDef(LinkDef.TlmType.EStd1, StdTlm1.Parse);
            StdTlmDef.AddTlmDef(LinkDef.TlmType.EStd2, StdTlm2.Parse);
            StdTlmDef.AddTlmDef(LinkDef.TlmType.EStd3, StdTlm3.Parse);
            StdTlmDef.AddTlmDef(LinkDef.TlmType.EStd4, StdTlm4.Parse);
            // A new TlmProc per file means the previous admin and its cursor are dropped, and the
            // trace is pointed at the new admin before loading.
            _mTlmProc = new TlmProc();

            _mTlmAdmin = _mTlmProc.TlmAdmin;
            _mTlmTrace.TlmAdmin = _mTlmAdmin;
            _mTlmAdmin.LoadFile(fn);

            BtnPrev.IsEnabled = false;
            BtnStop.IsEnabled = false;

            ClearWhenStop();

            // 设置出舱时刻
            var out_cmd = _mTlmAdmin.QueryTlm(StdTlmDef.UavCmdDef, 0);
            // The exit time comes from a field of the first command record; for example, a value
            // reading 08:00:00 makes later elapsed times count from 8 h.
            if(null != out_cmd)
                _mDataSpan = DateTime.Parse(((Tlm0SLWorkStatus) out_cmd.Value)["UAV出舱时间"]).TimeOfDay;
            else
                _mDataSpan = TimeSpan.Zero;     //  若不设置出舱时间，DataSpan 为 0
                
            Slider.Width       = 300;
            Slider.Minimum     = 0;
            // One slider position per record, so slider value and _mCurStep share the range 0 to
            // MaxCount - 1.
            Slider.Maximum     = _mTlmAdmin.MaxCount - 1;
            Slider.Value       = 0;

            // These handlers are added again on each call to LoadFile; a repeated drag handler finds
            // the step already taken (offset 0) and shows the same record again.
            Slider.AddHandler(Thumb.DragStartedEvent, new DragStartedEventHandler(Slider_OnDragStarted));
            Slider.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(Slider_OnDragCompleted));
            Slider.ValueChanged  += Slider_OnValueChanged;

            // The admin's cursor stands before the first record until a step is taken.
            _mCurStep = -1;


            CurState = CtrlState.Open;
        }

        [SuppressMessage("ReSharper", "SwitchStatementMissingSomeCases")]
        private void SetBtnEnable(CtrlState s)
        {
            switch (s)
            {
                case CtrlState.Open:
                {
                    // 可播放，停止
                    var al = _mTlmAdmin.MaxCount;
                    // No current record means no step has been taken yet, so Prev stays off;
                    // otherwise Prev is on only past the first record.
                    if (_mTlmAdmin.CurrentTlm == null)
                    {
                        if (al > 1)
                        {
                            BtnPrev.IsEnabled = false;
                        }
                    }
                    else
                    {
                        if (_mCurStep > 0)
                        {
                            BtnPrev.IsEnabled = true;
                        }
                        else
                        {
                            BtnPrev.IsEnabled = false;
                        }
                    }

                    BtnPlay.IsEnabled  = true;
                    BtnPause.IsEnabled = false;
                    BtnStop.IsEnabled  = false;
                    // A file with a single record leaves Next as it was.
                    if (al > 1) BtnNext.IsEnabled = true;
                    break;
                }
                // Stop and Next keep their earlier states while running.
                case CtrlState.Run:
                {
                    // 可暂停，可 以倍速查看，可快进或倒退以倍速查看， 不能停止
                    BtnPlay.IsEnabled  = false;
                    BtnPause.IsEnabled = true;
                    break;
                }
                case CtrlState.Pause:
                {
                    // 可暂停，可 以倍速查看，可快进或倒退以倍速查看，可停止
                    BtnPlay.IsEnabled  = true;
                    BtnPause.IsEnabled = false;
                    BtnStop.IsEnabled  = true;
                    break;
                }
                case CtrlState.Stop:
                {
                    // 可播放，可以倍速查看，可快进或倒退以倍速查看， 停止
                    BtnPlay.IsEnabled  = true;
                    BtnPause.IsEnabled = false;
                    BtnStop.IsEnabled  = false;
                    BtnNext.IsEnabled  = false;
                    break;
                }
                default:
                    break;
            }
        }

        private CtrlState CurState
        {
            set
            {
                _mCtrlState = value;
                SetBtnEnable(value);
            }
        }

        private void ShowUavTrace(DateTime lastTime)
        {
            // DateTime.MinValue, which is also default, means there is nothing to draw.
            if (DateTime.Equals(lastTime, DateTime.MinValue))
            {
                return;
            }

            // The mark style is chosen by the aircraft type read from the first status record,
            // through the collection named after that type.
            var type           = (UAVTYPE) _mTlmAdmin.FirstStatus()["无人机型"];
            var collection     = _mTlmTrace.MarkAdmin.Collection(type.ToString());
            var markType       = collection.Etc["Style"] as Component.GIS.RenderProperty.Style;

            // The trace is drawn from the first record up to this record's time.
            _mTlmTrace.PaintTlmTrace(DateTime.MinValue, lastTime, markType);
        }

        private int PlaySpeed
        {
            get
            {
                var ps = _mPlaySpeed;
                // For example, 150 reads as 0, which Play treats as no speed set.
                if (ps > 120) ps = 0;

                return ps;
            }

            set
            {
                _mPlaySpeed = value;
            }
        }

        private void ClearWhenStop()
        {
            _mTlmTrace.Clear();
        }

        private static void InitUavValue()
        {
        }

        private void ChangeLab()
        {
            // CurTime holds the elapsed seconds set by the last tick or slider drop.
            LabStatus.Content = "当前序列:" + _mCurStep + ",时间：" +_mTlmProc.CurTime;
        }

        #endregion

        #region 事件

        private void Slider_OnDragStarted(object sender, DragStartedEventArgs e)
        {
            // Dragging pauses playback; Open lets Play restart the timer afterwards, and that
            // restart clears the trace.
            _mPlayTmr?.Stop();

            CurState = CtrlState.Open;
        }

        private void Slider_OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // The cursor moves by the gap between drop position and current step: from step 3 to
            // slider value 10 is a step of 7.
            var rcd = _mTlmAdmin.StepTlm(StdTlmDef.UavDataDef, (int) Slider.Value - _mCurStep);
            if (null != rcd)
            {
                Render(rcd);
                ShowUavTrace(rcd.Utc);
                _mCurStep = (int) Slider.Value;
                _mTlmProc.CurTime = (rcd.Utc.TimeOfDay - _mDataSpan).TotalSeconds.ToString("F2");
                if (_mCurStep == 0) BtnPrev.IsEnabled = false;
                else BtnPrev.IsEnabled = true;
                // Next is disabled only at the last record, and CurState below then applies the
                // Open button rules.
                if (_mCurStep == _mTlmAdmin.MaxCount - 1) BtnNext.IsEnabled = false;
                else BtnNext.IsEnabled = true;
            }

            CurState = CtrlState.Open;
            ChangeLab();
        }

        private void CbxSpeed_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The chosen item is read as an int; it takes effect at the next Play from Open or
            // Stop, not during a run.
            PlaySpeed = (int) CbxSpeed.SelectedItem;
        }

        private void Slider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // A click on the track or a key moves the slider without a drag; the replay jumps as
            // a drag would. The value of the current step asks for no jump.
            if (null == _mTlmAdmin || (int) Slider.Value == _mCurStep) return;
            // Both drag handlers are called with null arguments, which they do not read.
            Slider_OnDragStarted(sender, null);
            Slider_OnDragCompleted(sender, null);
        }

        #endregion

    }
}
