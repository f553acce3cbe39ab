using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
namespace LinqToSqLite {
    // The CREATE TABLE command for one mapped table: its columns, their types and its primary key.
    static class SQLiteSqlBuilder {
        internal static string GetCreateTableCommand(MetaTable table) {
            List<string> columns = new List<string>();
            List<string> keys = new List<string>();
            foreach (MetaDataMember member in table.RowType.PersistentDataMembers) {
                if (member.IsAssociation) continue;
                columns.Add("[" + member.MappedName + "] " + GetColumnType(member) + (member.CanBeNull ? "" : " NOT NULL"));
                if (member.IsPrimaryKey) keys.Add("[" + member.MappedName + "]");
            }
            if (columns.Count == 0) return null;
            if (keys.Count > 0) columns.Add("PRIMARY KEY (" + string.Join(", ", keys) + ")");
            return "CREATE TABLE [" + table.TableName + "] (" + string.Join(", ", columns) + ")";
        }
        static string GetColumnType(MetaDataMember member) {
            if (!string.IsNullOrEmpty(member.DbType)) return member.DbType;
            Type type = Nullable.GetUnderlyingType(member.Type) ?? member.Type;
            if (type == typeof(string) || type == typeof(char) || type == typeof(Guid)) return "TEXT";
            if (type == typeof(float) || type == typeof(double)) return "REAL";
            if (type == typeof(decimal)) return "NUMERIC";
            if (type == typeof(DateTime)) return "DATETIME";
            if (type == typeof(byte[])) return "BLOB";
            return "INTEGER";
        }
    }
}
