/*
 * Builds a machine fingerprint from WMI queries, checks license expiry against dates held as text
 * and in saved settings, and runs a timer-driven countdown that reports its progress through an
 * event. MachineFingerprint reads four property values once, in its constructor, and hashes a
 * string built from the first two into a fifth value. LicenseInfo re-derives its expiry date from
 * ExpiryText on every read, and each expiry check branches on HasLicenseKey. Reading IsExpired can
 * change and save the settings' LastModified value. CountdownNotifier owns one DispatcherTimer
 * whose ticks move it through its states and raise StateChanged.
 */
using System;
using System.Management;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Threading;

namespace App.Midi
{
    class MachineFingerprint : ILabelSet
    {
        /// <summary>
        /// The five labels are set only in the constructor and are read-only afterwards, so one
        /// instance reflects the machine at the moment it was built.
        /// </summary>
        private string firstLabel;
        private string secondLabel;
        private string thirdLabel;
        private string fourthLabel;
        private string fifthLabel;
        public MachineFingerprint()
        {
            firstLabel = ReadFirstLabel();
            secondLabel = ReadSecondLabel();
            thirdLabel = ReadThirdLabel();
            fourthLabel = ReadFourthLabel();
            // The first and second labels must already be read here, because the hashed key is
            // built from them with a separator string between them.
            string productKey = StringFormatter2.Invoke(firstLabel, StringTable.Get(97350), secondLabel);
            fifthLabel = ComputeHash(productKey);
        }
        public string FirstLabel
        {
            get
            {
                return firstLabel;
            }
        }
        public string SecondLabel
        {
            get
            {
                return secondLabel;
            }
        }
        public string ThirdLabel
        {
            get
            {
                return thirdLabel;
            }
        }
        public string FourthLabel
        {
            get
            {
                return fourthLabel;
            }
        }
        public string FifthLabel
        {
            get
            {
                return fifthLabel;
            }
        }
        /// <summary>
        /// The input string is turned into bytes by SingletonHolder027 with the value from
        /// ValueHolder130, hashed with the MD5 instance, and the digest is passed to
        /// ToGroupedString.
        /// </summary>
        string ComputeHash(string input)
        {
            MD5 md5 = ValueHolder127.Invoke();
            byte[] inputBytes = SingletonHolder027.Call(ValueHolder130.Invoke(), input);
            return ToGroupedString(ValueHolder114.Call(md5, inputBytes));
        }
        /// <summary>
        /// Each byte becomes two characters, high part first. The low part is masked off and the
        /// high part is shifted and masked. A part above its threshold is offset into a character,
        /// and any other part is written as its integer.
        /// </summary>
        string ToGroupedString(byte[] bytes)
        {
            string text = string.Empty;
            for (int i = ConstantTable.GetInt(21172); i < bytes.Length; i += ConstantTable.GetInt(21224))
            {
                byte b = bytes[i];
                int num = (int)b & ConstantTable.GetInt(21176);
                int num2 = ((int)b >> ConstantTable.GetInt(21180)) & ConstantTable.GetInt(21184);
                if (num2 > ConstantTable.GetInt(21188))
                {
                    string text2 = text;
                    char val = (char)(num2 - ConstantTable.GetInt(21192) + ConstantTable.GetInt(21196));
                    text = StringConcatenator.Invoke(text2, ValueHolder140.Invoke(ref val));
                }
                else
                {
                    text = StringConcatenator.Invoke(text, IntFormatter.Invoke(ref num2));
                }
                if (num > ConstantTable.GetInt(21200))
                {
                    string text3 = text;
                    char val = (char)(num - ConstantTable.GetInt(21204) + ConstantTable.GetInt(21208));
                    text = StringConcatenator.Invoke(text3, ValueHolder140.Invoke(ref val));
                }
                else
                {
                    text = StringConcatenator.Invoke(text, IntFormatter.Invoke(ref num));
                }
                // A separator is added after each group of a fixed number of bytes, but never
                // after the last byte, so the text neither ends with a separator nor starts with
                // one.
                if (i + ConstantTable.GetInt(21212) != bytes.Length && (i + ConstantTable.GetInt(21216)) % ConstantTable.GetInt(21220) == 0)
                {
                    text = StringConcatenator.Invoke(text, StringTable.Get(96964));
                }
            }
            return text;
        }
        /// <summary>
        /// Returns the property from the first returned object whose read succeeds. It returns an
        /// empty string when the query yields no objects or when every read throws.
        /// </summary>
        string QueryWmiProperty(string query, string propertyName)
        {
            string result = "";
            ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = AnimationClip.Call(ValueHolder118.Call(ModeSwitch.Invoke(query)));
            try
            {
                while (EnumeratorAdvance.Call(managementObjectEnumerator))
                {
                    ManagementObject managementObject = (ManagementObject)ValueHolder49.Call(managementObjectEnumerator);
                    // Result only stops being empty after a successful read, which also breaks out
                    // of the loop, so in practice this guard always holds when it is reached.
                    if (StringCompare.Invoke(result, ""))
                    {
                        try
                        {
                            result = SingletonHolder16.Call(WmiPropertyReader.Call(managementObject, propertyName));
                            break;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            finally
            {
                // Runs in finally so the enumerator reaches ValueHolder1110 even when enumeration
                // itself throws.
                if (managementObjectEnumerator != null)
                {
                    ValueHolder1110.Call(managementObjectEnumerator);
                }
            }
            return result;
        }
        /// <summary>
        /// Queries the same source twice, and falls back to the second property name only when the
        /// first comes back empty.
        /// </summary>
        string ReadSecondLabel()
        {
            string text = QueryWmiProperty(StringTable.Get(96979), StringTable.Get(97010));
            if (StringCompare.Invoke(text, ""))
            {
                text = QueryWmiProperty(StringTable.Get(96979), StringTable.Get(97027));
            }
            return text;
        }
        string ReadFirstLabel()
        {
            return this.QueryWmiProperty(StringTable.Get(97050), StringTable.Get(97071));
        }
        string ReadThirdLabel()
        {
            // The queried value is passed through StringArrayLengthAccessor before it is stored,
            // unlike the other labels.
            return StringArrayLengthAccessor.Call(this.QueryWmiProperty(StringTable.Get(97094), StringTable.Get(97125)));
        }
        string ReadFourthLabel()
        {
            return this.QueryWmiProperty(StringTable.Get(97286), StringTable.Get(97341));
        }
    }
}
namespace App.Midi
{
    public class LicenseInfo
    {
        public string ProductName;
        public string LicenseKey;
        public string Edition;
        public string ExpiryText;
        public int? ValidityDays;
        /// <summary>
        /// Every expiry rule below branches on this value, so a change here changes how ExpiryText
        /// is read and whether settings are written.
        /// </summary>
        internal bool HasLicenseKey
        {
            get
            {
                return ValueHolder60.Invoke(this.LicenseKey);
            }
        }
        internal int RemainingDays
        {
            get
            {
                // When there is a key or no expiry date, the default value is returned. A
                // computed negative result is clamped so callers never see an expired count below
                // the floor.
                int result = ConstantTable.GetInt(21228);
                if (this.HasLicenseKey)
                {
                    // ExpiryDate is recomputed from ExpiryText on each access, so the value taken
                    // here reflects the text at this moment.
                    DateTime? expiryDate = this.ExpiryDate;
                    if (DateHelper.Invoke(ref expiryDate))
                    {
                        DateTime now = SingletonHolder023.Invoke();
                        DateTime dateTime = SingletonHolder138.Invoke(ref expiryDate);
                        // The current time is subtracted from the expiry date, and the days part
                        // of that span becomes the count before the floor check.
                        TimeSpan remaining = SingletonHolder078.Invoke(ref dateTime, now);
                        result = TimeSpanDays.Invoke(ref remaining);
                        if (result < ConstantTable.GetInt(21232))
                        {
                            result = ConstantTable.GetInt(21236);
                        }
                    }
                }
                return result;
            }
        }
        internal DateTime? ExpiryDate
        {
            get
            {
                DateTime? result = null;
                // Returns null when SingletonHolder019 accepts ExpiryText, and callers then fall
                // back to their defaults.
                if (!SingletonHolder019.Invoke(this.ExpiryText))
                {
                    // ExpiryText is parsed with one fixed format string and the provider from
                    // SingletonHolder83. IsExpiredOn parses its argument the same way, so both
                    // dates must share that format.
                    DateTime parsed = SingletonHolder059.Invoke(this.ExpiryText, StringTable.Get(97937), SingletonHolder83.Invoke());
                    // A trial and a keyed license get different offsets from the same parsed date,
                    // so the meaning of ExpiryText depends on HasLicenseKey.
                    if (this.HasLicenseKey)
                    {
                        NullableDateInit.Invoke(ref result, DateAdder.Invoke(ref parsed, ConstantTable.GetDouble(21240)));
                    }
                    else
                    {
                        NullableDateInit.Invoke(ref result, SingletonHolder54.Invoke(ref parsed, ConstantTable.GetInt(21248)));
                    }
                }
                return result;
            }
        }
        internal bool IsExpired
        {
            get
            {
                // For a trial (no key), the saved LastModified date is checked against the current
                // time first. A clock set back behind the saved date is treated as expired before
                // the real expiry date is even consulted.
                bool flag = ConstantTable.GetInt(21252) != 0;
                if (this.HasLicenseKey)
                {
                    DateTime lastModified = AppRuntime.Settings.LastModified;
                    // When DateComparer finds the current time against the saved LastModified, the
                    // license counts as expired and the expiry-date comparison below is skipped.
                    if (DateComparer.Invoke(CurrentTime.Invoke(), lastModified))
                    {
                        flag = (ConstantTable.GetInt(21256) != 0);
                    }
                }
                if (!flag)
                {
                    DateTime? expiryDate = this.ExpiryDate;
                    if (DateHelper.Invoke(ref expiryDate))
                    {
                        DateTime now = CurrentTime.Invoke();
                        // Only the date part of the current time is compared with the expiry date,
                        // so the time of day has no effect on the result.
                        flag = SingletonHolder044.Invoke(DatePart.Invoke(ref now), SingletonHolder138.Invoke(ref expiryDate));
                    }
                }
                // Once a trial is found expired, LastModified is moved to the expiry date
                // and saved. Winding the clock back later therefore still trips the rollback check
                // above.
                if (this.HasLicenseKey & flag)
                {
                    DateTime? expiryDate = this.ExpiryDate;
                    if (DateHelper.Invoke(ref expiryDate))
                    {
                        SettingsStore bq = AppRuntime.Settings;
                        bq.LastModified = SingletonHolder138.Invoke(ref expiryDate);
                        AppRuntime.Settings.SaveSettings();
                    }
                }
                return flag;
            }
        }
        /// <summary>
        /// Parses dateText with the same format and provider as ExpiryText and compares it with the
        /// expiry date. When there is no expiry date, it returns the default flag unchanged.
        /// </summary>
        internal bool IsExpiredOn(string dateText)
        {
            bool flag = ConstantTable.GetInt(21260) != 0;
            DateTime? expiryDate = this.ExpiryDate;
            if (DateHelper.Invoke(ref expiryDate))
            {
                flag = SingletonHolder030.Invoke(SingletonHolder059.Invoke(dateText, StringTable.Get(97937), SingletonHolder83.Invoke()), SingletonHolder138.Invoke(ref expiryDate));
            }
            return flag;
        }
    }
}
namespace App.Midi
{
    /// <summary>
    /// Ticks are raised on the Dispatcher of the thread that constructed the instance, so handlers
    /// of StateChanged run there as well.
    /// </summary>
    public class CountdownNotifier
    {
        public enum CountdownState
        {
            Idle,
            Running,
            Completed
        }
        public delegate void StateChangedHandler(object sender, StateChangedEventArgs e);
        /// <summary>
        /// Carries a snapshot of the state and the remaining count at the moment the notification
        /// was raised.
        /// </summary>
        public class StateChangedEventArgs : EventArgs
        {
            public CountdownState State;
            public int Remaining;
            public StateChangedEventArgs(CountdownState state, int remaining)
            {
                this.State = state;
                this.Remaining = remaining;
            }
        }
        private DispatcherTimer timer;
        private CountdownState currentState;
        private int remainingTicks;
        public event StateChangedHandler StateChanged;
        public CountdownState CurrentState
        {
            get
            {
                return this.currentState;
            }
        }
        public int RemainingTicks
        {
            get
            {
                return this.remainingTicks;
            }
        }
        /// <summary>
        /// In Idle, the timer is stopped, the state and count are replaced, listeners are told, and
        /// the timer is passed to ValueHolder1052 again with a new interval. Otherwise only the
        /// counting state is handled.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            if (this.currentState == CountdownState.Idle)
            {
                TimerStopper.Call(this.timer);
                this.currentState = (CountdownState)ConstantTable.GetInt(21264);
                this.remainingTicks = ConstantTable.GetInt(21268);
                this.NotifyStateChanged(this.currentState, this.remainingTicks);
                TimerIntervalSetter.Call(this.timer, TimeSpanFactory.Invoke(ConstantTable.GetDouble(21272)));
                ValueHolder1052.Call(this.timer);
                return;
            }
            if ((int)this.currentState == ConstantTable.GetInt(21280))
            {
                this.remainingTicks -= ConstantTable.GetInt(21284);
                // Completion is detected only when the count equals exactly zero after the
                // subtraction.
                if (this.remainingTicks == 0)
                {
                    this.currentState = (CountdownState)ConstantTable.GetInt(21288);
                    this.Stop();
                }
                // The notification is raised after Stop, so on the last tick listeners receive the
                // final state with the count at zero.
                this.NotifyStateChanged(this.currentState, this.remainingTicks);
            }
        }
        public void Start()
        {
            this.currentState = (CountdownState)ConstantTable.GetInt(21292);
            TimerIntervalSetter.Call(this.timer, TimeSpanFactory.Invoke(ConstantTable.GetDouble(21296)));
            ValueHolder1052.Call(this.timer);
        }
        /// <summary>
        /// Listeners are notified right away with the starting count, before any tick has happened.
        /// </summary>
        public void StartCountdown(int ticks)
        {
            this.currentState = (CountdownState)ConstantTable.GetInt(21304);
            this.remainingTicks = ticks;
            TimerIntervalSetter.Call(this.timer, TimeSpanFactory.Invoke(ConstantTable.GetDouble(21308)));
            ValueHolder1052.Call(this.timer);
            this.NotifyStateChanged(this.currentState, ticks);
        }
        /// <summary>
        /// Only the timer is stopped, and currentState and remainingTicks keep their values.
        /// </summary>
        public void Stop()
        {
            TimerStopper.Call(this.timer);
        }
        void NotifyStateChanged(CountdownState state, int ticks)
        {
            // When there are no subscribers, the notification is skipped.
            if (this.StateChanged != null)
            {
                BeamSettings.Call(this.StateChanged, this, new CountdownNotifier.StateChangedEventArgs(state, ticks));
            }
        }
        public CountdownNotifier()
        {
            this.timer = new DispatcherTimer();
            // OnTimerTick is attached once, here, and Start and StartCountdown only reconfigure
            // the same timer.
            SingletonHolder32.Call(this.timer, new EventHandler(this.OnTimerTick));
        }
    }
}
