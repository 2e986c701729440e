/*
 * Holds the player's saved profile: a ProfileData with three campaign slots, stored as one file
 * per Steam user and read and written through AbstractStorage. Awake picks the save folder, trying
 * one under My Documents and falling back to Unity's persistentDataPath if a test write fails.
 * LoadForUser then either deserializes that file or creates and saves a fresh profile, and in both
 * cases sets IsProfileReady. Campaigns are created, selected into ActiveCampaign and deleted by
 * slot index. The nested CampaignData answers progress questions, such as skill points, unlocked
 * facilities and match availability, from its stored lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Steamworks;


public class PlayerProfile : SingletonMonoBehaviour<PlayerProfile>
{
	/// <summary>
	/// Only Data is handed to AbstractStorage by SaveForUser; the NonSerialized fields below are
	/// session state.
	/// </summary>
	[AbstractStorageField]
	public ProfileData Data;

	[System.NonSerialized]
	public CampaignData ActiveCampaign;

	[System.NonSerialized]
	public MatchId LastMatchBattled;
	[System.NonSerialized]
	public bool LastMatchWasFirstTimeVictory;

	[System.NonSerialized]
	public Texture2D LastKnownGladiatorDynamicTexture;

	/// <summary>
	/// SavePath is set once in Awake, so loading and saving must happen after Awake has run.
	/// </summary>
	string SavePath { get; set; }

	/// <summary>
	/// The Steam ID is part of the file name, so each Steam account on the machine gets its own
	/// profile file.
	/// </summary>
	string ProfileSaveNameId { get {
		return "GladiatorProfile" + SteamUser.GetSteamID().m_SteamID.ToString(); } }

	public bool IsProfileReady { get; private set; }

	protected override void Awake()
	{
		base.Awake();

		//Test for the path, reset it if there is an issue with the save folder
		var directory = Path.Combine( System.Environment.GetFolderPath( System.Environment.SpecialFolder.MyDocuments ), "Story of a Gladiator" );

		SavePath = directory;

		if( !Directory.Exists( directory ) )
		{
			Directory.CreateDirectory( directory );
		}

		// A throwaway file write checks that the Documents folder can be written. Any exception
		// switches SavePath to Application.persistentDataPath.
		try
		{
			FileStream fileForSpecelChars = new FileStream( Path.Combine( SavePath, "special.binary" ), FileMode.Create, FileAccess.Write );

			using( BinaryWriter memWriter = new BinaryWriter( fileForSpecelChars ) )
			{
				memWriter.Write( 1 );
			}
		}
		catch( Exception ex )
		{
			Debug.Log( ex.ToString() );
			SavePath = Application.persistentDataPath;
		}
	}

	//--------------------------------------------------------------------------------------------------------
	void TestSave()
	{
		Debug.Log( ".Create, .Write" );

		//The many things i am trying to figure out why this crashes!

		try
		{
			//creates new file always the first store
			FileStream fileForSpecelChars = new FileStream( SavePath + "\\test1.binary", FileMode.Create, FileAccess.Write );

			using( BinaryWriter memWriter = new BinaryWriter( fileForSpecelChars ) )
			{
				memWriter.Write( 1 );
			}
		}
		catch( Exception ex )
		{
			Debug.Log( ex.ToString() );
		}

		Debug.Log( ".OpenOrCreate, .Write" );

		//The many things i am trying to figure out why this crashes!

		try
		{
			FileStream fileForSpecelChars = new FileStream( SavePath + "\\test2.binary", FileMode.OpenOrCreate, FileAccess.Write );

			using( BinaryWriter memWriter = new BinaryWriter( fileForSpecelChars ) )
			{
				memWriter.Write( 1 );
			}
		}
		catch( Exception ex )
		{
			Debug.Log( ex.ToString() );
		}

		Debug.Log( ".CreateNew, .Write" );

		//The many things i am trying to figure out why this crashes!

		try
		{
			FileStream fileForSpecelChars = new FileStream( SavePath + "\\test3.binary", FileMode.CreateNew, FileAccess.Write );

			using( BinaryWriter memWriter = new BinaryWriter( fileForSpecelChars ) )
			{
				memWriter.Write( 1 );
			}
		}
		catch( Exception ex )
		{
			Debug.Log( ex.ToString() );
		}
	}

	/// <summary>
	/// Whatever the slot held is overwritten. A new campaign starts with three purchased equipment
	/// ids and one upgraded skill. The slot must be 0 to 2 to index the three-element Campaign
	/// array, and Data must already be set.
	/// </summary>
	public void CreateNewCampaign( int slot, ProfileDifficultyId difficulty, GladiatorRaceId race )
	{
		Data.Campaign[ slot ] = new CampaignData();
		Data.Campaign[ slot ].Difficulty = difficulty;
		Data.Campaign[ slot ].MyGladiator.Race = race;

		//Free equipment for new characters
		Data.Campaign[ slot ].PurchasedEquipment.Add( new AssetId( 131874508197317004L ) );
		Data.Campaign[ slot ].PurchasedEquipment.Add( new AssetId( 131733356995752264L ) );
		Data.Campaign[ slot ].PurchasedEquipment.Add( new AssetId( 131733357027471198L ) );

		Data.Campaign[ slot ].UpgradedSkills.Add( new AssetId( 131680390409050537L ) );
	}

	public bool IsCampaignSlotEmpty( int slot )
	{
		// Slots stay null until CreateNewCampaign fills them, so null means empty.
		return Data.Campaign[ slot ] == null;
	}

	public void DeleteCampaign( int slot )
	{
		Debug.Log("Delete slot: " + slot );
		// The slot is cleared only in memory, and nothing is written until SaveForUser. If
		// ActiveCampaign pointed at this slot, it keeps that reference.
		Data.Campaign[ slot ] = null;
	}

	public int GetActiveCampaignSlotIndex()
	{
		// The comparison is by reference, so it finds the object PlayCampaign stored. It returns
		// -1 when no campaign is active or when the active one is no longer in any slot.
		for( int i = 0; i < Data.Campaign.Length; i++ )
		{
			if( Data.Campaign[ i ] == ActiveCampaign )
				return i;
		}

		return -1;
	}

	public void PlayCampaign( int slot )
	{
		// ActiveCampaign holds a reference, not a copy, so changes made through it change the
		// slot's data that SaveForUser writes.
		ActiveCampaign = Data.Campaign[ slot ];
	}

	public void CreateNew()
	{
		Data = new ProfileData();
	}

	public void ClearUser()
	{
		Data = null;
		IsProfileReady = false;
		ActiveCampaign = null;
	}

	public void LoadForUser()
	{
		// If the file exists it is loaded; if not, a fresh profile is created and saved, so the
		// file exists on the next launch.
		if( File.Exists( SavePath + "/" + ProfileSaveNameId ) )
		{
			var bytes = File.ReadAllBytes( SavePath + "/" + ProfileSaveNameId );
			OnAyncDataLoadComplete( StoragePacketId.AllData, bytes );
		}
		else
		{
			OnDataOnDiskNotFound();
		}
	}

	void OnDataOnDiskNotFound()
	{
		Debug.Log( "OnDataOnDiskNotFound" );

		CreateNew();
		SaveForUser();

		IsProfileReady = true;
	}

	void OnAyncDataLoadComplete( StoragePacketId id, byte[] bytes )
	{
		Debug.Log( "OnAyncDataLoadComplete" );
		Data = AbstractStorage.Load( bytes ) as ProfileData;
		IsProfileReady = true;

		// Loaded campaigns are repaired in place: level is capped at 15, and upgraded skills whose
		// asset id has no prefab are dropped. These edits reach disk only at the next SaveForUser.
		for( int s = 0; s < Data.Campaign.Length; s++ )
		{
			if( Data.Campaign[ s ] != null )
			{
				if( Data.Campaign[ s ].MyGladiator.Level > 15 )
				{
					Data.Campaign[ s ].MyGladiator.Level = 15;
				}

				for( int i = 0; i < Data.Campaign[ s ].UpgradedSkills.Count; i++ )
				{
					if( GameDataManager.Instance.PrefabDatabaseRef.GetPrefab( Data.Campaign[ s ].UpgradedSkills[ i ] ) == null )
					{
						// Stepping i back after RemoveAt rechecks the element that slid into this
						// index, so several missing skills in a row are all removed.
						Data.Campaign[ s ].UpgradedSkills.RemoveAt( i );
						i--;
					}
				}
			}
		}
	}

	public void SaveForUser()
	{
		// The whole ProfileData is written to one file, whose name is recomputed from the current
		// Steam ID on each save.
		var data = new AbstractStorage( Data );
		data.Save( SavePath + "/" + ProfileSaveNameId );
	}

	[Serializable]
	public class AmuletData : IAbstractStorageDataClass
	{
		[AbstractStorageField]
		public ArtifactAmuletOfEgyptId Id;

		[AbstractStorageField]
		public int StarsCollected;

		[AbstractStorageField]
		public int Level;

	}

	public class StatsData : IAbstractStorageDataClass
	{
		[AbstractStorageField]
		public int BlocksPerformed = 0;
		[AbstractStorageField]
		public int EnemiesSlain = 0;
		[AbstractStorageField]
		public int BackstabKills = 0;
		[AbstractStorageField]
		public int BeastsSlain = 0;
		[AbstractStorageField]
		public int Decapitations = 0;
	}

	public class CompletedMatchData : IAbstractStorageDataClass
	{
		[AbstractStorageField]
		public MatchId Id;
		[AbstractStorageField]
		public int StarRating;
		[AbstractStorageField]
		public int BestScoreSoFar;
		[AbstractStorageField]
		public int TimesVictorious;
		[AbstractStorageField]
		public int TimesLost;
	}

	public class CampaignData : IAbstractStorageDataClass
	{
		[AbstractStorageField]
		public ProfileDifficultyId Difficulty;

		[AbstractStorageField]
		public string Pet;

		//Remember which match
		[AbstractStorageField]
		public MatchId LastPlayedMatch;

		[AbstractStorageField]
		public List<TutorialId> CompletedTutorials = new List<TutorialId>();

		[AbstractStorageField]
		public List<String> UnlockedPets = new List<String>();

		[AbstractStorageField]
		public List<PetFoodBonusId> PetBonuses = new List<PetFoodBonusId>();

		//Purchased and Earned ability and equipment
		//Can use for leveling stats more than once and re-buying items
		[AbstractStorageField]
		public List<AssetId> UpgradedSkills = new List<AssetId>();

		[AbstractStorageField]
		public List<AssetId> PurchasedEquipment = new List<AssetId>();

		[AbstractStorageField]
		public List<AmuletData> AmuletLeveling = new List<AmuletData>();

		[AbstractStorageField]
		public GladiatorDataStruct MyGladiator = new GladiatorDataStruct();

		/// <summary>
		/// Each match has at most one entry here as far as GetMatch is concerned: GetMatch returns
		/// the first entry with a given id.
		/// </summary>
		[AbstractStorageField]
		public List<CompletedMatchData> AttemptedMatches = new List<CompletedMatchData>();

		[AbstractStorageField]
		public List<ShopId> VisitedShops = new List<ShopId>();

		[AbstractStorageField]
		public int Dinari;

		[AbstractStorageField]
		public bool PlayedFirstMatch;

		// The god perk set at the alter
		[AbstractStorageField]
		public TempleGodId GodBonusId = TempleGodId.None;

		[AbstractStorageField]
		public StatsData Stats = new StatsData();

		[AbstractStorageField]
		public int LionModeLives = 1;

		public bool IsAmuletActive( ArtifactAmuletOfEgyptId id )
		{
			return MyGladiator.AmuletWearing == id;
		}

		/// <summary>
		/// The total is one point per level, plus the amulet bonus, plus 1 for the Egyptian race.
		/// For example, a level 5 Egyptian without the amulet has 6.
		/// </summary>
		public int GetTotalAmountOfSkillPoints()
		{
			int total = 0;

			//Level up 1 skill point each level
			total += MyGladiator.Level;

			//More starting skill points with amulet
			if( IsAmuletActive( ArtifactAmuletOfEgyptId.BonusSkillPoint ) )
			{
				total += AmuletStoreBuilding.GetExtraSkillPointsForAmulet();
			}

			//Egyptian bonus attack skill
			if( MyGladiator.Race == GladiatorRaceId.Egyptian )
			{
				total += 1;
			}

			return total;
		}

		// How many skills can the player buy which haven't been obtained
		// Use at training points statue
		public int GetSkillPointsAvailable()
		{
			// Every UpgradedSkills entry spends a point, repeats included, since buying a skill
			// again raises its level. A level 5 Egyptian with 4 entries has 2 points left.
			return GetTotalAmountOfSkillPoints() - UpgradedSkills.Count;
		}

		public float GetExtraGodtimeForAmulet()
		{
			if( IsAmuletActive( ArtifactAmuletOfEgyptId.ExtraTimeForGods ) )
			{
				return AmuletStoreBuilding.GetExtraTimeForGodsForAmulet();
			}

			return 0;
		}

		public int GetTotalStarsAchieved()
		{
			int count = 0;

			// The sum runs over the profile's ActiveCampaign, not this instance, so it needs an
			// active campaign and gives the same result whichever CampaignData it is called on.
			for( int i = 0; i < SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AttemptedMatches.Count; i++ )
			{
				count += SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AttemptedMatches[ i ].StarRating;
			}

			return count;
		}

		//------------------------------------------------------------------------
		//Matches which facilities and characters are unlocked in
		public bool IsMatchCompleted( MatchId id )
		{
			for( int i = 0; i < AttemptedMatches.Count; i++ )
			{
				// A match counts as completed only after at least one win; entries with only
				// losses don't count.
				if( AttemptedMatches[i].Id == id && AttemptedMatches[ i ].TimesVictorious > 0 )
					return true;
			}

			return false;
		}

		//------------------------------------------------------------------------
		public bool IsButcherUnlocked()
		{
			return IsMatchCompleted( MatchId.GreekMatch6 );
		}

		//------------------------------------------------------------------------
		public bool IsBlacksmithUnlocked()
		{
			return IsArmorAtBlacksmithUnlocked() || IsShieldsAtBlacksmithUnlocked() || IsWeaponsAtBlacksmithUnlocked();
		}

		public bool IsArmorAtBlacksmithUnlocked()
		{
			return IsMatchCompleted( MatchId.GreekMatch2 );
		}

		public bool IsShieldsAtBlacksmithUnlocked()
		{
			return IsMatchCompleted( MatchId.GreekMatch2 );
		}

		public bool IsWeaponsAtBlacksmithUnlocked()
		{
			return IsMatchCompleted( MatchId.GreekMatch2 );
		}

		//------------------------------------------------------------------------
		public bool IsAmuletsUnlocked()
		{
			return IsMatchCompleted( MatchId.GreekMatch5 );
		}

		//------------------------------------------------------------------------
		public bool IsTempleUnlocked()
		{
			return IsMatchCompleted( MatchId.GreekMatch4 );
		}

		public bool IsTempleGodUnlocked( TempleGodId id )
		{
			return IsMatchCompleted( GetMatchRequiredForGodUnlock( id ) );
		}

		//------------------------------------------------------------------------
		public bool IsWildAnimalsUnlocked()
		{
			return IsMatchCompleted( MatchId.AfrikanMatch1 );
		}

		//------------------------------------------------------------------------
		public bool IsGeneralStoreUnlocked()
		{
			return IsMatchCompleted( MatchId.GreekMatch7 );
		}

		public bool IsCombatTrainerUnlocked( bool checkIfUnlockedJustNow = false )
		{
			return IsMatchCompleted( MatchId.GreekMatch1 );
		}

		//------------------------------------------------------------------------
		public bool IsCrowdUnlocked()
		{
			return IsMatchCompleted( MatchId.GreekMatch1 );
		}

		public MatchId GetMatchRequiredForGodUnlock( TempleGodId id )
		{
			// Any god other than these three falls back to GreekMatch1.
			if( id == TempleGodId.Jupiter )
			{
				return MatchId.GreekMatch1;
			}
			else if( id == TempleGodId.Mars )
			{
				return MatchId.AfrikanMatch8;
			}
			else if( id == TempleGodId.Juno )
			{
				return MatchId.AfrikanMatch2;
			}

			return MatchId.GreekMatch1; //Which never happens!
		}

		public CompletedMatchData GetMatch( MatchId id )
		{
			for( int i = 0; i < AttemptedMatches.Count; i++ )
			{
				if( AttemptedMatches[ i ].Id == id )
					return AttemptedMatches[ i ];
			}

			return null;
		}

		public List<AssetId> GetAllSkillsLearned()
		{
			List<AssetId> list = new List<AssetId>();

			// The result is the distinct skill ids in the order first learned; GetAbilityLevel
			// counts the repeats.
			for( int i = 0; i < UpgradedSkills.Count; i++ )
			{
				if( !list.Contains( UpgradedSkills[ i ] ) )
					list.Add( UpgradedSkills[ i ] );
			}

			return list;
		}

		public int GetAbilityLevel( AssetId id )
		{
			int count = 0;

			// The level is how many times the id appears in UpgradedSkills, so 0 means the skill
			// was never learned.
			for( int i = 0; i < UpgradedSkills.Count; i++ )
			{
				if( UpgradedSkills[ i ] == id )
				{
					count += 1;
				}
			}

			return count;
		}

		public bool IsMatchAvailable( MatchId id )
		{
			// The first match of each chapter is always open.
			if( id == MatchId.GreekMatch1 )
			{
				return true;
			}

			if( id == MatchId.AfrikanMatch1 )
			{
				return true;
			}

			if( id == MatchId.RomanMatch1 )
			{
				return true;
			}

			// Any other match needs the previous enum value to have been won, so enum order is the
			// play order. For example, GreekMatch3 needs GreekMatch2, and GreekBonusGame1 needs
			// GreekMatch12.
			var dependent = (MatchId)( (int)id - 1 );

			if( IsMatchCompleted( dependent ) )
			{
				return true;
			}

			return false;
		}

		//This will collide with the unlock requirement for the next chapter (both the last match of the chapter)
		public bool IsGreekChapterUnlocked()
		{
			return true;
		}

		public bool IsAfrikanChapterUnlocked()
		{
			// The Afrikan chapter opens only when every match listed in ArenaBattleGenerator's
			// chapter 0 has been won; a chapter with no matches counts as done.
			for( int i = 0; i < ArenaBattleGenerator.Instance.Chapters[ 0 ].Matches.Count; i++ )
			{
				if( !IsMatchCompleted( ArenaBattleGenerator.Instance.Chapters[ 0 ].Matches[ i ].MatchId ) )
				{
					return false;
				}
			}
			return true;
		}

		public bool IsRomanChapterUnlocked()
		{
			for( int i = 0; i < ArenaBattleGenerator.Instance.Chapters[ 1 ].Matches.Count; i++ )
			{
				if( !IsMatchCompleted( ArenaBattleGenerator.Instance.Chapters[ 1 ].Matches[ i ].MatchId ) )
				{
					return false;
				}
			}
			return true;
		}

		public bool AreAllMatchesCompleted()
		{
			// Every listed match in every chapter must have at least one win.
			for( int c = 0; c < ArenaBattleGenerator.Instance.Chapters.Count; c++ )
			{
				for( int i = 0; i < ArenaBattleGenerator.Instance.Chapters[ c ].Matches.Count; i++ )
				{
					if( !IsMatchCompleted( ArenaBattleGenerator.Instance.Chapters[ c ].Matches[ i ].MatchId ) )
					{
						return false;
					}
				}
			}
			return true;
		}
	}

	public class ProfileData : IAbstractStorageDataClass
	{
		[AbstractStorageField]
		public bool HasViewedIntroduction;

		/// <summary>
		/// There are always three slots, and the slot indices passed to PlayerProfile's methods
		/// index this array.
		/// </summary>
		[AbstractStorageField]
		public CampaignData[] Campaign = new CampaignData[3];
	}

	/// <summary>
	/// Integer order matters, because IsMatchAvailable treats the value one below a match as its
	/// prerequisite. For example, AfrikanMatch2 needs AfrikanMatch1.
	/// </summary>
	public enum MatchId
	{
		GreekMatch1,
		GreekMatch2,
		GreekMatch3,
		GreekMatch4,
		GreekMatch5,
		GreekMatch6,
		GreekMatch7,
		GreekMatch8,
		GreekMatch9,
		GreekMatch10,
		GreekMatch11,
		GreekMatch12,
		GreekBonusGame1,
		GreekBonusGame2,
		AfrikanMatch1,
		AfrikanMatch2,
		AfrikanMatch3,
		AfrikanMatch4,
		AfrikanMatch5,
		AfrikanMatch6,
		AfrikanMatch7,
		AfrikanMatch8,
		AfrikanMatch9,
		AfrikanMatch10,
		AfrikanMatch11,
		AfrikanMatch12,
		AfrikanBonusGame1,
		AfrikanBonusGame2,
		RomanMatch1,
		RomanMatch2,
		RomanMatch3,
		RomanMatch4,
		RomanMatch5,
		RomanMatch6,
		RomanMatch7,
		RomanMatch8,
		RomanMatch9,
		RomanMatch10,
		RomanMatch11,
		RomanMatch12,
		TestArenaMatch,
		Count
	}
}
