/*
 * Keeps a local copy of device configurations in step with the remote server reached through the
 * client, and prints or voids fiscal documents on a fiscal printer. Both sync methods fetch
 * configurations, load the matching local rows and pass them to EditDevices. EditDevices only
 * stages removals and inserts on the shared SyncDbContext, and a single SaveChangesAsync call then
 * writes them. FiscalPrintDocumentAsync checks the device and reads its stored values, then builds
 * the printer through the factory with a local configuration builder. It asks the server to begin
 * the document, prints or voids it on the printer, and always reports the outcome back through a
 * complete call, merging any errors into one Result.
 */
using Telvevan.Common.Models;
using Telvevan.Database.Extensions;
using Telvevan.Device;
using Telvevan.Device.FiscalPrinter;
using ZalsaTro.Shared;
using ZalsaTro.Shared.ViewModels;
using MinoLix.WebServer.Database;
using MinoLix.WebServer.Http;
using Microsoft.EntityFrameworkCore;
using System.Runtime.InteropServices;
using Telvevan.Common.Extensions;
using Telvevan.Device.Enums;
using Telvevan.Entity.Configuration.DTO;
using Telvevan.Entity.Configuration.Helpers;
using Telvevan.MVVM.ViewModels;
using SystemDevice = Telvevan.Device;

namespace MinoLix.WebServer.Managers.Device
{
	/// <summary>
	/// Every method works through the same injected context, so pending entity changes from
	/// EditDevices stay staged until a caller's SaveChangesAsync runs.
	/// </summary>
	internal class DeviceManager : IDeviceManager
	{
		private readonly ZalsaTroClient _zalsaTroClient;
		private readonly SyncDbContext _context;
		private readonly IFiscalPrinterDeviceFactory _fiscalPrinterDeviceFactory;

		public DeviceManager(ZalsaTroClient zalsaTroClient, IFiscalPrinterDeviceFactory fiscalPrinterDeviceFactory,
			SyncDbContext dbContext)
		{
			_zalsaTroClient = zalsaTroClient;
			_context = dbContext;
			_fiscalPrinterDeviceFactory = fiscalPrinterDeviceFactory;
		}

		/// <summary>
		/// Loads the whole Devices table, not a filtered part of it. Any local device that is
		/// missing from the server's response is therefore deleted together with its configuration
		/// values.
		/// </summary>
		public async Task<Result> SyncAllConfigurationsAsync(CancellationToken cancellationToken)
		{
			//
			// Get configurations from ZalsaTro server
			//
			var getDevicesConfigurationsResult =
				await _zalsaTroClient.GetAsync<DeviceConfigurationDataViewModel[]>(
					ZalsaTroSharedUrls.MinoLix.Devices.Configuration, cancellationToken);

			// On a failed fetch the method returns before reading or changing the database, so
			// local data stays as it was.
			if (getDevicesConfigurationsResult.HasNonSuccessCode)
			{
				return Result.Error(getDevicesConfigurationsResult.Message);
			}

			//
			// Get existing devices configurations from database
			//
			var existingDeviceEntities = await _context.Devices.TagWithSource().ToListAsync(cancellationToken);

			//
			// Update and/remove configurations
			//
			var existingDeviceConfigurationValueEntities = (await _context.DeviceConfigurationValues.TagWithSource()
					.ToListAsync(cancellationToken))
				.GroupByDictionary(deviceConfigurationValue => deviceConfigurationValue.DeviceId);

			// The list and dictionary passed here are changed in place. EditDevices drops removed
			// devices from them, so its later upsert pass never sees those devices.
			EditDevices(getDevicesConfigurationsResult.Data, existingDeviceEntities,
				existingDeviceConfigurationValueEntities);

			// Removals and new rows are staged on the same context and written by this single
			// call, so a cancelled or failed save writes none of them.
			await _context.SaveChangesAsync(cancellationToken);

			return Result.Success();
		}

