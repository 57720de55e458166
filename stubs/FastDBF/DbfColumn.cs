// Stand-in for the FastDBF library (SocialExplorer.IO.FastDBF), which no package registry serves:
// dBASE III files with only the members that the engine and its tests call.
using System;

namespace SocialExplorer.IO.FastDBF
{
    /// <summary>One field of a dBASE III record.</summary>
    public class DbfColumn
    {
        public enum DbfColumnType
        {
            Character,
            Number
        }

        public DbfColumn(string name, DbfColumnType type, int length, int decimals)
        {
            if (name.Length > 11)
            {
                throw new ArgumentException("A dBASE column name has at most 11 characters: " + name);
            }
            if (length < 1 || length > 254)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            Name = name;
            ColumnType = type;
            Length = length;
            DecimalCount = type == DbfColumnType.Number ? decimals : 0;
        }

        public string Name { get; private set; }
        public DbfColumnType ColumnType { get; private set; }
        public int Length { get; private set; }
        public int DecimalCount { get; private set; }

        /// <summary>Offset of the field inside a record, after the deletion flag.</summary>
        internal int DataAddress { get; set; }

        internal char TypeCode
        {
            get { return ColumnType == DbfColumnType.Number ? 'N' : 'C'; }
        }

        internal static DbfColumnType TypeFromCode(char code)
        {
            return code == 'N' || code == 'F' ? DbfColumnType.Number : DbfColumnType.Character;
        }
    }
}
