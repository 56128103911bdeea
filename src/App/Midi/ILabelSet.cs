namespace App.Midi
{
    /// <summary>
    /// The identifying labels of one licence level: four identifiers and the edition label that a
    /// licence of that level must carry.
    /// </summary>
    internal interface ILabelSet
    {
        string FirstLabel { get; }

        string SecondLabel { get; }

        string ThirdLabel { get; }

        string FourthLabel { get; }

        string FifthLabel { get; }
    }
}
