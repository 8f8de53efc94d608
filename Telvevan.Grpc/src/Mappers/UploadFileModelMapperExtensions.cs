/*
 * Carries an upload result from the MVVM manager model into the gRPC response, and from that
 * response into the view model. FileEntityId and StorageFilePath pass unchanged along that chain.
 */
using Telvevan.Grpc.Models;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Grpc.Mappers
{
    public static class UploadFileModelMapperExtensions
    {
        public static UploadFileResponseGrpc ToGrpcModel(this Telvevan.MVVM.Models.UploadFileData managerModel)
        {
            return new UploadFileResponseGrpc
            {
                FileEntityId = managerModel.FileEntityId,
                StorageFilePath = managerModel.StorageFilePath
            };
        }

        /// <summary>
        /// Copies both fields as they are; a null response throws because its fields are read
        /// directly.
        /// </summary>
        public static UploadFileResultViewModel ToViewModel(this Models.UploadFileResponseGrpc grpcModel)
        {
            return new UploadFileResultViewModel
            {
                FileEntityId = grpcModel.FileEntityId,
                StorageFilePath = grpcModel.StorageFilePath
            };
        }
    }
}
