/*
 * Picks trigram similarity or word similarity; trigram similarity, at 0, is the default.
 */
namespace Telvevan.Common.TrigramTextSearch;

public enum TrigramTextSearchSimilarityCalculationType {
	TrigramsSimilarity				= 0,
	WordSimilarity					= 1,
}
