/*
 * Syncs a caller-owned list of permission entities with received permission models, matching on
 * EntityType, and maps entities back to models. Unreceived types are removed from the context and
 * the list, missing types are created through the caller's factory, and every received entry's
 * Permissions is copied over. Changes are only staged on the context.
 */
using Telvevan.Database.Models;
using Telvevan.MVVM.Models;
using Microsoft.EntityFrameworkCore;
using MvvmModels = Telvevan.MVVM.Models;

namespace Telvevan.Database.Helpers;

public static class EntityPermissionHelper
{
	public static void UpdateEntityPermissions<TEntity, TEntityPermission>(
		DbContext context,
		TEntity entity,
		List<TEntityPermission> entityPermissionEntities,
		List<MvvmModels.EntityPermission> receivedEntityPermissions,
		Func<TEntity, Int32, TEntityPermission> createEntityPermission)
		where TEntity : class
		where TEntityPermission : EntityPermissionEntityBase
	{
		// Look for EntityPermissions that are absent in the received List<ModelEntityPermission>, because Permission should then be removed (by removing the EntityPermission entity).
		List<TEntityPermission> missingEntityPermissions = entityPermissionEntities.Where(entityPermission => !receivedEntityPermissions.Any(receivedEntityPermission => receivedEntityPermission.EntityType == entityPermission.EntityType)).ToList();
		context.Set<TEntityPermission>().RemoveRange(missingEntityPermissions);
		// Removing them from the caller's list too keeps it matching what the context will persist
		// and keeps deleted rows out of the dictionary below.
		missingEntityPermissions.ForEach(missingEntityPermission => entityPermissionEntities.Remove(missingEntityPermission));

		// Update entity permissions or create new entity permissions.
		Dictionary<Int32, TEntityPermission> entityPermissionEntityByType = entityPermissionEntities.ToDictionary(entityPermission => entityPermission.EntityType);

		// Example: existing types {1, 2}, received {2, 3}: type 1 was deleted above, 2 is updated
		// and 3 is created. Two remaining entities with the same EntityType make ToDictionary
		// throw.
		foreach (MvvmModels.EntityPermission receivedPermission in receivedEntityPermissions)
		{
			if (!entityPermissionEntityByType.TryGetValue(receivedPermission.EntityType, out TEntityPermission? databaseEntityPermission))
			{
				// In case Permission doesn't exist already, create a new Permission and add it to the database.
				databaseEntityPermission = createEntityPermission(entity, receivedPermission.EntityType);
				context.Set<TEntityPermission>().Add(databaseEntityPermission);
				entityPermissionEntities.Add(databaseEntityPermission);
				// Registering the new entity means a later duplicate EntityType in the received
				// list updates it instead of creating a second one.
				entityPermissionEntityByType[receivedPermission.EntityType] = databaseEntityPermission;
			}

			databaseEntityPermission.Permissions = receivedPermission.Permissions;
		}
	}

	public static IEnumerable<MvvmModels.EntityPermission> CreateEntityPermissionModels<TEntityPermissionEntity>(IEnumerable<TEntityPermissionEntity> entities)
		where TEntityPermissionEntity : EntityPermissionEntityBase
	{
		// Lazily projects; nothing is mapped until the result is enumerated.
		return entities
			.Select(CreateEntityPermissionModel);
	}

	public static MvvmModels.EntityPermission CreateEntityPermissionModel<TEntityPermissionEntity>(TEntityPermissionEntity entity)
		where TEntityPermissionEntity : EntityPermissionEntityBase
	{
		return new MvvmModels.EntityPermission
		{
			EntityType = entity.EntityType,
			Permissions = entity.Permissions
		};
	}
}
