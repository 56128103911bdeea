namespace App.Midi
{
    /// <summary>
    /// Element and attribute names EntryParser reads its entries by. Element names are compared
    /// in lower case.
    /// </summary>
    internal static class DBConstants
    {
        public const string Tag_Configuration = "configuration";
        public const string Tag_Connect = "connect";
        public const string Tag_Id = "id";
        public const string Tag_Omni = "omni";
    }
}
