/*
 * Exposes a run of an existing array without copying it: the constructor checks the bounds once,
 * and the indexer, enumerator and ToArray then add the start index to every position. Writes to
 * the source array show through the slice.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace App.Midi
{
    public class ArraySlice<T> : IEnumerable<T>, IEnumerable
    {
        private T[] array;
        private int first;
        private int count;

        public ArraySlice(T[] array, int first, int count)
        {
            // The start must name a real element, so an empty array always throws, even with a
            // count of zero.
            if (first < 0 || first >= array.Length)
            {
                throw new ArgumentOutOfRangeException("First");
            }
            // Bounds the run by what is left after first: with a length of 10 and first 7, count
            // may be 0 to 3.
            if (count < 0 || count > array.Length - first)
            {
                throw new ArgumentOutOfRangeException("Count");
            }
            this.array = array;
            this.first = first;
            this.count = count;
        }

        public int Count
        {
            get
            {
                return this.count;
            }
        }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= this.count)
                    throw new IndexOutOfRangeException();
                return this.array[this.first + index];
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < this.count; i++)
            {
                yield return this.array[this.first + i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public T[] ToArray()
        {
            // A fresh copy, detached from the source array.
            T[] result = new T[this.count];
            Array.Copy(this.array, this.first, result, 0, this.count);
            return result;
        }
    }
}
