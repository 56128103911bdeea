using System;
using System.Linq;
using App.Midi;
using Xunit;

namespace App.Midi.Tests
{
    public class ArraySliceTests
    {
        [Fact]
        public void SliceShowsLaterWritesAndCopiesOnlyOnToArray()
        {
            var bytes = new byte[] { 1, 2, 3, 4, 5 };
            var slice = new ArraySlice<byte>(bytes, 1, 3);
            var copy = slice.ToArray();
            bytes[2] = 9;

            Assert.Equal(new byte[] { 2, 9, 4 }, slice.ToArray());
            Assert.Equal(new byte[] { 2, 3, 4 }, copy);
            Assert.Equal(new byte[] { 2, 9, 4 }, slice.ToList());
            Assert.Throws<IndexOutOfRangeException>(() => slice[3]);
        }
    }
}
