/*
 * Represents a point in time as whole seconds plus milliseconds counted from Epoch, and converts
 * it to and from an 8-byte form. SetTime truncates each DateTime-based instance to whole
 * milliseconds and rejects dates past the upper bound. The byte constructor rebuilds the time from
 * the two fields and applies the same bound. Equality, hashing and ordering all use the stored
 * DateTime, so two instances holding the same time behave as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

// Entspricht der MIDI-Zeit. 
// Zeitdifferenz, gemessen zwischen 1.1.2000 und dem Zeitpunkt der erstellung dieser Instanz

namespace App.Midi
{
    public class Timestamp
    {

        public Timestamp()
            :this(DateTime.UtcNow)
            {;}

        public Timestamp(System.DateTime date)
        {
            SetTime(date);                        
        }

        /// <summary>
        /// Reads the two 4-byte fields ToBytes writes, at offsets 0 and 4.
        /// </summary>
        public Timestamp(byte[] data)
        {
            byte[] secondsBytes = DataHelper.Slice(data, 0, 4);
            byte[] fractionBytes = DataHelper.Slice(data, 4, 4);
            // Both fields are laid out in the order ByteOrder names. They are reversed only when
            // this platform's order differs, which mirrors ToBytes.
            if (BitConverter.IsLittleEndian != ByteOrder.IsLittleEndian)
            {
                secondsBytes = DataHelper.ReverseBytes(secondsBytes);
                fractionBytes = DataHelper.ReverseBytes(fractionBytes);                
            }

            uint seconds = BitConverter.ToUInt32(secondsBytes, 0);
            uint fraction = BitConverter.ToUInt32(fractionBytes, 0);
            
            // The first field counts whole seconds and the second milliseconds, e.g. 2 and 500
            // give 2000-01-01 00:00:02.5.
            DateTime result = Epoch.AddSeconds(seconds).AddMilliseconds(fraction);
            
            // Values past the upper limit checked by IsWithinRange throw instead of being stored.
            Guard.ThrowIfFalse(IsWithinRange(result));
            time = result;

        }


        /// <summary>
        /// Static initializers run in textual order, so Epoch must stay declared before MaxValue.
        /// MaxValue's constructor runs SetTime and IsWithinRange, both of which read Epoch.
        /// </summary>
        public static readonly DateTime Epoch
            = new DateTime(2000, 1, 1, 00, 00, 00, DateTimeKind.Utc);        
        /// <summary>
        /// MaxValue is the latest time IsWithinRange accepts.
        /// </summary>
        public static readonly Timestamp MaxValue
            = new Timestamp( Epoch.AddDays(13996));

        private System.DateTime time;


        public uint Seconds
        {
            get
            {
                TimeSpan span = (time - Epoch);                
                // The cast truncates TotalSeconds, so milliseconds are dropped here and reported
                // separately by Fraction.
                return (uint)span.TotalSeconds;
            }
        }

        public uint Fraction
        {
            get
            {
                TimeSpan span = (time - Epoch);                
                // Milliseconds is the 0 to 999 component of the span, not a total, so Seconds and
                // Fraction together give the full offset. For example, 61.25 s after Epoch yields
                // 61 and 250.
                return (uint)span.Milliseconds;
            }
        }

        public System.DateTime Time
        {
            get { return time; }
        }


        public static bool AreEqual(Timestamp left, Timestamp right)
        {
            return left.Matches(right);
        }


        public static bool operator ==(Timestamp left, Timestamp right)
        {
            if ((object)left == (object)right)
                return true;
            if ((object)left == null || (object)right == null)
                return false;
            // Identical references, including two nulls, are equal, and a single null makes the
            // pair unequal before time is read.
            return left.time == right.time;
        }

        public static bool operator !=(Timestamp left, Timestamp right)
        {
            return (left == right) == false;
        }

        public static bool operator >(Timestamp left, Timestamp right)
        {
            return left.time > right.time;
        }
        public static bool operator <(Timestamp left, Timestamp right)
        {
            return left.time < right.time;
        }

        public static bool operator >=(Timestamp left, Timestamp right)
        {
            return left.time >= right.time;
        }

        public static bool operator <=(Timestamp left, Timestamp right)
        {
            return left.time <= right.time;
        }


        /// <summary>
        /// Checks only the upper bound Epoch plus 13996 days; dates before Epoch pass.
        /// </summary>
        public static bool IsWithinRange(DateTime date)
        {
            return date <= Epoch.AddDays(13996);
        }


        public void SetTime(DateTime date)
        {            
            // One millisecond is 10000 ticks, so this drops the sub-millisecond ticks. For
            // example, a tick count ending in 12345 loses 2345, which leaves nothing finer than
            // the milliseconds Fraction reports.
            date = date.AddTicks(-date.Ticks % 10000);
            // DateTime comparison uses ticks only, so a local-kind date is checked against the
            // bound as if its clock reading were UTC.
            Guard.ThrowIfFalse(IsWithinRange(date));
            time = date;                        
        }

        // Convert this timestamp to byte Array
        public byte[] ToBytes()
        {
            List<byte> bytes = new List<byte>();
            // Seconds and Fraction are uint, so each field is 4 bytes, giving 8 bytes with seconds
            // first, which is the layout the byte constructor reads.
            byte[] secondsBytes = BitConverter.GetBytes(Seconds);
            byte[] fractionBytes = BitConverter.GetBytes(Fraction);
            if (BitConverter.IsLittleEndian != ByteOrder.IsLittleEndian)
            {
                secondsBytes = DataHelper.ReverseBytes(secondsBytes);
                fractionBytes = DataHelper.ReverseBytes(fractionBytes);                
            }
            bytes.AddRange(secondsBytes);
            bytes.AddRange(fractionBytes);
            return bytes.ToArray();
        }
        


        // NOTE: This KLASS is value-based, therefore compare values of time
        public override bool Equals(System.Object value)
        {
            if (value == null)
                return false;

            Timestamp other = value as Timestamp;

            if (other == null)
                return false;

            // Comparing time directly matches operator == and Matches, and GetHashCode hashes the
            // same field, so equal instances hash alike.
            return time == other.time;
        }

        // Equality method
        public bool Matches(Timestamp other)
        {
            if ((object)other == null)
                return false;
            return time == other.time;
        }

        public override int GetHashCode()
        {
            return time.GetHashCode();
        }

        public override string ToString()
        {
            return time.ToString();
        }

    }
}
