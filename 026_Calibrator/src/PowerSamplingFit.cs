/*
 * Derives the voltage rates of the two Ven channels and the current limits of Ven1 from the upper
 * and lower readings in a sampling reply, writes them into the shared configuration and saves
 * them. Nothing happens when the reply has no received data.
 */
using System;
using System.Threading.Tasks;
using HostShare.UAV.Usr;

namespace Calibrator
{
    /// <summary>
    /// The coefficient fit of ESCCalibView on a Ven power-sampling reply, moved out of the view's
    /// OnTransactEnd unchanged so that it runs without a window.
    /// </summary>
    internal static class PowerSamplingFit
    {
        internal static async Task Ven(PkgVenPowerSampling venPowerSampling)
        {
            if (venPowerSampling.Received != null)
            {
                // Each channel's entry stays locked while its fields are recomputed.
                lock (ConfigPath.Config[(ushort)EChannel.Ven0])
                {
                    // The rate is the configured voltage span over the sample span, rounded to
                    // four decimals: (25.2 - 21.0) / (1800 - 1380) gives 0.01.
                    ConfigPath.Config[(ushort)EChannel.Ven0].RateVie = (float)Math.Round(
                        (ConfigPath.Config[(ushort)EChannel.Ven0].UpperVie -
                         ConfigPath.Config[(ushort)EChannel.Ven0].LowerVie) /
                        (venPowerSampling.Received.LowerVie.Ven0 -
                         venPowerSampling.Received.UpperVie.Ven0),
                        4);
                }

                lock (ConfigPath.Config[(ushort)EChannel.Ven1])
                {
                    // Ven1's rate comes from the reply's Ven2 samples, and it must be set before
                    // the limits below, which divide by it.
                    ConfigPath.Config[(ushort)EChannel.Ven1].RateVie = (float)Math.Round(
                        (ConfigPath.Config[(ushort)EChannel.Ven1].UpperVie -
                         ConfigPath.Config[(ushort)EChannel.Ven1].LowerVie) /
                        (venPowerSampling.Received.LowerVie.Ven2 -
                         venPowerSampling.Received.UpperVie.Ven2),
                        4);
                    // This is the Ven3 sample span over the rate over the voltage span: 840 / 0.01
                    // / 4.2 is 20000, and times 0.9 gives 18000, rounded to two decimals.
                    ConfigPath.Config[(ushort)EChannel.Ven1].UpperCie = (float)Math.Round(
                        (venPowerSampling.Received.UpperVie.Ven3 -
                         venPowerSampling.Received.LowerVie.Ven3) /
                        ConfigPath.Config[(ushort)EChannel.Ven1].RateVie /
                        (ConfigPath.Config[(ushort)EChannel.Ven1].UpperVie -
                         ConfigPath.Config[(ushort)EChannel.Ven1].LowerVie) *
                        0.9f, 2);
                    // Uses the same ratio times 1.1, which gives 22000 in that example.
                    ConfigPath.Config[(ushort)EChannel.Ven1].LowerCie = (float)Math.Round(
                        (venPowerSampling.Received.UpperVie.Ven3 -
                         venPowerSampling.Received.LowerVie.Ven3) /
                        ConfigPath.Config[(ushort)EChannel.Ven1].RateVie /
                        (ConfigPath.Config[(ushort)EChannel.Ven1].UpperVie -
                         ConfigPath.Config[(ushort)EChannel.Ven1].LowerVie) *
                        1.1f, 2);
                }

                // Saves only the two rates and Ven1's limits, as lower then upper, read after the
                // locks are released.
                await ConfigPath.Save(new
                {
                    RateVie1 = ConfigPath.Config[(ushort)EChannel.Ven0].RateVie,
                    RateVie2 = ConfigPath.Config[(ushort)EChannel.Ven1].RateVie,
                    LimitCie2 = new[]
                    {
                        ConfigPath.Config[(ushort)EChannel.Ven1].LowerCie,
                        ConfigPath.Config[(ushort)EChannel.Ven1].UpperCie
                    },
                });
            }
        }
    }
}
