/*
 * Parameters for printing a value-reading report: an integer number format, a tax-name setting
 * from DocumentReportValueReadingPrintTaxnameType, a list mapping VAT groups to tax names, and a
 * list of numbered lines. Each line has an operator type and a text value.
 */
using Telvevan.Common.Enums;

namespace ZalsaTro.Shared.ViewModels
{
    public enum DocumentReportValueReadingPrintTaxnameType
    {
        HALIGN_CENTER,
        HALIGN_RIGHT,
        HALIGN_DYNAMIC,
        GET_HALIGN_MODE
    }

    public enum DocumentReportValueReadingPrintOperatorType
    {
        HL_STRAIGHT,
        HL_DOUBLE_WIDECHARS,
        HL_DOUBLE_HEIGHTCHARS,
        HL_DOUBLE_WIDE_AND_HEIGHTCHARS,
        HX_PREVIOUS_DAY,
        HX_CURRENT_DAY_NOT_REGISTERED,
        HX_TAX_DESCRIPTION_SINGLE_WIDTH,
        HX_TAX_DESCRIPTION_DOUBLE_WIDTH,
        HX_TAX_REPLACE_SLASH_DASHES_SINGLE_CHAR,
        HX_TAX_REPLACE_SLASH_DASHES_DOUBLE_CHAR

    }

    public class DocumentReportValueReadingPrintLineParams
    {
        /// <summary>
        /// Line number for this value; no range is enforced here.
        /// </summary>
        public int Line { get; set; }
        public DocumentReportValueReadingPrintOperatorType Type { get; set; }
        public string Value { get; set; }
    }

    public class DocumentReportValueReadingPrintTaxsParams
    {
        /// <summary>
        /// Links one VAT group to the tax name used for it.
        /// </summary>
        public VatGroupType VatGroupType { get; set; }
        public string Taxname { get; set; }
    }

    public class DocumentReportValueReadingPrintParams
    {
        public int NumFormat { get; set; }
        public DocumentReportValueReadingPrintTaxnameType TaxnameType { get; set; }
        /// <summary>
        /// Unlike the document lists, Taxs and Lines have no initializer, so they stay null until a
        /// caller assigns them.
        /// </summary>
        public List<DocumentReportValueReadingPrintTaxsParams> Taxs { get; set; }
        public List<DocumentReportValueReadingPrintLineParams> Lines { get; set; }
        public new long ApplicationId { get; set; }
    }
}
