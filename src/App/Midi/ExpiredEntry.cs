namespace App.Midi
{
    /// <summary>
    /// Labels of the expired level. Unlike MachineFingerprint it reads no hardware, so a licence of
    /// this level is bound to no machine and every label is empty.
    /// </summary>
    internal class ExpiredEntry : ILabelSet
    {
        public string FirstLabel
        {
            get { return string.Empty; }
        }

        public string SecondLabel
        {
            get { return string.Empty; }
        }

        public string ThirdLabel
        {
            get { return string.Empty; }
        }

        public string FourthLabel
        {
            get { return string.Empty; }
        }

        public string FifthLabel
        {
            get { return string.Empty; }
        }
    }
}
