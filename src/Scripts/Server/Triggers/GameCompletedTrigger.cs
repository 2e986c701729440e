/*
 * Closes a battle as a victory or a defeat, and only while the game server is still in the Playing
 * state. Victory and Defeat both apply the shared campaign bookkeeping, which covers bonuses,
 * meals, dinari, amulet stars and achievements. Each then records the match result, switches the
 * server to Completed and starts the end-of-battle presentation coroutine. The score and star
 * rating are read from the active character's current health, so they reflect the final state of
 * the fight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
	public abstract class GameCompletedTrigger : BaseTrigger
	{
		public GameObject[] GateEntrances;
		public WorldStartLocationTrigger StartLocationTrigger;
		public GladiatorWaveManagerTrigger WaveManagerRef;

		/// <summary>
		/// Snapshots of the bonuses used in this battle, which are taken before the campaign clears
		/// them.
		/// </summary>
		public UITavernMealSlot.MealId LastMealUsedInBattle;
		public TempleGodId LastGodBonus;
		/// <summary>
		/// Pet bonuses are appended on each call and are not cleared here.
		/// </summary>
		public List<PetFoodBonusId> LastMealForPet = new List<PetFoodBonusId>();

		/// <summary>
		/// Runs once per finished battle from Victory or Defeat. It consumes one-use bonuses and
		/// pays dinari scaled by the star rating. For example, 3 stars at full health give a
		/// multiplier of 1.2 + 0.1 = 1.3 on the gold earned, and the product is truncated to an
		/// int.
		/// </summary>
		public void ApplyCommonChangesAfterACompletedBattle(bool victory)
		{
			//stop AI selecting targets, doing actions
			GameAIManager.Instance.StopAllCoroutines();
			GameAIManager.Instance.enabled = false;

			//god bonus is consumed after a victory in which the ultimate was used
			LastGodBonus = PlayerProfile.Instance.ActiveCampaign.GodBonusId;
			if (victory)
			{
				if (InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().UsedUltimate)
				{
					PlayerProfile.Instance.ActiveCampaign.GodBonusId = TempleGodId.None;
				}
			}

			//each meal disappears after first use, and meal can be slected again later
			LastMealUsedInBattle = PlayerProfile.Instance.ActiveCampaign.MyGladiator.ActiveMeal;
			PlayerProfile.Instance.ActiveCampaign.MyGladiator.Meals.Clear();
			PlayerProfile.Instance.ActiveCampaign.MyGladiator.ActiveMeal = UITavernMealSlot.MealId.None;

			// The pet bonuses are copied before the campaign list is cleared; otherwise they would
			// be lost.
			LastMealForPet.AddRange(PlayerProfile.Instance.ActiveCampaign.PetBonuses);
			PlayerProfile.Instance.ActiveCampaign.PetBonuses.Clear();

			//reward dinari based on stars
			float dinariMultiplier = 1.0f;
			if (GetStarRating() == 2)
			{
				dinariMultiplier = 1.1f;
			}
			else if (GetStarRating() == 3)
			{
				dinariMultiplier = 1.2f;
			}

			//reward dinari based on alive health
			if (InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.Health >= InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth)
			{
				dinariMultiplier += 0.1f;
			}

			PlayerProfile.Instance.ActiveCampaign.Dinari += (int)(WaveManagerRef.TotalGoldEearned(victory) * dinariMultiplier);

			//amulet level
			if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.AmuletWearing != ArtifactAmuletOfEgyptId.None)
			{
				// The record for the worn amulet is looked up by id and created on first use, then
				// it gains this battle's stars.
				PlayerProfile.AmuletData amuletData = null;

				for (int i = 0; i < PlayerProfile.Instance.ActiveCampaign.AmuletLeveling.Count; i++)
				{
					if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.AmuletWearing == PlayerProfile.Instance.ActiveCampaign.AmuletLeveling[i].Id)
					{
						amuletData = PlayerProfile.Instance.ActiveCampaign.AmuletLeveling[i];
						break;
					}
				}

				if (amuletData == null)
				{
					amuletData = new PlayerProfile.AmuletData { Id = PlayerProfile.Instance.ActiveCampaign.MyGladiator.AmuletWearing };
					PlayerProfile.Instance.ActiveCampaign.AmuletLeveling.Add(amuletData);
				}

				amuletData.StarsCollected += GetStarRating();
			}

			//shut down the wave manager
			WaveManagerRef.gameObject.SetActive(false);

			//ensure all tutorials are completed
			TutorialManager.Instance.AutoCompleteAllTurorials();

			//hide enemies tool tips
			for (int i = 0; i < ZoneManager.Instance.CreaturesRoot.transform.childCount; i++)
			{
				var creatureClientObj = ZoneManager.Instance.CreaturesRoot.transform.GetChild(i).GetComponent<CreatureClientObject>();
				if (creatureClientObj == null || creatureClientObj.OffensiveChargesUI == null) continue;

				creatureClientObj.OffensiveChargesUI.SetActive(false);
			}
			
			if (victory)
			{
				if (ArenaBattleGenerator.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.AfrikanMatch12)
				{
					AchievementManager.Instance.UnlockAchievement(Achievement.WINAFRIKA_ACH);
				}
				else if (ArenaBattleGenerator.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.GreekMatch12)
				{
					AchievementManager.Instance.UnlockAchievement(Achievement.WINGREECE_ACH);
				}
				else if (ArenaBattleGenerator.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.RomanMatch12)
				{
					AchievementManager.Instance.UnlockAchievement(Achievement.KILLROME_ACH);

					if (PlayerProfile.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion)
					{
						AchievementManager.Instance.UnlockAchievement(Achievement.LION_ACH);
					}
				}
			}
		}

		/// <summary>
		/// Waits until time runs at normal speed again. It then starts a looping celebration for
		/// each living gladiator of the player's faction that has a victory animation, starting
		/// them 0.1 s apart.
		/// </summary>
		private IEnumerator DoAlliesCelebration()
		{
			while (Time.timeScale < 1)
			{
				yield return null;
			}

			for (int i = 0; i < GameAIManager.Instance.AliveGladiators.Count; i++)
			{
				if (GameAIManager.Instance.AliveGladiators[i].State != StateId.Dead &&
				    GameAIManager.Instance.AliveGladiators[i].GetComponent<CreatureAnimationClientObject>().HasAnimation("victory") &&
				    GameAIManager.Instance.AliveGladiators[i].CreatureDataRef.FactionReference == InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().CreatureDataRef.FactionReference)
				{
					StartCoroutine(DoCelebrationPerGladiator(GameAIManager.Instance.AliveGladiators[i]));
					yield return new WaitForSeconds(0.1f);
				}
			}
		}

		/// <summary>
		/// Same-faction gladiators celebrate on victory and surrender-die on defeat, and the other
		/// factions always celebrate. The 0.1 s stagger only applies to gladiators that have a
		/// victory animation.
		/// </summary>
		private IEnumerator DoEnemyCelebration(bool isVictory)
		{
			while (Time.timeScale < 1)
			{
				yield return null;
			}

			for (int i = 0; i < GameAIManager.Instance.AliveGladiators.Count; i++)
			{
				if (GameAIManager.Instance.AliveGladiators[i].State != StateId.Dead && GameAIManager.Instance.AliveGladiators[i].GetComponent<CreatureAnimationClientObject>().HasAnimation("victory"))
				{
					if (GameAIManager.Instance.AliveGladiators[i].CreatureDataRef.FactionReference == InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().CreatureDataRef.FactionReference)
					{
						if (isVictory)
						{
							StartCoroutine(DoCelebrationPerGladiator(GameAIManager.Instance.AliveGladiators[i]));
						}
						else
						{
							GameAIManager.Instance.AliveGladiators[i].Die(null, DeathType.Surrender);
						}
					}
					else
					{
						StartCoroutine(DoCelebrationPerGladiator(GameAIManager.Instance.AliveGladiators[i]));
					}

					yield return new WaitForSeconds(0.1f);
				}
			}
		}

		/// <summary>
		/// Plays the victory clip at 0.8 speed and stands the gladiator up when 10% of the clip is
		/// left. With a 2 s clip, the real length is 2.5 s and it stands at 0.25 s remaining. After
		/// a random 0.5–1.5 s pause it starts itself again, so it repeats until the object's
		/// coroutines stop.
		/// </summary>
		private IEnumerator DoCelebrationPerGladiator(Creature g)
		{
			g.Stop();

			g.GetComponent<CreatureAnimationClientObject>().PlayAnimation("victory", true, 0.8f);
			var animData = g.GetComponent<AvatarData>().GetAnimationData("victory");
			var animLength = animData.LengthInSeconds / 0.8f;//divide by speed modifier 0.8
			var animTimer = animLength;
			while (animTimer > animLength * 0.1f)
			{
				animTimer -= Time.deltaTime;
				yield return null;
			}

			g.GetComponent<CreatureAnimationClientObject>().Stand(null);

			yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));

            //restart do infinite
            StartCoroutine(DoCelebrationPerGladiator(g));
		}

		/// <summary>
		/// The state guard and the later switch to Completed make any further Victory or Defeat
		/// call in this battle do nothing.
		/// </summary>
		protected void Victory()
		{
			if (GameServer.Instance.State != GameServer.StateId.Playing)
			{
				return;
			}

			PlayerProfile.Instance.ActiveCampaign.LionModeLives++;
			
			ApplyCommonChangesAfterACompletedBattle(true);
			
			//register completed match
			var compelteMatch = PlayerProfile.Instance.ActiveCampaign.GetMatch(ArenaBattleGenerator.Instance.ActiveMatch.MatchId);
			PlayerProfile.Instance.LastMatchBattled = ArenaBattleGenerator.Instance.ActiveMatch.MatchId;
			// A first attempt creates the record with this battle's score and stars; later
			// attempts only raise the best values.
			if (compelteMatch == null)
			{
				compelteMatch = new PlayerProfile.CompletedMatchData
				{
					Id = ArenaBattleGenerator.Instance.ActiveMatch.MatchId,
					BestScoreSoFar = GetScore(),
					StarRating = GetStarRating()
				};
				PlayerProfile.Instance.ActiveCampaign.AttemptedMatches.Add(compelteMatch);
			}
			else
			{
				if (compelteMatch.BestScoreSoFar < GetScore())
				{
					compelteMatch.BestScoreSoFar = GetScore();
				}
				if (compelteMatch.StarRating < GetStarRating())
				{
					compelteMatch.StarRating = GetStarRating();
				}
			}

			compelteMatch.TimesVictorious++;

			// This is true only when the win counter has just reached 1, so a first victory on a
			// previously lost match also counts.
			if (compelteMatch.TimesVictorious == 1)
			{
				PlayerProfile.Instance.LastMatchWasFirstTimeVictory = true;
			}
			else
			{
				PlayerProfile.Instance.LastMatchWasFirstTimeVictory = false;
			}

			GameServer.Instance.State = GameServer.StateId.Completed;

			StartCoroutine(PlayVictoryAnimations(true));
		}

		/// <summary>
		/// Removes a Lion-mode life and records the loss. New records start at 0 stars, and
		/// existing star ratings are left unchanged. Unless showMenusQuicly is set, it slows time
		/// to 0.2 for a slow-motion ending, which PlayVictoryAnimations ramps back to 1.
		/// </summary>
		public void Defeat(bool showMenusQuicly = false)
		{
			if (GameServer.Instance.State != GameServer.StateId.Playing)
			{
				return;
			}

			PlayerProfile.Instance.ActiveCampaign.LionModeLives--;

			ApplyCommonChangesAfterACompletedBattle(false);

			//register last loss
			var compelteMatch = PlayerProfile.Instance.ActiveCampaign.GetMatch(ArenaBattleGenerator.Instance.ActiveMatch.MatchId);
			PlayerProfile.Instance.LastMatchBattled = ArenaBattleGenerator.Instance.ActiveMatch.MatchId;
			PlayerProfile.Instance.LastMatchWasFirstTimeVictory = false;
			if (compelteMatch == null)
			{
				compelteMatch = new PlayerProfile.CompletedMatchData
				{
					Id = ArenaBattleGenerator.Instance.ActiveMatch.MatchId,
					BestScoreSoFar = GetScore(),
					StarRating = 0
				};
				PlayerProfile.Instance.ActiveCampaign.AttemptedMatches.Add(compelteMatch);
			}
			else
			{
				if (compelteMatch.BestScoreSoFar < GetScore())
				{
					compelteMatch.BestScoreSoFar = GetScore();
				}
			}

			compelteMatch.TimesLost++;

			if (!showMenusQuicly)
			{
				Time.timeScale = 0.2f;
			}

			GameServer.Instance.State = GameServer.StateId.Completed;

			StartCoroutine(PlayVictoryAnimations(false));
		}

		/// <summary>
		/// Each factor is truncated to an int before the next one is applied. For example, a bonus
		/// of 1000 with 3 stars gives 3000. Half crowd favor scales that by Lerp(1,1.5,0.5) = 1.25,
		/// giving 3750, and full health then scales it by 1.5, giving 5625.
		/// </summary>
		public int GetScore()
		{
			var scoreBonus = InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().ScoreBonus;
            float starsMultiplier = GetStarRating();
			var healthMultiplier = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.Health / SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth;

			return (int)
				((int)
					((int)
						(scoreBonus * starsMultiplier) *
						Mathf.Lerp(1, 1.5f, ArenaCrowndManager.Instance.CrowndFavor / ArenaCrowndManager.MaxCrowndFavor)
					) *
					Mathf.Lerp(1, 1.5f, healthMultiplier)
				);
		}

		/// <summary>
		/// The health ratio maps to stars: 0.6 or more gives 3, 0.4 or more gives 2, and anything
		/// lower gives 1. A ratio of 0.5 therefore gives 2.
		/// </summary>
		public int GetStarRating()
		{
			int starCount = 1;
			var healthPercent = InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.Health / 
							    InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth;


			if (healthPercent >= 0.6f)
			{
				starCount = 3;
			}
			else if (healthPercent >= 0.4f)
			{
				starCount = 2;
			}
			
			return starCount;
		}

		private IEnumerator PlayVictoryAnimations(bool isVictory)
		{
			// Celebrations are skipped only on a Lion-mode defeat that used the last life, because
			// that path leaves for the outro.
			if (isVictory || PlayerProfile.Instance.ActiveCampaign.Difficulty != ProfileDifficultyId.Lion || PlayerProfile.Instance.ActiveCampaign.LionModeLives > 0)
			{
				StartCoroutine(DoEnemyCelebration(isVictory));
			}

			if (isVictory)
			{
				AudioManager.Instance.PlaySfx(ArenaSoundLibrary.Instance.VictoryArena);
			}
			else
			{
				AudioManager.Instance.PlaySfx(ArenaSoundLibrary.Instance.DefeatArena);

				// Time speeds back up by half of each frame's delta, and is then pinned at exactly
				// 1 so the loop's overshoot does not persist.
				while (Time.timeScale < 1)
				{
					Time.timeScale += Time.deltaTime * 0.5f;
					yield return null;
				}

				Time.timeScale = 1.0f;

				if (PlayerProfile.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion && PlayerProfile.Instance.ActiveCampaign.LionModeLives <= 0)
                {
                    SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("OutroDeath");
                    yield break;
                }
			}

			//hide UI and activate zoom
			UIGame.Instance.HideAllGameUIAndFade();
			while (UIScreenFader.Instance.IsPerformingAnyKindOfFade())
			{
				yield return null;
			}

			WorldCameraZoomEffect.Instance.ZoomIn();
			yield return new WaitForSeconds(0.2f);

			if (isVictory)
			{
				//victory animation of char
				InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().Stop();
				InputManager.Instance.MyActiveCharacter.GetComponent<CreatureAnimationClientObject>().CastSpell();
				InputManager.Instance.MyActiveCharacter.GetComponent<CreatureClientObject>().OverheadChatInstance.Speak("Victory is mine!");
				yield return new WaitForSeconds(1.0f);
				InputManager.Instance.MyActiveCharacter.GetComponent<CreatureAnimationClientObject>().CastSpell();

				yield return new WaitForSeconds(1.0f);
				// The menu is shown with this trigger, so the menu can read the score and rating
				// methods above.
				UIVictoryDefeatMenu.Instance.ShowVictory(this);
				WorldCameraManager.Instance.EnableBlur(WorldCameraManager.BlurLayer.WorldBlur);

				while (UIScreenFader.Instance.IsPerformingAnyKindOfFade())
				{
					yield return null;
				}
			}
			else
			{
				UIVictoryDefeatMenu.Instance.ShowDefeat(this);
				WorldCameraManager.Instance.EnableBlur(WorldCameraManager.BlurLayer.WorldBlur);

				while (UIScreenFader.Instance.IsPerformingAnyKindOfFade())
				{
					yield return null;
				}
			}
		}
	}
}
