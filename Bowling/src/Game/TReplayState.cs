using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Burst.Game;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace Bowling.Game
{
	// This just plays the replay
	public class TReplayState : TState
	{
		public TReplayState(TBowlingState gameState)
		{
			mGameState = gameState;
			mExitTime = 0;
		}
		
		/// <summary>
		/// Messages are cleared both before and after StartReplay so that any left over from play,
		/// or raised while starting the replay, are not shown during it.
		/// </summary>
		public override void OnEnter()
		{
			base.OnEnter();

			// Replay logic
			mGameState.Messenger.ClearMessages();
			mGameState.StartReplay();
			mGameState.Messenger.ClearMessages();
		}
		
		public override void OnStartState()
		{
			base.OnStartState();
			
			mGameState.ActiveController.Disable();
		}
		
		public override void OnExit()
		{
			base.OnExit();
			
			mGameState.EndReplay();
		}
		
		/// <summary>
		/// The ball is always advanced, but ShowScore is set only when this state is not already
		/// exiting.
		/// </summary>
		public override void ToNextState()
		{
			mGameState.ToNextBall();
			if (mTransitionState != TState.TTransitionState.Exiting)
			{
				mGameState.SetState(TBowlingState.TState.ShowScore);
			}
		}
		
		public override void Draw()
		{
		}
		
		public override void Update(float dt)
		{
			base.Update(dt);
			mGameState.Replay(dt);
			// The exiting check stops ToNextState from running again on every frame after the
			// replay has ended.
			if (mGameState.IsReplayEnded() && mTransitionState != TState.TTransitionState.Exiting)
			{
				ToNextState();
			}
		}
		
		private TBowlingState mGameState;
	}
	
	[Serializable]
    public struct TScoreData
    {
    	public string[] PlayerNames;
    	public int[] Scores;
    	public int Count;
    	
    	/// <summary>
    	/// Default table used when no save file exists: ten names with scores in descending order,
    	/// and Count is 10.
    	/// </summary>
    	public static TScoreData CreateSaveData()
    	{
    		var data = new TScoreData();
    		data.PlayerNames = new string[] {"Ace", "Rook", "Lefty", "Kingpin", "Gutter", "Spare", "Turkey", "Split", "Hook", "Lane"};
    		data.Scores = new int[] {220, 214, 187, 178, 171, 164, 158, 150, 143, 130};
    		data.Count = data.Scores.Length;
    		return data;
    	}
    	
    	public static void Save(StorageDevice device, TScoreData data, string titleName, string fileName)
        {
            // Open the title storage container.
            StorageContainer container = device.OpenContainer(titleName);

            // Get the path of the save game.
            string filepath = Path.Combine(container.Path, fileName);

            // Open the file, creating it if necessary.
            FileStream stream = File.Open(filepath, FileMode.Create);

            try
            {
                // Convert the object to XML data and put it in the stream.
                XmlSerializer serializer = new XmlSerializer(typeof(TScoreData));
                serializer.Serialize(stream, data);
            }
            finally
            {
                // Close the file.
                stream.Close();
            }

            // Dispose the container, to commit changes.
            container.Dispose();
        }
        
        public static TScoreData Load(StorageDevice device, string titleName, string filename)
        {
            // Open a storage container.
            StorageContainer container = device.OpenContainer(titleName);

            // Get the path of the save game.
            string filepath = Path.Combine(container.Path, filename);
            
            // Check to see whether the save exists.
			if (!File.Exists(filepath))
        	{
        		// If not, dispose of the container and return
        		container.Dispose();
        		// A missing file yields the default table and writes nothing to storage.
        		return CreateSaveData();
        	}
            	

            // Open the file.
            FileStream stream = File.Open(filepath, FileMode.OpenOrCreate, FileAccess.Read);
			TScoreData saveData;
            try
            {
                // Read the data from the file.
                XmlSerializer serializer = new XmlSerializer(typeof(TScoreData));
                saveData = (TScoreData)serializer.Deserialize(stream);
            }
            finally
            {
                // Close the file.
                stream.Close();
            }

            // Dispose the container.
            container.Dispose();
            return saveData;
        }
    }
}
