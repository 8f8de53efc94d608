/*
 * One recorded fiscal print: its time, print number and void flag.
 */
namespace ZalsaTro.Shared.ViewModels;

public class DocumentFiscalPrintDataViewModel
{
    public DateTime PrintDateTime { get; set; }
    public string PrintNumber { get; set; }
    public bool IsVoid { get; set; }
}
