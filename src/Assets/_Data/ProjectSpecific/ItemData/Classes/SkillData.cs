/*
 * World object data subtype that adds nothing to WorldObjectData.
 */
using UnityEngine;

public class SkillData : WorldObjectData {
}
