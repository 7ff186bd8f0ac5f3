/*
 * Turns the tab-separated tables into one binary file. For each row class in Tables, in that fixed
 * order, it reads tables/<class name>.tsv, writes the row count and then every row's cells,
 * converting each cell by the type of the row-class field that its header column names. Main finds
 * the repository root, opens the output once and writes the tables one after another with no
 * separators or names. A reader must therefore walk the same classes, in the same order, with the
 * same field order. A bad cell, an unknown column or a row of the wrong width throws, leaving the
 * file holding only what was written before.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using AutoGenerator;

namespace TableExport
{
    /// <summary>
    /// Writes src/Resources/Data/TableData.bytes from tables/*.tsv: each table a short row count
    /// then its rows. A file's first line names the row class's fields in the order its Read reads
    /// them; the field types come from the row class.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The order DataBaseManager.LoadTablesFromFile reads the tables in.
        /// </summary>
        private static readonly Type[] Tables =
        {
            typeof(WeaponData), typeof(CommonEnemyData), typeof(AirEnemyData), typeof(SceneCfgData),
            typeof(TutorialData), typeof(RoleData), typeof(TrailerData), typeof(AchieveData), typeof(FakeNameData),
        };

        public static void Main()
        {
            // The working directory is tried first, then the folder the program runs from, so the
            // tool works both from a shell inside the repository and from its build output.
            string root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
            if (root == null)
            {
                throw new DirectoryNotFoundException("no folder holding tables/ and src/ above " + Directory.GetCurrentDirectory());
            }
            string output = Path.Combine(root, "src", "Resources", "Data", "TableData.bytes");
            Directory.CreateDirectory(Path.GetDirectoryName(output));
            // UTF8Encoding(false) writes no byte-order mark. BinaryWriter writes each string as a
            // 7-bit-encoded byte length followed by its UTF-8 bytes.
            using (BinaryWriter writer = new BinaryWriter(File.Create(output), new UTF8Encoding(false)))
            {
                foreach (Type table in Tables)
                {
                    string[] lines = File.ReadAllLines(Path.Combine(root, "tables", table.Name + ".tsv"));
                    // The header is the raw first line. The rows drop blank lines first and then
                    // skip the first line that remains, so the header and the rows agree only when
                    // the file does not begin with a blank line.
                    string[] header = lines[0].Split('\t');
                    string[][] rows = Array.ConvertAll(Array.FindAll(lines, line => line.Length > 0)[1..], line => line.Split('\t'));
                    // The count goes out as 16 bits. Under the default unchecked cast, a table
                    // with more than 32767 rows would wrap to a negative count.
                    writer.Write((short)rows.Length);
                    foreach (string[] cells in rows)
                    {
                        // Every row must have exactly one cell per header field. A trailing tab
                        // adds an empty cell, so such a row fails here instead of being silently
                        // misread.
                        if (cells.Length != header.Length)
                        {
                            throw new FormatException(table.Name + ": " + cells.Length + " cells, " + header.Length + " fields: " + string.Join(" ", cells));
                        }
                        for (int i = 0; i < cells.Length; i++)
                        {
                            // GetField looks up a public instance field by the header's name. A
                            // column that names no field gives null, and reading FieldType then
                            // throws.
                            WriteCell(writer, table.GetField(header[i]).FieldType, cells[i]);
                        }
                    }
                    Console.WriteLine(table.Name + ": " + rows.Length + " rows");
                }
            }
            Console.WriteLine("wrote " + output);
        }

        /// <summary>
        /// The nearest folder at or above dir that holds both tables/ and src/, or null.
        /// </summary>
        private static string FindRoot(string dir)
        {
            for (DirectoryInfo info = new DirectoryInfo(dir); info != null; info = info.Parent)
            {
                if (Directory.Exists(Path.Combine(info.FullName, "tables")) && Directory.Exists(Path.Combine(info.FullName, "src")))
                {
                    return info.FullName;
                }
            }
            return null;
        }

        /// <summary>
        /// Enums are written as their int value, EncryptData&lt;T&gt; as a plain T.
        /// </summary>
        private static void WriteCell(BinaryWriter writer, Type type, string cell)
        {
            // Any generic field is written as its first type argument. For example, a cell "12" in
            // an EncryptData<int> field is written as the same four bytes as a plain int.
            if (type.IsGenericType)
            {
                type = type.GetGenericArguments()[0];
            }
            if (type.IsEnum)
            {
                // Enum.Parse is case-sensitive and accepts either a member name or a numeric
                // string. Both end up as the member's int value.
                writer.Write(Convert.ToInt32(Enum.Parse(type, cell)));
            }
            else if (type == typeof(int))
            {
                writer.Write(int.Parse(cell, CultureInfo.InvariantCulture));
            }
            else if (type == typeof(short))
            {
                writer.Write(short.Parse(cell, CultureInfo.InvariantCulture));
            }
            else if (type == typeof(float))
            {
                // The invariant culture fixes the decimal point as "." whatever the machine's
                // locale, so "0.5" parses the same everywhere.
                writer.Write(float.Parse(cell, CultureInfo.InvariantCulture));
            }
            else if (type == typeof(bool))
            {
                // bool.Parse accepts "true" or "false" in any letter case. "1" and "0" throw.
                writer.Write(bool.Parse(cell));
            }
            else if (type == typeof(string))
            {
                writer.Write(cell);
            }
            else
            {
                throw new NotSupportedException(type.Name + " cell: " + cell);
            }
        }
    }
}
