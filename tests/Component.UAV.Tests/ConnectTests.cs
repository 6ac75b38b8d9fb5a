/*
 * Follows a UAVItem's connection to the simulated aircraft: the link stays up while heartbeats
 * flow, and closing the aircraft makes the item see the link as lost. Connecting after the
 * aircraft is already closed raises EvConnectFail and never EvConnected.
 */
using System.Collections.Generic;
using System.Threading;
using UAVSim;
using Xunit;

namespace Component.UAV.Tests
{
    public class ConnectTests : Link
    {
        [Fact]
        public void ConnectsKeepsTheLinkAliveAndSeesItLost()
        {
            var aircraft = new Aircraft();
            var changes = new List<bool>();
            var item = Item(aircraft);
            // The handler writes to the list under a lock, and every read of it takes the same
            // lock.
            item.Property<bool>("Connected").Changed += (p, v) =>
            {
                lock (changes) changes.Add(v);
                return true;
            };
            Connect(aircraft, item);
            Assert.True(item.IsConnected);
            Assert.True(item.DataLink.Client.Connected);
            Assert.Same(item, Assert.Single(item.DataLink.Uavtems));

            // Heartbeats keep going, so the link outlives the lost-link time.
            var beats = aircraft.HeartBeats;
            // Waiting twice LinkLostMs would let the link time out if heartbeats stopped, and at
            // least five new beats must arrive in that time.
            Thread.Sleep(2 * item.LinkLostMs);
            Assert.True(item.IsConnected);
            Assert.True(aircraft.HeartBeats >= beats + 5);

            aircraft.Dispose();
            // Closing the aircraft ends its answers, and the test waits until Connected turns
            // false.
            WaitFor(() => !item.Property<bool>("Connected").Value);
            Assert.False(item.IsConnected);
            Assert.False(item.UAVSts.Cnnt);
            // Connected must change exactly twice, first to true and then to false.
            lock (changes) Assert.Equal(new[] { true, false }, changes);
            item.BeginDisConnect();
        }

        [Fact]
        public void FailsToConnectWhenNothingAnswers()
        {
            var aircraft = new Aircraft();
            var item = Item(aircraft);
            aircraft.Dispose();
            var failed = new ManualResetEventSlim();
            // Any EvConnected call fails the test.
            item.EvConnected += s => Assert.True(false);
            item.EvConnectFail += s => failed.Set();
            item.BeginConnect();
            Assert.True(failed.Wait(3000));
            Assert.False(item.IsConnected);
            Assert.False(item.DataLink.Client.InWork);
        }
    }
}
