/*
 * Holds the single-player arena campaign as data: a list of chapters, each an ordered list of
 * matches, each match an ordered list of waves naming which gladiator templates appear and how
 * many. The nested BattleChapter, MatchGenerationData and WaveData types build that tree through
 * append-only helpers, so the order of calls fixes each match's and wave's index. The private
 * chapter builders each append one chapter of twelve matches to Chapters, then set rain and the
 * arena scene by index once all matches exist. ActiveChapter and ActiveMatch hold the player's
 * current place, and the query methods find the next match, the campaign size and the end of the
 * game by comparing object references against the Chapters tree. Skin path constants feed both the
 * match tables and the public skin listing methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AlsaRa.Server;

/// <summary>
/// Derives from SingletonMonoBehaviour, and Awake defers to that base class before anything else in
/// this class runs.
/// </summary>
public class ArenaBattleGenerator : SingletonMonoBehaviour<ArenaBattleGenerator>
{
    public Texture2D[] EgyptBodyTextures;
    public Texture2D[] AfrikanBodyTextures;
	public Texture2D DefaultGladiatorTexture;

    public HeroGladiatorWeaponArmorSkin[] PreloadedHeroSkins;

    public EquipableItem[] PreloadedHeroWeaponsAndShields;

	// GREEK SKINS
    const string _GreekSlave1 = "Greeks/GreekSlave1";
    const string _GreekSlave2 = "Greeks/GreekSlave2";
    const string _GreekSlave3 = "Greeks/GreekSlave3";
    const string _GreekSlave4 = "Greeks/GreekSlave4";
    const string _GreekSlave5 = "Greeks/GreekSlave5";
    /// <summary>
    /// The number in each ShieldSword constant name is one higher than the suffix in its path, so
    /// _GreekShieldSword1 resolves to the path ending in ShieldSword0; the path string, not the
    /// name, is what ends up in match data and skin lists.
    /// </summary>
    const string _GreekShieldSword1 = "Greeks/GreekShieldSword0";
    const string _GreekShieldSword2 = "Greeks/GreekShieldSword1";
    const string _GreekShieldSword3 = "Greeks/GreekShieldSword2";
    const string _GreekShieldSword4 = "Greeks/GreekShieldSword3";
    const string _GreekSpearman1 = "Greeks/GreekSpearman1";
    const string _GreekSpearman2 = "Greeks/GreekSpearman2";
	const string _GreekBulldozer1 = "Greeks/GreekBulldozer1";
    const string _GreekBulldozer2 = "Greeks/GreekBulldozer2";
	const string _GreekSpearmanThrow1 = "Greeks/GreekSpearmanThrow1";
    const string _GreekSpartanSpear = "Greeks/GreekSpartanSpear";
    const string _GreekSpartanThrow = "Greeks/GreekSpartanThrow";
    const string _GreekEliteSword1 = "Greeks/GreekEliteSword1";
    const string _GreekEliteSword2 = "Greeks/GreekEliteSword2";
    const string _GreekDoubleSwords1 = "Greeks/GreekDoubleSwords1";
    const string _GreekDoubleSwords2 = "Greeks/GreekDoubleSwords2";
    const string _GreekCommander = "Greeks/GreekCommander";
    const string _GreekGoldenBoy = "Greeks/GreekGoldenBoy";

    //Afrikan Skins
    const string _AfricanBarbarian = "Afrikans/AfricanBarbarian";
    const string _AfricanBeastmaster = "Afrikans/AfricanBeastmaster";
    const string _AfricanBoss = "Afrikans/AfricanBoss";
    const string _AfricanCanibal1 = "Afrikans/AfricanCanibal1";
    const string _AfricanCanibal2 = "Afrikans/AfricanCanibal2";
    const string _AfricanCanibal3 = "Afrikans/AfricanCanibal3";
    const string _AfricanChief = "Afrikans/AfricanChief";
    const string _AfricanDartThrow1 = "Afrikans/AfricanDartThrow1";
    const string _AfricanDartThrow2 = "Afrikans/AfricanDartThrow2";
    const string _AfricanDoubleAxeWarrior = "Afrikans/AfricanDoubleAxeWarrior";
    const string _AfricanDoubleSwordWarrior = "Afrikans/AfricanDoubleSwordWarrior";
    const string _AfricanEliteWarrior1 = "Afrikans/AfricanEliteWarrior1";
    const string _AfricanEliteWarrior2 = "Afrikans/AfricanEliteWarrior2";
    const string _AfricanLongSwordWarrior1 = "Afrikans/AfricanLongSwordWarrior1";
    const string _AfricanLongSwordWarrior2 = "Afrikans/AfricanLongSwordWarrior2";
    const string _AfricanMaskFirebombs = "Afrikans/AfricanMaskFirebombs";
    const string _AfricanProudStyleWarrior = "Afrikans/AfricanProudStyleWarrior";
    const string _AfricanSorcerer = "Afrikans/AfricanSorcerer";
    const string _AfricanTriBlade1 = "Afrikans/AfricanTriBlade1";
    const string _AfricanTriBlade2 = "Afrikans/AfricanTriBlade2";
    const string _AfricanWarrior1 = "Afrikans/AfricanWarrior1";
    const string _AfricanWarrior2 = "Afrikans/AfricanWarrior2";
    const string _AfricanWarrior3 = "Afrikans/AfricanWarrior3";
    const string _AfricanWarrior4 = "Afrikans/AfricanWarrior4";
	const string _AfricanTigerman = "Afrikans/AfricanTigerman";

    //Roman Skins
    const string _RomanBoss1 = "Romans/RomanBoss1";
    const string _RomanBoss2 = "Romans/RomanBoss2";
    const string _RomanBoss3 = "Romans/RomanBoss3";
    const string _RomanBoss4 = "Romans/RomanBoss4";
    const string _RomanDoubleAxe = "Romans/RomanDoubleAxe";
    const string _RomanDoubleHammer = "Romans/RomanDoubleHammer";
    const string _RomanDoubleSword1 = "Romans/RomanDoubleSword1";
    const string _RomanDoubleSword2 = "Romans/RomanDoubleSword2";
    const string _RomanDoubleSword3 = "Romans/RomanDoubleSword3";
    const string _RomanEliteWarrior1 = "Romans/RomanEliteWarrior1";
    const string _RomanEliteWarrior2 = "Romans/RomanEliteWarrior2";
    const string _RomanEliteWarrior3 = "Romans/RomanEliteWarrior3";
    const string _RomanEliteWarrior4 = "Romans/RomanEliteWarrior4";
    const string _RomanEliteWarrior5 = "Romans/RomanEliteWarrior5";
    const string _RomanFlag1 = "Romans/RomanFlag1";
    const string _RomanFlag2 = "Romans/RomanFlag2";
    const string _RomanFlag3 = "Romans/RomanFlag3";
    const string _RomanFlag4 = "Romans/RomanFlag4";
    const string _RomanTuba1 = "Romans/RomanTuba1";
    const string _RomanTuba2 = "Romans/RomanTuba2";
    const string _RomanTuba3 = "Romans/RomanTuba3";
    const string _RomanWarrior1 = "Romans/RomanWarrior1";
    const string _RomanWarrior2 = "Romans/RomanWarrior2";
    const string _RomanWarrior3 = "Romans/RomanWarrior3";
    const string _RomanWarrior4 = "Romans/RomanWarrior4";
    const string _RomanWarrior5 = "Romans/RomanWarrior5";
    const string _RomanWarrior6 = "Romans/RomanWarrior6";
    const string _RomanWarrior7 = "Romans/RomanWarrior7";
    const string _RomanBrutus = "Romans/RomanBrutus";

    //Animals Skins
    const string _Lion = "Animals/Lion";
    /// <summary>
    /// As with the Greek shield swords, the suffix in the name is one above the path's, so _Lion2
    /// holds the Lion1 path; _Lion holds the path with no number.
    /// </summary>
    const string _Lion2 = "Animals/Lion1";
    const string _Lion3 = "Animals/Lion2";
    const string _Lion4 = "Animals/Lion3";
    const string _Panther = "Animals/Panther";
    /// <summary>
    /// _Panther2 holds the Panther1 path and _Tiger holds Tiger1, so matches using _Tiger spawn the
    /// Tiger1 template.
    /// </summary>
    const string _Panther2 = "Animals/Panther1";
    const string _Tiger = "Animals/Tiger1";
    const string _Tiger2 = "Animals/Tiger2";
    const string _Tiger3 = "Animals/Tiger3";

    //NeutralGladiator Skins
    const string _NeutralGladiator1 = "NeutralGladiators/NeutralGladiator1";
    const string _NeutralGladiator2 = "NeutralGladiators/NeutralGladiator2";
    const string _NeutralGladiator3 = "NeutralGladiators/NeutralGladiator3";
    const string _NeutralGladiator4 = "NeutralGladiators/NeutralGladiator4";
    const string _NeutralGladiator5 = "NeutralGladiators/NeutralGladiator5";
    const string _NeutralGladiator6 = "NeutralGladiators/NeutralGladiator6";
    const string _NeutralGladiator7 = "NeutralGladiators/NeutralGladiator7";
    const string _NeutralGladiator8 = "NeutralGladiators/NeutralGladiator8";

    //HeroGladiator Skins
    const string _HeroGladiator1 = "Hero/Gladiator1";
    const string _HeroGladiator2 = "Hero/Gladiator2";
    const string _HeroGladiator3 = "Hero/Gladiator3";
    const string _HeroGladiator4 = "Hero/Gladiator4";
    const string _HeroGladiator5 = "Hero/Gladiator5";
    const string _HeroGladiator6 = "Hero/Gladiator6";
    const string _HeroGladiator7 = "Hero/Gladiator7";
    const string _HeroGladiator8 = "Hero/Gladiator8";
    const string _HeroGladiator9 = "Hero/Gladiator9";
    const string _HeroGladiator10 = "Hero/Gladiator10";
    const string _HeroGladiator11 = "Hero/Gladiator11";
    const string _HeroGladiator12 = "Hero/Gladiator12";

    /// <summary>
    /// Chapter order is campaign order: GetNextMatch, ActiveChapterIndex and
    /// IsActiveMatchTheLastMatchInTheGame all index or walk this list, and each chapter builder
    /// appends to it, so it has to be non-null before any builder runs.
    /// </summary>
    public List<BattleChapter> Chapters;

    /// <summary>
    /// Excluded from Unity serialization, so it starts null on load; the query methods compare it
    /// by reference against entries of Chapters, so it has to be one of those exact objects, not an
    /// equal copy.
    /// </summary>
    [NonSerialized]
    public MatchGenerationData ActiveMatch;

    /// <summary>
    /// Also unserialized; ActiveChapterIndex and IsActiveMatchTheLastMatchInTheGame compare it by
    /// reference against Chapters entries.
    /// </summary>
    [NonSerialized]
    public BattleChapter ActiveChapter;

    /// <summary>
    /// Filled by CreateTestArenaFight with a match whose chapter is never added to Chapters, so
    /// GetNextMatch returns null for it and GetTotalBattlesAvailable does not count it.
    /// </summary>
    [NonSerialized]
    public MatchGenerationData TestArenaMatch;

	/// <summary>
	/// The builders copy these texture references into each boss wave at build time, so they must
	/// be assigned before a chapter is built; reassigning a field afterwards does not change waves
	/// already built.
	/// </summary>
	public Texture2D GreekBossIcon;
	public Texture2D AfrikanBossIcon;
	public Texture2D RomanBossIcon;

    /// <summary>
    /// Maps ActiveChapter to 0, 1 or 2 by reference comparison with the first three chapters; any
    /// other value, including null or a fourth chapter, yields 0, the same as the first chapter.
    /// </summary>
    public int ActiveChapterIndex
    {
        get
        {
            // Reads through Instance rather than this, and the checks run in order, so Chapters
            // needs as many entries as the checks reach: with two chapters and an unmatched
            // ActiveChapter, reading Chapters[2] throws ArgumentOutOfRangeException.
            if (Instance.ActiveChapter == Instance.Chapters[0])
            {
                return 0;
            }
            else if (Instance.ActiveChapter == Instance.Chapters[1])
            {
                return 1;
            }
            else if (Instance.ActiveChapter == Instance.Chapters[2])
            {
                return 2;
            }

            // Fallback when no chapter matched; callers cannot tell it apart from a real first
            // chapter.
            return 0;
        }
    }

    /// <summary>
    /// Finds ActiveMatch by reference anywhere in Chapters and returns the match after it in the
    /// same chapter. It never crosses into the next chapter: with twelve matches per chapter, an
    /// active match at index 11 of chapter 0 returns null even though chapter 1 exists. Null also
    /// comes back when ActiveMatch is null or not in the tree, as with TestArenaMatch.
    /// </summary>
    public MatchGenerationData GetNextMatch()
    {
        for (int i = 0; i < Chapters.Count; i++)
        {
            for (int j = 0; j < Chapters[i].Matches.Count; j++)
            {
                if (Chapters[i].Matches[j] == ActiveMatch)
                {
                    // Guard against stepping past the chapter's end; when it fails the loops keep
                    // scanning and the method falls through to null.
                    if (j + 1 < Chapters[i].Matches.Count)
                    {
                        return Chapters[i].Matches[j + 1];
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Sums match counts across all chapters; if each of the three chapter builders below ran once,
    /// the total is 12 + 12 + 12 = 36. The test match is excluded because its chapter is not in
    /// Chapters.
    /// </summary>
    public int GetTotalBattlesAvailable()
    {
        int totalBattles = 0;
        for (int i = 0; i < Chapters.Count; i++)
        {
            totalBattles += Chapters[i].Matches.Count;
        }
        return totalBattles;
    }

    /// <summary>
    /// True only when ActiveChapter is the last chapter object and ActiveMatch is that chapter's
    /// final match object. Chapters must be non-empty or the first line throws; the second operand
    /// indexes the last chapter's matches only when the first is true, so a null or earlier
    /// ActiveChapter simply gives false.
    /// </summary>
    public bool IsActiveMatchTheLastMatchInTheGame()
    {
        BattleChapter lastChapter = Chapters[Chapters.Count - 1];
        if (ActiveChapter == lastChapter && ActiveMatch == lastChapter.Matches[lastChapter.Matches.Count - 1])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Experience grows as 10n + 2n(n - 1) for battle number n counted from one: n = 1 gives 10, n
    /// = 2 gives 20 + 4 = 24, n = 3 gives 30 + 12 = 42, n = 12 gives 120 + 264 = 384. The float
    /// result is cast to int, dropping any fraction toward zero; n = 0 gives 0, so passing a
    /// zero-based index shifts every reward down one step.
    /// </summary>
    public static int GetExperienceForMatch(int battleIndexStartingAtOne)
    {
        float baseExperience = 10.0f;
        return (int)(baseExperience * battleIndexStartingAtOne + ((float)battleIndexStartingAtOne -1) * 0.2f * baseExperience * battleIndexStartingAtOne);
    }

    /// <summary>
    /// Does no setup of its own beyond the base class Awake.
    /// </summary>
    protected override void Awake()
	{
		base.Awake();
       
    }

    /// <summary>
    /// Returns a new list on each call holding the twelve hero gladiator paths in numeric order, so
    /// callers may modify the result without affecting later calls.
    /// </summary>
    public List<string> GetAllGladiatorSkins()
    {
        List<string> skins = new List<string>();

        skins.Add(_HeroGladiator1);
        skins.Add(_HeroGladiator2);
        skins.Add(_HeroGladiator3);
        skins.Add(_HeroGladiator4);
        skins.Add(_HeroGladiator5);
        skins.Add(_HeroGladiator6);
        skins.Add(_HeroGladiator7);
        skins.Add(_HeroGladiator8);
        skins.Add(_HeroGladiator9);
        skins.Add(_HeroGladiator10);
        skins.Add(_HeroGladiator11);
        skins.Add(_HeroGladiator12);

        return skins;
    }

    /// <summary>
    /// Returns a new list of every skin path constant in the class, 105 in total: 22 Greek, 25
    /// Afrikan, 29 Roman, 9 animal, 8 neutral and 12 hero, grouped in that order. The hero paths
    /// also appear in GetAllGladiatorSkins and the animal paths in GetAllAnimals, so a new constant
    /// has to be added by hand to each list that should contain it.
    /// </summary>
    public List<string> GetAllSkins()
	{
		List<string> skins = new List<string>();

		// GREEK SKINS
		skins.Add(_GreekSlave1);
        skins.Add(_GreekSlave2);
        skins.Add(_GreekSlave3);
        skins.Add(_GreekSlave4);
        skins.Add(_GreekSlave5);
        skins.Add(_GreekShieldSword1);
        skins.Add(_GreekShieldSword2);
        skins.Add(_GreekShieldSword3);
        skins.Add(_GreekShieldSword4);
        skins.Add(_GreekSpearman1);
        skins.Add(_GreekSpearman2);
        skins.Add(_GreekBulldozer1);
        skins.Add(_GreekBulldozer2);
        skins.Add(_GreekSpearmanThrow1);
        skins.Add(_GreekSpartanSpear);
        skins.Add(_GreekSpartanThrow);
        skins.Add(_GreekEliteSword1);
        skins.Add(_GreekEliteSword2);
        skins.Add(_GreekDoubleSwords1);
        skins.Add(_GreekDoubleSwords2);
        skins.Add(_GreekCommander);
        skins.Add(_GreekGoldenBoy);

        //Afrikan Skins
        skins.Add(_AfricanBarbarian);
        skins.Add(_AfricanBeastmaster);
        skins.Add(_AfricanBoss);
        skins.Add(_AfricanCanibal1);
        skins.Add(_AfricanCanibal2);
        skins.Add(_AfricanCanibal3);
        skins.Add(_AfricanChief);
        skins.Add(_AfricanDartThrow1);
        skins.Add(_AfricanDartThrow2);
        skins.Add(_AfricanDoubleAxeWarrior);
        skins.Add(_AfricanDoubleSwordWarrior);
        skins.Add(_AfricanEliteWarrior1);
        skins.Add(_AfricanEliteWarrior2);
        skins.Add(_AfricanLongSwordWarrior1);
        skins.Add(_AfricanLongSwordWarrior2);
        skins.Add(_AfricanMaskFirebombs);
        skins.Add(_AfricanProudStyleWarrior);
        skins.Add(_AfricanSorcerer);
        skins.Add(_AfricanTriBlade1);
        skins.Add(_AfricanTriBlade2);
        skins.Add(_AfricanWarrior1);
        skins.Add(_AfricanWarrior2);
        skins.Add(_AfricanWarrior3);
        skins.Add(_AfricanWarrior4);
        skins.Add(_AfricanTigerman);

		//Roman Skins
		skins.Add(_RomanBoss1);
        skins.Add(_RomanBoss2);
        skins.Add(_RomanBoss3);
        skins.Add(_RomanBoss4);
        skins.Add(_RomanDoubleAxe);
        skins.Add(_RomanDoubleHammer);
        skins.Add(_RomanDoubleSword1);
        skins.Add(_RomanDoubleSword2);
        skins.Add(_RomanDoubleSword3);
        skins.Add(_RomanEliteWarrior1);
        skins.Add(_RomanEliteWarrior2);
        skins.Add(_RomanEliteWarrior3);
        skins.Add(_RomanEliteWarrior4);
        skins.Add(_RomanEliteWarrior5);
        skins.Add(_RomanFlag1);
        skins.Add(_RomanFlag2);
        skins.Add(_RomanFlag3);
        skins.Add(_RomanFlag4);
        skins.Add(_RomanTuba1);
        skins.Add(_RomanTuba2);
        skins.Add(_RomanTuba3);
        skins.Add(_RomanWarrior1);
        skins.Add(_RomanWarrior2);
        skins.Add(_RomanWarrior3);
        skins.Add(_RomanWarrior4);
        skins.Add(_RomanWarrior5);
        skins.Add(_RomanWarrior6);
        skins.Add(_RomanWarrior7);
        skins.Add(_RomanBrutus);

        //Animals
        skins.Add(_Lion);
        skins.Add(_Lion2);
        skins.Add(_Lion3);
        skins.Add(_Lion4);
        skins.Add(_Panther);
        skins.Add(_Panther2);
        skins.Add(_Tiger);
        skins.Add(_Tiger2);
        skins.Add(_Tiger3);

        //NeutralGladiator Skins
        skins.Add(_NeutralGladiator1);
        skins.Add(_NeutralGladiator2);
        skins.Add(_NeutralGladiator3);
        skins.Add(_NeutralGladiator4);
        skins.Add(_NeutralGladiator5);
        skins.Add(_NeutralGladiator6);
        skins.Add(_NeutralGladiator7);
        skins.Add(_NeutralGladiator8);

        //HeroGladiator Skins
        skins.Add(_HeroGladiator1);
        skins.Add(_HeroGladiator2);
        skins.Add(_HeroGladiator3);
        skins.Add(_HeroGladiator4);
        skins.Add(_HeroGladiator5);
        skins.Add(_HeroGladiator6);
        skins.Add(_HeroGladiator7);
        skins.Add(_HeroGladiator8);
        skins.Add(_HeroGladiator9);
        skins.Add(_HeroGladiator10);
        skins.Add(_HeroGladiator11);
        skins.Add(_HeroGladiator12);

        return skins;
	}

    /// <summary>
    /// Returns a fresh list of the nine animal paths, the same entries and order GetAllSkins uses
    /// for its animal group.
    /// </summary>
    public List<string> GetAllAnimals()
    {
        List<string> skins = new List<string>();

        //Animals
        skins.Add(_Lion);
        skins.Add(_Lion2);
        skins.Add(_Lion3);
        skins.Add(_Lion4);
        skins.Add(_Panther);
        skins.Add(_Panther2);
        skins.Add(_Tiger);
        skins.Add(_Tiger2);
        skins.Add(_Tiger3);

        return skins;
    }

	/// <summary>
	/// Builds a standalone three-wave match with two gladiators per wave, stepping up through the
	/// Greek slave templates. The BattleChapter exists only for its factory method and is not added
	/// to Chapters, so the match is reachable only through TestArenaMatch.
	/// </summary>
	private void CreateTestArenaFight()
	{
		BattleChapter chapter = new BattleChapter();
        MatchGenerationData test = chapter.CreateMatchWithWaves(3);

		TestArenaMatch = test;
		test.MatchId = PlayerProfile.MatchId.TestArenaMatch;
		test.MaxGladiatorsCanAttackSameTime = 1;
		// Set explicitly because this match is outside every chapter builder's scene loop.
		test.ArenaScene = "Arena1_Greeks";
		
		// Adding a GladiatorDataPerWave directly is equivalent to test.Create(0, _GreekSlave2, 2);
		// both set only the template path and the count.
		test.Waves[0].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _GreekSlave2, MaxGladiatorsToSpawnThisWave = 2 });

		test.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _GreekSlave3, MaxGladiatorsToSpawnThisWave = 2 });

		test.Waves[2].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _GreekSlave5, MaxGladiatorsToSpawnThisWave = 2 });
	}

	/// <summary>
	/// Appends the Greek chapter to Chapters and fills it with twelve matches in play order. The
	/// chapter is added before its matches are created, which works because the list holds a
	/// reference and later appends to chapter1.Matches show through it. Calling this twice appends
	/// a second, independent chapter.
	/// </summary>
	private void CreateGreekChapter()
	{
		BattleChapter chapter1 = new BattleChapter();
		Chapters.Add(chapter1);

		// Each CreateMatchWithWaves call appends to chapter1.Matches, so this match is index 0 and
		// the rest follow in the order written; the IsRaining indices near the end rely on that
		// order.
		MatchGenerationData battle1 = chapter1.CreateMatchWithWaves(2);
		battle1.MatchId = PlayerProfile.MatchId.GreekMatch1;
		battle1.MaxGladiatorsCanAttackSameTime = 1;
		battle1.Create(0, _GreekSlave1, 1);
		// Create's first argument is a zero-based wave index and must be below the count passed to
		// CreateMatchWithWaves, here 2, or it throws ArgumentOutOfRangeException.
		battle1.Create(1, _GreekSlave1, 3);

		MatchGenerationData battle2 = chapter1.CreateMatchWithWaves(3);
		battle2.MatchId = PlayerProfile.MatchId.GreekMatch2;
		battle2.MaxGladiatorsCanAttackSameTime = 2;
		battle2.Create(0, _GreekSlave1, 3);
		battle2.Create(0, _GreekSlave2, 1);
		// Repeating a template in the same wave adds a second entry rather than merging: wave 1
		// here lists _GreekSlave1 twice, with 4 and then 1 as MaxGladiatorsToSpawnThisWave.
		battle2.Create(1, _GreekSlave1, 4);
		battle2.Create(1, _GreekSlave1, 1);
		battle2.Create(2, _GreekSlave2, 1);
		battle2.Create(2, _GreekSlave1, 2);

		MatchGenerationData battle3 = chapter1.CreateMatchWithWaves(3);
		battle3.MatchId = PlayerProfile.MatchId.GreekMatch3;
		battle3.MaxGladiatorsCanAttackSameTime = 2;
		battle3.Create(0, _GreekSlave2, 2);
		battle3.Create(0, _GreekSlave1, 2);
		battle3.Create(1, _GreekSlave2, 3);
		battle3.Create(1, _GreekSlave3, 2);
		battle3.Create(2, _GreekSlave1, 1);
		battle3.Create(2, _GreekSlave2, 1);
		battle3.Create(2, _GreekSlave3, 1);
		battle3.Create(2, _GreekSlave4, 1);

		MatchGenerationData battle4 = chapter1.CreateMatchWithWaves(3);
		battle4.MatchId = PlayerProfile.MatchId.GreekMatch4;
		battle4.MaxGladiatorsCanAttackSameTime = 2;
		battle4.Create(0, _GreekShieldSword1, 2);
		battle4.Create(0, _GreekSlave2, 2);
		battle4.Create(1, _GreekSpearman1, 2);
		battle4.Create(2, _GreekShieldSword1, 3);
		battle4.Create(2, _GreekSpearman1, 2);

		MatchGenerationData battle5 = chapter1.CreateMatchWithWaves(3);
		battle5.MatchId = PlayerProfile.MatchId.GreekMatch5;
		battle5.MaxGladiatorsCanAttackSameTime = 3;
		battle5.Create(0, _GreekEliteSword1, 1);
		battle5.Create(1, _GreekShieldSword1, 3);
		battle5.Create(1, _GreekSlave4, 4);
		battle5.Create(2, _GreekEliteSword1, 1);
		battle5.Create(2, _GreekSlave3, 3);
		battle5.Create(2, _GreekSlave4, 1);
		battle5.Create(2, _GreekDoubleSwords1, 1);

		MatchGenerationData battle6 = chapter1.CreateMatchWithWaves(3);
		battle6.MatchId = PlayerProfile.MatchId.GreekMatch6;
		battle6.MaxGladiatorsCanAttackSameTime = 3;
		battle6.Create(0, _GreekSpearmanThrow1, 2);
		battle6.Create(0, _GreekShieldSword2, 1);
		battle6.Create(1, _GreekSpearmanThrow1, 3);
		battle6.Create(1, _GreekSlave3, 2);
		battle6.Create(1, _GreekShieldSword2, 2);
		battle6.Create(2, _GreekSpearmanThrow1, 3);
		battle6.Create(2, _GreekShieldSword2, 3);
		battle6.Create(2, _GreekDoubleSwords1, 2);

		MatchGenerationData battle7 = chapter1.CreateMatchWithWaves(3);
		battle7.MatchId = PlayerProfile.MatchId.GreekMatch7;
		battle7.MaxGladiatorsCanAttackSameTime = 3;
		battle7.Create(0, _GreekSpartanSpear, 2);
		battle7.Create(1, _GreekSpartanSpear, 3);
		battle7.Create(1, _GreekSpartanThrow, 2);
		battle7.Create(2, _GreekSlave4, 2);
		battle7.Create(2, _GreekSpartanSpear, 4);

		// Four waves, so wave index 3 is valid for the final entry of this match.
		MatchGenerationData battle8 = chapter1.CreateMatchWithWaves(4);
		battle8.MatchId = PlayerProfile.MatchId.GreekMatch8;
		battle8.MaxGladiatorsCanAttackSameTime = 3;
		battle8.Create(0, _GreekBulldozer1, 1);
		battle8.Create(0, _GreekSpearman2, 2);
		battle8.Create(1, _GreekBulldozer1, 2);
		battle8.Create(1, _GreekDoubleSwords2, 3);
		battle8.Create(2, _GreekBulldozer1, 2);
		battle8.Create(2, _GreekDoubleSwords2, 4);
		battle8.Create(2, _GreekSpearman2, 3);
		battle8.Create(3, _GreekEliteSword2, 1);

		MatchGenerationData battle9 = chapter1.CreateMatchWithWaves(3);
		battle9.MatchId = PlayerProfile.MatchId.GreekMatch9;
		battle9.MaxGladiatorsCanAttackSameTime = 4;
		battle9.Create(0, _GreekShieldSword3, 1);
		battle9.Create(1, _GreekBulldozer2, 2);
		battle9.Create(1, _GreekShieldSword3, 1);
		battle9.Create(2, _GreekBulldozer2, 3);
		battle9.Create(2, _GreekShieldSword3, 5);

		MatchGenerationData battle10 = chapter1.CreateMatchWithWaves(3);
		battle10.MatchId = PlayerProfile.MatchId.GreekMatch10;
		battle10.MaxGladiatorsCanAttackSameTime = 3;
		battle10.Create(0, _GreekShieldSword4, 2);
		battle10.Create(1, _GreekEliteSword2, 2);
		battle10.Create(2, _GreekShieldSword4, 4);
		battle10.Create(2, _GreekCommander, 1);
		battle10.Create(2, _GreekSpearmanThrow1, 2);

		MatchGenerationData battle11 = chapter1.CreateMatchWithWaves(4);
		battle11.MatchId = PlayerProfile.MatchId.GreekMatch11;
		battle11.MaxGladiatorsCanAttackSameTime = 3;
		battle11.Create(0, _GreekSlave3, 3);
		battle11.Create(0, _GreekSlave4, 4);
		battle11.Create(0, _GreekSlave5, 3);
		battle11.Create(1, _GreekSpearman1, 3);
		battle11.Create(1, _GreekSpearman2, 3);
		battle11.Create(1, _GreekSlave4, 3);
		battle11.Create(2, _GreekSpearmanThrow1, 5);
		battle11.Create(2, _GreekBulldozer1, 3);
		battle11.Create(3, _GreekCommander, 1);
		battle11.Create(3, _GreekSpartanSpear, 3);

		// Boss match: a single wave whose boss and follow-up groups live in ManualWaves rather
		// than in further waves.
		MatchGenerationData battle12 = chapter1.CreateMatchWithWaves(1);
		battle12.MatchId = PlayerProfile.MatchId.GreekMatch12;
		battle12.MaxGladiatorsCanAttackSameTime = 3;

		//Boss fight of greek chapter
		battle12.Create(0, _GreekGoldenBoy, 1);
		battle12.Waves[0].IsBossWave = true;
		battle12.Waves[0].BossIcon = GreekBossIcon;
		// Replaces the default list with a new empty one, so the manual wave indices below start
		// at 0 whatever the list held before.
		battle12.Waves[0].ManualWaves = new System.Collections.Generic.List<MatchGenerationData.ManualWaveData>();
		// Each ManualWaves.Add has to come before the CreateManualWave calls that use its index;
		// calling CreateManualWave(1, ...) before the second Add would throw
		// ArgumentOutOfRangeException.
		battle12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		battle12.Waves[0].CreateManualWave(0, _GreekSpartanSpear, 2);
		battle12.Waves[0].CreateManualWave(0, _GreekSpartanThrow, 1);
		battle12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		battle12.Waves[0].CreateManualWave(1, _GreekShieldSword4, 2);
		battle12.Waves[0].CreateManualWave(1, _GreekSlave4, 1);

		// Indices 2, 5 and 8 are the third, sixth and ninth matches (GreekMatch3, 6 and 9);
		// inserting or reordering a CreateMatchWithWaves call above shifts which matches get rain.
		chapter1.Matches[2].IsRaining = true;
		chapter1.Matches[5].IsRaining = true;
		chapter1.Matches[8].IsRaining = true;

		// Runs after every match exists so all twelve get the Greek arena scene; a match created
		// after this loop would keep a null ArenaScene.
		for (int i = 0; i < chapter1.Matches.Count; i++)
		{
			chapter1.Matches[i].ArenaScene = "Arena1_Greeks";
		}
	}

	/// <summary>
	/// Appends the Afrikan chapter with twelve matches in play order. It sets
	/// MaxGladiatorsCanAttackSameTime on no match, so every match here keeps the field
	/// initializer's value of 1.
	/// </summary>
	private void CreateAfrikanChapter()
	{
		BattleChapter chapter2 = new BattleChapter();
		Chapters.Add(chapter2);

		MatchGenerationData battle1 = chapter2.CreateMatchWithWaves(2);
		battle1.MatchId = PlayerProfile.MatchId.AfrikanMatch1;
		// Matches 1 to 5 and match 8 add GladiatorDataPerWave objects directly, which has the same
		// effect as Create with the same wave, template and count.
		battle1.Waves[0].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _Tiger, MaxGladiatorsToSpawnThisWave = 1 });
		battle1.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _Tiger, MaxGladiatorsToSpawnThisWave = 2 });
		battle1.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanBeastmaster, MaxGladiatorsToSpawnThisWave = 1 });

		MatchGenerationData battle2 = chapter2.CreateMatchWithWaves(2);
		battle2.MatchId = PlayerProfile.MatchId.AfrikanMatch2;
		battle2.Waves[0].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanWarrior1, MaxGladiatorsToSpawnThisWave = 3 });
		battle2.Waves[0].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _Tiger, MaxGladiatorsToSpawnThisWave = 1 });
		battle2.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanWarrior2, MaxGladiatorsToSpawnThisWave = 6 });
		battle2.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanWarrior1, MaxGladiatorsToSpawnThisWave = 4 });

		MatchGenerationData battle3 = chapter2.CreateMatchWithWaves(3);
		battle3.MatchId = PlayerProfile.MatchId.AfrikanMatch3;
		battle3.Waves[0].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanProudStyleWarrior, MaxGladiatorsToSpawnThisWave = 1 });
		battle3.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanProudStyleWarrior, MaxGladiatorsToSpawnThisWave = 2 });
		battle3.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _Tiger2, MaxGladiatorsToSpawnThisWave = 4 });
		battle3.Waves[2].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanProudStyleWarrior, MaxGladiatorsToSpawnThisWave = 4 });

		MatchGenerationData battle4 = chapter2.CreateMatchWithWaves(3);
		battle4.MatchId = PlayerProfile.MatchId.AfrikanMatch4;
		battle4.Waves[0].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanDartThrow1, MaxGladiatorsToSpawnThisWave = 2 });
		battle4.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanDartThrow1, MaxGladiatorsToSpawnThisWave = 2 });
		battle4.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanDartThrow2, MaxGladiatorsToSpawnThisWave = 2 });
		battle4.Waves[2].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanDartThrow1, MaxGladiatorsToSpawnThisWave = 3 });
		battle4.Waves[2].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanDartThrow2, MaxGladiatorsToSpawnThisWave = 3 });
		battle4.Waves[2].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _Tiger, MaxGladiatorsToSpawnThisWave = 2 });

		MatchGenerationData battle5 = chapter2.CreateMatchWithWaves(3);
		battle5.MatchId = PlayerProfile.MatchId.AfrikanMatch5;
		battle5.Waves[0].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanBarbarian, MaxGladiatorsToSpawnThisWave = 1 });
		battle5.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanBarbarian, MaxGladiatorsToSpawnThisWave = 2 });
		battle5.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _Tiger, MaxGladiatorsToSpawnThisWave = 2 });
		battle5.Waves[2].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanWarrior1, MaxGladiatorsToSpawnThisWave = 4 });
		battle5.Waves[2].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanBarbarian, MaxGladiatorsToSpawnThisWave = 4 });

		// From here most matches use the Create helper; the resulting entries have the same shape
		// as the directly added ones.
		MatchGenerationData b6 = chapter2.CreateMatchWithWaves(2);
		b6.MatchId = PlayerProfile.MatchId.AfrikanMatch6;
		b6.Create(0, _AfricanLongSwordWarrior1, 2);
		b6.Create(1, _AfricanLongSwordWarrior1, 4);
		b6.Create(1, _AfricanLongSwordWarrior2, 3);
		b6.Create(1, _Tiger2, 2);
		b6.Create(1, _Lion2, 3);

		MatchGenerationData b7 = chapter2.CreateMatchWithWaves(2);
		b7.MatchId = PlayerProfile.MatchId.AfrikanMatch7;
		b7.Create(0, _AfricanCanibal1, 2);
		b7.Create(0, _AfricanDoubleAxeWarrior, 1);
		b7.Create(0, _Panther, 1);
		b7.Create(1, _AfricanCanibal1, 3);
		b7.Create(1, _AfricanCanibal2, 2);
		b7.Create(1, _AfricanCanibal3, 2);
		b7.Create(1, _Panther, 1);
		b7.Create(1, _AfricanDoubleAxeWarrior, 2);
		b7.Create(1, _AfricanBoss, 1);

		MatchGenerationData b8 = chapter2.CreateMatchWithWaves(2);
		b8.MatchId = PlayerProfile.MatchId.AfrikanMatch8;
		b8.Waves[0].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanDoubleSwordWarrior, MaxGladiatorsToSpawnThisWave = 2 });
		b8.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanBarbarian, MaxGladiatorsToSpawnThisWave = 4 });
		b8.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanDoubleSwordWarrior, MaxGladiatorsToSpawnThisWave = 4 });
		b8.Waves[1].GladiatorsToAppearThisWave.Add(new MatchGenerationData.GladiatorDataPerWave() { GladiatorTemplateId = _AfricanWarrior1, MaxGladiatorsToSpawnThisWave = 2 });

		MatchGenerationData b9 = chapter2.CreateMatchWithWaves(3);
		b9.MatchId = PlayerProfile.MatchId.AfrikanMatch9;
		b9.Create(0, _Lion, 2);
		b9.Create(0, _Lion2, 3);
		b9.Create(1, _Tiger, 5);
		b9.Create(1, _Tiger2, 2);
		b9.Create(1, _AfricanChief, 1);
		b9.Create(2, _AfricanChief, 1);
		b9.Create(2, _Lion2, 2);
		b9.Create(2, _Tiger2, 2);
		b9.Create(2, _Panther, 3);
		b9.Create(2, _Lion3, 1);

		MatchGenerationData b10 = chapter2.CreateMatchWithWaves(3);
		b10.MatchId = PlayerProfile.MatchId.AfrikanMatch10;
		b10.Create(0, _AfricanTriBlade1, 2);
		b10.Create(0, _AfricanTriBlade2, 1);
		b10.Create(1, _AfricanTriBlade1, 3);
		b10.Create(1, _AfricanTriBlade2, 3);
		b10.Create(1, _Lion2, 2);
		b10.Create(2, _AfricanTriBlade1, 4);
		b10.Create(2, _AfricanTriBlade2, 5);

		MatchGenerationData b11 = chapter2.CreateMatchWithWaves(3);
		b11.MatchId = PlayerProfile.MatchId.AfrikanMatch11;
		b11.Create(0, _AfricanEliteWarrior1, 4);
		b11.Create(0, _Tiger2, 2);
		b11.Create(0, _Tiger, 1);
		b11.Create(1, _AfricanEliteWarrior2, 5);
		b11.Create(1, _Tiger, 2);
		b11.Create(1, _AfricanChief, 1);
		b11.Create(2, _AfricanEliteWarrior1, 3);
		b11.Create(2, _AfricanEliteWarrior2, 5);
		b11.Create(2, _Tiger, 2);
		b11.Create(2, _AfricanChief, 1);

		// Boss match with seven manual waves of big cats, indices 0 through 6; each index's
		// ManualWaves.Add precedes its CreateManualWave calls, and index 4 receives two entries.
		MatchGenerationData b12 = chapter2.CreateMatchWithWaves(1);
		b12.MatchId = PlayerProfile.MatchId.AfrikanMatch12;
		b12.Create(0, _AfricanTigerman, 1);
		b12.Waves[0].IsBossWave = true;
		b12.Waves[0].BossIcon = AfrikanBossIcon;
		b12.Waves[0].ManualWaves = new System.Collections.Generic.List<MatchGenerationData.ManualWaveData>();
		b12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		b12.Waves[0].CreateManualWave(0, _Tiger, 1);
		b12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		b12.Waves[0].CreateManualWave(1, _Tiger, 2);
		b12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		b12.Waves[0].CreateManualWave(2, _Tiger2, 1);
		b12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		b12.Waves[0].CreateManualWave(3, _Tiger2, 2);
		b12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		b12.Waves[0].CreateManualWave(4, _Tiger, 1);
		b12.Waves[0].CreateManualWave(4, _Tiger2, 1);
		b12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		b12.Waves[0].CreateManualWave(5, _Tiger, 1);
		b12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		b12.Waves[0].CreateManualWave(6, _Tiger2, 2);

		// Indices 2, 3 and 5 mark AfrikanMatch3, 4 and 6 as raining, so they too depend on
		// creation order.
		chapter2.Matches[2].IsRaining = true;
		chapter2.Matches[3].IsRaining = true;
		chapter2.Matches[5].IsRaining = true;

		// Runs after all twelve matches exist, giving each the Afrikan arena scene.
		for (int i = 0; i < chapter2.Matches.Count; i++)
		{
			chapter2.Matches[i].ArenaScene = "Arena2_Afrikans";
		}
	}

	/// <summary>
	/// Appends the Roman chapter, twelve matches in play order; it is the only chapter builder that
	/// uses formation waves, custom spawn wait times and preferred exits.
	/// </summary>
	private void CreateRomanChapter()
	{
		BattleChapter chapter3 = new BattleChapter();
		Chapters.Add(chapter3);

		MatchGenerationData battle1 = chapter3.CreateMatchWithWaves(2);
		battle1.MatchId = PlayerProfile.MatchId.RomanMatch1;
		battle1.MaxGladiatorsCanAttackSameTime = 5;
		// CreateFormation fills the wave's Formation list, separate from
		// GladiatorsToAppearThisWave, and IsFormationWave records which BattleFormationId shape it
		// uses; the two are set independently, so forgetting IsFormationWave leaves the enum's
		// default on a wave that has formation entries.
		battle1.Waves[0].CreateFormation(_RomanWarrior1, 4);
		battle1.Waves[0].IsFormationWave = BattleFormationId.Box;
		battle1.Waves[1].CreateFormation(_RomanWarrior1, 3);
		// A formation can mix templates: wave 1 holds three _RomanWarrior1 and one _RomanBoss1 as
		// two Formation entries.
		battle1.Waves[1].CreateFormation(_RomanBoss1, 1);
		battle1.Waves[1].IsFormationWave = BattleFormationId.Box;

		MatchGenerationData battle2 = chapter3.CreateMatchWithWaves(2);
		battle2.MatchId = PlayerProfile.MatchId.RomanMatch2;
		battle2.MaxGladiatorsCanAttackSameTime = 2;
		battle2.Create(0, _RomanWarrior1, 4);
		battle2.Create(0, _RomanBoss1, 2);
		battle2.Create(1, _RomanWarrior1, 3);
		battle2.Create(1, _RomanBoss1, 2);
		battle2.Create(1, _RomanDoubleHammer, 1);
		battle2.Create(1, _RomanDoubleAxe, 1);

		MatchGenerationData battle3 = chapter3.CreateMatchWithWaves(2);
		battle3.MatchId = PlayerProfile.MatchId.RomanMatch3;
		battle3.MaxGladiatorsCanAttackSameTime = 10;
		// Custom spawn waits are set only on matches 3, 7 and 8 of this chapter, each time as a
		// minimum below its maximum; every other match leaves both at 0.
		battle3.CustomMinimumWaitTimeForNextGladiatorSpawn = 3.5f;
		battle3.CustomMaximumWaitTimeForNextGladiatorSpawn = 5.5f;
		battle3.Create(0, _RomanDoubleSword1, 2);
		battle3.Create(0, _RomanDoubleSword2, 1);
		battle3.Create(1, _RomanDoubleSword1, 3);
		battle3.Create(1, _RomanDoubleHammer, 1);
		battle3.Create(1, _RomanDoubleSword2, 5);
		battle3.Create(1, _RomanDoubleAxe, 1);

		MatchGenerationData battle4 = chapter3.CreateMatchWithWaves(2);
		battle4.MatchId = PlayerProfile.MatchId.RomanMatch4;
		battle4.MaxGladiatorsCanAttackSameTime = 2;
		battle4.Create(0, _RomanEliteWarrior1, 6);
		battle4.Create(0, _RomanFlag1, 2);
		battle4.Create(1, _RomanEliteWarrior1, 5);
		battle4.Create(1, _RomanDoubleAxe, 3);
		battle4.Create(1, _RomanTuba1, 1);
		battle4.Create(1, _RomanBoss4, 1);

		MatchGenerationData battle5 = chapter3.CreateMatchWithWaves(2);
		battle5.MatchId = PlayerProfile.MatchId.RomanMatch5;
		battle5.MaxGladiatorsCanAttackSameTime = 5;
		battle5.Waves[0].CreateFormation(_RomanWarrior2, 6);
		battle5.Waves[0].IsFormationWave = BattleFormationId.Circle;
		// A wave can carry both a Formation and ordinary spawn entries: wave 0 here has six
		// _RomanWarrior2 in the circle plus one _RomanWarrior1 in GladiatorsToAppearThisWave.
		battle5.Create(0, _RomanWarrior1, 1);
		battle5.Waves[1].CreateFormation(_RomanWarrior2, 6);
		battle5.Waves[1].IsFormationWave = BattleFormationId.Circle;
		battle5.Create(1, _RomanWarrior1, 3);
		battle5.Create(1, _RomanTuba1, 1);
		battle5.Create(1, _RomanTuba3, 1);
		battle5.Create(1, _RomanBoss3, 1);

		MatchGenerationData battle6 = chapter3.CreateMatchWithWaves(2);
		battle6.MatchId = PlayerProfile.MatchId.RomanMatch6;
		battle6.MaxGladiatorsCanAttackSameTime = 2;
		battle6.Create(0, _RomanWarrior6, 2);
		battle6.Create(0, _RomanBoss3, 3);
		battle6.Create(0, _RomanDoubleHammer, 2);
		battle6.Create(0, _RomanFlag3, 1);
		battle6.Create(1, _RomanWarrior6, 3);
		battle6.Create(1, _RomanBoss3, 3);
		battle6.Create(1, _RomanDoubleHammer, 2);
		battle6.Create(1, _RomanFlag3, 2);

		// A single wave of mixed big cats, 4 + 4 + 2 + 5 + 2 + 2 = 19 animals across six entries.
		MatchGenerationData battle7 = chapter3.CreateMatchWithWaves(1);
		battle7.MatchId = PlayerProfile.MatchId.RomanMatch7;
		battle7.MaxGladiatorsCanAttackSameTime = 2;
		battle7.CustomMinimumWaitTimeForNextGladiatorSpawn = 2.0f;
		battle7.CustomMaximumWaitTimeForNextGladiatorSpawn = 3.0f;
		battle7.Create(0, _Tiger3, 4);
		battle7.Create(0, _Tiger, 4);
		battle7.Create(0, _Lion, 2);
		battle7.Create(0, _Lion4, 5);
		battle7.Create(0, _Lion2, 2);
		battle7.Create(0, _Tiger2, 2);

		MatchGenerationData battle8 = chapter3.CreateMatchWithWaves(2);
		battle8.MatchId = PlayerProfile.MatchId.RomanMatch8;
		battle8.MaxGladiatorsCanAttackSameTime = 10;
		battle8.CustomMinimumWaitTimeForNextGladiatorSpawn = 3.5f;
		battle8.CustomMaximumWaitTimeForNextGladiatorSpawn = 4.5f;
		battle8.Create(0, _RomanDoubleSword2, 2);
		battle8.Create(0, _RomanDoubleHammer, 1);
		battle8.Create(0, _RomanDoubleSword3, 1);
		battle8.Create(1, _RomanDoubleSword2, 3);
		battle8.Create(1, _RomanDoubleHammer, 1);
		battle8.Create(1, _RomanDoubleSword3, 6);

		MatchGenerationData battle9 = chapter3.CreateMatchWithWaves(2);
		battle9.MatchId = PlayerProfile.MatchId.RomanMatch9;
		battle9.MaxGladiatorsCanAttackSameTime = 5;
		battle9.Create(0, _RomanEliteWarrior3, 2);
		battle9.Create(0, _RomanWarrior7, 1);
		battle9.Waves[0].CreateFormation(_RomanWarrior3, 6);
		battle9.Waves[0].IsFormationWave = BattleFormationId.Line;
		battle9.Create(1, _RomanEliteWarrior3, 2);
		battle9.Create(1, _RomanFlag4, 1);
		battle9.Create(1, _RomanWarrior7, 2);
		battle9.Waves[1].CreateFormation(_RomanWarrior3, 7);
		battle9.Waves[1].IsFormationWave = BattleFormationId.Line;

		MatchGenerationData battle10 = chapter3.CreateMatchWithWaves(3);
		battle10.MatchId = PlayerProfile.MatchId.RomanMatch10;
		battle10.MaxGladiatorsCanAttackSameTime = 2;
		battle10.Create(0, _RomanWarrior3, 5);
		battle10.Create(0, _RomanBoss2, 1);
		battle10.Create(0, _RomanDoubleHammer, 2);
		battle10.Create(0, _RomanEliteWarrior5, 1);
		battle10.Create(0, _RomanTuba2, 1);
		battle10.Create(0, _RomanDoubleSword2, 1);
		battle10.Create(1, _RomanEliteWarrior5, 3);
		battle10.Create(1, _RomanBoss2, 1);
		battle10.Create(1, _RomanTuba2, 1);
		battle10.Create(1, _RomanFlag2, 1);
		battle10.Create(1, _RomanFlag3, 1);
		battle10.Create(1, _RomanDoubleSword3, 2);
		battle10.Create(2, _RomanEliteWarrior3, 3);
		battle10.Create(2, _RomanEliteWarrior5, 2);
		battle10.Create(2, _RomanEliteWarrior1, 2);
		battle10.Create(2, _RomanBoss2, 1);
		battle10.Create(2, _RomanFlag2, 1);
		battle10.Create(2, _RomanFlag3, 1);
		battle10.Create(2, _RomanFlag4, 1);
		battle10.Create(2, _RomanWarrior3, 2);

		MatchGenerationData battle11 = chapter3.CreateMatchWithWaves(3);
		battle11.MatchId = PlayerProfile.MatchId.RomanMatch11;
		battle11.MaxGladiatorsCanAttackSameTime = 5;
		battle11.Create(0, _RomanBoss1, 1);
		battle11.Create(0, _RomanBoss2, 1);
		battle11.Create(0, _RomanBoss3, 1);
		battle11.Create(0, _RomanBoss4, 1);
		battle11.Create(0, _RomanDoubleAxe, 1);
		battle11.Create(0, _RomanDoubleHammer, 1);
		battle11.Create(0, _RomanDoubleSword1, 1);
		battle11.Create(0, _RomanDoubleSword2, 1);
		battle11.Create(1, _RomanWarrior5, 2);
		battle11.Create(1, _RomanDoubleSword2, 1);
		battle11.Waves[1].CreateFormation(_RomanWarrior4, 6);
		battle11.Waves[1].IsFormationWave = BattleFormationId.Line;
		battle11.Create(2, _RomanBoss2, 2);
		battle11.Create(2, _RomanWarrior5, 3);
		battle11.Create(2, _RomanDoubleSword3, 2);
		battle11.Create(2, _RomanDoubleHammer, 1);
		battle11.Waves[2].CreateFormation(_RomanWarrior4, 6);
		battle11.Waves[2].IsFormationWave = BattleFormationId.Line;

		// MaxGladiatorsCanAttackSameTime is not set for this boss match, so it keeps the
		// initializer's 1.
		MatchGenerationData battle12 = chapter3.CreateMatchWithWaves(1);
		battle12.MatchId = PlayerProfile.MatchId.RomanMatch12;

		//Boss
		battle12.Create(0, _RomanBrutus, 1);
		battle12.Waves[0].IsBossWave = true;
		battle12.Waves[0].BossIcon = RomanBossIcon;
		battle12.Waves[0].ManualWaves = new System.Collections.Generic.List<MatchGenerationData.ManualWaveData>();
		battle12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		// The exit argument defaults to Both; this match passes Right for every Roman entry and
		// Left for every neutral gladiator, so each manual wave is split across the two sides.
		battle12.Waves[0].CreateManualWave(0, _RomanWarrior5, 3, MatchGenerationData.WaveData.PreferedExitID.Right);
		battle12.Waves[0].CreateManualWave(0, _RomanFlag4, 1, MatchGenerationData.WaveData.PreferedExitID.Right);
		battle12.Waves[0].CreateManualWave(0, _NeutralGladiator1, 1, MatchGenerationData.WaveData.PreferedExitID.Left);
		battle12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		battle12.Waves[0].CreateManualWave(1, _RomanWarrior5, 3, MatchGenerationData.WaveData.PreferedExitID.Right);
		battle12.Waves[0].CreateManualWave(1, _NeutralGladiator2, 1, MatchGenerationData.WaveData.PreferedExitID.Left);
		battle12.Waves[0].CreateManualWave(1, _NeutralGladiator3, 1, MatchGenerationData.WaveData.PreferedExitID.Left);
		battle12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		battle12.Waves[0].CreateManualWave(2, _RomanDoubleSword2, 2, MatchGenerationData.WaveData.PreferedExitID.Right);
		battle12.Waves[0].CreateManualWave(2, _RomanDoubleSword3, 1, MatchGenerationData.WaveData.PreferedExitID.Right);
		battle12.Waves[0].CreateManualWave(2, _RomanTuba3, 1, MatchGenerationData.WaveData.PreferedExitID.Right);
		battle12.Waves[0].CreateManualWave(2, _NeutralGladiator4, 1, MatchGenerationData.WaveData.PreferedExitID.Left);
		battle12.Waves[0].CreateManualWave(2, _NeutralGladiator6, 1, MatchGenerationData.WaveData.PreferedExitID.Left);
		battle12.Waves[0].ManualWaves.Add(new MatchGenerationData.ManualWaveData());
		battle12.Waves[0].CreateManualWave(3, _RomanEliteWarrior3, 3, MatchGenerationData.WaveData.PreferedExitID.Right);
		battle12.Waves[0].CreateManualWave(3, _RomanWarrior7, 2, MatchGenerationData.WaveData.PreferedExitID.Right);
		battle12.Waves[0].CreateManualWave(3, _RomanTuba3, 1, MatchGenerationData.WaveData.PreferedExitID.Right);
		battle12.Waves[0].CreateManualWave(3, _RomanFlag4, 1, MatchGenerationData.WaveData.PreferedExitID.Right);
		battle12.Waves[0].CreateManualWave(3, _NeutralGladiator7, 1, MatchGenerationData.WaveData.PreferedExitID.Left);
		battle12.Waves[0].CreateManualWave(3, _NeutralGladiator8, 1, MatchGenerationData.WaveData.PreferedExitID.Left);

		// Indices 1, 5 and 7 mark RomanMatch2, 6 and 8 as raining.
		chapter3.Matches[1].IsRaining = true;
		chapter3.Matches[5].IsRaining = true;
		chapter3.Matches[7].IsRaining = true;

		// Runs after all twelve matches exist, giving each the Roman arena scene.
		for (int i = 0; i < chapter3.Matches.Count; i++)
		{
			chapter3.Matches[i].ArenaScene = "Arena3_Romans";
		}
	}

	/// <summary>
	/// Describes one match: its id, rewards, attack cap, weather, scene and an ordered list of
	/// waves, with nested types holding the per-wave spawn tables.
	/// </summary>
	[Serializable]
	public class MatchGenerationData
	{
		public PlayerProfile.MatchId MatchId;

		/// <summary>
		/// No builder in this class assigns it, so matches built here keep 0; GetExperienceForMatch
		/// is a separate static calculation.
		/// </summary>
		public int ExperienceReward;

		/// <summary>
		/// Applied to every match built here; none of the builders overrides it.
		/// </summary>
		public int DenariiReward = 100;

		public List<WaveData> Waves = new List<WaveData>();

		/// <summary>
		/// Default 1; the Greek and Roman builders set it per match, up to 10 in Roman matches 3
		/// and 8.
		/// </summary>
		public int MaxGladiatorsCanAttackSameTime = 1;

		public bool IsRaining;

		public string ArenaScene;

		/// <summary>
		/// Both custom wait times default to 0 and are set as a pair only where a builder assigns
		/// them.
		/// </summary>
		public float CustomMinimumWaitTimeForNextGladiatorSpawn;

		public float CustomMaximumWaitTimeForNextGladiatorSpawn;

	    /// <summary>
	    /// Pre-creates the given number of empty waves so later Create calls can index them; zero
	    /// or a negative count leaves Waves empty, and any Create call then throws.
	    /// </summary>
	    public MatchGenerationData(int waves)
        {
            for (int i = 0; i < waves; i++)
            {
                Waves.Add(new WaveData());
            }
        }

        /// <summary>
        /// Appends one spawn entry to the wave at the zero-based index without merging with an
        /// existing entry for the same template; only the path and count are set, leaving
        /// GladiatorDisplayName null and PreferExit at Both.
        /// </summary>
        public void Create(int wave, string templateId, int numberOfGladiators)
        {
            Waves[wave].GladiatorsToAppearThisWave.Add(new GladiatorDataPerWave() { GladiatorTemplateId = templateId, MaxGladiatorsToSpawnThisWave = numberOfGladiators});
        }

		/// <summary>
		/// One row of a spawn table: a template path and how many of it to spawn. The same type
		/// serves normal wave entries, formation entries and manual wave entries.
		/// </summary>
		[Serializable]
		public class GladiatorDataPerWave
		{
			public string GladiatorTemplateId;

			public string GladiatorDisplayName;

			public int MaxGladiatorsToSpawnThisWave;

			/// <summary>
			/// Only CreateManualWave sets this; entries made through Create or CreateFormation keep
			/// Both, the first enum member.
			/// </summary>
			public WaveData.PreferedExitID PreferExit;
		}

		/// <summary>
		/// A sub-wave inside a boss wave, addressed by its position in WaveData.ManualWaves.
		/// </summary>
		[Serializable]
		public class ManualWaveData
		{
			public List<GladiatorDataPerWave> GladiatorsToAppearThisWave = new List<GladiatorDataPerWave>();
		}

		/// <summary>
		/// One wave of a match holding three spawn tables, the formation group, the ordinary
		/// entries and an ordered list of manual sub-waves, plus the boss flag and icon.
		/// </summary>
		[Serializable]
		public class WaveData
		{
			public List<GladiatorDataPerWave> Formation = new List<GladiatorDataPerWave>();

			public BattleFormationId IsFormationWave;
            public bool IsBossWave;
			public Texture2D BossIcon;

			public List<GladiatorDataPerWave> GladiatorsToAppearThisWave = new List<GladiatorDataPerWave>();

			public List<ManualWaveData> ManualWaves = new List<ManualWaveData>();

			/// <summary>
			/// Appends to an existing manual sub-wave only: the index must be below
			/// ManualWaves.Count, and unlike CreateFormation there is no null check, so ManualWaves
			/// must already be a list.
			/// </summary>
			public void CreateManualWave(int index, string templateId, int numberOfGladiators, PreferedExitID exit = PreferedExitID.Both)
			{
				ManualWaves[index].GladiatorsToAppearThisWave.Add(new GladiatorDataPerWave() { GladiatorTemplateId = templateId, MaxGladiatorsToSpawnThisWave = numberOfGladiators, PreferExit = exit });
			}

			/// <summary>
			/// Recreates Formation when it is null before appending; each call adds a separate
			/// entry, so repeated calls for one template are not merged.
			/// </summary>
			public void CreateFormation(string templateId, int numberOfGladiators)
			{
				if (Formation == null)
				{
					Formation = new List<GladiatorDataPerWave>();
				}
				Formation.Add(new GladiatorDataPerWave() { GladiatorTemplateId = templateId, MaxGladiatorsToSpawnThisWave = numberOfGladiators});
			}

			[Serializable]
			public enum PreferedExitID
			{
				Both,
				Left,
				Right
			}
		}
	}

	/// <summary>
	/// An ordered list of matches; the order of CreateMatchWithWaves calls is the play order that
	/// GetNextMatch follows.
	/// </summary>
	[Serializable]
    public class BattleChapter
    {
        /// <summary>
        /// Builds a match with the given number of empty waves, appends it to Matches and returns
        /// that same stored object, so the caller's later edits show up in the chapter.
        /// </summary>
        public MatchGenerationData CreateMatchWithWaves(int waves)
        {
            MatchGenerationData match = new MatchGenerationData(waves);
            Matches.Add(match);
            return match;
        }
        /// <summary>
        /// Initialized inline, so CreateMatchWithWaves can append on a freshly constructed chapter.
        /// </summary>
        public List<MatchGenerationData> Matches = new List<MatchGenerationData>();
    }
}
