/*
 * Drives the arena battle HUD: gold, wave and gladiator counters, timed wave and boss banners, and
 * a boss health bar. BeginArenaBattle and HideAllGameUIAndFade scale the HUD root in and out
 * through UIScreenFader. Each frame, Update shows the health bar only while a bound creature is
 * alive, and fills it from that creature's health ratio.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AlsaRa.Server
{
    public class UIGame : SingletonMonoBehaviour<UIGame>
    {
        public GameObject GameUIRoot;

        public Text GoldText;
        public Text WaveInfoText;
        public Text GladiatorsRemainingText;

        public GameObject WaveBanner;
        public Text WaveBannerText;
        public GameObject BossBanner;
        public Text BossBannerText;
        public float BossBannerTime = 2f;

        public GameObject BossHealthBar;
        public GameObject BossHealthInnerBar;
        public GameObject BossHealthOutBar;

        /// <summary>
        /// Assigned from outside to show a creature's bar; it is not serialized and is cleared when
        /// the HUD hides.
        /// </summary>
        [System.NonSerialized]
        public GameObject CreatureBoundToHealthbar;

        public void BeginArenaBattle()
        {
            UpdateGold();
            UIScreenFader.Instance.PrepareToFadeFromBigToNormal(GameUIRoot);
            UIScreenFader.Instance.FadeFromBigToNormal();
        }

        public void UpdateGold()
        {
            GoldText.text = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Dinari.ToString();
        }

        public void SetWaveInfoOnTopRightPanel(int wave, int totalWaves)
        {
            // For example, wave 2 of 5 shows "2 / 5".
            WaveInfoText.text = wave + " / " + totalWaves;
        }

        public void SetGladiatorsRemaning(int gladiatorsKilled, int totalGladiators)
        {
            // Shows how many are still alive; for example, 3 killed of 10 shows 7.
            GladiatorsRemainingText.text = (totalGladiators - gladiatorsKilled).ToString();
        }

        public void ShowWave(int wave, int totalWaves, float timeToShow)
        {
            WaveBannerText.text = "Wave " + wave + " / " + totalWaves;
            StartCoroutine(ShowForSeconds(WaveBanner, timeToShow));
        }

        public void ShowBoss(int waveIndex)
        {
            // waveIndex is zero-based, so index 0 shows "Boss - Wave 1".
            BossBannerText.text = "Boss - Wave " + (waveIndex + 1);
            StartCoroutine(ShowForSeconds(BossBanner, BossBannerTime));
        }

        public void HideAllGameUIAndFade()
        {
            // Unbinding here makes the next Update hide the boss bar.
            CreatureBoundToHealthbar = null;
            WaveBanner.SetActive(false);
            BossBanner.SetActive(false);
            UIScreenFader.Instance.PrepareToFadeFromNormalToBig(GameUIRoot);
            UIScreenFader.Instance.FadeFromNormalToBig();
        }

        private IEnumerator ShowForSeconds(GameObject banner, float seconds)
        {
            banner.SetActive(true);
            // WaitForSeconds uses scaled time, so with the time scale at 0 the banner stays up.
            yield return new WaitForSeconds(seconds);
            banner.SetActive(false);
        }

        private void Update()
        {
            // Unity's null check also treats a destroyed object as null, so a destroyed creature
            // hides the bar as well as a dead one.
            bool showBossHealth = CreatureBoundToHealthbar != null && CreatureBoundToHealthbar.GetComponent<Creature>().State != StateId.Dead;
            BossHealthBar.SetActive(showBossHealth);
            if (showBossHealth)
            {
                var attributes = CreatureBoundToHealthbar.GetComponent<Creature>().Attributes;
                // For example, 250 of 1000 health fills a quarter of the bar.
                UIPortait.SetFillPercentage(attributes.Health / attributes.MaxHealth, BossHealthInnerBar, BossHealthOutBar);
            }
        }
    }
}
