/*
 * Checks that a dictionary with a case-insensitive comparer raises one CollectionChanged event for
 * each change that takes effect, carrying the affected pair and its index, and raises
 * PropertyChanged for Count and Item[].
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using VALLANOR.V4DriverCommonLib.Util;
using Xunit;

namespace VALLANOR.Tests
{
    public class ObservableDictionaryTests
    {
        [Fact]
        public void EachChangeIsReportedWithItsPairAndPosition()
        {
            var dictionary = new ObservableDictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            var changes = new List<NotifyCollectionChangedEventArgs>();
            var properties = new List<string>();
            dictionary.CollectionChanged += (s, e) => changes.Add(e);
            dictionary.PropertyChanged += (s, e) => properties.Add(e.PropertyName);

            dictionary.Add("a", 1);
            dictionary.Add("b", 2);
            // With the case-insensitive comparer, "B" finds the stored "b", so this is a Replace
            // of ("b", 2) by ("b", 3) that keeps the key as first written, not a third entry.
            dictionary["B"] = 3;
            // A key the indexer does not find is an Add, placed at index 2 after "a" and "b".
            dictionary["c"] = 4;
            Assert.True(dictionary.Remove("A"));
            // A missing key returns false and raises nothing, which is why seven calls give six
            // actions.
            Assert.False(dictionary.Remove("x"));
            dictionary.Clear();

            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Replace,
                NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Reset },
                changes.ConvertAll(e => e.Action).ToArray());
            Assert.Equal(1, changes[1].NewStartingIndex);
            Assert.Equal(new KeyValuePair<string, int>("b", 3), changes[2].NewItems[0]);
            Assert.Equal(new KeyValuePair<string, int>("b", 2), changes[2].OldItems[0]);
            Assert.Equal(2, changes[3].NewStartingIndex);
            Assert.Equal(new KeyValuePair<string, int>("a", 1), changes[4].OldItems[0]);
            Assert.Equal(0, changes[4].OldStartingIndex);
            Assert.Contains("Count", properties);
            Assert.Contains("Item[]", properties);
            Assert.Equal(0, dictionary.Count);
        }
    }
}
