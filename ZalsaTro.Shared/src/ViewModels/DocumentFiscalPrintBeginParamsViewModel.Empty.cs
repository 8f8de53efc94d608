/*
 * Empty parameter object for starting a fiscal print; it declares no members of its own.
 */
using ZalsaTro.Business.DTO.Common;
using System.Text.Json.Serialization;

namespace ZalsaTro.Shared.ViewModels;

public class DocumentFiscalPrintBeginParamsViewModel : ViewModel {
}
