/*
 * Static catalogue that maps each supported fiscal printer model to the tree of configuration
 * parameters it exposes. It is built once, when the type is initialized, as a read-only dictionary
 * keyed by model. The Custom models share one layout and the two Epson models share another. Each
 * layout has two folders: one pairs a VAT code with a numeric single selection, and the other
 * pairs a payment mode with a numeric single selection. The two layouts use the same parameter ids
 * and differ only in the ranges of selectable values.
 */
using Telvevan.Device.Enums;
using Telvevan.Entity.Configuration.DTO;

namespace Telvevan.Device.FiscalPrinter;

public record FiscalPrinterDeviceDefinition(FiscalPrinterDeviceType Type)
{
    /// <summary>
    /// ToDictionary throws ArgumentException if two entries share a Type, so each model may appear
    /// only once. A model left out of this list has no entry, and a lookup through the indexer
    /// throws KeyNotFoundException.
    /// </summary>
    public static IReadOnlyDictionary<FiscalPrinterDeviceType, FiscalPrinterDeviceDefinition> DEVICES { get; } =
        new List<FiscalPrinterDeviceDefinition>
            {
                new (FiscalPrinterDeviceType.CUSTOM_JSmart_RT)
                {
                    // Each entry calls the builder separately, so every definition gets its own
                    // arrays rather than sharing one instance; changing one model's tree in place
                    // does not affect another.
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_JSmart_N_RT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_Big_Plus_RT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_Big_Plus_N_RT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_K3_F_RT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_K3_N_RT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_Q3X_F_RT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_Q3X_N_RT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_KubeX_F_RT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_KubeX_N_RT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_VKP80III_F_RT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_P3_N_RT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_Fusion_K)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CUSTOM_Fusion_N)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.EPSON_FP_81_II)
                {
                    Parameters = GetEpsonFPDeviceParameters()
                },
                new (FiscalPrinterDeviceType.EPSON_FP_90_III)
                {
                    Parameters = GetEpsonFPDeviceParameters()
                }
            }
            .ToDictionary(definition => definition.Type)
            .AsReadOnly();
    /// <summary>
    /// Defaults to an empty array, so a definition created without an initializer exposes no
    /// parameters rather than null.
    /// </summary>
    public EntityConfigurationParameterDefinition[] Parameters { get; init; } = [];

    /// <summary>
    /// Parameter tree shared by all Custom models. Parameters 1 and 4 are folders: 1 groups a
    /// VAT code with a single selection of 1 to 12, and 4 groups a payment mode with a single
    /// selection of 1 to 13.
    /// </summary>
    private static EntityConfigurationParameterDefinition[] GetCustomThirdGenerationDeviceParameters() =>
    [
        new(0),
        new(1)
        {
            ValueType = EntityConfigurationParameterValueType.Folder,
            Parameters =
            [
                new(2)
                {
                    // Parameter 2 holds the VAT code and its sibling 3 the number chosen for it;
                    // each option uses the same string for Description and Value, for example "7"
                    // for 7.
                    ValueType = EntityConfigurationParameterValueType.VatCode
                },
                new(3)
                {
                    ValueType = EntityConfigurationParameterValueType.SingleSelection,
                    Values = Enumerable.Range(1, 12).Select(i => new EntityConfigurationParameterValueDefinition
                    {
                        Description = i.ToString(),
                        Value = i.ToString()
                    }).ToArray()
                }
            ]
        },
        new(4)
        {
            ValueType = EntityConfigurationParameterValueType.Folder,
            Parameters =
            [
                new(5)
                {
                    // Folder 4 mirrors folder 1 with a payment mode in place of the VAT code; its
                    // selection, parameter 6, offers 13 options, one more than parameter 3.
                    ValueType = EntityConfigurationParameterValueType.PaymentMode
                },
                new(6)
                {
                    ValueType = EntityConfigurationParameterValueType.SingleSelection,
                    Values = Enumerable.Range(1, 13).Select(i => new EntityConfigurationParameterValueDefinition
                    {
                        Description = i.ToString(),
                        Value = i.ToString()
                    }).ToArray()
                }
            ]
        }
    ];

    /// <summary>
    /// Epson layout with the same ids and folder structure as the Custom tree, so parameters 0 to 6
    /// mean the same positions in both and only the selectable ranges differ.
    /// </summary>
    private static EntityConfigurationParameterDefinition[] GetEpsonFPDeviceParameters() =>
    [
        new(0),
        new(1)
        {
            ValueType = EntityConfigurationParameterValueType.Folder,
            Parameters =
            [
                new(2)
                {
                    // Paired with parameter 3, built from Range(1, 99), which yields the 99 values
                    // 1 through 99.
                    ValueType = EntityConfigurationParameterValueType.VatCode
                },
                new(3)
                {
                    ValueType = EntityConfigurationParameterValueType.SingleSelection,
                    Values = Enumerable.Range(1, 99).Select(i => new EntityConfigurationParameterValueDefinition
                    {
                        Description = i.ToString(),
                        Value = i.ToString()
                    }).ToArray()
                }
            ]
        },
        new(4)
        {
            ValueType = EntityConfigurationParameterValueType.Folder,
            Parameters =
            [
                new(5)
                {
                    // Paired with parameter 6, built from Enumerable.Range(0, 6), which yields 0,
                    // 1, 2, 3, 4 and 5: six options starting at 0, unlike the Custom selections,
                    // which start at 1.
                    ValueType = EntityConfigurationParameterValueType.PaymentMode
                },
                new(6)
                {
                    ValueType = EntityConfigurationParameterValueType.SingleSelection,
                    Values = Enumerable.Range(0, 6).Select(i => new EntityConfigurationParameterValueDefinition
                    {
                        Description = i.ToString(),
                        Value = i.ToString()
                    }).ToArray()
                }
            ]
        }
    ];
}