		/// <summary>
		/// Does the same as the full sync, but the query string and both local loads are filtered
		/// to one device. If the server returns an empty array for device 7, local device 7 and all
		/// its values are deleted; other devices are left alone.
		/// </summary>
		public async Task<Result> SyncConfigurationAsync(int deviceId, CancellationToken cancellationToken)
		{
			var getDeviceConfigurationResult =
				await _zalsaTroClient.GetAsync<DeviceConfigurationDataViewModel[]>(
					$"{ZalsaTroSharedUrls.MinoLix.Devices.Configuration}?deviceId={deviceId}", cancellationToken);

			if (getDeviceConfigurationResult.HasNonSuccessCode)
			{
				return Result.Error(getDeviceConfigurationResult.Message);
			}

			//
			// Get existing devices configurations from database
			//
			var existingDeviceEntities = await _context.Devices.Where(device => device.DeviceId == deviceId)
				.TagWithSource().ToListAsync(cancellationToken);
			// Because of the filter, the grouped dictionary holds at most one key, the requested
			// device id.
			var existingDeviceConfigurationValueEntities = (await _context.DeviceConfigurationValues
					.Where(deviceConfigurationValue => deviceConfigurationValue.DeviceId == deviceId)
					.TagWithSource()
					.ToListAsync(cancellationToken))
				.GroupByDictionary(deviceConfigurationValue => deviceConfigurationValue.DeviceId);

			//
			// Update and/remove configurations
			//
			EditDevices(getDeviceConfigurationResult.Data, existingDeviceEntities,
				existingDeviceConfigurationValueEntities);

			await _context.SaveChangesAsync(cancellationToken);
			return Result.Success();
		}

