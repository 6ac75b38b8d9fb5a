/*
 * Writes settings to the simulated aircraft through four kinds of transaction, then checks what
 * ends up on board and how many flash saves aircraft.FlashSaves counts. TransactSetField writes
 * single fields chosen by UObjAdmin.FieldId, TransactSetExSetting writes one numbered parameter,
 * NewTransactSetSetting applies a file made by SaveSetting, and TransactSetUObj writes whole
 * objects. Every failed or empty write checked here leaves the save count where it was.
 */
using System;
using System.IO;
using System.Linq;
using Component.UAV;
using Component.UObj;
using UAVSim;
using Xunit;

namespace Component.Transact.Tests
{
    public class SettingTests : Link
    {
        [Fact]
        public void SetsFieldsAndSavesThem()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                var cam = item.UObjAdmin.GetUObj<UObjCamState>();
                // Ids are looked up by object and field name, so the test does not depend on their
                // numbers.
                var lat = UObjAdmin.FieldId(cam, "Lat");
                var sn = UObjAdmin.FieldId(cam, "SN");

                var set = new TransactSetField(item);
                // Ids and values pair up by position.
                set.SetField(new[] { lat, sn }, new object[] { 301234567, 77 });
                Assert.Equal(new[] { lat, sn }, set.FieldIds);
                Assert.Same(Status.Success, Run(item, set));
                Assert.Equal(301234567, aircraft.Objects.GetValue(lat));
                // SN is given as the int 77 but held on board as a ushort. Lat stays an int.
                Assert.Equal((ushort)77, aircraft.Objects.GetValue(sn));
                // Both fields together cost a single flash save.
                Assert.Equal(1, aircraft.FlashSaves);

                // A field the aircraft does not hold is refused, and nothing is saved.
                var unknown = new TransactSetField(item);
                // An id built from numbers for type 250, which the aircraft lacks. It is refused
                // with the text "failed".
                unknown.SetField(UObjAdmin.FieldId(250, 0, 0), 1);
                Assert.Same(Status.RspErr, Run(item, unknown));
                Assert.Equal("failed", unknown.RspError);
                Assert.Equal(1, aircraft.FlashSaves);
            }
        }

        [Fact]
        public void SetsAnExtendedSetting()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                var set = new TransactSetExSetting(item);
                // The id goes as 16 bits.
                set.SetSetting(70000, 5);
                Assert.Same(Status.Success, Run(item, set));
                // 70000 cut to 16 bits is 70000 - 65536 = 4464, so the value arrives as
                // Params[4464].
                Assert.Equal(5, aircraft.Params[4464]);
            }
        }

        [Fact]
        public void WritesTheSettingsOfAFile()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                var settings = item.UObjAdmin.GetSettings();
                // Each setting's first value goes up by one before saving, so the file differs
                // from what the aircraft holds.
                foreach (var uobj in settings) uobj.SetValue(0, uobj.GetValue(0) + 1);
                var file = Path.GetTempFileName();
                // Only the unique name is wanted, so the empty file is deleted and SaveSetting
                // writes it anew.
                File.Delete(file);
                item.UObjAdmin.SaveSetting(file);

                var values = settings.Select(u => u.GetValue(0)).ToList();
                // Zeroing the local objects shows that the values checked below come from the
                // file.
                foreach (var uobj in settings) uobj.SetValue(0, 0);

                Assert.Same(Status.Success, Run(item, item.NewTransactSetSetting(file)));
                // Applying the file restores the local objects and writes the aircraft's copies
                // with one flash save.
                Assert.Equal(values, settings.Select(u => u.GetValue(0)));
                Assert.Equal(values, settings.Select(u => aircraft.Objects.GetUObj(u.TypeId, u.InstId).GetValue(0)));
                Assert.Equal(1, aircraft.FlashSaves);
                File.Delete(file);

                // The file has been deleted, so the same transaction now fails and no save is
                // added.
                var missing = item.NewTransactSetSetting(file);
                Assert.Same(Status.RspErr, Run(item, missing));
                Assert.Equal(1, aircraft.FlashSaves);
            }
        }

        [Fact]
        public void WritesOnlyChangedObjects()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                // More than five changed objects and one that is the same on board.
                var uobjs = item.UObjAdmin.GetSettings().Take(7).ToList();
                Assert.Equal(7, uobjs.Count);
                foreach (var uobj in uobjs.Skip(1)) uobj.SetValue(0, uobj.GetValue(0) + 1);

                var set = new TransactSetUObj(item) { Save2Flash = true };
                set.SetUObj(uobjs);
                Assert.Same(Status.Success, Run(item, set));
                foreach (var uobj in uobjs)
                    Assert.Equal(uobj.GetValue(0), aircraft.Objects.GetUObj(uobj.TypeId, uobj.InstId).GetValue(0));
                // The whole batch costs one flash save.
                Assert.Equal(1, aircraft.FlashSaves);

                // The aircraft holds no object of this type, so there is nothing to write or save.
                uobjs[1].TypeId = 250;
                var again = new TransactSetUObj(item) { Save2Flash = true };
                again.SetUObj(uobjs[1]);
                Assert.Same(Status.Success, Run(item, again));
                Assert.Equal("无需写入", again.StepInfo);
                Assert.Equal(1, aircraft.FlashSaves);
            }
        }
    }
}
