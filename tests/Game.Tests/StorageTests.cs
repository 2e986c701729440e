using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace Game.Tests
{
    public class StorageTests : TestWorld
    {
        [Fact]
        public void ProfileGraphRoundTripsThroughAbstractStorage()
        {
            var profile = new PlayerProfile.ProfileData();
            var campaign = new PlayerProfile.CampaignData();
            campaign.Difficulty = ProfileDifficultyId.Lion;
            campaign.Pet = "Wolf";
            campaign.Dinari = 1234;
            campaign.GodBonusId = TempleGodId.Mars;
            campaign.UnlockedPets.Add("Lion");
            campaign.CompletedTutorials.Add(TutorialId.Movement);
            // The large 64-bit id checks that the full long value survives, not just its low 32
            // bits.
            campaign.PurchasedEquipment.Add(new AssetId(131874508197317004L));
            campaign.AmuletLeveling.Add(new PlayerProfile.AmuletData { Id = ArtifactAmuletOfEgyptId.ExtraGoldAmulet, Level = 2, StarsCollected = 7 });
            campaign.MyGladiator.Race = GladiatorRaceId.Roman;
            campaign.MyGladiator.Level = 4;
            campaign.Stats.Decapitations = 9;
            profile.Campaign[1] = campaign;

            var bytes = new AbstractStorage(profile).ConvertDataStorageObjectToBytes();
            // Load returns object, so the result is cast to the type named in the bytes.
            var loaded = (PlayerProfile.ProfileData)AbstractStorage.Load(bytes);

            Assert.Null(loaded.Campaign[0]);
            var back = loaded.Campaign[1];
            Assert.Equal(ProfileDifficultyId.Lion, back.Difficulty);
            Assert.Equal("Wolf", back.Pet);
            Assert.Equal(1234, back.Dinari);
            Assert.Equal(TempleGodId.Mars, back.GodBonusId);
            Assert.Equal(new[] { "Lion" }, back.UnlockedPets);
            Assert.Equal(new[] { TutorialId.Movement }, back.CompletedTutorials);
            Assert.Equal(new AssetId(131874508197317004L), back.PurchasedEquipment[0]);
            Assert.Equal(ArtifactAmuletOfEgyptId.ExtraGoldAmulet, back.AmuletLeveling[0].Id);
            Assert.Equal(7, back.AmuletLeveling[0].StarsCollected);
            Assert.Equal(GladiatorRaceId.Roman, back.MyGladiator.Race);
            Assert.Equal(4, back.MyGladiator.Level);
            Assert.Equal(9, back.Stats.Decapitations);
        }

        // A null in a saved list is left out, and the count says so: the items and the fields after it load.
        [Fact]
        public void ANullInASavedListIsLeftOutAndTheRestLoads()
        {
            var profile = new PlayerProfile.ProfileData();
            var campaign = new PlayerProfile.CampaignData();
            campaign.UnlockedPets.AddRange(new[] { "Lion", null, "Wolf" });
            campaign.Dinari = 1234;
            profile.Campaign[0] = campaign;

            var loaded = (PlayerProfile.ProfileData)AbstractStorage.Load(new AbstractStorage(profile).ConvertDataStorageObjectToBytes());

            Assert.Equal(new[] { "Lion", "Wolf" }, loaded.Campaign[0].UnlockedPets);
            Assert.Equal(1234, loaded.Campaign[0].Dinari);
        }

        /// <summary>
        /// Fields of different widths come before After, which is written last. If any width were
        /// read wrongly, the reader would drift and After would come back wrong.
        /// </summary>
        public class NarrowFields : IAbstractStorageDataClass
        {
            [AbstractStorageField] public byte Small;
            [AbstractStorageField] public char Letter;
            [AbstractStorageField] public List<sbyte> Signed = new List<sbyte>();
            [AbstractStorageField] public char[] Word;
            [AbstractStorageField] public decimal Price;
            [AbstractStorageField] public List<decimal> Prices = new List<decimal>();
            [AbstractStorageField] public int After;
        }

        // Loads into an object of the test's own type, which Type.GetType cannot find by name.
        class Reader : AbstractStorage
        {
            public Reader(object target) : base(target) { }

            public void LoadFrom(byte[] bytes)
            {
                // Skips the header: 4 bytes of length plus the name bytes. For example, a 30-byte
                // name gives index 34, where the field data starts.
                int index = 4 + BitConverter.ToInt32(bytes, 0);
                // index is passed by ref, so Load moves it forward as it reads fields into the
                // object given to the constructor.
                Load(bytes, ref index);
            }
        }

        [Fact]
        public void ByteCharAndDecimalFieldsKeepTheirWidthAndTheFieldsAfterThem()
        {
            // 200 lies above the sbyte range, so it checks that byte is stored unsigned. 'Ж' and
            // 'ō' lie above 255, so they check that chars keep both bytes.
            var data = new NarrowFields { Small = 200, Letter = 'Ж', Word = "Rōma".ToCharArray(), Price = 12.75m, After = 77 };
            data.Prices.Add(-0.001m);
            // -128 is the sbyte minimum, which checks that the sign of a negative byte is kept.
            data.Signed.AddRange(new sbyte[] { -5, 100, -128 });

            var bytes = new AbstractStorage(data).ConvertDataStorageObjectToBytes();
            Assert.Equal(typeof(NarrowFields).FullName, Encoding.UTF8.GetString(bytes, 4, BitConverter.ToInt32(bytes, 0)));
            var back = new NarrowFields();
            new Reader(back).LoadFrom(bytes);

            Assert.Equal(200, back.Small);
            Assert.Equal('Ж', back.Letter);
            Assert.Equal(new sbyte[] { -5, 100, -128 }, back.Signed);
            Assert.Equal("Rōma", new string(back.Word));
            Assert.Equal(12.75m, back.Price);
            Assert.Equal(new[] { -0.001m }, back.Prices);
            // After is read last, so its value shows the reader stayed aligned through every
            // narrower field before it.
            Assert.Equal(77, back.After);
        }
    }
}
