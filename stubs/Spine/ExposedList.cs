// Stand-in for spine-csharp's Spine.ExposedList<T> (a list whose array is exposed; here the array is always exactly full).
namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[0];

        /// <summary>
        /// Grows by exactly one, so Items.Length is the count; spine-csharp keeps spare capacity.
        /// </summary>
        public void Add(T item)
        {
            System.Array.Resize(ref Items, Items.Length + 1);
            Items[Items.Length - 1] = item;
        }
    }
}
