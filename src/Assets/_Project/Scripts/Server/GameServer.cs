/*
 * Scene singleton that holds the match's current StateId and its list of players. Awake seeds the
 * list with exactly one ServerPlayer. IsGameCompletedInTermsOfGameplay groups the three completed
 * states.
 */
using System.Collections.Generic;
using AlsaRa.Server.Triggers;
using UnityEngine;

namespace AlsaRa.Server
{
    /// <summary>
    /// Game server, manages all server and also client stuff
    /// </summary>
    public class GameServer : SingletonMonoBehaviour<GameServer>
    {
        public enum StateId
        {
            EnteringArena,
            Playing,
            PressSpaceToHeadToExit,
            Cutscene,
            CompletedAndReadyToExit,
            CompletedAndWillAutoExit,
            Completed,
            DoNothingJustWait,
        }
        public StateId State { get; set; }
        public List<ServerPlayer> Players { get; private set; }
        /// <summary>
        /// Only Completed, CompletedAndReadyToExit and CompletedAndWillAutoExit count.
        /// PressSpaceToHeadToExit, Cutscene and DoNothingJustWait do not.
        /// </summary>
        public bool IsGameCompletedInTermsOfGameplay()
        {
            if (State == StateId.Completed)
            {
                return true;
            }
            if (State == StateId.CompletedAndReadyToExit)
            {
                return true;
            }
            if (State == StateId.CompletedAndWillAutoExit)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The base Awake runs before Players is created, so anything reading Players earlier sees
        /// null.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Players = new List<ServerPlayer>();
            var plr = new ServerPlayer();
            Players.Add(plr);
        }
    }
}
