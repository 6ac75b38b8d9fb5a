/*
 * Tests the UObjAdmin registry of vehicle objects: how field ids pack a type, member and instance
 * number, how objects are registered, found, changed and removed, which admin each vehicle type
 * gets, and how settings survive a save and load. ChangedEvent firing and double values set
 * through a field id are checked against the objects themselves.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Component.UObj.Tests
{
    public class AdminTests
    {
        /// <summary>
        /// Derives from UObjAdmin only so the test can call its Hash and check the first values.
        /// </summary>
        private class HashProbe : UObjAdmin
        {
            public static uint Of(string text) => Hash(Encoding.ASCII.GetBytes(text));
        }

        [Fact]
        public void PacksAndSplitsFieldIds()
        {
            // The type id fills the top byte, the member id the next byte and the instance the low
            // 16 bits.
            var id = UObjAdmin.FieldId(0x12, 0x03, 0x0004);
            Assert.Equal(0x12030004u, id);
            Assert.Equal(0x12, UObjAdmin.TypeId(id));
            Assert.Equal(0x03, UObjAdmin.MemId(id));
            Assert.Equal(0x0004, UObjAdmin.InstId(id));
            Assert.Equal(UObjAdmin.FieldId(21, 4, 0), UObjAdmin.FieldId(new UObjCamState(), "Lat"));
            // A member name the object does not have yields id 0.
            Assert.Equal(0u, UObjAdmin.FieldId(new UObjCamState(), "NoSuchMember"));
            Assert.Equal(5381u, HashProbe.Of(""));
            // Each byte multiplies by 33 and adds the byte: 5381·33 + 65 = 177638.
            Assert.Equal(177638u, HashProbe.Of("A"));
        }

        [Fact]
        public void RegistersFindsAndChangesObjects()
        {
            var adm = new UObjAdmin();
            var changes = 0;
            adm.ChangedEvent += a => changes++;
            var cam = new UObjCamState();
            var mag = new UObjMagSetting();
            // Each successful registration raises ChangedEvent once, so two objects give two
            // calls.
            Assert.True(adm.UpdateUObj(cam));
            Assert.True(adm.UpdateUObj(mag));
            Assert.Equal(2, changes);

            Assert.Same(cam, adm.GetUObj(21, 0));
            Assert.Same(cam, adm.GetUObj<UObjCamState>());
            Assert.Same(cam, Assert.Single(adm.GetUObjs<UObjCamState>()));
            Assert.Same(cam, adm.GetUObj(typeof(UObjCamState).ToString(), 0));
            // Lookup by name needs the full type name; the short name finds nothing.
            Assert.Null(adm.GetUObjs("CamState"));
            Assert.Empty(adm.GetUObjs<UObjPIDSetting>());
            // Only the magnetometer object counts as a setting, so the camera state is left out.
            Assert.Same(mag, Assert.Single(adm.GetSettings()));

            var lat = UObjAdmin.FieldId(cam, "Lat");
            Assert.True(adm.SetValue(lat, 123456.0));
            Assert.Equal(123456, adm.GetValue(lat));
            Assert.Equal(4, adm.GetFieldSize(lat));
            Assert.True(adm.IsValidFieldId(lat));
            Assert.False(adm.IsValidFieldId(UObjAdmin.FieldId(21, 99, 0)));
            Assert.Equal("0/Lat=123456", adm.FieldId2Str(lat));
            // The text parses back to the same id even though the number before the slash differs
            // from the instance 0.
            Assert.Equal(lat, adm.Str2FieldId("1500/Lat"));
            // The byte count follows the member's type: one byte for Test, a two-byte ushort for
            // SN.
            Assert.Equal(new byte[] { 7 }, adm.FieldVal2Bytes(UObjAdmin.FieldId(cam, "Test"), 7));
            Assert.Equal(BitConverter.GetBytes((ushort)513), adm.FieldVal2Bytes(UObjAdmin.FieldId(cam, "SN"), 513));
            // A second object of a type already registered is refused.
            Assert.Throws<ArgumentException>(() => adm.UpdateUObj(new UObjCamState()));

            adm.RemoveObj(typeof(UObjCamState).ToString());
            Assert.Null(adm.GetUObj(21, 0));
            // Once the object is removed, its field ids no longer take values.
            Assert.False(adm.SetValue(lat, 1.0));
        }

        [Fact]
        public void CreatesTheVehicleAdmin()
        {
            var adm = UObjAdmin.Create(UAVTYPE.VTOL, false);
            Assert.IsType<VTOL.UObjAdminEx>(adm);
            Assert.Same(adm.GetUObj<UObjCamState>(), adm.MemberVar.CamState);
            Assert.NotNull(adm.GetUObj<VTOL.UObjAvoidSetting>());
            Assert.Null(adm.GetUObj<COPTER.UObjAvoidSetting>());
            // A grid edit comes as a double; the typed object takes it in its member's type.
            var angle = UObjAdmin.FieldId(adm.GetUObj<VTOL.UObjAvoidSetting>(), 4);
            Assert.True(adm.SetValue(angle, -12.0));
            Assert.Equal((short)-12, adm.GetValue(angle));
            // 40000 does not fit the short member, so the set is refused.
            Assert.False(adm.SetValue(angle, 40000.0));
            Assert.IsType<FIXEDWING.UObjAdminEx>(UObjAdmin.Create(UAVTYPE.FIXEDWING, false));
            Assert.All(UObjAdmin.Create(UAVTYPE.MULTIROTOR, true).Objs,
                u => Assert.Equal(UAttri.CfgType.READ_WRITE, u.Attri.Cfg));
            // The link addresses an object by type id, so no two settings of one admin share one.
            foreach (var type in new[] { UAVTYPE.RESERVE, UAVTYPE.MULTIROTOR, UAVTYPE.FIXEDWING, UAVTYPE.VTOL })
            {
                // Type id 0 never appears, and no id repeats within one admin.
                var ids = UObjAdmin.Create(type, true).Objs.Select(u => u.TypeId).ToList();
                Assert.DoesNotContain((byte)0, ids);
                Assert.Equal(ids.Count, ids.Distinct().Count());
            }
        }

        [Fact]
        public void SavesAndLoadsSettings()
        {
            // A fresh name per run keeps runs apart; the finally block removes the file.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                var adm = UObjAdmin.Create(UAVTYPE.VTOL, true);
                adm.GetUObj<VTOL.UObjLaunchSetting>().Member.TkfAccZMax = 321;
                adm.GetUObj<UObjPIDSetting>().Member.Kp = 0.1f;
                adm.SaveSetting(file);

                var loaded = UObjAdmin.LoadSetting(file);
                Assert.Equal(UAVTYPE.VTOL, loaded.UavType);
                Assert.Equal(321, loaded.GetUObj<VTOL.UObjLaunchSetting>().Member.TkfAccZMax);
                Assert.Equal(0.1f, loaded.GetUObj<UObjPIDSetting>().Member.Kp);
                // A missing file gives null rather than an exception.
                Assert.Null(UObjAdmin.LoadSetting(file + ".missing"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
