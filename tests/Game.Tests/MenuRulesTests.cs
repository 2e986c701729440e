/*
 * Tests two menu rules. The first is how the selector manager steps through a row of buttons,
 * skipping inactive ones and wrapping only when asked. The second is how ability tooltips format a
 * duration and two kinds of amplification. The tooltip test pins the thread culture to invariant
 * and restores the old culture in a finally block, so later tests keep their locale.
 */
using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuRulesTests : TestWorld
    {
        [Fact]
        public void SelectorWrapsOnlyWhenAskedAndSkipsHiddenButtons()
        {
            var selectors = new GameObject("Selectors").AddComponent<SelectorManager>();
            var canvas = new GameObject("Canvas");
            var selector = new GameObject("Selector");
            selector.AddComponent<RectTransform>();
            var buttons = new GameObject[4];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = new GameObject("Button" + i);
                buttons[i].AddComponent<RectTransform>();
            }
            // Button1 is hidden, so stepping next from Button0 is expected to skip it and land on
            // Button2.
            buttons[1].SetActive(false);

            selectors.SetSelectorTo(selector, buttons[0], canvas);
            selectors.SetSelectToNext(selector, buttons, canvas, playAudio: false);
            Assert.Same(buttons[2], selectors.SelectedButtonForSelector);

            // Two more steps from Button2: the first reaches Button3, and the second has nowhere
            // to go without wrap, so the selection stays on Button3.
            selectors.SetSelectToNext(selector, buttons, canvas, playAudio: false);
            selectors.SetSelectToNext(selector, buttons, canvas, playAudio: false);
            Assert.Same(buttons[3], selectors.SelectedButtonForSelector);
            // With wrap set, the step past the last button goes back to the first.
            selectors.SetSelectToNext(selector, buttons, canvas, wrap: true, playAudio: false);
            Assert.Same(buttons[0], selectors.SelectedButtonForSelector);

            // Previous from Button0 without wrap stays put; with wrap it moves to the last button,
            // Button3.
            selectors.SetSelectToPrevious(selector, buttons, canvas, playAudio: false);
            Assert.Same(buttons[0], selectors.SelectedButtonForSelector);
            selectors.SetSelectToPrevious(selector, buttons, canvas, wrap: true, playAudio: false);
            Assert.Same(buttons[3], selectors.SelectedButtonForSelector);

            // After one frame the selector is expected to sit under the canvas passed to the
            // calls.
            RunFrames(1);
            Assert.Same(canvas.transform, selector.transform.parent);
        }

        [Fact]
        public void AbilityTooltipsShowFractionalSecondsAndBothAmplifications()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under invariant culture the decimal separator is a period, so 1500 ms is expected to
            // print as "1.5" whatever the machine's locale is.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var fear = new GameObject("Fear").AddComponent<FearScriptData>();
                fear.MilliSeconds = 1500;
                Assert.EndsWith("Duration: +1.5", fear.GetTooltipDescription());

                var amplify = new GameObject("Amplify").AddComponent<AmplifyDamageScriptData>();
                amplify.AmountInPercent = 10;
                amplify.AmountInRawDamage = 5;
                // The percentage comes first and the raw damage follows it: 10 and 5 give
                // "+10%+5".
                Assert.StartsWith("+10%+5", amplify.GetTooltipDescription());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
