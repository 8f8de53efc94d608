/*
 * Applies the result of an entity edit dialog to an in-memory list whose items carry int or long
 * identifiers, and throws for any other identifier type. A neutral result leaves the list alone
 * and a negative one removes the item that was edited. Any other result kind either adds the
 * returned item under a new temporary identifier, when its Id is still the default, or replaces
 * the list entry with the same Id.
 */
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;

namespace Telvevan.Components.Dialogs
{
    public static class DialogHelper
    {
        public static void HandleEditEntityDialogResult<TEntityItem, TIdentifier>(TEntityItem entityItem, List<TEntityItem> targetList, HexeDialogResult<TEntityItem> dialogResult)
            where TEntityItem : IIdentificable<TIdentifier>
        {
            var identifierType = typeof(TIdentifier);

            if (identifierType != typeof(int) && identifierType != typeof(long))
            {
                throw new InvalidOperationException("Identifier type must be 'int' or 'long'");
            }

            if (dialogResult.Kind == HexeDialogResultKind.Neutral)
            {
                // Do nothing
                return;
            }

            var item = dialogResult.Data;

            if (dialogResult.Kind == HexeDialogResultKind.Negative)
            {
                // Removes the item that was opened for editing, not the data returned by the
                // dialog.
                targetList.Remove(entityItem);
                return;
            }

            // An Id of 0 marks a new item. A nonzero Id that matches no list entry is ignored by
            // the early return below.
            if (item.Id!.Equals(default(TIdentifier)))
            {
                if (identifierType == typeof(long))
                {
                    var newId = IdentifierHelper.GetNextTempIdentifier(targetList.Cast<IIdentificable<long>>());
                    item.Id = CastToHelper<TIdentifier>.From(newId);
                }
                else
                {
                    var newId = IdentifierHelper.GetNextTempIdentifier(targetList.Cast<IIdentificable<int>>());
                    item.Id = CastToHelper<TIdentifier>.From(newId);

                }
                targetList.Add(item);
            }
            else
            {
                var index = targetList.FindIndex(listItem => listItem.Id!.Equals(item.Id));

                if (index == -1)
                {
                    return;
                }

                targetList[index] = item;
            }
        }
    }
}
