/*
 * Models groups of list items that can name a parent group and can carry a per-group summary and a
 * key record.
 */
using Telvevan.MVVM.Abstractions;

namespace Telvevan.MVVM.Models
{
    public class ItemGroup : IItemGroup
    {
        public int GroupId { get; set; }
        public int? ParentGroupId { get; set; }
        public string Description { get; set; }
        public ItemGroupKey? GroupKeyData { get; set; }
    }

    public class ItemGroup<TSummary> : ItemGroup, IItemGroup<TSummary> where TSummary : class
    {
        public TSummary Summary { get; set; }
    }

    /// <summary>
    /// Record struct equality compares every instance field, including the private description, so
    /// two keys with the same KeyIdentifier and GroupByType but different descriptions are not
    /// equal.
    /// </summary>
    public readonly record struct ItemGroupKey
    {
        private readonly string _groupDescription;

        public ItemGroupKey(string groupDescription)
        {
            _groupDescription = groupDescription;
        }

        public string KeyIdentifier { get; init; }
        public int GroupByType { get; init; }

        /// <summary>
        /// Replaces the record's generated text with the description given to the constructor; a
        /// key built with default has a null description.
        /// </summary>
        public override string ToString() => _groupDescription;
    }

}
