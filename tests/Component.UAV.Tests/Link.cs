using System;
using System.Collections.Generic;
using System.Threading;
using Component.UAV;
using UAVSim;
using Xunit;

namespace Component.UAV.Tests
{
    /// <summary>
    /// Connects items to the stand-in aircraft and runs transactions on them to the end. Every
    /// item is disconnected after its test, so it cannot reach an aircraft that later gets its port.
    /// </summary>
    public abstract class Link : IDisposable
    {
        private readonly List<UAVItem> _mItems = new List<UAVItem>();

        public void Dispose()
        {
            _mItems.ForEach(i => i.BeginDisConnect());
        }

        protected UAVItem Item(Aircraft aircraft, UAVItem item = null)
        {
            item = item ?? new UAVItem("T1");
            _mItems.Add(item);
            item.KeepAliveMs = 100;
            item.LinkLostMs = 800;
            item.ConnectTimeoutMs = 500;
            item.Property<string>("CommDesc").Value = $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;";
            return item;
        }

        protected UAVItem Connect(Aircraft aircraft, UAVItem item = null)
        {
            item = Item(aircraft, item);
            var connected = new ManualResetEventSlim();
            item.EvConnected += s => connected.Set();
            item.BeginConnect();
            Assert.True(connected.Wait(3000));
            return item;
        }

        /// <summary>
        /// Begins the transaction and waits for DoneMsg; returns the status DoneMsg saw.
        /// </summary>
        public static Status Run(UAVItem item, TransactBase trans, Action<TransactBase> whileRunning = null)
        {
            Status status = null;
            var done = new ManualResetEventSlim();
            trans.DoneMsg += t =>
            {
                status = t.CurStatus;
                done.Set();
            };
            item.BeginTransact(trans);
            whileRunning?.Invoke(trans);
            Assert.True(done.Wait(5000));
            return status;
        }

        public static void WaitFor(Func<bool> condition)
        {
            var until = DateTime.Now.AddSeconds(3);
            while (!condition() && DateTime.Now < until) Thread.Sleep(10);
            Assert.True(condition());
        }
    }
}
