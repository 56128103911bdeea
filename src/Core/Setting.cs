/*
 * Key-value pair serialized as one entry of the settings file.
 */
using System.Configuration;
using System.Xml.Serialization;
using System.Windows;

namespace Core
{
    public class Setting
    {
        public string Key { get; set; }
        public string Value { get; set; }

    }

}
