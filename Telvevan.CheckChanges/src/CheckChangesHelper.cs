/*
 * Each Compare method diffs a new and an old value of one member and appends at most one entry to
 * the caller's allChanges list, tagged with the given identifier. They share one null protocol: if
 * only one side is null, the whole other side is recorded as a New or Old value, and empty
 * collections skip this; if both are null, nothing is recorded. The keyed list methods pair
 * elements by discriminator value and nest per-element results under a group entry whose children
 * are named "[key]", "[+]" and "[-]". The primitive list method either compares whole sequences in
 * order or matches elements by equality alone. ObjectAsString turns recorded values into text, and
 * Count backs the emptiness checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Telvevan.CheckChanges
{
    /// <summary>
    /// Holds no state; every method writes only into the allChanges list it is given, so a caller
    /// can fill one list across many members and then wrap it, for example in a CheckChangesResult.
    /// </summary>
    public static class CheckChangesHelper
    {
        /// <summary>
        /// Diffs two lists whose elements can diff themselves. For each new element, the first old
        /// element with an equal discriminator key is compared through itemNew.CheckChanges. Cost
        /// is quadratic in the list lengths. Example: new keys {1,2} and old keys {2,3} with item 2
        /// edited give one group holding "[2]", then "[+]" for 1, then "[-]" for 3.
        /// </summary>
        public static void CompareListsCheckableForChanges<TSource, TIdentifier>(
            List<CheckChangesChangeData> allChanges,
            string identifier,
            IEnumerable<TSource> enumerableNew,
            IEnumerable<TSource> enumerableOld,
            Func<TSource, TIdentifier> discriminator)
                where TSource : ICheckableForChanges<TSource>
        {
            // At this stage, one of the enumerables could still be null

            // Actually a new list from null to a list, so nothing really new :-)
            if (enumerableNew != null && enumerableOld == null)
            {
                // An empty new list against a null old one counts as no change, so null and empty
                // are treated alike.
                if (Count(enumerableNew) == 0)
                {
                    return;
                }

                // The whole new sequence is stored as one value rather than per element, and no
                // AdditionalData is attached.
                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    New = new CheckChangesChangeValue()
                    {
                        Value = enumerableNew,
                    }
                });

                return;
            }

            // Someone deleted the whole list
            if (enumerableNew == null && enumerableOld != null)
            {
                // Mirrors the branch above: a null new list against an empty old one records
                // nothing.
                if (Count(enumerableOld) == 0)
                {
                    return;
                }

                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    Old = new CheckChangesChangeValue()
                    {
                        Value = enumerableOld
                    }
                });

                return;
            }
            
            // Both lists still unassigned, so nothing to do here either
            if (enumerableNew == null && enumerableOld == null)
            {
                // From here on both sequences are non-null, which the nested loops rely on.
                return;
            }

            var comparer = EqualityComparer<TIdentifier>.Default;

            // Holds the keys that found a partner; the later passes use it to pick out added and
            // removed elements by key rather than by reference.
            var matchedDiscriminatorValues = new HashSet<TIdentifier>();

            // Collects per-element entries; it is attached to allChanges only if non-empty, so an
            // unchanged list leaves no entry at all.
            var listGroupChanges = new List<CheckChangesChangeData>();

            foreach (TSource itemNew in enumerableNew)
            {
                // enumerableOld is enumerated again for every new element, so a lazy sequence
                // reruns its query each time.
                foreach (TSource itemOld in enumerableOld)
                {
                    // The discriminator runs on both items of every visited pair, not once per
                    // element.
                    TIdentifier discriminatorValueNew = discriminator(itemNew);
                    TIdentifier discriminatorValueOld = discriminator(itemOld);

                    // Keys use default equality, so string keys are case-sensitive and two null
                    // keys count as equal.
                    if (comparer.Equals(discriminatorValueNew, discriminatorValueOld))
                    {
                        // We can compare the elements only if they are in both lists, not if it's a new element in new
                        var changesData = itemNew.CheckChanges(itemOld);

                        // A matched pair with no differences yields no entry, but it is still
                        // marked as matched below, so it is reported neither as added nor as
                        // removed.
                        if (changesData.Changes.Count > 0)
                        {
                            // Key 42 gives identifier "[42]", formatted by string interpolation in
                            // the current culture. AdditionalData comes from the old element here.
                            listGroupChanges.Add(new CheckChangesChangeDataItem()
                            {
                                Identifier = $"[{discriminatorValueOld}]",
                                AdditionalData = itemOld.CheckChangesAdditionalData,
                                Changes = changesData.Changes,
                            });
                        }

                        // Only the old key is stored; since it equals the new key, both filters
                        // below find it.
                        matchedDiscriminatorValues.Add(discriminatorValueOld);

                        // Stops at the first old element with this key, so later old elements
                        // sharing the key are never compared.
                        break;
                    }
                }
            }

            // Only newly added and removed elements left
            foreach (TSource itemNew in enumerableNew.Where(item => !matchedDiscriminatorValues.Contains(discriminator(item))))
            {
                // Every new element whose key never matched is reported as an addition and carries
                // its own AdditionalData.
                listGroupChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = "[+]",
                    New = new CheckChangesChangeValue()
                    {
                        Value = itemNew,
                        AdditionalData = itemNew.CheckChangesAdditionalData,
                    }
                });
            }

            // Old elements whose key has no partner are removals. The group's order is always
            // matched pairs first, then additions, then removals.
            foreach (TSource itemOld in enumerableOld.Where(item => !matchedDiscriminatorValues.Contains(discriminator(item))))
            {
                listGroupChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = "[-]",
                    Old = new CheckChangesChangeValue()
                    {
                        Value = itemOld,
                        AdditionalData = itemOld.CheckChangesAdditionalData,
                    }
                });
            }

            if (listGroupChanges.Count > 0)
            {
                allChanges.Add(new CheckChangesChangeDataGroup()
                {
                    Identifier = identifier,
                    Changes = listGroupChanges,
                });
            }
        }

        /// <summary>
        /// Uses the same key pairing as the checkable variant, but a matched pair is compared whole
        /// with itemComparer. A differing pair is recorded as one Old/New value instead of nested
        /// changes, which suits elements that cannot diff themselves.
        /// </summary>
        public static void CompareLists<TSource, TIdentifier>(
            List<CheckChangesChangeData> allChanges,
            string identifier,
            IEnumerable<TSource> enumerableNew,
            IEnumerable<TSource> enumerableOld,
            Func<TSource, TIdentifier> discriminator,
            IEqualityComparer<TSource> itemComparer = null)
        {
            // At this stage, one of the enumerables could still be null

            // Actually a new list from null to a list, so nothing really new :-)
            if (enumerableNew != null && enumerableOld == null)
            {
                if (Count(enumerableNew) == 0)
                {
                    return;
                }

                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    New = new CheckChangesChangeValue()
                    {
                        Value = enumerableNew,
                    }
                });

                return;
            }

            // Someone deleted the whole list
            if (enumerableNew == null && enumerableOld != null)
            {
                if (Count(enumerableOld) == 0)
                {
                    return;
                }

                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    Old = new CheckChangesChangeValue()
                    {
                        Value = enumerableOld
                    }
                });

                return;
            }

            // Both lists still unassigned, so nothing to do here either
            if (enumerableNew == null && enumerableOld == null)
            {
                return;
            }

            var discriminatorComparer = EqualityComparer<TIdentifier>.Default;

            var matchedDiscriminatorValues = new HashSet<TIdentifier>();

            var listGroupChanges = new List<CheckChangesChangeData>();

            // A null itemComparer falls back to default equality for TSource, which is reference
            // equality for a class that does not override Equals.
            itemComparer ??= EqualityComparer<TSource>.Default;

            foreach (TSource itemNew in enumerableNew)
            {
                foreach (TSource itemOld in enumerableOld)
                {
                    TIdentifier discriminatorValueNew = discriminator(itemNew);
                    TIdentifier discriminatorValueOld = discriminator(itemOld);

                    // Pairing depends only on the keys; itemComparer is consulted only for pairs
                    // already matched by key.
                    if (discriminatorComparer.Equals(discriminatorValueNew, discriminatorValueOld))
                    {
                        // We can compare the elements only if they are in both lists, not if it's a new element in new
                        if (!itemComparer.Equals(itemNew, itemOld))
                        {
                            // Both whole elements are kept; for example, equal keys of 7 with
                            // other fields differing give "[7]" holding the old and new objects.
                            listGroupChanges.Add(new CheckChangesChangeDataValue()
                            {
                                Identifier = $"[{discriminatorValueOld}]",
                                Old = new CheckChangesChangeValue { Value = itemOld },
                                New = new CheckChangesChangeValue { Value = itemNew }
                            });
                        }

                        matchedDiscriminatorValues.Add(discriminatorValueOld);

                        break;
                    }
                }
            }

            // Only newly added and removed elements left
            foreach (TSource itemNew in enumerableNew.Where(item => !matchedDiscriminatorValues.Contains(discriminator(item))))
            {
                // No AdditionalData is recorded here, unlike the checkable variant, because
                // TSource has no constraint that supplies it.
                listGroupChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = "[+]",
                    New = new CheckChangesChangeValue()
                    {
                        Value = itemNew
                    }
                });
            }

            foreach (TSource itemOld in enumerableOld.Where(item => !matchedDiscriminatorValues.Contains(discriminator(item))))
            {
                listGroupChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = "[-]",
                    Old = new CheckChangesChangeValue()
                    {
                        Value = itemOld
                    }
                });
            }

            if (listGroupChanges.Count > 0)
            {
                allChanges.Add(new CheckChangesChangeDataGroup()
                {
                    Identifier = identifier,
                    Changes = listGroupChanges,
                });
            }
        }

        /// <summary>
        /// Compares lists of plain values that have no key. By default any difference, including a
        /// change of order, yields one entry holding both whole sequences. With
        /// checkForAdditionsAndRemovals, only elements missing from one side are reported, and
        /// order is ignored.
        /// </summary>
        public static void CompareListsPrimitive<TSource>(
            List<CheckChangesChangeData> allChanges,
            string identifier,
            IEnumerable<TSource> enumerableNew,
            IEnumerable<TSource> enumerableOld,
            bool checkForAdditionsAndRemovals = false,
            IEqualityComparer<TSource> itemComparer = null)
        {
            // At this stage, one of the enumerables could still be null

            // Actually a new list from null to a list, so nothing really new :-)
            if (enumerableNew != null && enumerableOld == null)
            {
                if (Count(enumerableNew) == 0)
                {
                    return;
                }

                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    New = new CheckChangesChangeValue()
                    {
                        Value = enumerableNew,
                    }
                });

                return;
            }

            // Someone deleted the whole list
            if (enumerableNew == null && enumerableOld != null)
            {
                if (Count(enumerableOld) == 0)
                {
                    return;
                }

                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    Old = new CheckChangesChangeValue()
                    {
                        Value = enumerableOld
                    }
                });

                return;
            }

            // Both lists still unassigned, so nothing to do here either
            if (enumerableNew == null && enumerableOld == null)
            {
                return;
            }

            // If simple comparisons
            if (!checkForAdditionsAndRemovals)
            {
                // SequenceEqual is order-sensitive and treats a null comparer as the default one,
                // so [1,2] against [2,1] counts as a change here.
                if (!enumerableNew.SequenceEqual(enumerableOld, itemComparer))
                {
                    allChanges.Add(new CheckChangesChangeDataValue()
                    {
                        Identifier = identifier,
                        Old = new CheckChangesChangeValue()
                        {
                            Value = enumerableOld
                        },
                        New = new CheckChangesChangeValue()
                        {
                            Value = enumerableNew,
                        }
                    });
                }
            }
            else
            {
                // A concrete comparer is needed because both the HashSet and the pairwise check
                // below use it.
                itemComparer ??= EqualityComparer<TSource>.Default;

                // The set uses itemComparer, so custom equality, such as a rounded decimal
                // comparer, also governs the later Contains lookups.
                var matchedItems = new HashSet<TSource>(itemComparer);

                foreach (TSource itemNew in enumerableNew)
                {
                    foreach (TSource itemOld in enumerableOld)
                    {
                        if (itemComparer.Equals(itemNew, itemOld))
                        {
                            // The new item is stored as the matched value; Contains later also
                            // finds old items that equal it under the same comparer.
                            matchedItems.Add(itemNew);

                            break;
                        }
                    }
                }

                // Process unmatched elements (added/removed) 
                var listGroupChanges = new List<CheckChangesChangeData>();

                // Example: new [1,2,3] against old [2,4] gives matched {2}, then "[+]" for 1 and 3
                // and "[-]" for 4. Duplicates collapse, so new [1,1] against old [1] reports
                // nothing.
                foreach (TSource itemNew in enumerableNew.Where(item => !matchedItems.Contains(item)))
                {
                    listGroupChanges.Add(new CheckChangesChangeDataValue()
                    {
                        Identifier = "[+]",
                        New = new CheckChangesChangeValue()
                        {
                            Value = itemNew
                        }
                    });
                }

                // Old items equal to any new item are skipped, so only values absent from the new
                // list remain.
                foreach (TSource itemOld in enumerableOld.Where(item => !matchedItems.Contains(item)))
                {
                    listGroupChanges.Add(new CheckChangesChangeDataValue()
                    {
                        Identifier = "[-]",
                        Old = new CheckChangesChangeValue()
                        {
                            Value = itemOld
                        }
                    });
                }

                // [1,2] against [2,1] reaches this point with no entries, so reordering alone is
                // not a change in this mode.
                if (listGroupChanges.Count > 0)
                {
                    allChanges.Add(new CheckChangesChangeDataGroup()
                    {
                        Identifier = identifier,
                        Changes = listGroupChanges,
                    });
                }
            }
        }

        /// <summary>
        /// Diffs a single nested object that can diff itself. Creation and deletion store the whole
        /// object with its AdditionalData; otherwise the object's own CheckChanges result is nested
        /// under the identifier.
        /// </summary>
        public static void CompareObjectCheckableForChanges<T>(
            List<CheckChangesChangeData> allChanges,
            string identifier,
            T? @new,
            T? old)
            where T : ICheckableForChanges<T>
        {
            // Newly created
            if (@new != null && old == null)
            {
                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    New = new CheckChangesChangeValue()
                    {
                        Value = @new,
                        AdditionalData = @new.CheckChangesAdditionalData,
                    }
                });

                return;
            }

            // Deleted
            if (@new == null && old != null)
            {
                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    Old = new CheckChangesChangeValue()
                    {
                        Value = old,
                        AdditionalData = old.CheckChangesAdditionalData,
                    }
                });

                return;
            }

            // Both unassigned, so nothing to do here either
            if (@new == null && old == null)
            {
                return;
            }

            // Both values are non-null here; the null-forgiving operators only assert that to the
            // compiler. old is passed as the baseline.
            var changesData = @new!.CheckChanges(old!);

            // HasChanges counts only the top-level entries returned by the nested CheckChanges.
            if (changesData.HasChanges)
            {
                // Unlike list elements, a nested object's entry takes its AdditionalData from the
                // new value.
                allChanges.Add(new CheckChangesChangeDataItem()
                {
                    Identifier = identifier,
                    AdditionalData = @new.CheckChangesAdditionalData,
                    Changes = changesData.Changes,
                });
            }
        }

        /// <summary>
        /// Compares one value of any type. Unlike the list methods, a null/non-null pair is
        /// recorded even for an empty collection, because only null is checked.
        /// </summary>
        public static void ComparePrimitiveOrObject<T>(
            List<CheckChangesChangeData> allChanges,
            string identifier,
            T? @new,
            T? old,
            IEqualityComparer<T> comparer = null)
        {
            // Newly created
            if (@new != null && old == null)
            {
                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    New = new CheckChangesChangeValue()
                    {
                        Value = @new,
                    }
                });

                return;
            }

            // Deleted
            if (@new == null && old != null)
            {
                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    Old = new CheckChangesChangeValue()
                    {
                        Value = old,
                    }
                });

                return;
            }

            // Both unassigned, so nothing to do here either
            if (@new == null && old == null)
            {
                return;
            }

            // Any IEqualityComparer can be supplied, such as the decimal comparers defined next to
            // CheckChangesMemberAttribute.
            comparer ??= EqualityComparer<T>.Default;

            // For a reference type without its own Equals, two distinct objects with identical
            // contents count as a change.
            if (!comparer.Equals(@new, old))
            {
                // Records both values in one entry; for example, 1.5 changing to 2.0 gives Old 1.5
                // and New 2.0.
                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    Old = new CheckChangesChangeValue()
                    {
                        Value = old
                    },
                    New = new CheckChangesChangeValue()
                    {
                        Value = @new,
                    }
                });
            }
        }

        // We could omit the discriminator in this comparison since new itself should be enough to point to the new object, 
        // but we don't depend on that "coincidence", we want to make sure that everything depends only on the discriminators set by the developers.
        public static void CompareObjectAsAssociation<TSource, TIdentifier>(
            List<CheckChangesChangeData> allChanges,
            string identifier,
            TSource @new,
            TSource old,
            Func<TSource, TIdentifier> discriminator)
            where TSource : ICheckableForChanges<TSource>
        {
            // Newly created
            if (@new != null && old == null)
            {
                // Creation and deletion are recorded as for nested objects, with the whole entity
                // and its AdditionalData.
                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    New = new CheckChangesChangeValue()
                    {
                        Value = @new,
                        AdditionalData = @new.CheckChangesAdditionalData,
                    }
                });

                return;
            }

            // Deleted
            if (@new == null && old != null)
            {
                allChanges.Add(new CheckChangesChangeDataValue()
                {
                    Identifier = identifier,
                    Old = new CheckChangesChangeValue()
                    {
                        Value = old,
                        AdditionalData = old.CheckChangesAdditionalData,
                    }
                });

                return;
            }

            // Both unassigned, so nothing to do here either
            if (@new == null && old == null)
            {
                return;
            }

            // We only compare the id as we consider this property just an association to an existing entity, not a replacement of that entity per se.
            TIdentifier oldDiscriminatorValue = discriminator(old);
            // The discriminator runs only once both sides are known to be non-null, so it needs no
            // null handling.
            TIdentifier newDiscriminatorValue = discriminator(@new);

            // Equal keys end the comparison, so an associated entity with the same key but edited
            // fields is not a change of this member.
            if (EqualityComparer<TIdentifier>.Default.Equals(newDiscriminatorValue, oldDiscriminatorValue))
            {
                return;
            }

            // A different key means the association now points to another entity; both whole
            // entities are recorded with their AdditionalData.
            allChanges.Add(new CheckChangesChangeDataValue()
            {
                Identifier = identifier,
                Old = new CheckChangesChangeValue()
                {
                    Value = old,
                    AdditionalData = old.CheckChangesAdditionalData,
                },
                New = new CheckChangesChangeValue()
                {
                    Value = @new,
                    AdditionalData = @new.CheckChangesAdditionalData,
                }
            });
        }

        /// <summary>
        /// Renders a recorded value as text; null stays null.
        /// </summary>
        public static string ObjectAsString(object obj)
        {
            switch (obj)
            {
                case null:
                    return null;
                // Strings are IEnumerable of chars, so they are excluded here and fall through to
                // the IConvertible case instead of being printed as a bracketed list.
                case IEnumerable enumerable when obj.GetType() != typeof(string) && typeof(IEnumerable).IsAssignableFrom(obj.GetType()):
                    {
                        var stringBuilder = new StringBuilder("[");

                        foreach (var itemObject in enumerable)
                        {
                            // Length is 1 only while the opening bracket is all that has been
                            // written, which tells whether a separator is needed.
                            if (stringBuilder.Length > 1)
                            {
                                stringBuilder.Append(", ");
                            }

                            // Elements go through their own ToString, without the invariant
                            // culture used below; for example, {1, 2} yields "[1, 2]".
                            stringBuilder.Append(itemObject);
                        }

                        return stringBuilder.Append(']').ToString();
                    }

                // Force invariant culture for convertible objects.
                case IConvertible convertible:
                    // Numbers, dates and strings implement IConvertible; for example, 1.5m renders
                    // as "1.5" whatever the thread culture is.
                    return convertible.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            // Any other type falls back to its own ToString.
            return obj.ToString();
        }

        #region Polyfills

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int Count<TSource>(IEnumerable<TSource> source)
        {
            // TryGetNonEnumeratedCount gives a count only when it is available without
            // enumerating, as for a List; otherwise Count() walks the sequence once.
            return source.TryGetNonEnumeratedCount(out var count)
                ? count
                : source.Count();
        }

        #endregion
    }
}
