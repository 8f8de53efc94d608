/*
 * Converts item groups between the gRPC messages and the MVVM manager models and view models, in
 * both directions. Each method copies GroupId, ParentGroupId and Description field by field and
 * rebuilds the group key as a new object of the target side's key type. Every plain mapper has a
 * generic twin for groups that carry a typed Summary, and the caller passes an optional converter
 * for it. Each method builds a fresh target and keeps no state, so the calls can be made in any
 * order.
 */
using System;
using Telvevan.Grpc.Models;

namespace Telvevan.Grpc.Mappers
{
    public static class ItemGroupMapperExtensions
    {
        /// <summary>
        /// The source is read straight away, so calling this on a null ItemGroupGrpc throws a
        /// NullReferenceException instead of returning null. A null key in the message stays null;
        /// otherwise a new key is built from its GroupByType and KeyIdentifier.
        /// </summary>
        public static Telvevan.MVVM.Models.ItemGroup ToManagerModel(this ItemGroupGrpc itemGroupGrpc)
        {
            return new Telvevan.MVVM.Models.ItemGroup
            {
                GroupId = itemGroupGrpc.GroupId,
                ParentGroupId = itemGroupGrpc.ParentGroupId,
                Description = itemGroupGrpc.Description,
                GroupKeyData = itemGroupGrpc.GroupKeyData is null
                    ? null
                    : new Telvevan.MVVM.Models.ItemGroupKey
                    {
                        GroupByType = itemGroupGrpc.GroupKeyData.GroupByType,
                        KeyIdentifier = itemGroupGrpc.GroupKeyData.KeyIdentifier
                    },
            };
        }

        /// <summary>
        /// The model's GroupKeyData is read through Value only after the null check, so a new
        /// ItemGroupKeyGrpc is built only when a key is present, and a missing key becomes a null
        /// GroupKeyData in the message.
        /// </summary>
        public static ItemGroupGrpc ToGrpcModel(this Telvevan.MVVM.Models.ItemGroup itemGroup)
        {
            return new ItemGroupGrpc
            {
                GroupId = itemGroup.GroupId,
                ParentGroupId = itemGroup.ParentGroupId,
                Description = itemGroup.Description,
                GroupKeyData = itemGroup.GroupKeyData is null
                    ? null
                    : new ItemGroupKeyGrpc
                    {
                        GroupByType = itemGroup.GroupKeyData!.Value.GroupByType,
                        KeyIdentifier = itemGroup.GroupKeyData!.Value.KeyIdentifier
                    },
            };
        }

        /// <summary>
        /// Does the same copy as the manager-model mapping, but into the view model, which stores
        /// its key as the MVVM model key type.
        /// </summary>
        public static Telvevan.MVVM.ViewModels.ItemGroupViewModel ToViewModel(this ItemGroupGrpc itemGroupGrpc)
        {
            return new Telvevan.MVVM.ViewModels.ItemGroupViewModel
            {
                GroupId = itemGroupGrpc.GroupId,
                ParentGroupId = itemGroupGrpc.ParentGroupId,
                Description = itemGroupGrpc.Description,
                GroupKeyData = itemGroupGrpc.GroupKeyData is null
                    ? null
                    : new Telvevan.MVVM.Models.ItemGroupKey
                    {
                        GroupByType = itemGroupGrpc.GroupKeyData.GroupByType,
                        KeyIdentifier = itemGroupGrpc.GroupKeyData.KeyIdentifier
                    },
            };
        }

        /// <summary>
        /// Mirrors the model-to-gRPC mapping for the view model: it copies the same three scalar
        /// fields and builds a key only when one is set.
        /// </summary>
        public static ItemGroupGrpc ToGrpcModel(this Telvevan.MVVM.ViewModels.ItemGroupViewModel itemGroup)
        {
            return new ItemGroupGrpc
            {
                GroupId = itemGroup.GroupId,
                ParentGroupId = itemGroup.ParentGroupId,
                Description = itemGroup.Description,
                GroupKeyData = itemGroup.GroupKeyData is null
                    ? null
                    : new ItemGroupKeyGrpc
                    {
                        GroupByType = itemGroup.GroupKeyData!.Value.GroupByType,
                        KeyIdentifier = itemGroup.GroupKeyData!.Value.KeyIdentifier
                    },
            };
        }

