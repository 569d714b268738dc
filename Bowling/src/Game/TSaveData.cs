/*
 * Holds the shared high-score table for the whole game. The static constructor gives it a freshly
 * created table, Load replaces it from the storage device at most once per run, and Save writes
 * the current table under the fixed title and file names.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;


namespace Bowling.Game
{
    public static class TSaveData
    {
        // TitleName,FileName
        public static String sTitleName = "BowlingX";
        public static String sFileName = "hs.sav";
        public static TScoreData ScoreData;

        private static bool HasLoaded = false;

        static TSaveData()
        {
            ScoreData = TScoreData.CreateSaveData();
        }

        public static void Save(StorageDevice device)
        {
            TScoreData.Save(device, ScoreData, sTitleName, sFileName);
        }

        public static void Load(StorageDevice device)
        {
            if (!HasLoaded)
            {
                ScoreData = TScoreData.Load(device, sTitleName, sFileName);
                HasLoaded = true;
            }
        }
    }
}
