/*
 * Export formats, with Csv as 0 and the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum EntityExportFormat
{
    /// <summary>
    /// The display keys use the _EnumEntityExportFormat suffix and upper-case PDF, HTML and XML
    /// prefixes, so they do not match the member names letter for letter.
    /// </summary>
    [Display(Name = "Csv_EnumEntityExportFormat")]
    Csv = 0,

    [Display(Name = "Excel_EnumEntityExportFormat")]
    Excel = 1,

    [Display(Name = "PDF_EnumEntityExportFormat")]
    Pdf = 2,

    [Display(Name = "HTML_EnumEntityExportFormat")]
    Html = 3,

    [Display(Name = "XML_EnumEntityExportFormat")]
    Xml = 4
}
