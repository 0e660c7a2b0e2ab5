// Replacement for the java.util and java.util.concurrent classes of IKVM's Java class library
// that 003_comtellavex calls: untyped collections holding objects, with Java's equality and text.
using System.Collections.Generic;
using System.Linq;

namespace java.util
{
    public interface Iterator
    {
        bool hasNext();

        object next();
    }

    public interface Collection
    {
        Iterator iterator();

        int size();
    }

    public interface List : Collection
    {
        bool add(object e);

        object get(int index);
    }

    public interface Set : Collection
    {
        bool add(object e);
    }

    public interface Map
    {
        object put(object key, object value);

        object get(object key);

        bool containsKey(object key);

        Set entrySet();

        int size();

        public interface Entry
        {
            object getKey();

            object getValue();
        }
    }

    /// <summary>Iterates a snapshot of a .NET sequence.</summary>
    internal sealed class SequenceIterator(IEnumerable<object> items) : java.lang.Object, Iterator
    {
        private readonly object[] items = items.ToArray();
        private int position;

        public bool hasNext() => position < items.Length;

        /// <summary>
        /// Past the end this throws InvalidOperationException, where Java throws
        /// NoSuchElementException; the items are a copy taken at construction, so changes to the
        /// collection never reach an open iterator, which in Java's ArrayList would fail with
        /// ConcurrentModificationException.
        /// </summary>
        public object next() => position < items.Length
            ? items[position++]
            : throw new System.InvalidOperationException("NoSuchElementException");
    }

    /// <summary>Shared text form of Java collections: "[a, b]".</summary>
    public abstract class AbstractCollection : java.lang.Object, Collection
    {
        protected abstract IEnumerable<object> Items { get; }

        public virtual Iterator iterator() => new SequenceIterator(Items);

        public virtual int size() => Items.Count();

        public override string toString() =>
            "[" + string.Join(", ", Items.Select(valueOf)) + "]";
    }

    public class ArrayList : AbstractCollection, List
    {
        private readonly List<object> items = new();

        protected override IEnumerable<object> Items => items;

        public virtual bool add(object e)
        {
            items.Add(e);
            return true;
        }

        public virtual object get(int index) => items[index];
    }

    public class HashSet : AbstractCollection, Set
    {
        private readonly HashSet<object> items = new();

        protected override IEnumerable<object> Items => items;

        public virtual bool add(object e) => items.Add(e);
    }

    /// <summary>Map entries kept in insertion order, keyed by Java equality (equals and hashCode).</summary>
    public abstract class AbstractMap : java.lang.Object, Map
    {
        /// <summary>
        /// A .NET Dictionary rejects a null key with ArgumentNullException, where Java's HashMap
        /// accepts one.
        /// </summary>
        private readonly Dictionary<object, object> entries = new();

        public virtual object put(object key, object value)
        {
            entries.TryGetValue(key, out var previous);
            entries[key] = value;
            return previous;
        }

        public virtual object get(object key) => entries.TryGetValue(key, out var value) ? value : null;

        public virtual bool containsKey(object key) => entries.ContainsKey(key);

        public virtual int size() => entries.Count;

        /// <summary>
        /// Returns a fresh set of copied entries, not a view backed by the map as in Java.
        /// </summary>
        public virtual Set entrySet()
        {
            var set = new HashSet();
            foreach (var entry in entries) set.add(new SimpleEntry(entry.Key, entry.Value));
            return set;
        }

        public override string toString() =>
            "{" + string.Join(", ", entries.Select(e => valueOf(e.Key) + "=" + valueOf(e.Value))) + "}";

        private sealed class SimpleEntry(object key, object value) : java.lang.Object, Map.Entry
        {
            public object getKey() => key;

            public object getValue() => value;

            public override bool equals(object obj) => obj is Map.Entry other && Equals(key, other.getKey()) && Equals(value, other.getValue());

            public override int hashCode() => (key?.GetHashCode() ?? 0) ^ (value?.GetHashCode() ?? 0);
        }
    }

    public class HashMap : AbstractMap
    {
    }

    public class Hashtable : AbstractMap
    {
    }

    /// <summary>
    /// Has none of the getProperty or setProperty methods that Java's Properties adds to Hashtable.
    /// </summary>
    public class Properties : Hashtable
    {
    }

    public static class Collections
    {
        /// <summary>An immutable list holding only the given element.</summary>
        public static List singletonList(object o) => new SingletonList(o);

        private sealed class SingletonList(object element) : AbstractCollection, List
        {
            protected override IEnumerable<object> Items => new[] { element };

            public bool add(object e) => throw new System.NotSupportedException("UnsupportedOperationException");

            public object get(int index) => index == 0 ? element : throw new System.ArgumentOutOfRangeException(nameof(index));
        }
    }
}

namespace java.util.concurrent
{
    /// <summary>Java's TimeUnit enum: one instance per unit, printed by its constant name.</summary>
    public sealed class TimeUnit : java.lang.Object
    {
        public static readonly TimeUnit SECONDS = new("SECONDS");

        private readonly string constant;

        private TimeUnit(string constant)
        {
            this.constant = constant;
        }

        public override string toString() => constant;
    }
}
