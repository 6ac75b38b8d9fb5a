/*
 * Runs ESC calibration and acceptance steps through Cmd, choosing Ven or Aln packets from
 * ConfigPath.Config.Product at every step. BtnStart requests one of four sampling modes, selected
 * by the Airsr and power-down boxes. The accept buttons send voltage and current targets built
 * from stored Vie limits and rates plus live readings from the BatSettingsView sibling. The motor
 * buttons drive one motor channel. BtnStart and the accept buttons disable all eleven buttons, and
 * OnTransactEnd re-enables them after a successful transaction. OnTransactEnd also recomputes and
 * saves Aln rates and current limits, hands Ven power replies to PowerSamplingFit.Ven, and sets
 * CkFinish.
 */
using System;
using System.Collections;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Component.Share;
using Component.UAV;
using Component.UObj;
using HostShare.UAV;
using HostShare.UAV.Usr;
using MahApps.Metro.Controls;

namespace Calibrator
{
    /// <summary>
    /// ESCCalibView.xaml 的交互逻辑
    /// </summary>
    public partial class ESCCalibView : UserControl
    {
        /// <summary>
        /// OnTransactEnd is subscribed on each Loaded and removed on each Unloaded. Nothing is read
        /// on load, so the buttons keep the state set by InitializeComponent until the first
        /// successful transaction.
        /// </summary>
        public ESCCalibView()
        {
            InitializeComponent();
            // Only a shown view answers the board's replies.
            Loaded += (s, e) =>
            {
                Cmd.TransactEnd += OnTransactEnd;
            };
            Unloaded += (s, e) => Cmd.TransactEnd -= OnTransactEnd;
        }

        #region PC command

