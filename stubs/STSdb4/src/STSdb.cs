// Stands in for STSdb4 (namespace STSdb4.Database), the embedded key/value database the repository
// (007) keeps its local data in; no registry serves it. Only the members 007 calls are here:
// STSdb.FromFile, IStorageEngine.OpenXTable/Commit/Close/Dispose and, on ITable, enumeration as
// key/value pairs in ascending key order, the indexer, Replace, Delete, Exists and Clear.
// All tables of an engine live in the one file given to FromFile (JSON, written by Newtonsoft.Json).
// Records are kept as live objects, as the store's in-memory cache keeps them: a read gives the
// object last written (or, once, the one read back from the file), so a change made to a fetched
// record is seen by later reads and written by the next Commit. Values are serialized field by field
// on Commit and read back without running a constructor.
// Changes are held in memory until Commit writes the whole file; Close without Commit drops them.
// Reading a missing key gives default (null for records). Enumeration walks a snapshot, so rows may
// be deleted while the same table is enumerated; every call takes the engine's lock, so a timer
// thread may commit while another thread reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace STSdb4.Database
{
    public static class STSdb
    {
        /// <summary>Opens the database file, creating it when missing.</summary>
        public static IStorageEngine FromFile(string fileName)
        {
            return new StorageEngine(fileName);
        }
    }

    public interface IStorageEngine : IDisposable
    {
        ITable<TKey, TRecord> OpenXTable<TKey, TRecord>(string name);
        void Commit();
        void Close();
    }

    public interface ITable<TKey, TRecord> : IEnumerable<KeyValuePair<TKey, TRecord>>
    {
        TRecord this[TKey key] { get; set; }
        void Replace(TKey key, TRecord record);
        void Delete(TKey key);
        bool Exists(TKey key);
        void Clear();
    }

    internal interface IStoredTable
    {
        List<string[]> Rows();
    }

    internal class StorageEngine : IStorageEngine
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            DateParseHandling = DateParseHandling.None,
            FloatParseHandling = FloatParseHandling.Decimal
        };

        internal readonly object Sync = new object();
        private readonly string _fileName;
        // table name -> rows of [key json, record json] as last read from the file
        private readonly Dictionary<string, List<string[]>> _stored;
        private readonly Dictionary<string, object> _tables = new Dictionary<string, object>();
        private bool _closed;

        public StorageEngine(string fileName)
        {
            _fileName = fileName;
            var text = File.Exists(_fileName) ? File.ReadAllText(_fileName) : null;
            _stored = string.IsNullOrWhiteSpace(text) ? null : JsonConvert.DeserializeObject<Dictionary<string, List<string[]>>>(text);
            _stored = _stored ?? new Dictionary<string, List<string[]>>();
            if (text == null)
                Write();
        }

        public ITable<TKey, TRecord> OpenXTable<TKey, TRecord>(string name)
        {
            lock (Sync)
            {
                object table;
                if (!_tables.TryGetValue(name, out table))
                {
                    List<string[]> rows;
                    _stored.TryGetValue(name, out rows);
                    _tables[name] = table = new Table<TKey, TRecord>(this, rows);
                }
                return (ITable<TKey, TRecord>)table;
            }
        }

        public void Commit()
        {
            lock (Sync)
            {
                if (_closed)
                    throw new ObjectDisposedException(_fileName);
                foreach (var t in _tables)
                    _stored[t.Key] = ((IStoredTable)t.Value).Rows();
                Write();
            }
        }

        private void Write()
        {
            // Written beside the file first, then moved over it, so a crash leaves the last commit.
            var temp = _fileName + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(_stored));
            if (File.Exists(_fileName))
                File.Replace(temp, _fileName, null);
            else
                File.Move(temp, _fileName);
        }

        public void Close()
        {
            lock (Sync)
                _closed = true;
        }

        public void Dispose()
        {
            Close();
        }
    }

    internal class Table<TKey, TRecord> : ITable<TKey, TRecord>, IStoredTable
    {
        private readonly StorageEngine _engine;
        private class Raw { public string Json; }

        // a value is the record's JSON (Raw) until first read, then the live record
        private readonly SortedDictionary<TKey, object> _rows;

        public Table(StorageEngine engine, List<string[]> rows)
        {
            _engine = engine;
            _rows = new SortedDictionary<TKey, object>(typeof(TKey) == typeof(string) ? (IComparer<TKey>)StringComparer.Ordinal : Comparer<TKey>.Default);
            if (rows != null)
                foreach (var row in rows)
                    _rows[JsonConvert.DeserializeObject<TKey>(row[0], StorageEngine.Settings)] = new Raw { Json = row[1] };
        }

        private static string Save(object value)
        {
            return JsonConvert.SerializeObject(value, StorageEngine.Settings);
        }

        private static TRecord Load(string json)
        {
            return JsonConvert.DeserializeObject<TRecord>(json, StorageEngine.Settings);
        }

        public TRecord this[TKey key]
        {
            get
            {
                lock (_engine.Sync)
                {
                    object value;
                    if (!_rows.TryGetValue(key, out value))
                        return default(TRecord);
                    return Live(key, value);
                }
            }
            set
            {
                lock (_engine.Sync)
                    _rows[key] = value;
            }
        }

        private TRecord Live(TKey key, object value)
        {
            var raw = value as Raw;
            if (raw == null)
                return (TRecord)value;
            var record = Load(raw.Json);
            _rows[key] = record;
            return record;
        }

        public void Replace(TKey key, TRecord record)
        {
            this[key] = record;
        }

        public void Delete(TKey key)
        {
            lock (_engine.Sync)
                _rows.Remove(key);
        }

        public bool Exists(TKey key)
        {
            lock (_engine.Sync)
                return _rows.ContainsKey(key);
        }

        public void Clear()
        {
            lock (_engine.Sync)
                _rows.Clear();
        }

        public IEnumerator<KeyValuePair<TKey, TRecord>> GetEnumerator()
        {
            KeyValuePair<TKey, TRecord>[] snapshot;
            lock (_engine.Sync)
                snapshot = _rows.ToArray().Select(r => new KeyValuePair<TKey, TRecord>(r.Key, Live(r.Key, r.Value))).ToArray();
            foreach (var row in snapshot)
                yield return row;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public List<string[]> Rows()
        {
            return _rows.Select(r => new[] { Save(r.Key), (r.Value as Raw)?.Json ?? Save(r.Value) }).ToList();
        }
    }

    /// <summary>Serializes objects by their instance fields (events left out) and creates them without a constructor.</summary>
    internal class FieldResolver : DefaultContractResolver
    {
        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var contract = base.CreateObjectContract(objectType);
            contract.DefaultCreator = () => FormatterServices.GetUninitializedObject(objectType);
            contract.DefaultCreatorNonPublic = false;
            return contract;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            var result = new List<JsonProperty>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType) || field.IsNotSerialized)
                        continue;
                    var property = CreateProperty(field, memberSerialization);
                    property.Readable = property.Writable = true;
                    property.Ignored = false;
                    property.PropertyName = t == type ? field.Name : t.Name + "." + field.Name;
                    result.Add(property);
                }
            return result;
        }
    }
}
