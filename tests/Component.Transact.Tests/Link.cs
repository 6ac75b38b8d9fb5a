using System;
using System.Collections.Generic;
using System.Threading;
using Component.UAV;
using UAVSim;
using Xunit;

namespace Component.Transact.Tests
{
    /// <summary>
    /// Connects items to the stand-in aircraft and runs transactions on them to the end; every
    /// item is disconnected after its test.
    /// </summary>
    public abstract class Link : IDisposable
    {
        private readonly List<UAVItem> _mItems = new List<UAVItem>();

        public void Dispose()
        {
            _mItems.ForEach(i => i.BeginDisConnect());
        }

        protected UAVItem Connect(Aircraft aircraft)
        {
            var item = new UAVItem("T1");
            _mItems.Add(item);
            item.Property<string>("CommDesc").Value = $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;";
            var connected = new ManualResetEventSlim();
            item.EvConnected += s => connected.Set();
            item.BeginConnect();
            Assert.True(connected.Wait(3000));
            return item;
        }

        /// <summary>
        /// Begins the transaction and waits for its end; returns the status DoneMsg saw.
        /// </summary>
        protected static Status Run(UAVItem item, TransactBase trans)
        {
            Status status = null;
            var done = new ManualResetEventSlim();
            trans.DoneMsg += t =>
            {
                status = t.CurStatus;
                done.Set();
            };
            item.BeginTransact(trans);
            Assert.True(done.Wait(5000));
            return status;
        }

        /// <summary>
        /// An aircraft that has taken off.
        /// </summary>
        protected static UAVItem Airborne(UAVItem item)
        {
            Assert.Same(Status.Success, Run(item, item.NewTransactArm(true)));
            Assert.Same(Status.Success, Run(item, item.NewTransactTakeoff(20, 5)));
            return item;
        }
    }
}