        /// <summary>
        /// Disables all request buttons, then picks the packet from two check boxes. Airsr selects
        /// the Power variants and power-down selects the Down variants, giving four combinations
        /// per product. Example: Airsr checked and power-down clear on an Aln product sends
        /// PkgAlnPowerSampling. For a product other than Ven or Aln, nothing is sent and the
        /// buttons stay disabled. Each IsChecked cast throws if a box is left in its null state.
        /// </summary>
        private void BtnStart_OnClick(object sender, RoutedEventArgs e)
        {
            if (Cmd.Enable && Cmd.Status == Status.Success)
            {
                BtnStart.IsEnabled = false;
                BtnAccMax.IsEnabled = false;
                BtnAccMin.IsEnabled = false;
                BtnTestMotor1.IsEnabled = false;
                BtnTestMotor2.IsEnabled = false;
                BtnTestMotor3.IsEnabled = false;
                BtnTestMotor4.IsEnabled = false;
                BtnTestMotor5.IsEnabled = false;
                BtnTestMotor6.IsEnabled = false;
                BtnTestMotor7.IsEnabled = false;
                BtnTestMotor8.IsEnabled = false;
                if ((bool)CkAirsr.IsChecked!)
                {
                    if ((bool)CkPowerDown.IsChecked!)
                    {
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenPowerSamplingDown());
                        else if (ConfigPath.Config.Product == ProductType.Aln)
                            Cmd.Trans(new PkgAlnPowerSamplingDown());
                    }
                    else
                    {
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenPowerSampling());
                        else if (ConfigPath.Config.Product == ProductType.Aln)
                            Cmd.Trans(new PkgAlnPowerSampling());
                    }
                }
                else
                {
                    if ((bool)CkPowerDown.IsChecked!)
                    {
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenSamplingDown());
                        else if (ConfigPath.Config.Product == ProductType.Aln)
                            Cmd.Trans(new PkgAlnSamplingDown());
                    }
                    else
                    {
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenSampling());
                        else if (ConfigPath.Config.Product == ProductType.Aln)
                            Cmd.Trans(new PkgAlnSampling());
                    }
                }
            }
        }

        /// <summary>
        /// Shared by BtnAccMax and BtnAccMin. A sender named BtnAccMax uses the Upper limits, and
        /// any other sender uses the Lower ones. It reads the Status dictionary of the
        /// BatSettingsView sibling and sends a voltage target and a current target. If no
        /// dictionary comes back, nothing is sent and the buttons stay disabled until a later
        /// successful transaction.
        /// </summary>
        private void BtnAcc_OnClick(object sender, RoutedEventArgs e)
        {
            if (Cmd.Enable && Cmd.Status == Status.Success)
            {
                BtnStart.IsEnabled = false;
                BtnAccMax.IsEnabled = false;
                BtnAccMin.IsEnabled = false;
                BtnTestMotor1.IsEnabled = false;
                BtnTestMotor2.IsEnabled = false;
                BtnTestMotor3.IsEnabled = false;
                BtnTestMotor4.IsEnabled = false;
                BtnTestMotor5.IsEnabled = false;
                BtnTestMotor6.IsEnabled = false;
                BtnTestMotor7.IsEnabled = false;
                BtnTestMotor8.IsEnabled = false;
                UserControl? ctlSettings = null;
                // Keeps the last child named BatSettingsView. Each child of the Status panel must
                // be a UserControl, because the cast result is dereferenced directly.
                foreach (var child in ((Panel)Window.GetWindow(this)!.FindName("Status")).Children)
                {
                    if ((child as UserControl)!.Name == "BatSettingsView")
                    {
                        ctlSettings = (child as UserControl)!;
                    }
                }

                // The values read from this dictionary are unboxed as float below, so each key
                // used must hold a boxed float.
                var status = GetControlProperty.Execute("Status", ctlSettings!) as IDictionary;
                if (status != null)
                {
                    // Airsr
                    if ((bool)CkAirsr.IsChecked!)
                    {
                        float volVie;
                        float curVie;
                        // Voltage target: the chosen Ven0 limit divided by RateVie, times −100,
                        // rounded to four decimals, plus the Ven0Voltage reading. Example: a limit
                        // of 1 and a RateVie of −0.5 give 1 / −0.5 × −100 = 200, and a reading of
                        // 12 makes 212.
                        lock (ConfigPath.Config[(ushort)EChannel.Ven0])
                        {
                            volVie = (float)(Math.Round(((sender as Button)!.Name == "BtnAccMax"
                                ? ConfigPath.Config[(ushort)EChannel.Ven0].UpperVie
                                : ConfigPath.Config[(ushort)EChannel.Ven0].LowerVie) /
                                                        ConfigPath.Config[(ushort)EChannel.Ven0].RateVie * -100f,
                                4) + (float)status["Ven0Voltage"]);
                        }

                        // Current target: the chosen Ven1 Vie limit divided by RateVie, then by
                        // the matching Cie limit, rounded to four decimals, plus Ven1Current.
                        // Example: a limit of 1, a RateVie of 0.5 and a Cie of 4 give 0.5, and a
                        // reading of 2 makes 2.5. Rounding happens before the reading is added.
                        lock (ConfigPath.Config[(ushort)EChannel.Ven1])
                        {
                            curVie = (float)(Math.Round(((sender as Button)!.Name == "BtnAccMax"
                                ? ConfigPath.Config[(ushort)EChannel.Ven1].UpperVie
                                : ConfigPath.Config[(ushort)EChannel.Ven1].LowerVie) /
                                                        ConfigPath.Config[(ushort)EChannel.Ven1].RateVie /
                                                        ((sender as Button)!.Name == "BtnAccMax"
                                                            ? ConfigPath.Config[(ushort)EChannel.Ven1].UpperCie
                                                            : ConfigPath.Config[(ushort)EChannel.Ven1].LowerCie),
                                4) + (float)status["Ven1Current"]);
                        }

                        // Ven sets only Ven0 and Ven1 of its payload. Aln repeats the same voltage
                        // and current in Ven2 and Ven3, so both of its pairs get identical
                        // targets.
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenAcceptancePowerSampling
                            {
                                PowerVoltage = new Ven12P
                                {
                                    Ven0 = volVie,
                                    Ven1 = curVie,
                                }
                            });
                        else if (ConfigPath.Config.Product == ProductType.Aln)
                            Cmd.Trans(new PkgAlnAcceptancePowerSampling
                            {
                                PowerVoltage = new Ven4P
                                {
                                    Ven0 = volVie,
                                    Ven1 = curVie,
                                    Ven2 = volVie,
                                    Ven3 = curVie,
                                }
                            });
                    }
                    else
                    {
                        // Without Airsr, the same formulas add the average of both channels'
                        // readings instead of a single reading. Example: Ven0Voltage 12 and
                        // Ven1Voltage 14 add 13 to the rounded voltage term.
                        float volVie;
                        float curVie;
                        lock (ConfigPath.Config[(ushort)EChannel.Ven0])
                        {
                            volVie = (float)(Math.Round(((sender as Button)!.Name == "BtnAccMax"
                                ? ConfigPath.Config[(ushort)EChannel.Ven0].UpperVie
                                : ConfigPath.Config[(ushort)EChannel.Ven0].LowerVie) /
                                                        ConfigPath.Config[(ushort)EChannel.Ven0].RateVie * -100f,
                                4) +
                                         ((float)status["Ven0Voltage"] + (float)status["Ven1Voltage"]) / 2);
                        }

                        lock (ConfigPath.Config[(ushort)EChannel.Ven1])
                        {
                            curVie = (float)(Math.Round(((sender as Button)!.Name == "BtnAccMax"
                                ? ConfigPath.Config[(ushort)EChannel.Ven1].UpperVie
                                : ConfigPath.Config[(ushort)EChannel.Ven1].LowerVie) /
                                                        ConfigPath.Config[(ushort)EChannel.Ven1].RateVie /
                                                        ((sender as Button)!.Name == "BtnAccMax"
                                                            ? ConfigPath.Config[(ushort)EChannel.Ven1].UpperCie
                                                            : ConfigPath.Config[(ushort)EChannel.Ven1].LowerCie),
                                4) + ((float)status["Ven0Current"] + (float)status["Ven1Current"]) / 2);
                        }

                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenAcceptanceSampling
                            {
                                Ven0 = volVie,
                                Ven1 = curVie,
                            });
                        else if (ConfigPath.Config.Product == ProductType.Aln)
                            Cmd.Trans(new PkgAlnAcceptanceSampling
                            {
                                Ven0 = volVie,
                                Ven1 = curVie,
                            });
                    }
                }
            }
        }

        #endregion

        #region transaction event

        /// <summary>
        /// Acts on every transaction end while the view is loaded, but only when Cmd is both
        /// enabled and successful. It re-enables the window's State element and all eleven buttons,
        /// then acts on the reply type. The work is an async lambda, so Dispatcher.Invoke returns
        /// at its first await, and the awaited fit, save and message box finish later on the UI
        /// thread.
        /// </summary>
        private void OnTransactEnd(TransactBase sender)
        {
            if (Cmd.Enable && Cmd.Status == Status.Success)
            {
                Dispatcher.Invoke(async () =>
                {
                    ((UIElement)Window.GetWindow(this)!.FindName("State")).IsEnabled = true;
                    BtnStart.IsEnabled = true;
                    BtnAccMax.IsEnabled = true;
                    BtnAccMin.IsEnabled = true;
                    BtnTestMotor1.IsEnabled = true;
                    BtnTestMotor2.IsEnabled = true;
                    BtnTestMotor3.IsEnabled = true;
                    BtnTestMotor4.IsEnabled = true;
                    BtnTestMotor5.IsEnabled = true;
                    BtnTestMotor6.IsEnabled = true;
                    BtnTestMotor7.IsEnabled = true;
                    BtnTestMotor8.IsEnabled = true;
                    switch (sender)
                    {
                        // A calibration-sampling reply marks the step finished and shows an info
                        // message whose key depends on whether the product is Aln.
                        case PkgVenCaliSampling:
                        case PkgAlnCaliSampling:
                            CkFinish.IsChecked = true;
                            await Messagebox.Show("Info", ConfigPath.Config.Product == ProductType.Aln
                                ? "P2_8280_Ven1Current"
                                : "P1_8220_Ven1Current");
                            break;

                        // Four sampling replies share this block. The two power variants carry
                        // extra work; the two plain ones only set CkFinish.
                        case PkgVenPowerSampling:
                        case PkgVenSampling:
                        case PkgAlnPowerSampling:
                        case PkgAlnSampling:
                        {
                            // The Ven power reply's fitting is handed to PowerSamplingFit.Ven and
                            // awaited before CkFinish is set.
                            if (sender is PkgVenPowerSampling venPowerSampling)
                                await PowerSamplingFit.Ven(venPowerSampling);

                            // An Aln power reply without Received data skips the recomputation and
                            // the save, but still sets CkFinish.
                            if (sender is PkgAlnPowerSampling alnPowerSampling)
                                if (alnPowerSampling.Received != null)
                                {
                                    // Config channel k takes its rate from received element 2k:
                                    // Ven0 from Ven0, Ven1 from Ven2, Ven2 from Ven4, and Ven3
                                    // from Ven6. RateVie is the configured Vie span divided by the
                                    // raw lower reading minus the raw upper reading, rounded to
                                    // four decimals. Example: UpperVie 25 and LowerVie 5 with a
                                    // raw lower of 3000 and a raw upper of 1000 give 20 / 2000 =
                                    // 0.01.
                                    lock (ConfigPath.Config[(ushort)EChannel.Ven0])
                                    {
                                        ConfigPath.Config[(ushort)EChannel.Ven0].RateVie = (float)Math.Round(
                                            (ConfigPath.Config[(ushort)EChannel.Ven0].UpperVie -
                                             ConfigPath.Config[(ushort)EChannel.Ven0].LowerVie) /
                                            (alnPowerSampling.Received.LowerVie.Ven0 -
                                             alnPowerSampling.Received.UpperVie.Ven0),
                                            4);
                                    }

                                    lock (ConfigPath.Config[(ushort)EChannel.Ven1])
                                    {
                                        ConfigPath.Config[(ushort)EChannel.Ven1].RateVie = (float)Math.Round(
                                            (ConfigPath.Config[(ushort)EChannel.Ven1].UpperVie -
                                             ConfigPath.Config[(ushort)EChannel.Ven1].LowerVie) /
                                            (alnPowerSampling.Received.LowerVie.Ven2 -
                                             alnPowerSampling.Received.UpperVie.Ven2),
                                            4);
                                        // The current limits use the odd element Ven3 and the
                                        // RateVie set just above, so that assignment must stay
                                        // first. Both divide the raw Ven3 span by RateVie and then
                                        // by the Vie span, each rounded to two decimals; UpperCie
                                        // scales the result by 0.9 and LowerCie by 1.1. Example: a
                                        // span of 400, a RateVie of 0.01 and a Vie span of 20 give
                                        // 2000, so UpperCie is 1800 and LowerCie is 2200.
                                        ConfigPath.Config[(ushort)EChannel.Ven1].UpperCie = (float)Math.Round(
                                            (alnPowerSampling.Received.UpperVie.Ven3 -
                                             alnPowerSampling.Received.LowerVie.Ven3) /
                                            ConfigPath.Config[(ushort)EChannel.Ven1].RateVie /
                                            (ConfigPath.Config[(ushort)EChannel.Ven1].UpperVie -
                                             ConfigPath.Config[(ushort)EChannel.Ven1].LowerVie) *
                                            0.9f, 2);
                                        ConfigPath.Config[(ushort)EChannel.Ven1].LowerCie = (float)Math.Round(
                                            (alnPowerSampling.Received.UpperVie.Ven3 -
                                             alnPowerSampling.Received.LowerVie.Ven3) /
                                            ConfigPath.Config[(ushort)EChannel.Ven1].RateVie /
                                            (ConfigPath.Config[(ushort)EChannel.Ven1].UpperVie -
                                             ConfigPath.Config[(ushort)EChannel.Ven1].LowerVie) *
                                            1.1f, 2);
                                    }

                                    // Ven2 gets only a rate, taken from received Ven4; no current
                                    // limits are derived for it.
                                    lock (ConfigPath.Config[(ushort)EChannel.Ven2])
                                    {
                                        ConfigPath.Config[(ushort)EChannel.Ven2].RateVie = (float)Math.Round(
                                            (ConfigPath.Config[(ushort)EChannel.Ven2].UpperVie -
                                             ConfigPath.Config[(ushort)EChannel.Ven2].LowerVie) /
                                            (alnPowerSampling.Received.LowerVie.Ven4 -
                                             alnPowerSampling.Received.UpperVie.Ven4),
                                            4);
                                    }

                                    // Ven3 repeats the Ven1 pattern, using received Ven6 for the
                                    // rate and Ven7 for the current limits.
                                    lock (ConfigPath.Config[(ushort)EChannel.Ven3])
                                    {
                                        ConfigPath.Config[(ushort)EChannel.Ven3].RateVie = (float)Math.Round(
                                            (ConfigPath.Config[(ushort)EChannel.Ven3].UpperVie -
                                             ConfigPath.Config[(ushort)EChannel.Ven3].LowerVie) /
                                            (alnPowerSampling.Received.LowerVie.Ven6 -
                                             alnPowerSampling.Received.UpperVie.Ven6),
                                            4);
                                        ConfigPath.Config[(ushort)EChannel.Ven3].UpperCie = (float)Math.Round(
                                            (alnPowerSampling.Received.UpperVie.Ven7 -
                                             alnPowerSampling.Received.LowerVie.Ven7) /
                                            ConfigPath.Config[(ushort)EChannel.Ven3].RateVie /
                                            (ConfigPath.Config[(ushort)EChannel.Ven3].UpperVie -
                                             ConfigPath.Config[(ushort)EChannel.Ven3].LowerVie) *
                                            0.9f, 2);
                                        ConfigPath.Config[(ushort)EChannel.Ven3].LowerCie = (float)Math.Round(
                                            (alnPowerSampling.Received.UpperVie.Ven7 -
                                             alnPowerSampling.Received.LowerVie.Ven7) /
                                            ConfigPath.Config[(ushort)EChannel.Ven3].RateVie /
                                            (ConfigPath.Config[(ushort)EChannel.Ven3].UpperVie -
                                             ConfigPath.Config[(ushort)EChannel.Ven3].LowerVie) *
                                            1.1f, 2);
                                    }

                                    // Persists the four rates and the two current-limit pairs,
                                    // each pair stored as lower then upper. Keys count from 1, so
                                    // config channel Ven0 is saved as RateVie1. The save finishes
                                    // before CkFinish is set.
                                    await ConfigPath.Save(new
                                    {
                                        RateVie1 = ConfigPath.Config[(ushort)EChannel.Ven0].RateVie,
                                        RateVie2 = ConfigPath.Config[(ushort)EChannel.Ven1].RateVie,
                                        LimitCie2 = new[]
                                        {
                                            ConfigPath.Config[(ushort)EChannel.Ven1].LowerCie,
                                            ConfigPath.Config[(ushort)EChannel.Ven1].UpperCie,
                                        },
                                        RateVie3 = ConfigPath.Config[(ushort)EChannel.Ven2].RateVie,
                                        RateVie4 = ConfigPath.Config[(ushort)EChannel.Ven3].RateVie,
                                        LimitCie4 = new[]
                                        {
                                            ConfigPath.Config[(ushort)EChannel.Ven3].LowerCie,
                                            ConfigPath.Config[(ushort)EChannel.Ven3].UpperCie,
                                        },
                                    });
                                }

                            CkFinish.IsChecked = true;
                            break;
                        }

                        // Acceptance replies mark the step finished only when every entry of
                        // IsConnectVie is true. An empty collection also counts as finished,
                        // because Any finds no false entry.
                        case PkgVenAcceptancePowerSampling:
                        case PkgVenAcceptanceSampling:
                        case PkgVenAcceptanceMotor:
                        case PkgAlnAcceptancePowerSampling:
                        case PkgAlnAcceptanceSampling:
                        case PkgAlnAcceptanceMotor:
                            CkFinish.IsChecked = !ConfigPath.Config.IsConnectVie.Any(t => !t);
                            break;
                    }
                });
            }
        }

        #endregion

        #region test motor

        /// <summary>
        /// Sends a motor acceptance packet that sets one motor channel to 150, chosen by the button
        /// text: M1 sets Ven0, M2 sets Ven1, and so on up to M8 setting Ven7. For Aln, only M1 and
        /// M2 send anything; M3 to M8 send nothing. This handler disables no buttons.
        /// </summary>
        private void BtnTestMotor_OnClick(object sender, RoutedEventArgs e)
        {
            if (Cmd.Enable && Cmd.Status == Status.Success)
            {
                $"{(sender as Button)!.Content}".Print();
                // The text comes from interpolation, so a null Content becomes an empty string and
                // matches no case.
                switch ($"{(sender as Button)!.Content}")
                {
                    case "M1":
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenAcceptanceMotor
                            {
                                Motor = new VenX8
                                {
                                    Ven0 = 150,
                                }
                            });
                        else if (ConfigPath.Config.Product == ProductType.Aln)
                            Cmd.Trans(new PkgAlnAcceptanceMotor
                            {
                                Motor = new VenX8Ext4
                                {
                                    Ven0 = 150,
                                }
                            });
                        break;
                    case "M2":
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenAcceptanceMotor
                            {
                                Motor = new VenX8
                                {
                                    Ven1 = 150,
                                }
                            });
                        else if (ConfigPath.Config.Product == ProductType.Aln)
                            Cmd.Trans(new PkgAlnAcceptanceMotor
                            {
                                Motor = new VenX8Ext4
                                {
                                    Ven1 = 150,
                                }
                            });
                        break;
                    case "M3":
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenAcceptanceMotor
                            {
                                Motor = new VenX8
                                {
                                    Ven2 = 150,
                                }
                            });
                        break;
                    case "M4":
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenAcceptanceMotor
                            {
                                Motor = new VenX8
                                {
                                    Ven3 = 150,
                                }
                            });
                        break;
                    case "M5":
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenAcceptanceMotor
                            {
                                Motor = new VenX8
                                {
                                    Ven4 = 150,
                                }
                            });
                        break;
                    case "M6":
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenAcceptanceMotor
                            {
                                Motor = new VenX8
                                {
                                    Ven5 = 150,
                                }
                            });
                        break;
                    case "M7":
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenAcceptanceMotor
                            {
                                Motor = new VenX8
                                {
                                    Ven6 = 150,
                                }
                            });
                        break;
                    case "M8":
                        if (ConfigPath.Config.Product == ProductType.Ven)
                            Cmd.Trans(new PkgVenAcceptanceMotor
                            {
                                Motor = new VenX8
                                {
                                    Ven7 = 150,
                                }
                            });
                        break;
                }
            }
        }

        #endregion
    }
}
