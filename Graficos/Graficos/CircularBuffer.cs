using System.Collections;
using System.ComponentModel;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// A ring buffer of fixed capacity: keeps the newest items, enumerates them oldest first and
    /// raises PropertyChanged on each Add, so that a chart bound to it redraws live.
    /// </summary>
    public class CircularBuffer<T> : IEnumerable<T>, INotifyPropertyChanged
    {
        private readonly T[] items;
        private int start;
        private int count;

        public CircularBuffer(int capacity) => items = new T[capacity];

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Adds <paramref name="item"/> as the newest; when full, the oldest is dropped.</summary>
        public void Add(T item)
        {
            if (count < items.Length)
            {
                items[(start + count++) % items.Length] = item;
            }
            else
            {
                items[start] = item;
                start = (start + 1) % items.Length;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < count; i++)
                yield return items[(start + i) % items.Length];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
