/*
 * Checks high-score persistence through the storage device chosen by TStorageDeviceManager in a
 * fresh home directory. Loading with no file gives a fixed ten-entry default table and creates no
 * files. A saved, edited table reads back with its names, scores and Count.
 */
using System.IO;
using Bowling.Game;
using Burst.Game;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace Bowling.Tests
{
    public class SaveDataTests
    {
        private static StorageDevice ChosenDevice()
        {
            TStorageDeviceManager manager = new TStorageDeviceManager();
            manager.PromptForDevice();
            return manager.Device;
        }

        [Fact]
        public void MissingFileLoadsTheDefaultTableAndWritesNothing()
        {
            string home = GameRun.NewHome();
            TScoreData data = TScoreData.Load(ChosenDevice(), "BowlingX", "hs.sav");

            Assert.Equal(10, data.Count);
            Assert.Equal(new[] { "Ace", "Rook", "Lefty", "Kingpin", "Gutter", "Spare", "Turkey", "Split", "Hook", "Lane" }, data.PlayerNames);
            Assert.Equal(new[] { 220, 214, 187, 178, 171, 164, 158, 150, 143, 130 }, data.Scores);
            // AllDirectories makes a file written under any container subfolder fail the test too.
            Assert.Empty(Directory.GetFiles(home, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void SavedTableLoadsBack()
        {
            string home = GameRun.NewHome();
            StorageDevice device = ChosenDevice();
            TScoreData data = TScoreData.CreateSaveData();
            data.PlayerNames[0] = "Zed";
            data.Scores[0] = 300;
            // Count 3 while the arrays stay ten long checks that Count is saved and loaded as its
            // own value.
            data.Count = 3;
            TScoreData.Save(device, data, "BowlingX", "hs.sav");
            Assert.Single(Directory.GetFiles(home, "hs.sav", SearchOption.AllDirectories));

            TScoreData loaded = TScoreData.Load(device, "BowlingX", "hs.sav");
            Assert.Equal("Zed", loaded.PlayerNames[0]);
            Assert.Equal(3, loaded.Count);
            Assert.Equal(data.Scores, loaded.Scores);
        }
    }
}
