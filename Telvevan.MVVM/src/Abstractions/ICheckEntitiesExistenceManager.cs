/*
 * Asynchronously checks a set of entities and returns, wrapped in a Result, an array of long
 * identifiers for each EntityExistenceEntityType.
 */
using Telvevan.Common.Models;
using Telvevan.MVVM.Enums;
using Telvevan.MVVM.Models;

namespace Telvevan.MVVM.Abstractions;

public interface ICheckEntitiesExistenceManager
{
    Task<Result<Dictionary<EntityExistenceEntityType, long[]>>> CheckEntitiesExistenceAsync(CheckIfEntitiesExistsParams requestParams, CancellationToken cancellationToken);
}
