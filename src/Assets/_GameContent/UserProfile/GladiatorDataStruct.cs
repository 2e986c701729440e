using System.Collections.Generic;
using UnityEngine;

public class GladiatorDataStruct : IAbstractStorageDataClass
{
	public class GroupSubskins : IAbstractStorageDataClass
	{
		[AbstractStorageField]
		public AssetId DefaultFullArmor;

		[AbstractStorageField]
		public string GroupId;

		[AbstractStorageField]
		public int ActiveIndex;
	}

	[AbstractStorageField]
	public GladiatorRaceId Race;

	[AbstractStorageField]
	public int Level = 1;

	[AbstractStorageField]
	public int Experience;

	[AbstractStorageField]
	public int StatPoints;

	/// <summary>
	/// These defaults are the same ids that CreateNewCampaign adds as free equipment.
	/// </summary>
	[AbstractStorageField]
	public AssetId ArmorWearing = new AssetId( 131874508197317004L );

	[AbstractStorageField]
	public AssetId ShieldNetUsing = new AssetId( 131733356995752264L );

	[AbstractStorageField]
	public AssetId WeapongUsing = new AssetId( 131733357027471198L );

	[AbstractStorageField]
	public List<GroupSubskins> ActiveSkins2 = new List<GroupSubskins>();

	[AbstractStorageField]
	public AssetId GeneralStoreItem;

	[AbstractStorageField]
	public int GeneralStoreItemCharges;

	[AbstractStorageField]
	public AssetId UltimateAbility;

	[AbstractStorageField]
	public int UltimateChargesRemaining;

	[AbstractStorageField]
	public ArtifactAmuletOfEgyptId AmuletWearing;

	[AbstractStorageField]
	public UITavernMealSlot.MealId ActiveMeal = UITavernMealSlot.MealId.None;

	[AbstractStorageField]
	public List<UITavernMealSlot.MealId> Meals = new List<UITavernMealSlot.MealId>();

	/// <summary>
	/// False when no entry exists for this armor and group, so no index is active until one is
	/// recorded.
	/// </summary>
	public bool IsSubskinActive( AssetId armor, string groupId, int index )
	{
		for( int i = 0; i < ActiveSkins2.Count; i++ )
		{
			if( ActiveSkins2[ i ].DefaultFullArmor == armor && ActiveSkins2[ i ].GroupId == groupId )
			{
				return ActiveSkins2[ i ].ActiveIndex == index;
			}
		}
		return false;
	}

	/// <summary>
	/// Total experience to finish level L is 10*L*(L+1), e.g. level 0 → 0, level 1 → 20, level 2 →
	/// 60.
	/// </summary>
	public static int GetExperienceRequiredToCompleteLevelUp( int level )
	{
		return 10 * level * ( level + 1 );
	}

	public float GetNormalizedExperienceRequiredToNextLevel()
	{
		// Example: at level 3 the span is 60 to 120, so 90 experience gives 0.5; the result is
		// clamped to 0..1.
		int levelStart = GetExperienceRequiredToCompleteLevelUp( Level - 1 );
		int levelEnd = GetExperienceRequiredToCompleteLevelUp( Level );
		return Mathf.Clamp( ( Experience - levelStart ) / (float)( levelEnd - levelStart ), 0f, 1f );
	}
}
