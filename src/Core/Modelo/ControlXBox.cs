/*
 * A control type where both MatchesMinValue and MatchesMaxValue throw NotSupportedException
 * instead of matching.
 */
using System;

namespace Core.Modelo
{
    public class ControlXBox : Control
    {
        public override bool MatchesMinValue(int valor)
        {
            throw new NotSupportedException();
        }

        public override bool MatchesMaxValue(int valor)
        {
            throw new NotSupportedException();
        }
    }
}
