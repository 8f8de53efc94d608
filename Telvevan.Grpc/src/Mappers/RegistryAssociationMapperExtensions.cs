/*
 * Maps a registry association, made up of RegistryId, Nominative and RegistryTypeId, between the
 * gRPC message and both the MVVM view model and the manager model, in each direction. Each method
 * copies the three values straight into a new object and checks none of them.
 */
using Telvevan.Grpc.Models;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Grpc.Mappers
{
    public static class RegistryAssociationMapperExtensions
    {
        /// <summary>
        /// The source is read directly, so a null source throws here and in every other mapper in
        /// this class.
        /// </summary>
        public static RegistryAssociationViewModel ToViewModel(this RegistryAssociationGrpc source)
        {
            return new RegistryAssociationViewModel
            {

                RegistryId = source.RegistryId,
                Nominative = source.Nominative,
                RegistryTypeId = source.RegistryTypeId
            };
        }

        public static RegistryAssociationGrpc ToGrpcModel(this RegistryAssociationViewModel source)
        {
            return new RegistryAssociationGrpc
            {
                RegistryId = source.RegistryId,
                Nominative = source.Nominative,
                RegistryTypeId = source.RegistryTypeId
            };
        }

        /// <summary>
        /// Together with the ToGrpcModel overload below, this forms the manager-side pair, while
        /// the first two methods serve the view-model side.
        /// </summary>
        public static Telvevan.MVVM.Models.RegistryAssociation ToManagerModel(this Telvevan.Grpc.Models.RegistryAssociationGrpc source)
        {
            return new Telvevan.MVVM.Models.RegistryAssociation
            {
                RegistryId = source.RegistryId,
                Nominative = source.Nominative,
                RegistryTypeId = source.RegistryTypeId
            };
        }

        public static RegistryAssociationGrpc ToGrpcModel(this Telvevan.MVVM.Models.RegistryAssociation source)
        {
            return new RegistryAssociationGrpc
            {
                RegistryId = source.RegistryId,
                Nominative = source.Nominative,
                RegistryTypeId = source.RegistryTypeId
            };
        }
    }
}
