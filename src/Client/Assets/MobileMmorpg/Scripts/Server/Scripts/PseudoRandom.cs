/*
 * Spreads successes out. Seed builds a window of slots, with its length drawn from
 * RandomNumber.Range(min, total + 1), and marks one random slot true. Roll hands out the slots in
 * order and reseeds with the same bounds once the window is used up.
 */
namespace AlsaRa.Server
{
    public class PseudoRandom
    {
        private int Min;
        private int Total;
        private bool[] Window = new bool[0];
        private int NextRollIndex;

        public void Seed(int min, int total)
        {
            Min = min;
            Total = total;
            Window = new bool[RandomNumber.Range(min, total + 1)];
            if (Window.Length > 0)
            {
                Window[RandomNumber.Range(0, Window.Length)] = true;
            }
            NextRollIndex = 0;
        }

        public bool Roll()
        {
            if (NextRollIndex >= Window.Length)
            {
                Seed(Min, Total);
            }
            if (Window.Length == 0)
            {
                // A zero-length window makes every Roll false.
                return false;
            }
            return Window[NextRollIndex++];
        }
    }
}
