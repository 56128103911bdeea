namespace App.Midi
{
    /// <summary>
    /// Outcome of a licence request made from the licence windows. None is zero: the callers read
    /// a zero result as success.
    /// </summary>
    internal enum Stage2 : int
    {
        None = 0,
        ConnectionError = 1,
        NoSerialNumber = 2,
        InvalidRequest = 3,
        ServerError = 4,
        ContractNotFound = 5,
        ActivationFailed = 6,
        ExternalServerError = 7,
        LicenseExpired = 8,
        Completed = 9,
        Expired = 10,
        Error = 11,
        Warning = 12,
    }
}
