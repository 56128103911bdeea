namespace App.Midi
{
    /// <summary>
    /// Fixed values of the equipment helpers; DataHelper scales by the magnitude.
    /// </summary>
    public static class Equipment
    {
        public static class Constants
        {
            public static class Magnitude
            {
                /// <summary>
                /// Factor of DataHelper.ScaleForward and ScaleBackward.
                /// </summary>
                public const int MagnitudeInt = 1;
            }
        }
    }
}
