using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Fensanix.Sbo.Logex.Data.Generators.Interfacing
{
    /// <summary>
    /// The files of the default interfaces: text, one record a line, fields separated by ';', empty lines skipped.
    /// </summary>
    internal static class InterfaceFile
    {
        internal static string[] GetFiles(string inputPath)
        {
            return Directory.GetFiles(inputPath).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        internal static IEnumerable<string[]> ReadRecords(string filePath)
        {
            return File.ReadAllLines(filePath).Where(l => !string.IsNullOrWhiteSpace(l)).Select(l => l.Split(';').Select(f => f.Trim()).ToArray());
        }
    }
}
