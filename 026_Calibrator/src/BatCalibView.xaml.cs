/*
 * Calibrates the raw-to-real voltage conversion of one battery channel at a time. On each load,
 * Read fills the controls through LoadStatusOfCbo and LoadStatusOfNum. The user picks a channel in
 * CboBatNo. BtnCali pulls that channel's present raw reading from the BatSettingsView sibling in
 * the window's Status panel and proposes a real voltage. BtnGet sends scale, raw and real voltage
 * through Cmd and keeps the scale and raw value in fields. When that transaction ends
 * successfully, OnTransactEnd turns those fields into a rate and an offset for the channel, saves
 * all twelve channels' coefficients, and requests a fresh sampling for the configured product.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Component.Share;
using Component.UAV;
using HostShare.UAV.Usr;
using MahApps.Metro.Controls;

namespace Calibrator
{
    /// <summary>
    /// BatCalibView.xaml 的交互逻辑
    /// </summary>
    public partial class BatCalibView
    {
        /// <summary>
        /// The subscription is tied to Loaded and Unloaded rather than to construction, so each
        /// load adds OnTransactEnd once and each unload removes it. Read also runs on every load,
        /// so the controls are rebuilt each time the view is shown again, not just the first time.
        /// </summary>
        public BatCalibView()
        {
            InitializeComponent();
            // Only a shown view answers the board's replies.
            Loaded += (s, e) =>
            {
                // Subscribing before Read means any transaction that ends after the view is loaded
                // reaches OnTransactEnd, including replies to requests sent from this view.
                Cmd.TransactEnd += OnTransactEnd;
                // The view passes itself as the fallback target; Read swaps in the BatSettingsView
                // sibling when the Status panel holds one.
                Read(this);
            };
            Unloaded += (s, e) => Cmd.TransactEnd -= OnTransactEnd;
        }

        #region private data

        /// <summary>
        /// Scale copied from NumScale at the moment the calibration data is sent. On the reply it
        /// becomes the numerator of RateCoef1, so edits to NumScale after sending do not change the
        /// coefficient that gets saved.
        /// </summary>
        private ushort _mScale;

        #endregion

        #region private data

        /// <summary>
        /// Raw voltage copied from NumCurVolt at send time. On the reply it is multiplied by the
        /// new RateCoef1 and subtracted from the real voltage to give LowerCoef0.
        /// </summary>
        private ushort _mVolt;

        #endregion

        #region private data

        private int _mBatNo;

        #endregion

        #region private method

        /// <summary>
        /// Locks the whole view first, and unlocks it only when Cmd reports success and the
        /// battery-number combo loads. A failed status or a failed combo load therefore leaves
        /// every input disabled until the next successful transaction. The ctr parameter is the
        /// target given to LoadStatusOfNum for NumScaleN. It is replaced by the BatSettingsView
        /// found in the Status panel and keeps the caller's control when no child has that name.
        /// </summary>
        private void Read(UserControl ctr)
        {
            // Disabling happens before the status check so that the view never shows controls
            // enabled while their values are still stale.
            CboBatNo.IsEnabled = false;
            NumScale.IsEnabled = false;
            NumCurVolt.IsEnabled = false;
            NumRealVolt.IsEnabled = false;
            NumScaleN.IsEnabled = false;
            BtnGet.IsEnabled = false;
            BtnCali.IsEnabled = false;
            if (Cmd.Status == Status.Success)
            {
                // Scans every child and keeps the last one named BatSettingsView. The window must
                // contain a Panel named Status, and each child must be a UserControl, because the
                // cast result is dereferenced without a check.
                foreach (var child in ((Panel)Window.GetWindow(this)!.FindName("Status")).Children)
                {
                    if ((child as UserControl)!.Name == "BatSettingsView")
                    {
                        ctr = (child as UserControl)!;
                    }
                }

                // The combo result gates everything else: the numeric boxes are loaded and both
                // buttons are enabled only when LoadStatusOfCbo reports true.
                if (LoadStatusOfCbo.Execute(CboBatNo, new BatteryNo()))
                {
                    CboBatNo.IsEnabled = true;
                    LoadStatusOfNum.Execute(NumScale, new Scale());
                    LoadStatusOfNum.Execute(NumCurVolt, new CurrentVoltage());
                    LoadStatusOfNum.Execute(NumRealVolt, new RealVoltage());
                    // Unlike the other three boxes, NumScaleN is loaded together with ctr, which
                    // ties its state to the BatSettingsView found above when one exists.
                    LoadStatusOfNum.Execute(NumScaleN, ctr, new ScaleNum());
                    BtnGet.IsEnabled = true;
                    BtnCali.IsEnabled = true;
                }
            }
        }

        #endregion

        #region transaction event

        /// <summary>
        /// Called for every transaction Cmd completes while the view is loaded, whichever request
        /// it answers. All control access goes through Dispatcher.Invoke, which runs the lambda on
        /// the view's UI thread and returns once the lambda has run. Nothing happens unless
        /// Cmd.Status is Success. After a failed transaction, the inputs disabled by Read or by
        /// OnBtnGet_Click therefore stay disabled.
        /// </summary>
        private void OnTransactEnd(TransactBase sender)
        {
            if (Cmd.Status == Status.Success)
            {
                Dispatcher.Invoke(() =>
                    {
                        ((UIElement)Window.GetWindow(this)!.FindName("State")).IsEnabled = true;
                        CboBatNo.IsEnabled = true;
                        NumScale.IsEnabled = true;
                        NumCurVolt.IsEnabled = true;
                        NumRealVolt.IsEnabled = true;
                        NumScaleN.IsEnabled = true;
                        BtnGet.IsEnabled = true;
                        BtnCali.IsEnabled = true;
                        // Every successful reply re-enables the window's State element and all
                        // inputs before the type switch. The switch only adds work for the two
                        // reply types this view handles.
                        switch (sender)
                        {
                            // A PkgBatDataEx reply also disables the window's Operation element;
                            // no code in this view enables it again.
                            case PkgBatDataEx:
                            {
                                ((UIElement)Window.GetWindow(this)!.FindName("Operation")).IsEnabled = false;
                                break;
                            }
                            // A PkgBatDataCalibration reply answers the request sent by
                            // OnBtnGet_Click. So _mScale and _mVolt still hold the values sent
                            // with it, while NumRealVolt and NumScaleN are read as they stand now.
                            case PkgBatDataCalibration:
                            {
                                // The channel id is read from the combo again at reply time. A
                                // value that is not an int skips the coefficient update, the save
                                // and the follow-up request.
                                if (GetControlProperty.Execute(CboBatNo!, CboBatNo.SelectedValue) is int id)
                                {
                                    // Ids outside 0 to 11 match no case, change no coefficient,
                                    // and still reach the save below.
                                    switch (id)
                                    {
                                        case 0:
                                            // The lock serialises these two writes with other code
                                            // that locks the same config entry. LowerCoef0 must be
                                            // computed after RateCoef1, because it reads the rate
                                            // just written.
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol0])
                                            {
                                                // RateCoef1 is the scale divided by ten to the power
                                                // of NumScaleN. Example: a scale of 5000 with
                                                // NumScaleN 4 gives 5000 / 10^4 = 0.5, and NumScaleN
                                                // 0 leaves 5000. The int cast drops any fraction of
                                                // NumScaleN.
                                                ConfigPath.Config[(ushort)EChannel.Vol0].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                // LowerCoef0 is the real voltage minus raw times
                                                // RateCoef1. Example: real 1234, raw 2468 and rate 0.5
                                                // give 1234 - 1234 = 0. The int cast drops
                                                // any fraction of NumRealVolt.
                                                ConfigPath.Config[(ushort)EChannel.Vol0].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol0].RateCoef1);
                                            }

                                            break;
                                        // Cases 1 to 11 repeat the channel 0 arithmetic on their
                                        // own config entry, so a change to the formula has to be
                                        // made in every case.
                                        case 1:
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol1])
                                            {
                                                ConfigPath.Config[(ushort)EChannel.Vol1].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                ConfigPath.Config[(ushort)EChannel.Vol1].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol1].RateCoef1);
                                            }

                                            break;
                                        case 2:
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol2])
                                            {
                                                ConfigPath.Config[(ushort)EChannel.Vol2].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                ConfigPath.Config[(ushort)EChannel.Vol2].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol2].RateCoef1);
                                            }

                                            break;
                                        case 3:
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol3])
                                            {
                                                ConfigPath.Config[(ushort)EChannel.Vol3].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                ConfigPath.Config[(ushort)EChannel.Vol3].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol3].RateCoef1);
                                            }

                                            break;
                                        case 4:
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol4])
                                            {
                                                ConfigPath.Config[(ushort)EChannel.Vol4].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                ConfigPath.Config[(ushort)EChannel.Vol4].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol4].RateCoef1);
                                            }

                                            break;
                                        case 5:
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol5])
                                            {
                                                ConfigPath.Config[(ushort)EChannel.Vol5].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                ConfigPath.Config[(ushort)EChannel.Vol5].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol5].RateCoef1);
                                            }

                                            break;
                                        case 6:
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol6])
                                            {
                                                ConfigPath.Config[(ushort)EChannel.Vol6].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                ConfigPath.Config[(ushort)EChannel.Vol6].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol6].RateCoef1);
                                            }

                                            break;
                                        case 7:
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol7])
                                            {
                                                ConfigPath.Config[(ushort)EChannel.Vol7].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                ConfigPath.Config[(ushort)EChannel.Vol7].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol7].RateCoef1);
                                            }

                                            break;
                                        case 8:
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol8])
                                            {
                                                ConfigPath.Config[(ushort)EChannel.Vol8].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                ConfigPath.Config[(ushort)EChannel.Vol8].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol8].RateCoef1);
                                            }

                                            break;
                                        case 9:
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol9])
                                            {
                                                ConfigPath.Config[(ushort)EChannel.Vol9].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                ConfigPath.Config[(ushort)EChannel.Vol9].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol9].RateCoef1);
                                            }

                                            break;
                                        case 10:
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol10])
                                            {
                                                ConfigPath.Config[(ushort)EChannel.Vol10].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                ConfigPath.Config[(ushort)EChannel.Vol10].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol10].RateCoef1);
                                            }

                                            break;
                                        case 11:
                                            lock (ConfigPath.Config[(ushort)EChannel.Vol11])
                                            {
                                                ConfigPath.Config[(ushort)EChannel.Vol11].RateCoef1 =
                                                    _mScale / Math.Pow(10, (int)NumScaleN.Value);
                                                ConfigPath.Config[(ushort)EChannel.Vol11].LowerCoef0 =
                                                    (float)((int)NumRealVolt.Value - _mVolt * ConfigPath.Config[(ushort)EChannel.Vol11].RateCoef1);
                                            }

                                            break;
                                    }

                                    // Writes the rate and offset of all twelve channels, not only
                                    // the one just changed, as two arrays in channel order 0 to
                                    // 11. The call is not awaited here.
                                    ConfigPath.Save(new
                                    {
                                        RateCoef1 = new[]
                                        {
                                            ConfigPath.Config[(ushort)EChannel.Vol0].RateCoef1,
                                            ConfigPath.Config[(ushort)EChannel.Vol1].RateCoef1,
                                            ConfigPath.Config[(ushort)EChannel.Vol2].RateCoef1,
                                            ConfigPath.Config[(ushort)EChannel.Vol3].RateCoef1,
                                            ConfigPath.Config[(ushort)EChannel.Vol4].RateCoef1,
                                            ConfigPath.Config[(ushort)EChannel.Vol5].RateCoef1,
                                            ConfigPath.Config[(ushort)EChannel.Vol6].RateCoef1,
                                            ConfigPath.Config[(ushort)EChannel.Vol7].RateCoef1,
                                            ConfigPath.Config[(ushort)EChannel.Vol8].RateCoef1,
                                            ConfigPath.Config[(ushort)EChannel.Vol9].RateCoef1,
                                            ConfigPath.Config[(ushort)EChannel.Vol10].RateCoef1,
                                            ConfigPath.Config[(ushort)EChannel.Vol11].RateCoef1
                                        },
                                        LowerCoef0 = new[]
                                        {
                                            ConfigPath.Config[(ushort)EChannel.Vol0].LowerCoef0,
                                            ConfigPath.Config[(ushort)EChannel.Vol1].LowerCoef0,
                                            ConfigPath.Config[(ushort)EChannel.Vol2].LowerCoef0,
                                            ConfigPath.Config[(ushort)EChannel.Vol3].LowerCoef0,
                                            ConfigPath.Config[(ushort)EChannel.Vol4].LowerCoef0,
                                            ConfigPath.Config[(ushort)EChannel.Vol5].LowerCoef0,
                                            ConfigPath.Config[(ushort)EChannel.Vol6].LowerCoef0,
                                            ConfigPath.Config[(ushort)EChannel.Vol7].LowerCoef0,
                                            ConfigPath.Config[(ushort)EChannel.Vol8].LowerCoef0,
                                            ConfigPath.Config[(ushort)EChannel.Vol9].LowerCoef0,
                                            ConfigPath.Config[(ushort)EChannel.Vol10].LowerCoef0,
                                            ConfigPath.Config[(ushort)EChannel.Vol11].LowerCoef0,
                                        },
                                    });

                                    // The sampling request starts the next transaction for the
                                    // configured product; for a product other than Ven or Aln, no
                                    // request is sent.
                                    if (ConfigPath.Config.Product == ProductType.Ven)
                                        Cmd.Trans(new PkgVenBatCalibrationSampling());
                                    else if (ConfigPath.Config.Product == ProductType.Aln)
                                        Cmd.Trans(new PkgAlnBatCalibrationSampling());
                                }

                                break;
                            }
                        }
                    }
                );
            }
        }

        #endregion

        #region event

        /// <summary>
        /// Fills in the raw and proposed real voltage for the selected channel from the
        /// BatSettingsView sibling, without starting any transaction. When no BatSettingsView
        /// exists, neither box changes. When the selected value matches no id from 0 to 11, curVolt
        /// stays 0, so both boxes are set to 0.
        /// </summary>
        private void OnBtnCali_Click(object sender, RoutedEventArgs e)
        {
            if (Cmd.Enable && Cmd.Status == Status.Success)
            {
                ushort curVolt = 0;
                UserControl? ctr = null;
                foreach (var child in ((Panel)Window.GetWindow(this)!.FindName("Status")).Children)
                {
                    if ((child as UserControl)!.Name == "BatSettingsView")
                    {
                        ctr = (child as UserControl)!;
                    }
                }

                if (ctr != null)
                {
                    // The returned object is matched against int constants, so only a boxed int
                    // from 0 to 11 selects a case.
                    switch (GetControlProperty.Execute(CboBatNo!, CboBatNo.SelectedValue, useInvoke: false))
                    {
                        case 0:
                            // Channel n reads the property CurVol<n>. The unboxing cast needs that
                            // property to hold exactly a boxed ushort: another numeric type throws
                            // InvalidCastException, and null throws NullReferenceException.
                            curVolt = (ushort)GetControlProperty.Execute("CurVol0", ctr)!;
                            break;
                        case 1:
                            curVolt = (ushort)GetControlProperty.Execute("CurVol1", ctr)!;
                            break;
                        case 2:
                            curVolt = (ushort)GetControlProperty.Execute("CurVol2", ctr)!;
                            break;
                        case 3:
                            curVolt = (ushort)GetControlProperty.Execute("CurVol3", ctr)!;
                            break;
                        case 4:
                            curVolt = (ushort)GetControlProperty.Execute("CurVol4", ctr)!;
                            break;
                        case 5:
                            curVolt = (ushort)GetControlProperty.Execute("CurVol5", ctr)!;
                            break;
                        case 6:
                            curVolt = (ushort)GetControlProperty.Execute("CurVol6", ctr)!;
                            break;
                        case 7:
                            curVolt = (ushort)GetControlProperty.Execute("CurVol7", ctr)!;
                            break;
                        case 8:
                            curVolt = (ushort)GetControlProperty.Execute("CurVol8", ctr)!;
                            break;
                        case 9:
                            curVolt = (ushort)GetControlProperty.Execute("CurVol9", ctr)!;
                            break;
                        case 10:
                            curVolt = (ushort)GetControlProperty.Execute("CurVol10", ctr)!;
                            break;
                        case 11:
                            curVolt = (ushort)GetControlProperty.Execute("CurVol11", ctr)!;
                            break;
                    }

                    // The raw reading is shown first because OnBtnGet_Click later copies
                    // NumCurVolt into _mVolt.
                    NumCurVolt.Value = curVolt;
                    // The proposed real voltage is NumScale times raw over 10000, rounded to a
                    // whole number. Example: a scale of 5000 and a raw value of 2468 give 5000 ×
                    // 2468 / 10000 = 1234. Math.Round's default rounds halves to even, so 1234.5
                    // becomes 1234.
                    NumRealVolt.Value = (int)System.Math.Round((double)NumScale.Value * curVolt / 10000, 0);
                }
            }
        }

        /// <summary>
        /// Sends the calibration data for the selected channel and records the values OnTransactEnd
        /// will use. BtnCali is disabled here and comes back only after a later successful
        /// transaction or a reload, so the raw value cannot be re-read while the request is
        /// pending. For a product other than Ven or Aln, nothing is sent, but the fields are still
        /// updated and BtnCali still disabled.
        /// </summary>
        private void OnBtnGet_Click(object sender, RoutedEventArgs e)
        {
            if (Cmd.Enable && Cmd.Status == Status.Success)
            {
                BtnCali.IsEnabled = false;
                // Both casts drop any fraction of the box values. They must be stored before the
                // send, because the reply handler reads these fields rather than the boxes.
                _mScale = (ushort)NumScale.Value!;
                _mVolt = (ushort)NumCurVolt.Value!;
                // Ven takes ids 0–11 and Aln 0–15; an unmatched id sends a BatteryNo with no
                // channel set. SelectedValue must be a boxed int.
                if (ConfigPath.Config.Product == ProductType.Ven)
                    Cmd.Trans(new PkgVenBatCalibrationData
                    {
                        BatteryNo = ((id: (int)CboBatNo.SelectedValue!, name: CboBatNo.Text) switch
                        {
                            (0, _) => new BatteryNo
                            {
                                Vol0 = 0
                            },
                            (1, _) => new BatteryNo
                            {
                                Vol1 = 1
                            },
                            (2, _) => new BatteryNo
                            {
                                Vol2 = 2
                            },
                            (3, _) => new BatteryNo
                            {
                                Vol3 = 3
                            },
                            (4, _) => new BatteryNo
                            {
                                Vol4 = 4
                            },
                            (5, _) => new BatteryNo
                            {
                                Vol5 = 5
                            },
                            (6, _) => new BatteryNo
                            {
                                Vol6 = 6
                            },
                            (7, _) => new BatteryNo
                            {
                                Vol7 = 7
                            },
                            (8, _) => new BatteryNo
                            {
                                Vol8 = 8
                            },
                            (9, _) => new BatteryNo
                            {
                                Vol9 = 9
                            },
                            (10, _) => new BatteryNo
                            {
                                Vol10 = 10
                            },
                            (11, _) => new BatteryNo
                            {
                                Vol11 = 11
                            },
                            _ => new BatteryNo()
                        }),
                        Scale = (int)_mScale,
                        CurVolt = (int)_mVolt,
                        RealVolt = (int)NumRealVolt.Value!,
                    });
                else if (ConfigPath.Config.Product == ProductType.Aln)
                    Cmd.Trans(new PkgAlnBatCalibrationData
                    {
                        BatteryNo = ((id: (int)CboBatNo.SelectedValue!, name: CboBatNo.Text) switch
                        {
                            (0, _) => new BatteryNo
                            {
                                Vol0 = 0
                            },
                            (1, _) => new BatteryNo
                            {
                                Vol1 = 1
                            },
                            (2, _) => new BatteryNo
                            {
                                Vol2 = 2
                            },
                            (3, _) => new BatteryNo
                            {
                                Vol3 = 3
                            },
                            (4, _) => new BatteryNo
                            {
                                Vol4 = 4
                            },
                            (5, _) => new BatteryNo
                            {
                                Vol5 = 5
                            },
                            (6, _) => new BatteryNo
                            {
                                Vol6 = 6
                            },
                            (7, _) => new BatteryNo
                            {
                                Vol7 = 7
                            },
                            (8, _) => new BatteryNo
                            {
                                Vol8 = 8
                            },
                            (9, _) => new BatteryNo
                            {
                                Vol9 = 9
                            },
                            (10, _) => new BatteryNo
                            {
                                Vol10 = 10
                            },
                            (11, _) => new BatteryNo
                            {
                                Vol11 = 11
                            },
                            (12, _) => new BatteryNo
                            {
                                Vol12 = 12
                            },
                            (13, _) => new BatteryNo
                            {
                                Vol13 = 13
                            },
                            (14, _) => new BatteryNo
                            {
                                Vol14 = 14
                            },
                            (15, _) => new BatteryNo
                            {
                                Vol15 = 15
                            },
                            _ => new BatteryNo()
                        }),
                        Scale = (int)_mScale,
                        CurVolt = (int)_mVolt,
                        RealVolt = (int)NumRealVolt.Value!,
                    });
            }
        }

        #endregion
    }
}
