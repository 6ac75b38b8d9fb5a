/*
 * Builds the landing adjustment view over a TPLink whose adapter records written bytes, then
 * checks what its commands send and which properties they raise. The view wraps a
 * UavAdjustmentLand that wraps the link, so the tests need no real port.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Component.Comm;
using Component.TPLinkNS;
using HostShare.UAV;
using Xunit;

namespace GISView.Tests
{
    /// <summary>
    /// The landing adjustment's view: its joystick and pause commands.
    /// </summary>
    public class LandingTests
    {
        [Fact]
        public void AJoystickCommandSendsTheDirectionAndRefreshesTheTallies()
        {
            // Open is asserted before the view is made; the adapter then reports IsOpened true to
            // the link.
            var adapter = new ByteAdapter();
            var link = new TPLink(adapter);
            Assert.True(link.Open());
            var view = new AdjuestmentLandView(new UavAdjustmentLand(link));
            var changed = new List<string>();
            var north = new ManualResetEventSlim();
            // The tally update arrives through PropertyChanged, maybe off the test thread, so the
            // test waits on the DisNorth notification instead of reading DisNorth at once; the
            // list is locked for the same reason.
            view.PropertyChanged += (s, e) => { lock (changed) changed.Add(e.PropertyName); if (e.PropertyName == "DisNorth") north.Set(); };

            // An unknown direction sends nothing.
            view.Cmd.Execute("Nowhere");
            Assert.Empty(adapter.Written);

            Assert.True(view.Cmd.CanExecute(null));
            view.Cmd.Execute("North");
            // North raises DisNorth to 1 and writes one six-byte frame, the only bytes the adapter
            // holds because the unknown direction wrote none.
            Assert.True(north.Wait(3000));
            Assert.Equal(1, view.DisNorth);
            Assert.Equal(new byte[] { 0xF5, 0xF5, 0x23, 0x01, 0x03, 0x80 }, adapter.Written);
            link.Close();
        }

        [Fact]
        public void ThePauseCommandTogglesThePausedLanding()
        {
            var view = new AdjuestmentLandView(new UavAdjustmentLand(new TPLink(new ByteAdapter())));
            var changed = new List<string>();
            view.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // A new view starts with the landing paused; each PauseCmd flips the flag and raises
            // IsPauseLand, with no open link needed.
            Assert.True(view.IsPauseLand);

            view.PauseCmd.Execute(null);
            Assert.False(view.IsPauseLand);
            Assert.Contains("IsPauseLand", changed);
            view.PauseCmd.Execute(null);
            Assert.True(view.IsPauseLand);
        }

        /// <summary>
        /// Keeps every byte of the binary WriteData under a lock, since the link may write from
        /// another thread; text writes are dropped.
        /// </summary>
        private class ByteAdapter : CommAdapter
        {
            public readonly List<byte> Written = new List<byte>();
            private bool _mOpen;
            public override bool Open() => _mOpen = true;
            public override void Close() => _mOpen = false;
            public override bool IsOpened => _mOpen;
            public override void WriteData(string text) { }
            public override void WriteLine(string text) { }
            public override void WriteData(byte[] buffer, int offset, int count)
            {
                lock (Written) Written.AddRange(buffer.Skip(offset).Take(count));
            }
        }
    }
}
