using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;

// Proxies of the helper and library files: the XML converter (ElementParser, TemplateParser),
// PatternMatch, TickScheduler, Matrix2, Timestamp and Guard.
namespace App.Midi
{
    // --- ElementParser ---

    internal static class SingletonHolder099
    {
        internal static string Invoke(XmlNode node)
        {
            return node.LocalName;
        }
    }

    internal static class SingletonHolder013
    {
        internal static string Invoke(XmlElement element)
        {
            return element.LocalName;
        }
    }

    internal static class ValueHolder08
    {
        internal static string Invoke(XmlElement element)
        {
            return element.NamespaceURI;
        }
    }

    internal static class Compass2
    {
        internal static void Invoke(List<XmlElement> list, XmlElement element)
        {
            list.Add(element);
        }
    }

    internal static class ListIndexWriter
    {
        internal static void Invoke(List<XmlElement> list, int index)
        {
            list.RemoveAt(index);
        }
    }

    internal static class SingletonHolder1012
    {
        internal static int Invoke(List<XmlElement> list)
        {
            return list.Count;
        }
    }

    internal static class SingletonHolder075
    {
        internal static XmlDocument Invoke(XmlElement element)
        {
            return element.OwnerDocument;
        }
    }

    internal static class SingletonHolder125
    {
        internal static XmlElement Invoke(XmlDocument document, string prefix, string localName, string namespaceUri)
        {
            return document.CreateElement(prefix, localName, namespaceUri);
        }
    }

    internal static class SingletonHolder103
    {
        internal static XmlText Invoke(XmlDocument document, string text)
        {
            return document.CreateTextNode(text);
        }
    }

    internal static class ValueHolder1022
    {
        internal static XmlNode Invoke(XmlElement parent, XmlNode child)
        {
            return parent.AppendChild(child);
        }
    }

    internal static class ChildRemover
    {
        internal static XmlNode Invoke(XmlElement parent, XmlNode child)
        {
            return parent.RemoveChild(child);
        }
    }

    internal static class ValueHolder842
    {
        internal static XmlNode Invoke(XmlNode node)
        {
            return node.FirstChild;
        }
    }

    internal static class NextSiblingAccessor
    {
        internal static XmlNode Invoke(XmlNode node)
        {
            return node.NextSibling;
        }
    }

    internal static class ValueHolder162
    {
        internal static XmlNode Invoke(XmlElement element)
        {
            return element.LastChild;
        }
    }

    internal static class ValueHolder136
    {
        internal static bool Invoke(XmlElement element)
        {
            return element.HasChildNodes;
        }
    }

    internal static class NodeNullCheck
    {
        internal static bool Invoke(XmlElement element)
        {
            return element.HasAttributes;
        }
    }

    internal static class NodeValueAccessor
    {
        internal static string Invoke(XmlNode node)
        {
            return node.Value;
        }
    }

    internal static class AttributeWriter
    {
        internal static void Invoke(XmlElement element, string name, string value)
        {
            element.SetAttribute(name, value);
        }
    }

    internal static class ImageCodec
    {
        internal static bool Invoke(XmlElement element, string name)
        {
            return element.HasAttribute(name);
        }
    }

    internal static class CollectionSearch
    {
        internal static bool Invoke(List<string> names, string name)
        {
            return names.Contains(name);
        }
    }

    internal static class SingletonHolder02
    {
        internal static int Invoke(string text)
        {
            return text.Length;
        }

        internal static int GetLength(string text)
        {
            return text.Length;
        }
    }

    internal static class CharAccess
    {
        internal static char Invoke(string text, int index)
        {
            return text[index];
        }
    }

    internal static class Encoder
    {
        internal static bool Matches(char character)
        {
            return char.IsControl(character);
        }
    }

    internal static class KeyboardDriver
    {
        internal static string Invoke(string text, int startIndex, int count)
        {
            return text.Remove(startIndex, count);
        }
    }

    internal static class StaticHolder18
    {
        internal static string Invoke(string text, char oldChar, char newChar)
        {
            return text.Replace(oldChar, newChar);
        }
    }

    internal static class StringSplitter
    {
        internal static string[] Invoke(string text, char[] separators)
        {
            return text.Split(separators);
        }

        internal static string[] Split(string text, char[] separators)
        {
            return text.Split(separators);
        }
    }

    internal static class StringEndsWith
    {
        internal static bool Invoke(string text, string value)
        {
            return text.EndsWith(value);
        }
    }

    internal static class IntParser
    {
        internal static bool Execute(string text, ref int value)
        {
            return int.TryParse(text, out value);
        }
    }

    internal static class DoubleCheck
    {
        internal static bool Run(double value)
        {
            return double.IsNaN(value);
        }
    }

    internal static class SingletonHolder100
    {
        internal static ArrayList Execute()
        {
            return new ArrayList();
        }
    }

