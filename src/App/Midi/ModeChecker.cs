/*
 * Reports whether an editor mode is CC or BD; every other EditorMode value gives false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using App.Midi;
using Core.Modelo;

namespace App.Midi
{
    public class ModeChecker
    {
        public static bool IsSelectedMode(EditorMode mode)
        {
            return mode == EditorMode.CC || mode == EditorMode.BD;
        }
    }
}