		/// <summary>
		/// Returns Error for bad parameters, an unknown or wrong-type device, or a failed begin
		/// call, and none of these touch the printer. Once the printer has been used, the complete
		/// call is always sent, whether the device operation succeeded or not.
		/// </summary>
		public async Task<Result> FiscalPrintDocumentAsync(FiscalPrintDocumentParams requestParams,
			CancellationToken cancellationToken)
		{
			// Zero or negative ids are rejected before any database or network access.
			if (requestParams.FiscalPrinterDeviceId <= 0)
			{
				return Result.InvalidParameters(nameof(requestParams.FiscalPrinterDeviceId));
			}

			if (requestParams.DocumentId <= 0)
			{
				return Result.InvalidParameters(nameof(requestParams.DocumentId));
			}

			//
			// Retrieve fiscal printer device info
			// 

			var device =
				await _context.Devices.AsNoTracking()
					.Where(device => device.DeviceId == requestParams.FiscalPrinterDeviceId).TagWithSource()
					.FirstOrDefaultAsync(cancellationToken);

			if (device == null)
			{
				return Result.Error($"Device '{requestParams.FiscalPrinterDeviceId}' not found");
			}

			// Only devices stored with Type FiscalPrinter are accepted; the check does not depend
			// on the sub type.
			if (device.Type != DeviceType.FiscalPrinter)
			{
				return Result.Error(
					$"Device '{requestParams.FiscalPrinterDeviceId}' isn't of type '{nameof(DeviceType.FiscalPrinter)}'");
			}

			// A null or non-positive SubType is rejected here, so the cast below always works on a
			// positive value.
			if (device.SubType == null || device.SubType <= 0)
			{
				return Result.Error($"Invalid device sub type '{device.SubType}'");
			}

			var fiscalPrinterDeviceType = (FiscalPrinterDeviceType)device.SubType;

			//
			// Retrieve fiscal printer device configuration values
			//
			var deviceConfigurationValues = new List<EntityConfigurationValue>();

			// If the sub type has no entry in DEVICES, deviceConfigurationValues stays an empty
			// list and the builder works from no stored values.
			if (SystemDevice.FiscalPrinter.FiscalPrinterDeviceDefinition.DEVICES.TryGetValue(fiscalPrinterDeviceType,
				    out var fiscalPrinterDeviceDefinition))
			{
				// Flattens the device's parameter definitions into a lookup keyed by parameter
				// type, so each stored row can be given the ValueType its definition declares.
				// ToDictionary throws if two definitions share a parameter type.
				var fiscalPrinterParameterDefinitions = EntityConfigurationHelper
					.LinearizeParameterDefinitions(fiscalPrinterDeviceDefinition.Parameters)
					.ToDictionary(fiscalPrinterParameterDefinition =>
						fiscalPrinterParameterDefinition.ConfigurationParameterType);

				deviceConfigurationValues = await _context.DeviceConfigurationValues.AsNoTracking()
					.Where(deviceConfigurationValue =>
						deviceConfigurationValue.DeviceId == requestParams.FiscalPrinterDeviceId).TagWithSource()
					.Select(deviceConfigurationValue => new EntityConfigurationValue
					{
						ConfigurationParameterType = deviceConfigurationValue.ConfigurationParameterType,
						ValueType = fiscalPrinterParameterDefinitions[deviceConfigurationValue.ConfigurationParameterType]
							.ValueType,
						GroupId = deviceConfigurationValue.GroupId,
						Value = deviceConfigurationValue.Value
					}).ToListAsync(cancellationToken);
			}

			//
			// Create fiscal printer device configuration instance
			//
			SystemDevice.FiscalPrinter.FiscalPrinterDeviceConfiguration DeviceConfigurationBuilder()
			{
				// Parameter type 0 is read into registrationNumber. Custom printers use it as the
				// registration number and Epson printers use it as the serial number.
				EntityConfigurationHelper.TryGetConfigurationValue(deviceConfigurationValues, 0,
					out string? registrationNumber);

				// Each group of parameter type 1 gives one VAT mapping, from type 2 (document VAT
				// code id) to type 3 (printer VAT code id). A group is kept only when both values
				// pass the positive check; a group with 2=5 and 3=1 adds 5 → "1". Dictionary.Add
				// throws if two groups map the same document VAT code id.
				var vatCodesMapping = new Dictionary<int, string>();
				foreach (var documentVatCodeMappingGroup in deviceConfigurationValues
					         .GetGroupedEntityConfigurationValues(1, out _))
				{
					if (documentVatCodeMappingGroup.TryGetConfigurationValue(2, out int documentVatCodeId,
						    validate: EntityConfigurationHelper.PositiveNumberValidator))
					{
						if (documentVatCodeMappingGroup.TryGetConfigurationValue(3,
							    out int fiscalPrinterVatCodeId, validate: EntityConfigurationHelper
								    .PositiveNumberValidator))
						{
							vatCodesMapping.Add(documentVatCodeId, fiscalPrinterVatCodeId.ToString());
						}
					}
				}

				// Sub types 15 and 16 choose the Epson configuration below and also relax the
				// payment mode check.
				var isEpsonFiscalPrinterDevice = (int)fiscalPrinterDeviceType >= 15 &&
				                                 (int)fiscalPrinterDeviceType <= 16;

				var paymentModesMapping = new Dictionary<int, string>();
				foreach (var documentPaymentModeMappingGroup in deviceConfigurationValues
					         .GetGroupedEntityConfigurationValues(4, out _))
				{
					if (documentPaymentModeMappingGroup.TryGetConfigurationValue(5, out int documentPaymentModeId,
						    validate: EntityConfigurationHelper.PositiveNumberValidator))
					{
						// For sub types 15–16, a printer payment mode of 0 is accepted; for other
						// sub types it must be positive. A group with 5=2 and 6=0 adds 2 → "0" on
						// sub type 15, but is skipped on sub type 3.
						if (documentPaymentModeMappingGroup.TryGetConfigurationValue(6, out int fiscalPrinterPaymentModeId,
							    validate: isEpsonFiscalPrinterDevice
								    ? paymentModeMappingValue => paymentModeMappingValue >= 0
								    : EntityConfigurationHelper.PositiveNumberValidator))
						{
							paymentModesMapping.Add(documentPaymentModeId, fiscalPrinterPaymentModeId.ToString());
						}
					}
				}

				// Sub types 1 to 14 build the Custom configuration from the same mappings and the
				// device's stored IP address.
				if ((int)fiscalPrinterDeviceType >= 1 &&
				    (int)fiscalPrinterDeviceType <= 14)
				{
					var deviceConfiguration = new SystemDevice.FiscalPrinter.Custom.CustomThirdGenerationFiscalPrinterDeviceConfiguration()
						.WithRegistrationNumber(registrationNumber)
						.WithVatCodesMapping(vatCodesMapping)
						.WithPaymentModesMapping(paymentModesMapping)
						.WithIpAddress(device.IpAddress!);
					return deviceConfiguration;
				}

				// Apart from Epson, this uses the same mappings and IP address as the Custom
				// branch; the only difference is that the read value goes into WithSerialNumber.
				if (isEpsonFiscalPrinterDevice)
				{
					var deviceConfiguration = new SystemDevice.FiscalPrinter.Epson.EpsonFiscalPrinterDeviceConfiguration()
						.WithSerialNumber(registrationNumber)
						.WithVatCodesMapping(vatCodesMapping)
						.WithPaymentModesMapping(paymentModesMapping)
						.WithIpAddress(device.IpAddress!);
					return deviceConfiguration;
				}

				// Any other sub type, such as 17, ends here. The exception is thrown inside the
				// builder, so it comes from wherever the builder is called, not as a Result.
				throw new InvalidOperationException(
					$"Unable to create configuration for fiscal printer device type '{fiscalPrinterDeviceType}'");
			}

			//
			// Instantiate fiscal printer device
			// 
			var fiscalPrinterDevice = _fiscalPrinterDeviceFactory.CreateDevice(fiscalPrinterDeviceType,
				DeviceConfigurationBuilder);

			//
			// Begin fiscal print document (on ZalsaTro)
			//
			var getDocumentDataResult = await _zalsaTroClient.PostAsync<DocumentFiscalPrintBeginParamsViewModel, DocumentDataViewModel>(
				ZalsaTroSharedUrls.MinoLix.Documents.FiscalPrintBegin,
				new DocumentFiscalPrintBeginParamsViewModel()
				{
					DocumentId = requestParams.DocumentId,
					FiscalPrinterDeviceId = requestParams.FiscalPrinterDeviceId,
				}, cancellationToken);

			// If begin fails, the method returns before the printer is used and no complete call
			// is sent.
			if (getDocumentDataResult.HasNonSuccessCode)
			{
				return Result.Error(getDocumentDataResult.Message);
			}

			//
			// Execute fiscal print or void user operation
			// 
			var documentData = getDocumentDataResult.Data;
			// Filled by either the void branch or the print branch below, so the completion step
			// can handle both in the same way.
			Result<SystemDevice.FiscalPrinter.FiscalDocumentData> documentOperationResult;

			// A set VoidanceDateTime chooses the void path. That path needs exactly one earlier
			// fiscal print that is not itself a void; zero prints, two prints or a print already
			// voided all give an error.
			if (documentData.VoidanceDateTime != null)
			{
				if (documentData.FiscalPrints.Length != 1 || documentData.FiscalPrints[0].IsVoid)
				{
					return Result.Error("Invalid document fiscal print data provided for 'void' operation");
				}

				var documentFiscalPrint = documentData.FiscalPrints[0];
				// Splits at the first '-' only, trims both parts and drops empty ones. "12-34"
				// gives "12" and "34", "12 - 34-5" gives "12" and "34-5", and "12-" gives one part
				// and fails the check below. This is the same closure-document format the success
				// path writes into PrintNumber.
				var documentFiscalPrintNumberParts = documentFiscalPrint.PrintNumber.Split('-', 2,
					StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

				if (documentFiscalPrintNumberParts.Length != 2)
				{
					return Result.Error(
						$"Invalid document fiscal print number '{documentFiscalPrint.PrintNumber}' for 'void' operation");
				}

				// The void uses the closure part, the document part and the original print time of
				// that single earlier print.
				documentOperationResult = await fiscalPrinterDevice.VoidFiscalDocumentAsync(
					documentFiscalPrintNumberParts[0],
					documentFiscalPrintNumberParts[1],
					documentFiscalPrint.PrintDateTime, cancellationToken);
			}
			else
			{
				// Reads the same data object as documentData above, mapped into the printer's
				// document model.
				var fiscalPrinterDocument = CreateFiscalPrinterDocument(getDocumentDataResult.Data);
				documentOperationResult = await fiscalPrinterDevice.PrintFiscalDocumentAsync(fiscalPrinterDocument,
					cancellationToken);
			}

			//
			// Complete fiscal print document (on ZalsaTro)
			//
			var postDocumentParams = new DocumentFiscalPrintCompleteParamsViewModel()
			{
				DocumentId = requestParams.DocumentId,
				FiscalPrinterDeviceId = requestParams.FiscalPrinterDeviceId
			};

			// A failed device operation is still sent to the server, with IsSuccess false and the
			// device's message as Error.
			if (documentOperationResult.HasNonSuccessCode)
			{
				postDocumentParams.IsSuccess = false;
				postDocumentParams.Error = documentOperationResult.Message;
			}
			else
			{
				var fiscalDocumentData = documentOperationResult.Data;
				postDocumentParams.IsSuccess = true;
				postDocumentParams.PrintDateTime = fiscalDocumentData.PrintDateTime;
				// Joins the printer's numbers with '-'. Closure 12 and document 34 give "12-34",
				// which a later void splits back into its two parts.
				postDocumentParams.PrintNumber =
					$"{fiscalDocumentData.ClosureNumber}-{fiscalDocumentData.DocumentNumber}";
			}

			// This call is made for both device outcomes, so the server always learns how a begun
			// document ended.
			var postDocumentResult = await _zalsaTroClient.PostAsync<DocumentFiscalPrintCompleteParamsViewModel, EmptyViewModel>(
				ZalsaTroSharedUrls.MinoLix.Documents.FiscalPrintComplete, postDocumentParams, cancellationToken);

			// Builds one message from whichever steps failed. If both failed, the device error
			// comes first and the completion error follows on a new line.
			if (documentOperationResult.HasNonSuccessCode || postDocumentResult.HasNonSuccessCode)
			{
				var resultErrorMessage = string.Empty;
				if (documentOperationResult.HasNonSuccessCode)
				{
					resultErrorMessage += $@"'Print fiscal document' error: {documentOperationResult.Message}";
				}

				if (postDocumentResult.HasNonSuccessCode)
				{
					// The newline is added only when a device error is already in the message, so
					// a completion-only failure has no leading blank line.
					if (!string.IsNullOrWhiteSpace(resultErrorMessage))
					{
						resultErrorMessage += Environment.NewLine;
					}

					resultErrorMessage += $@"'/fiscal-print-complete call' error: {postDocumentResult.Message}";
				}

				return Result.Error(resultErrorMessage);
			}

			return Result.Success();
		}

		/// <summary>
		/// Works in two passes. The first removes local devices whose id is not in the data,
		/// together with their values. The second adds or updates each configured device and
		/// replaces all of its values with the non-empty incoming ones. It only stages changes on
		/// the context and never saves.
		/// </summary>
		private void EditDevices(DeviceConfigurationDataViewModel[] devicesConfigurationsData,
			List<Database.Models.Device> existingDeviceEntities,
			Dictionary<int, List<Database.Models.DeviceConfigurationValue>>
				existingDeviceConfigurationValueEntities)
		{
			// A set of incoming device ids, so each local device is checked by a single lookup; a
			// repeated id in the data counts once.
			var configuredDeviceIds =
				devicesConfigurationsData.Select(deviceConfiguration => deviceConfiguration.DeviceId).ToHashSet();

			// ToArray takes a snapshot of the devices to remove, because the callback removes
			// items from existingDeviceEntities while it runs.
			Array.ForEach(
				existingDeviceEntities.Where(existingDeviceConfigurationEntity =>
						!configuredDeviceIds.Contains(existingDeviceConfigurationEntity.DeviceId))
					.ToArray(),
				missingDeviceEntity =>
				{
					//
					// Remove device configuration value entities (if loaded on context)
					//
					if (existingDeviceConfigurationValueEntities.TryGetValue(missingDeviceEntity.DeviceId,
						    out var currentDeviceConfigurationValueEntities))
					{
						foreach (var currentDeviceConfigurationValueEntity in currentDeviceConfigurationValueEntities)
						{
							_context.DeviceConfigurationValues.Remove(currentDeviceConfigurationValueEntity);
						}

						// Drops the key so the dictionary keeps matching what is still tracked for
						// removal.
						existingDeviceConfigurationValueEntities.Remove(missingDeviceEntity.DeviceId);
					}

					//
					// Remove device entity
					//
					_context.Devices.Remove(missingDeviceEntity);
					// Removed from the list as well, so the upsert pass cannot match a device that
					// is being deleted.
					existingDeviceEntities.Remove(missingDeviceEntity);
				});

			//
			// Sync all or only configured configurations
			//
			foreach (var deviceConfigurationData in devicesConfigurationsData)
			{
				//
				// Check if device configuration known in database
				//
				var deviceEntity = existingDeviceEntities.FirstOrDefault(existingDeviceEntity =>
					existingDeviceEntity.DeviceId == deviceConfigurationData.DeviceId);
				// A device not found locally is created and added to the context; its fields are
				// then overwritten below just like a known device's.
				if (deviceEntity == null)
				{
					deviceEntity = new Database.Models.Device()
					{
						DeviceId = deviceConfigurationData.DeviceId,
						Type = deviceConfigurationData.Type,
						SubType = deviceConfigurationData.SubType,
						MacAddress = deviceConfigurationData.MacAddress,
					};

					_context.Devices.Add(deviceEntity);
				}

				// Type, sub type and addresses are refreshed on known devices as well.
				deviceEntity.Type = deviceConfigurationData.Type;
				deviceEntity.SubType = deviceConfigurationData.SubType;
				deviceEntity.IpAddress = deviceConfigurationData.IpAddress;
				deviceEntity.MacAddress = deviceConfigurationData.MacAddress;

				//
				// Remove existing device configuration value entities (if loaded on context)
				//
				ref var currentDeviceConfigurationValueEntities =
					ref CollectionsMarshal.GetValueRefOrAddDefault(existingDeviceConfigurationValueEntities,
						deviceConfigurationData.DeviceId, out var existsDeviceConfigurationValueEntity);
				// GetValueRefOrAddDefault returns a reference to the dictionary slot and adds a
				// null slot when the key is missing. Assigning the new list in the else branch
				// therefore stores it in the dictionary directly.
				if (existsDeviceConfigurationValueEntity)
				{
					foreach (var currentDeviceConfigurationValueEntity in currentDeviceConfigurationValueEntities)
					{
						_context.DeviceConfigurationValues.Remove(currentDeviceConfigurationValueEntity);
					}

					// Stale rows are marked for deletion and the list is emptied, so the list ends
					// up holding only the replacements added below.
					currentDeviceConfigurationValueEntities.Clear();
				}
				else
				{
					currentDeviceConfigurationValueEntities =
						new List<Database.Models.DeviceConfigurationValue>();
				}

				//
				// Recreate all device configuration value entities
				//
				currentDeviceConfigurationValueEntities.AddRange(
					deviceConfigurationData.ConfigurationValues.Where(configurationValue =>
						    !string.IsNullOrEmpty(configurationValue.Value))
						.Select(configurationValue => new Database.Models.DeviceConfigurationValue()
						{
							Device = deviceEntity,
							ConfigurationParameterType = configurationValue.ConfigurationParameterType,
							GroupId = configurationValue.GroupId,
							Value = configurationValue.Value
						})
				);

				// After the Clear above, the list holds only new rows, so only the replacements
				// are added to the context.
				_context.DeviceConfigurationValues.AddRange(currentDeviceConfigurationValueEntities);
			}
		}

		/// <summary>
		/// Copies document data into the printer's model field by field, with no I/O. Optional
		/// members read through ?. become null when missing, and a null ReceiverRegistry gives a
		/// null Registry. The collections (Details, Vats, Variations, PaymentModes, Addresses) and
		/// each VAT line's VatCode and PaymentMode are read without null checks, so they must be
		/// present.
		/// </summary>
		private static FiscalPrinterDocument
			CreateFiscalPrinterDocument(DocumentDataViewModel documentData)
		{
			// UnitMeasure takes the Symbol and falls back to the Code. With Symbol null and Code
			// "KG", the detail gets "KG"; if UnitMeasure itself is null, it gets null.
			return new FiscalPrinterDocument()
			{
				// Document header
				Sign = documentData.Sign,
				Workstation = documentData.Workstation?.Description,
				CycleType = documentData.CycleType,
				Date = documentData.Date,
				CreationDateTime = documentData.CreationDateTime,
				Number = documentData.Number,
				VoidanceDateTime = documentData.VoidanceDateTime,
				AmountType = documentData.AmountType,
				DocumentType = documentData.DocumentType.Description,
				Registry = documentData.ReceiverRegistry != null
					? new FiscalPrinterRegistry()
					{
						BusinessName = documentData.ReceiverRegistry.BusinessName,
						FirstName = documentData.ReceiverRegistry.FirstName,
						LastName = documentData.ReceiverRegistry.LastName,
						VatNumber = documentData.ReceiverRegistry.VatNumber,
						FiscalCode = documentData.ReceiverRegistry.FiscalCode,
						LegalStatus = documentData.ReceiverRegistry.LegalStatus,
						Addresses = documentData.ReceiverRegistry.Addresses.Select(registryAddressData =>
							new FiscalPrinterRegistryAddress()
							{
								Type = registryAddressData.Type,
								Address = registryAddressData.Address,
								PostalCode = registryAddressData.PostalCode,
								CityName = registryAddressData.CityName,
								ProvinceISOCode = registryAddressData.ProvinceISOCode,
								NationISOCode = registryAddressData.NationISOCode
							}).ToList()
					}
					: null,
				Note = documentData.Note,

				// Document body
				NetTotalAmount = documentData.NetTotalAmount,
				VatTotalAmount = documentData.VatTotalAmount,
				GrossTotalAmount = documentData.GrossTotalAmount,
				ToPayTotalAmount = documentData.ToPayTotalAmount,
				Details = documentData.Details.Select(documentDetailData => new FiscalPrinterDocumentDetail()
				{
					Description = documentDetailData.Description,
					Quantity = documentDetailData.Quantity,
					UnitMeasure = documentDetailData.UnitMeasure?.Symbol ?? documentDetailData.UnitMeasure?.Code,
					NetUnitPrice = documentDetailData.NetUnitPrice,
					GrossUnitPrice = documentDetailData.GrossUnitPrice,
					NetTotalAmount = documentDetailData.NetTotalAmount,
					GrossTotalAmount = documentDetailData.GrossTotalAmount,
					VatDescription = documentDetailData.VatCode?.Description,
					VatCodeId = documentDetailData.VatCode?.VatCodeId,
					VatValue = documentDetailData.VatCode?.Value,
					VatTotalAmount = documentDetailData.VatTotalAmount,
					Variations = documentDetailData.Variations.Select(documentDetailVariationData =>
						new FiscalPrinterDocumentDetailAmountVariation()
						{
							Type = documentDetailVariationData.Type,
							Sign = documentDetailVariationData.Sign,
							ValueType = documentDetailVariationData.ValueType,
							Percentage = documentDetailVariationData.Percentage,
							Amount = documentDetailVariationData.Amount,
							NetAmountRef = documentDetailVariationData.NetAmountRef,
							GrossAmountRef = documentDetailVariationData.GrossAmountRef,
							NetComputedAmount = documentDetailVariationData.NetComputedAmount,
							GrossComputedAmount = documentDetailVariationData.GrossComputedAmount,
							Description = documentDetailVariationData.Description,
							IsSplitByQuantity = documentDetailVariationData.IsSplitByQuantity
						}
					).ToArray(),
					IsLinkedToOutstanding = documentDetailData.IsLinkedToOutstanding
				}).ToArray(),
				Vats = documentData.Vats.Select(documentVatData => new FiscalPrinterDocumentVat()
				{
					VatCodeId = documentVatData.VatCode.VatCodeId,
					VatDescription = documentVatData.VatCode.Description,
					VatValue = documentVatData.VatCode.Value,
					TaxableTotalAmount = documentVatData.TaxableTotalAmount,
					VatTotalAmount = documentVatData.VatTotalAmount,
					Rounding = documentVatData.Rounding,
				}).ToArray(),
				Variations = documentData.Variations.Select(documentVariationData =>
					new FiscalPrinterDocumentAmountVariation()
					{
						Type = documentVariationData.Type,
						Sign = documentVariationData.Sign,
						ValueType = documentVariationData.ValueType,
						Percentage = documentVariationData.Percentage,
						Amount = documentVariationData.Amount,
						NetAmountRef = documentVariationData.NetAmountRef,
						GrossAmountRef = documentVariationData.GrossAmountRef,
						NetComputedAmount = documentVariationData.NetComputedAmount,
						GrossComputedAmount = documentVariationData.GrossComputedAmount,
						Description = documentVariationData.Description,
					}).ToArray(),
				PaymentModes = documentData.PaymentModes.Select(paymentModeData => new FiscalPrinterDocumentPaymentMode()
				{
					PaymentModeId = paymentModeData.PaymentMode.PaymentModeId,
					Description = paymentModeData.PaymentMode.Description,
					Amount = paymentModeData.Amount
				}).ToArray(),
			};
		}
	}
}