    internal static class ListAdder
    {
        internal static void Invoke(ArrayList list, object value)
        {
            list.Add(value);
        }

        internal static void Invoke(List<PatternMatch> list, PatternMatch value)
        {
            list.Add(value);
        }
    }

    internal static class LabelFormat
    {
        internal static int Invoke(ArrayList list)
        {
            return list.Count;
        }
    }

    internal static class ChatRelay
    {
        internal static object Invoke(ArrayList list, int index)
        {
            return list[index];
        }
    }

    internal static class ListWriter
    {
        internal static void Invoke(ArrayList list, int index, object value)
        {
            list[index] = value;
        }
    }

    internal static class ValueHolder134
    {
        internal static void Invoke(ArrayList list, int index, object value)
        {
            list[index] = value;
        }
    }

    internal static class HashtableFactory
    {
        internal static Hashtable Call()
        {
            return new Hashtable();
        }
    }

    internal static class Dune
    {
        internal static IDictionaryEnumerator Invoke(Hashtable table)
        {
            return table.GetEnumerator();
        }
    }

    internal static class EnumeratorAdvancer
    {
        internal static bool Invoke(IDictionaryEnumerator enumerator)
        {
            return enumerator.MoveNext();
        }
    }

    internal static class Dell
    {
        internal static object Invoke(IDictionaryEnumerator enumerator)
        {
            return enumerator.Key;
        }
    }

    internal static class SingletonHolder011
    {
        internal static object Invoke(IDictionaryEnumerator enumerator)
        {
            return enumerator.Value;
        }
    }

    internal static class SingletonHolder135
    {
        internal static void Invoke(Hashtable table, object key, object value)
        {
            table[key] = value;
        }

        internal static void Set(Hashtable table, object key, object value)
        {
            table[key] = value;
        }
    }

    // --- TemplateParser ---

    internal static class TextNormalizer
    {
        internal static string Normalize(string text)
        {
            return text.Trim();
        }
    }

    internal static class Summit
    {
        internal static bool Test(char character)
        {
            return char.IsWhiteSpace(character);
        }
    }

    internal static class CharReader
    {
        internal static char CharAt(string text, int index)
        {
            return text[index];
        }
    }

    internal static class TerminatorTest
    {
        internal static bool Test(char character)
        {
            return char.IsLetterOrDigit(character);
        }
    }

    internal static class ValueHolder116
    {
        internal static bool Test(char character)
        {
            return char.IsDigit(character);
        }
    }

    internal static class StaticHolder99
    {
        internal static char Convert(char character)
        {
            return char.ToUpper(character);
        }
    }

    internal static class SingletonHolder80
    {
        internal static bool Test(char character)
        {
            return char.IsLetter(character);
        }
    }

    // --- PatternMatch ---

    internal static class Scanner
    {
        internal static int Call(string strA, int indexA, string strB, int indexB, int length)
        {
            return string.Compare(strA, indexA, strB, indexB, length);
        }
    }

    internal static class SingletonHolder95
    {
        internal static string Call(string format, object arg0, object arg1)
        {
            return string.Format(format, arg0, arg1);
        }
    }

    internal static class PatternFormatter
    {
        internal static string Call(string format, object arg0, object arg1, object arg2)
        {
            return string.Format(format, arg0, arg1, arg2);
        }
    }

    internal static class RankSorter
    {
        internal static Pitch[] Invoke(List<Pitch> values)
        {
            return values.ToArray();
        }
    }

    internal static class ValueHolder962
    {
        internal static List<PatternMatch> Call()
        {
            return new List<PatternMatch>();
        }
    }

    internal static class SingletonHolder55
    {
        internal static bool Invoke(PatternMatch left, PatternMatch right)
        {
            return object.Equals(left, right);
        }

        internal static bool Call(PatternMatch left, object right)
        {
            return object.ReferenceEquals(left, right);
        }
    }

    internal static class SingletonHolder004
    {
        internal static int Call(ref int value)
        {
            return value.GetHashCode();
        }
    }

    internal static class SingletonHolder090
    {
        internal static int Invoke(ChordPattern layout)
        {
            return layout.GetHashCode();
        }

        internal static int caffc9a2e95538a67d93f711baeaee309(Matrix2 matrix)
        {
            return RuntimeHelpers.GetHashCode(matrix);
        }
    }

    internal static class ValueHolder1310
    {
        internal static int Invoke(Array array)
        {
            return array.Length;
        }
    }

    internal static class NetworkProbe
    {
        internal static Exception Call(string message)
        {
            return new ArgumentException(message);
        }
    }

    internal static class ArrayCopier
    {
        internal static void Invoke(Array source, Array target, int index)
        {
            source.CopyTo(target, index);
        }
    }

    internal static class IndexCalculator
    {
        internal static object Invoke(Array array, int index)
        {
            return array.GetValue(index);
        }
    }

    internal static class ValueHolder109
    {
        internal static void Invoke(Array array, object value, int index)
        {
            array.SetValue(value, index);
        }
    }