        /// <summary>
        /// Summary is converted only when a converter is supplied and the source summary is
        /// non-null. In any other case it falls to default, which is null because TSummary is
        /// constrained to a class. For example, calling this without a converter on a group whose
        /// Summary is set gives a group with every other field copied and Summary null.
        /// </summary>
        public static Telvevan.MVVM.Models.ItemGroup<TSummary> ToManagerModel<TSummaryGrpc, TSummary>(
            this ItemGroupGrpc<TSummaryGrpc> itemGroupGrpc,
            Func<TSummaryGrpc, TSummary>? convertSummary = null)
            where TSummary : class, new()
        {
            return new Telvevan.MVVM.Models.ItemGroup<TSummary>
            {
                GroupId = itemGroupGrpc.GroupId,
                ParentGroupId = itemGroupGrpc.ParentGroupId,
                Description = itemGroupGrpc.Description,
                GroupKeyData = itemGroupGrpc.GroupKeyData is null
                    ? null
                    : new Telvevan.MVVM.Models.ItemGroupKey
                    {
                        GroupByType = itemGroupGrpc.GroupKeyData.GroupByType,
                        KeyIdentifier = itemGroupGrpc.GroupKeyData.KeyIdentifier
                    },
                Summary = convertSummary is not null && itemGroupGrpc.Summary is not null
                    ? convertSummary(itemGroupGrpc.Summary)
                    : default!
            };
        }

        /// <summary>
        /// The same summary rule applies in the other direction: with no convertSummaryGrpc, or
        /// with a null model Summary, the message's Summary is null, since TSummaryGrpc is a class.
        /// The converter runs once, on the model's Summary.
        /// </summary>
        public static ItemGroupGrpc<TSummaryGrpc> ToGrpcModel<TSummary, TSummaryGrpc>(
            this Telvevan.MVVM.Models.ItemGroup<TSummary> itemGroup,
            Func<TSummary, TSummaryGrpc>? convertSummaryGrpc = null)
            where TSummary : class
            where TSummaryGrpc : class, new()
        {
            return new ItemGroupGrpc<TSummaryGrpc>
            {
                GroupId = itemGroup.GroupId,
                ParentGroupId = itemGroup.ParentGroupId,
                Description = itemGroup.Description,
                GroupKeyData = itemGroup.GroupKeyData is null
                    ? null
                    : new ItemGroupKeyGrpc
                    {
                        GroupByType = itemGroup.GroupKeyData!.Value.GroupByType,
                        KeyIdentifier = itemGroup.GroupKeyData!.Value.KeyIdentifier
                    },
                Summary = convertSummaryGrpc is not null && itemGroup.Summary is not null
                    ? convertSummaryGrpc(itemGroup.Summary)
                    : default!
            };
        }

        /// <summary>
        /// Builds a typed view model under the same summary rule as the generic manager mapping:
        /// the converter runs only on a non-null summary, and its result is stored as returned.
        /// </summary>
        public static Telvevan.MVVM.ViewModels.ItemGroupViewModel<TSummaryViewModel> ToViewModel<TSummaryGrpc, TSummaryViewModel>(
            this ItemGroupGrpc<TSummaryGrpc> itemGroupGrpc,
            Func<TSummaryGrpc, TSummaryViewModel>? convertSummary = null)
            where TSummaryViewModel : class, new()
        {
            return new Telvevan.MVVM.ViewModels.ItemGroupViewModel<TSummaryViewModel>
            {
                GroupId = itemGroupGrpc.GroupId,
                ParentGroupId = itemGroupGrpc.ParentGroupId,
                Description = itemGroupGrpc.Description,
                GroupKeyData = itemGroupGrpc.GroupKeyData is null
                    ? null
                    : new Telvevan.MVVM.Models.ItemGroupKey
                    {
                        GroupByType = itemGroupGrpc.GroupKeyData.GroupByType,
                        KeyIdentifier = itemGroupGrpc.GroupKeyData.KeyIdentifier
                    },
                Summary = convertSummary is not null && itemGroupGrpc.Summary is not null
                    ? convertSummary(itemGroupGrpc.Summary)
                    : default!
            };
        }

        /// <summary>
        /// TSummaryViewModel must be a class for the summary null check to apply. With no converter
        /// or no summary, the message's Summary is left null.
        /// </summary>
        public static ItemGroupGrpc<TSummaryGrpc> ToGrpcModel<TSummaryViewModel, TSummaryGrpc>(
            this Telvevan.MVVM.ViewModels.ItemGroupViewModel<TSummaryViewModel> itemGroup,
            Func<TSummaryViewModel, TSummaryGrpc>? convertSummaryGrpc = null)
            where TSummaryViewModel : class
            where TSummaryGrpc : class, new()
        {
            return new ItemGroupGrpc<TSummaryGrpc>
            {
                GroupId = itemGroup.GroupId,
                ParentGroupId = itemGroup.ParentGroupId,
                Description = itemGroup.Description,
                GroupKeyData = itemGroup.GroupKeyData is null
                    ? null
                    : new ItemGroupKeyGrpc
                    {
                        GroupByType = itemGroup.GroupKeyData!.Value.GroupByType,
                        KeyIdentifier = itemGroup.GroupKeyData!.Value.KeyIdentifier
                    },
                Summary = convertSummaryGrpc is not null && itemGroup.Summary is not null
                    ? convertSummaryGrpc(itemGroup.Summary)
                    : default!
            };
        }
    }
}
