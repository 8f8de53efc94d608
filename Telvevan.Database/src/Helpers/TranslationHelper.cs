/*
 * Reconciles a list of tracked translation entities with incoming translation models. Two public
 * entry points choose the key, language alone or a type plus language pair, and hand off to one
 * private routine that trims texts, drops empty ones, deletes entities whose key no longer
 * appears, creates entities for new keys and copies text onto every kept or new entity. The
 * caller's list is kept in step with the staged context changes.
 */
using Telvevan.Common.Enums;
using Telvevan.Database.Models;
using Telvevan.MVVM.Abstractions;
using Microsoft.EntityFrameworkCore;

namespace Telvevan.Database.Helpers;

public static class TranslationHelper
{
	public static void UpdateTranslationEntities<TEntity, TModel, TType>(DbSet<TEntity> contextDbSet, List<TEntity> existingTranslationEntities, IReadOnlyList<TModel> translationModelsToUpdate, Action<TEntity> onEntityCreated)
		where TEntity : TypedTranslationBaseEntity<TType>, new()
		where TModel : ITypedTranslation<TType>
		where TType : struct, Enum
	{
		// The composite key allows one entity per type and language; because the shared routine
		// only sets LanguageType on new entities, Type is set here before the caller's callback
		// runs.
		UpdateTranslationEntities(
				contextDbSet,
				existingTranslationEntities,
				translationModelsToUpdate,
				getTranslationEntityKey: translationEntity => (translationEntity.Type, translationEntity.LanguageType),
				getTranslationModelKey: translationModel => (translationModel.Type, translationModel.LanguageType),
				onEntityCreated: (translationModel, translationEntity) =>
				{
					translationEntity.Type = translationModel.Type;
					onEntityCreated(translationEntity);
				});
	}

	public static void UpdateTranslationEntities<TEntity, TModel>(DbSet<TEntity> contextDbSet, List<TEntity> existingTranslationEntities, IReadOnlyList<TModel> translationModelsToUpdate, Action<TEntity> onEntityCreated)
		where TEntity : TranslationEntityBase, new()
		where TModel : ITranslation
	{
		// Keyed by language only, so the result holds at most one entity per language.
		UpdateTranslationEntities(
				contextDbSet,
				existingTranslationEntities,
				translationModelsToUpdate,
				getTranslationEntityKey: translationEntity => translationEntity.LanguageType,
				getTranslationModelKey: translationModel => translationModel.LanguageType,
				onEntityCreated: (translationModel, translationEntity) => onEntityCreated(translationEntity));
	}

	private static void UpdateTranslationEntities<TEntity, TModel, TKey>(
		DbSet<TEntity> contextDbSet,
		List<TEntity> existingTranslationEntities,
		IReadOnlyList<TModel> translationModelsToUpdate,
		Func<TEntity, TKey> getTranslationEntityKey,
		Func<TModel, TKey> getTranslationModelKey,
		Action<TModel, TEntity> onEntityCreated)
		where TEntity : TranslationEntityBase, ITranslation, new()
		where TModel : ITranslation
	{
		// Trim string translations.
		for (Int32 i = 0; i < translationModelsToUpdate.Count; i++)
		{
			TModel translationToUpdate = translationModelsToUpdate[i];
			// Trimming happens before the emptiness test, so whitespace-only text counts as empty
			// and its key is treated as absent.
			String? textTrimmed = translationModelsToUpdate[i].Text?.Trim();
			translationToUpdate.Text = textTrimmed;
		}

		List<TModel> nonEmptyTranslationModelsToUpdate = [];

		// Remove empty translations from the list of translations to update.
		nonEmptyTranslationModelsToUpdate.AddRange(translationModelsToUpdate.Where(translation => !String.IsNullOrEmpty(translation.Text)));

		// From here the parameter refers to the filtered copy; the caller's list keeps its empty
		// entries.
		translationModelsToUpdate = nonEmptyTranslationModelsToUpdate;

		// Remove the existing translation entities whose key is not involved in the update.
		HashSet<TKey> involvedLanguageTypes = translationModelsToUpdate.Select(getTranslationModelKey).ToHashSet();
		// Example: entities exist for languages A and B; models give A some text and B only
		// spaces, so B's entity is deleted and A's is updated.
		List<TEntity> outdatedTranslationEntities = existingTranslationEntities
			.Where(existingTranslationEntity => !involvedLanguageTypes.Contains(getTranslationEntityKey(existingTranslationEntity)))
			.ToList();

		contextDbSet.RemoveRange(outdatedTranslationEntities);
		outdatedTranslationEntities.ForEach(translationEntityToRemove => existingTranslationEntities.Remove(translationEntityToRemove));

		// Throws if two remaining entities share a key.
		Dictionary<TKey, TEntity> translationEntityByLanguageType = existingTranslationEntities.ToDictionary(getTranslationEntityKey);

		foreach (TModel translationToUpdate in translationModelsToUpdate)
		{
			if (!translationEntityByLanguageType.TryGetValue(getTranslationModelKey(translationToUpdate), out TEntity? translationEntity))
			{
				// In case the translation is new, we create it and add it to the database.
				translationEntity = new TEntity
				{
					LanguageType = translationToUpdate.LanguageType
				};

				onEntityCreated(translationToUpdate, translationEntity);

				contextDbSet.Add(translationEntity);
				existingTranslationEntities.Add(translationEntity);
				// Registering the new entity makes a later model with the same key overwrite its
				// text instead of adding a second entity, so the last one wins.
				translationEntityByLanguageType[getTranslationModelKey(translationToUpdate)] = translationEntity;
			}

			translationEntity.Text = translationToUpdate.Text;
		}
	}
}
