/*
 * Maps keyboard keys to shortcut commands, filled once from ConstantTable when the class is first
 * used, with lookups returning null for unmapped keys.
 */
using System.Collections.Generic;
using System.Windows.Input;

// ReSharper disable once CheckNamespace
namespace App.Midi
{
    internal static class ShortcutTable
    {
        #region Fields

        private static readonly Dictionary<Key, ShortcutCommand> _shortcuts;

        #endregion Fields

        #region Constructors

        static ShortcutTable()
        {
            //defines key input to shortcut command dictionary for shortkey functionality
            _shortcuts = new Dictionary<Key, ShortcutCommand>();
            // Reads 59 pairs spaced eight apart, the key at index and its command at index + 4;
            // Add throws if two pairs share a key.
            for (int index = 19264; index <= 19728; index += 8)
            {
                _shortcuts.Add((Key)ConstantTable.GetValue(index), (ShortcutCommand)ConstantTable.GetValue(index + 4));
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns null rather than throwing when the key has no shortcut.
        /// </summary>
        public static ShortcutCommand? FindShortcut(Key keyCode)
        {
            if (_shortcuts.ContainsKey(keyCode))
                return _shortcuts[keyCode];
            else 
                return null;
        }

        #endregion Methods
    }
}
