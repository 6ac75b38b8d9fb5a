/*
 * Checks the mark collection and the static adapter registry. Adding, finding and deleting marks
 * raise events in order, and labels can be toggled. Replacing the render property raises its
 * change event. An adapter registers once, and its ready and remove events fire once each.
 */
using System.Collections.Generic;
using Component.GIS;
using Xunit;

namespace Component.GIS.Tests
{
    public class MarkTests
    {
        [Fact]
        public void MarkAdminKeepsMarksAndTellsOfChanges()
        {
            var admin = new MarkAdmin("wp");
            var events = new List<string>();
            // The handlers cast e to MarkEventArgs to read the mark's name, and the list keeps the
            // order of the events.
            admin.MarkAddMsg += (s, e) => events.Add("add " + ((MarkEventArgs)e).MarkItem.Name);
            admin.MarkDeleteMsg += (s, e) => events.Add("del " + ((MarkEventArgs)e).MarkItem.Name);
            admin.PropertyChanged += (s, p) => events.Add("prop " + p.IsLocked);

            var item = new MarkItem(admin) { Name = "A", Pos = new AbsPos(116.4, 39.9, 10) };
            admin.Add(item);
            admin.Add(new MarkItem(admin) { Name = "B", Pos = new AbsPos(116.5, 39.9) });
            // A position equal in latitude and longitude finds the mark, whatever the instance.
            Assert.Same(item, admin.Find(new AbsPos(116.4, 39.9)));
            Assert.Equal("B", admin.Find("B").Name);

            // Labels can be switched before any property was set.
            admin.SetMarkLabelVisible(true);
            Assert.True(admin.Property.IsInfoShown);
            Assert.True(item.IsInfoShown);

            // Replacing Property raises PropertyChanged once with the new IsLocked;
            // SetMarkLabelVisible raised none, or the list would hold an extra entry.
            admin.Property = new RenderProperty.RenderProperty(admin) { IsLocked = true };
            // Deleting index 0 removes A and raises MarkDeleteMsg.
            admin.Delete(0);
            Assert.Single(admin.MarkList);
            Assert.Equal(new[] { "add A", "add B", "prop True", "del A" }, events);
        }

        /// <summary>
        /// An adapter with empty members, so only its identity matters to the registry.
        /// </summary>
        class Adapter : IGISAdapter
        {
            public void AddMarkAdmin(MarkAdmin admin) { }
            public void AddMarkAdmin(MarkItem item) { }
            public void DelMarkAdmin(MarkAdmin admin) { }
            public void DelMarkAdmin(MarkItem item) { }
        }

        [Fact]
        public void AdaptersRegisterOnceAndAreAnnounced()
        {
            var seen = new List<string>();
            GISAdapterHandler ready = a => seen.Add("ready");
            GISAdapterHandler removed = a => seen.Add("removed");
            GISAdmin.GISReadyEvent += ready;
            GISAdmin.GISRemoveEvent += removed;
            var adapter = new Adapter();
            GISAdmin.Reg(adapter);
            // A second registration of the same adapter adds no entry and no second ready event.
            GISAdmin.Reg(adapter);
            Assert.Single(GISAdmin.Adapters);
            GISAdmin.UnReg(adapter);
            // A second unregistration raises no second remove event.
            GISAdmin.UnReg(adapter);
            // GISAdmin is static, so the handlers are detached before the asserts can fail and
            // leave them attached.
            GISAdmin.GISReadyEvent -= ready;
            GISAdmin.GISRemoveEvent -= removed;
            Assert.Empty(GISAdmin.Adapters);
            Assert.Equal(new[] { "ready", "removed" }, seen);
        }
    }
}
