/*
 * Contract for a fiscal printer: beyond the generic connection test, reset and configuration, it
 * reports its model and prints, voids and daily-closes fiscal documents, each answer wrapped in a
 * Result.
 */
using Telvevan.Device.Enums;
using Telvevan.Common.Models;
using System.Threading.Tasks;
using System;
using System.Threading;

namespace Telvevan.Device.FiscalPrinter
{
  public interface IFiscalPrinterDevice : IDevice<FiscalPrinterDeviceConfiguration>
  {
		public FiscalPrinterDeviceType FiscalPrinterDeviceType { get; }

		public Task<Result<FiscalDocumentData>> PrintFiscalDocumentAsync(FiscalPrinterDocument document, CancellationToken cancellationToken);

		/// <summary>
		/// A document to void is identified by its closure number, its document number and its
		/// print time.
		/// </summary>
		public Task<Result<FiscalDocumentData>> VoidFiscalDocumentAsync(string closureNumber, string documentNumber, DateTime printDateTime, CancellationToken cancellationToken);

		public Task<Result> ExecuteDailyCloseAsync(CancellationToken cancellationToken);
	}
}
