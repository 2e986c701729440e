/// <summary>
/// Names each fullscreen tutorial; the combat trainer opens LearnAboutCombatTraining with its
/// fourth action button.
/// </summary>
public enum TutorialId
{
    LearnAboutArena,
    Movement,
    LearnAboutAmulets,
    LearnAboutButcher,
    LearnAboutCombatTemple,
    LearnAboutCombatTraining,
    LearnAboutExchaustionAndEnergy,
    LearnAboutWeaponsAndArmor,
    LearnAboutWildAnimals,
    WinFavorOfCrownd
}