    // --- TickScheduler ---

    internal static class SingletonHolder105
    {
        internal static void Invoke(object obj)
        {
            Monitor.PulseAll(obj);
        }
    }

    internal static class Wedge
    {
        internal static void Invoke(object obj)
        {
            Monitor.Wait(obj);
        }
    }

    internal static class SingletonHolder40
    {
        internal static void Invoke(object obj, int millisecondsTimeout)
        {
            Monitor.Wait(obj, millisecondsTimeout);
        }
    }

    internal static class Lantern
    {
        internal static long Run(Stopwatch stopwatch)
        {
            return stopwatch.ElapsedMilliseconds;
        }
    }

    internal static class Espy
    {
        internal static void Run(Stopwatch stopwatch)
        {
            stopwatch.Start();
        }
    }

    internal static class StaticHolder109
    {
        internal static void Run(Stopwatch stopwatch)
        {
            stopwatch.Stop();
        }
    }

    internal static class SingletonHolder97
    {
        internal static void Run(Stopwatch stopwatch)
        {
            stopwatch.Reset();
        }
    }

    internal static class StaticHolder47
    {
        internal static Thread Invoke(ThreadStart start)
        {
            return new Thread(start);
        }
    }

    internal static class ThreadLauncher
    {
        internal static void Run(Thread thread)
        {
            thread.Start();
        }
    }

    internal static class ThreadJoiner
    {
        internal static void Run(Thread thread)
        {
            thread.Join();
        }
    }

    internal static class LocaleTable
    {
        internal static List<WorkItem>.Enumerator Run(List<WorkItem> items)
        {
            return items.GetEnumerator();
        }
    }

    internal static class Mortar
    {
        internal static WorkItem Invoke(ref List<WorkItem>.Enumerator enumerator)
        {
            return enumerator.Current;
        }
    }

    internal static class LongMath
    {
        internal static long Invoke(int minimum, long value)
        {
            return Math.Max(minimum, value);
        }
    }

    // --- Matrix2 ---

    internal static class ValueHolder562
    {
        internal static double caffc9a2e95538a67d93f711baeaee309(double[,] array, int row, int column)
        {
            return array[row, column];
        }
    }

    internal static class c472b088a48855122e7ee990d201716cd
    {
        internal static void caffc9a2e95538a67d93f711baeaee309(double[,] array, int row, int column, double value)
        {
            array[row, column] = value;
        }
    }

    internal static class cb13ad30f307dc5bac17f9a919a8ddbf8
    {
        internal static int c6ba73b0d804f6cfc44e43605196f7b7c(double[,] array, int dimension)
        {
            return array.GetLength(dimension);
        }
    }

    internal static class c48a446ba6af5eb2fb8a02c714932534a
    {
        internal static double[,] caffc9a2e95538a67d93f711baeaee309(int rows, int columns)
        {
            return new double[rows, columns];
        }
    }

    internal static class ValueHolder93
    {
        internal static Exception caffc9a2e95538a67d93f711baeaee309()
        {
            return new Exception();
        }
    }

    internal static class Iris
    {
        internal static void caffc9a2e95538a67d93f711baeaee309(string message)
        {
            Console.WriteLine(message);
        }
    }

    internal static class c0b7c75e074984de54ee0e9feedf5f360
    {
        internal static string c6ba73b0d804f6cfc44e43605196f7b7c(Exception exception)
        {
            return exception.Message;
        }
    }

    internal static class JobDispatcher
    {
        internal static double caffc9a2e95538a67d93f711baeaee309(double x, int y)
        {
            return Math.Pow(x, y);
        }
    }

    internal static class SingletonHolder102
    {
        internal static void caffc9a2e95538a67d93f711baeaee309(string text)
        {
            Console.Write(text);
        }
    }

    internal static class Buffer
    {
        internal static void caffc9a2e95538a67d93f711baeaee309()
        {
            Console.WriteLine();
        }
    }

    internal static class ValueHolder141
    {
        internal static string caffc9a2e95538a67d93f711baeaee309(ref double value, string format)
        {
            return value.ToString(format);
        }
    }

    // --- Timestamp ---

    internal static class ValueHolder77
    {
        internal static DateTime Invoke()
        {
            return DateTime.UtcNow;
        }
    }

    internal static class ValueHolder64
    {
        internal static double Invoke(ref TimeSpan span)
        {
            return span.TotalSeconds;
        }
    }

    internal static class SingletonHolder15
    {
        internal static int Invoke(ref TimeSpan span)
        {
            return span.Milliseconds;
        }
    }

    // --- Guard ---

    internal static class SingletonHolder015
    {
        internal static Exception Invoke()
        {
            return new ArgumentException();
        }
    }

    internal static class ValueHolder662
    {
        internal static Exception Invoke(string message, string paramName)
        {
            return new ArgumentException(message, paramName);
        }
    }
}
