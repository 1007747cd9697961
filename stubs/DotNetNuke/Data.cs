// Stand-in for DNN's data layer (DotNetNuke.Data, DotNetNuke.ComponentModel.DataAnnotations): a data
// context and repository on MariaDB through MySqlConnector and Dapper, honouring the SQL Server
// conventions that DNN's SQL uses.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Dapper;
using DotNetNuke.ComponentModel.DataAnnotations;
using MySqlConnector;

namespace DotNetNuke.ComponentModel.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableNameAttribute : Attribute
    {
        public TableNameAttribute(string tableName) { TableName = tableName; }
        public string TableName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PrimaryKeyAttribute : Attribute
    {
        public PrimaryKeyAttribute(string columnName) { ColumnName = columnName; }
        public string ColumnName { get; private set; }
        public bool AutoIncrement { get; set; }
    }

    /// <summary>Accepted and ignored: the stand-in caches nothing.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CacheableAttribute : Attribute
    {
        public CacheableAttribute(string cacheKey, System.Web.Caching.CacheItemPriority priority, int timeOut) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ScopeAttribute : Attribute
    {
        public ScopeAttribute(string scope) { Scope = scope; }
        public string Scope { get; private set; }
    }
}

namespace DotNetNuke.Data
{
    public interface IDataContext : IDisposable
    {
        IEnumerable<T> ExecuteQuery<T>(CommandType type, string sql, params object[] args);
        T ExecuteScalar<T>(CommandType type, string sql, params object[] args);
        IRepository<T> GetRepository<T>() where T : class;
    }

    public interface IRepository<T> where T : class
    {
        void Insert(T item);
        void Update(T item);
        void Delete(T item);
        T GetById<TKey, TScope>(TKey id, TScope scopeValue);
        IEnumerable<T> Find(string sqlCondition, params object[] args);
    }

    public class DataContext : IDataContext
    {
        private readonly MySqlConnection _connection;

        private DataContext()
        {
            _connection = Open();
        }

        public static IDataContext Instance()
        {
            return new DataContext();
        }

        internal static MySqlConnection Open()
        {
            var connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["SiteSqlServer"].ConnectionString);
            connection.Open();
            return connection;
        }

        internal static List<T> Query<T>(string sql, object param = null)
        {
            using (var connection = Open())
            {
                return connection.Query<T>(sql, param).ToList();
            }
        }

        internal static void Execute(string sql, object param = null)
        {
            using (var connection = Open())
            {
                connection.Execute(sql, param);
            }
        }

        /// <summary>The site's {databaseOwner} and {objectQualifier} are both empty.</summary>
        internal static string ReplaceTokens(string sql)
        {
            return sql.Replace("{databaseOwner}", "").Replace("{objectQualifier}", "");
        }

        /// <summary>
        /// Turns DNN's SQL Server text into MariaDB's: a leading ";" is dropped, "@@" is a literal
        /// "@", @0..@n become the parameters p0..pn, {databaseOwner} and {objectQualifier} are
        /// empty, and "EXEC name @a = x, ..." becomes "CALL name(x, ...)".
        /// </summary>
        internal static string Translate(string sql, object[] args, out DynamicParameters parameters)
        {
            sql = ReplaceTokens(sql.Trim().TrimStart(';'));
            sql = Regex.Replace(sql, @"@@|@(\d+)", m => m.Value == "@@" ? "@" : "@p" + m.Groups[1].Value);
            var exec = Regex.Match(sql, @"^EXEC\s+(\S+)\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (exec.Success)
            {
                var values = exec.Groups[2].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(a => Regex.Replace(a, @"^\s*@\w+\s*=", "").Trim());
                sql = "CALL " + exec.Groups[1].Value + "(" + string.Join(", ", values) + ")";
            }
            parameters = new DynamicParameters();
            for (var i = 0; i < args.Length; i++)
            {
                parameters.Add("p" + i, args[i]);
            }
            return sql;
        }

        public IEnumerable<T> ExecuteQuery<T>(CommandType type, string sql, params object[] args)
        {
            DynamicParameters parameters;
            sql = Translate(sql, args, out parameters);
            return _connection.Query<T>(sql, parameters, commandType: type).ToList();
        }

        public T ExecuteScalar<T>(CommandType type, string sql, params object[] args)
        {
            DynamicParameters parameters;
            sql = Translate(sql, args, out parameters);
            return _connection.ExecuteScalar<T>(sql, parameters, commandType: type);
        }

        public IRepository<T> GetRepository<T>() where T : class
        {
            return new Repository<T>(this, _connection);
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }

    /// <summary>Table and key from [TableName]/[PrimaryKey]; the [Scope] column narrows GetById.</summary>
    internal class Repository<T> : IRepository<T> where T : class
    {
        private readonly DataContext _context;
        private readonly IDbConnection _connection;
        private readonly string _table = "[" + typeof(T).GetCustomAttribute<TableNameAttribute>().TableName + "]";
        private readonly PrimaryKeyAttribute _key = typeof(T).GetCustomAttribute<PrimaryKeyAttribute>();

        internal Repository(DataContext context, IDbConnection connection)
        {
            _context = context;
            _connection = connection;
        }

        /// <summary>Every column but an auto-increment key.</summary>
        private IEnumerable<string> Columns()
        {
            // Every public property is written as a column here, except an auto-increment key;
            // DNN's own mapping also skips properties marked IgnoreColumn, an attribute this stub
            // does not define.
            return typeof(T).GetProperties().Select(p => p.Name)
                .Where(n => !(_key.AutoIncrement && n == _key.ColumnName));
        }

        public void Insert(T item)
        {
            var columns = Columns().ToList();
            var id = _connection.ExecuteScalar<long>(
                "INSERT INTO " + _table + " (" + string.Join(", ", columns.Select(c => "[" + c + "]")) + ") VALUES ("
                + string.Join(", ", columns.Select(c => "@" + c)) + "); SELECT LAST_INSERT_ID()", item);
            if (_key.AutoIncrement)
            {
                var key = typeof(T).GetProperty(_key.ColumnName);
                key.SetValue(item, Convert.ChangeType(id, key.PropertyType));
            }
        }

        public void Update(T item)
        {
            var assignments = Columns().Where(c => c != _key.ColumnName).Select(c => "[" + c + "] = @" + c);
            _connection.Execute("UPDATE " + _table + " SET " + string.Join(", ", assignments)
                + " WHERE [" + _key.ColumnName + "] = @" + _key.ColumnName, item);
        }

        public void Delete(T item)
        {
            _connection.Execute("DELETE FROM " + _table + " WHERE [" + _key.ColumnName + "] = @" + _key.ColumnName, item);
        }

        public T GetById<TKey, TScope>(TKey id, TScope scopeValue)
        {
            var scope = typeof(T).GetCustomAttribute<ScopeAttribute>().Scope;
            return Find("WHERE [" + _key.ColumnName + "] = @0 AND [" + scope + "] = @1", id, scopeValue).FirstOrDefault();
        }

        public IEnumerable<T> Find(string sqlCondition, params object[] args)
        {
            return _context.ExecuteQuery<T>(CommandType.Text, "SELECT * FROM " + _table + " " + sqlCondition, args);
        }
    }
}
