/*
 * Wraps a Dictionary and raises change notices after each change that succeeds. Writes through the
 * indexer, Add, Remove, Clear and the explicit ICollection members all end in OnCollectionChanged,
 * which raises PropertyChanged for the affected properties first and then CollectionChanged with
 * the pair and its index. The index comes from IndexOf, a linear scan of the key enumeration, so
 * each notice costs time in proportion to Count. Reads and enumeration pass straight to the inner
 * dictionary and raise nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// A dictionary that tells bound views of every change: CollectionChanged with the key/value
    /// pair and its position, and PropertyChanged for Count, Keys, Values and the indexer.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly Dictionary<TKey, TValue> _dictionary;

        public ObservableDictionary()
        {
            _dictionary = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// The comparer decides key equality both for lookups and for IndexOf, so with a
        /// case-insensitive comparer "A" and "a" are one entry.
        /// </summary>
        public ObservableDictionary(IEqualityComparer<TKey> comparer)
        {
            _dictionary = new Dictionary<TKey, TValue>(comparer);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reading a missing key throws as Dictionary does; writing adds or replaces.
        /// </summary>
        public virtual TValue this[TKey key]
        {
            get { return _dictionary[key]; }
            set
            {
                TValue oldValue;
                if (_dictionary.TryGetValue(key, out oldValue))
                {
                    _dictionary[key] = value;
                    // The notice carries the key as stored, not as passed: with a case-insensitive
                    // comparer, writing "COPIES" over a stored "Copies" reports "Copies".
                    TKey storedKey;
                    // With keys a, b, c in that enumeration order, writing b reports Replace at
                    // index 1 with the old and new pairs.
                    int index = IndexOf(key, out storedKey);
                    OnCollectionChanged(NotifyCollectionChangedAction.Replace, new KeyValuePair<TKey, TValue>(storedKey, value), new KeyValuePair<TKey, TValue>(storedKey, oldValue), index);
                }
                else
                {
                    // A write to a missing key goes through Add, so listeners see an Add notice
                    // rather than a Replace.
                    Add(key, value);
                }
            }
        }

        public ICollection<TKey> Keys
        {
            get { return _dictionary.Keys; }
        }

        public ICollection<TValue> Values
        {
            get { return _dictionary.Values; }
        }

        public int Count
        {
            get { return _dictionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(TKey key, TValue value)
        {
            // Dictionary.Add throws on a duplicate key before any notice is raised, so listeners
            // never hear of a failed add.
            _dictionary.Add(key, value);
            TKey storedKey;
            // The index is looked up after the insert so the new key is found; oldItem is null
            // because an Add notice carries only the new pair.
            OnCollectionChanged(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value), null, IndexOf(key, out storedKey));
        }

        public bool Remove(TKey key)
        {
            TValue value;
            // A missing key returns false and raises nothing.
            if (!_dictionary.TryGetValue(key, out value))
            {
                return false;
            }
            TKey storedKey;
            // The index has to be read before the removal, since afterwards IndexOf no longer
            // finds the key and gives -1; removing c from a, b, c reports index 2.
            int index = IndexOf(key, out storedKey);
            _dictionary.Remove(key);
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(storedKey, value), null, index);
            return true;
        }

        public void Clear()
        {
            _dictionary.Clear();
            // A Reset notice carries no items, so the -1 index is not passed on.
            OnCollectionChanged(NotifyCollectionChangedAction.Reset, null, null, -1);
        }

        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            // The inner collection's Contains matches the key and also the value, using the value
            // type's default equality.
            return ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when key and value both match; the right key with another value returns
            // false and raises nothing.
            return ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item) && Remove(item.Key);
        }

        /// <summary>
        /// The position of the key in the enumeration order, which views use as the item's index,
        /// and the key as the dictionary holds it (the comparer may ignore case).
        /// </summary>
        private int IndexOf(TKey key, out TKey storedKey)
        {
            int index = 0;
            foreach (TKey k in _dictionary.Keys)
            {
                // Uses the dictionary's own comparer so the match agrees with lookups.
                if (_dictionary.Comparer.Equals(k, key))
                {
                    storedKey = k;
                    return index;
                }
                index++;
            }
            // When absent, gives -1 and the key as passed.
            storedKey = key;
            return -1;
        }

        /// <summary>
        /// For Remove, newItem is the pair removed.
        /// </summary>
        private void OnCollectionChanged(NotifyCollectionChangedAction action, object newItem, object oldItem, int index)
        {
            // The handler is copied into a local so an unsubscribe between the null check and the
            // call cannot leave a null delegate.
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                // A Replace keeps the count and the key set, so only Values and the indexer are
                // announced.
                if (action != NotifyCollectionChangedAction.Replace)
                {
                    propertyChanged(this, new PropertyChangedEventArgs("Count"));
                    propertyChanged(this, new PropertyChangedEventArgs("Keys"));
                }
                propertyChanged(this, new PropertyChangedEventArgs("Values"));
                // "Item[]" is the property name that WPF bindings watch for indexer changes.
                propertyChanged(this, new PropertyChangedEventArgs("Item[]"));
            }

            NotifyCollectionChangedEventHandler collectionChanged = CollectionChanged;
            if (collectionChanged == null)
            {
                return;
            }
            switch (action)
            {
                case NotifyCollectionChangedAction.Reset:
                    // A Reset notice has to be built without items or an index, or the constructor
                    // throws.
                    collectionChanged(this, new NotifyCollectionChangedEventArgs(action));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    collectionChanged(this, new NotifyCollectionChangedEventArgs(action, newItem, oldItem, index));
                    break;
                // Add and Remove both use the single-item constructor with the pair and its
                // position.
                default:
                    collectionChanged(this, new NotifyCollectionChangedEventArgs(action, newItem, index));
                    break;
            }
        }
    }
}
