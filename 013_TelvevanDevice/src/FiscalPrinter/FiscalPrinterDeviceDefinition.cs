using Telvevan.Device.Enums;
using Telvevan.Entity.Configuration.DTO;

namespace Telvevan.Device.FiscalPrinter;

/// <summary>
/// Catalogue of the supported models, keyed by Type. ToDictionary throws at type initialisation if
/// two entries share a Type, so each model may appear only once. A model listed here also needs a
/// case in FiscalPrinterDeviceFactory, or creating it throws.
/// </summary>
public record FiscalPrinterDeviceDefinition(FiscalPrinterDeviceType Type)
{
    /// <summary>
    /// The dictionary is read-only, but the definitions and their Parameters arrays inside it can
    /// still be changed.
    /// </summary>
    public static IReadOnlyDictionary<FiscalPrinterDeviceType, FiscalPrinterDeviceDefinition> DEVICES { get; } =
        new List<FiscalPrinterDeviceDefinition>
            {
                new (FiscalPrinterDeviceType.CustomJSmartRT)
                {
                    // Every call builds a new array, so models never share parameter instances.
                    // Changing one model's parameters leaves the others untouched.
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomJSmartNRT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomBigPlusRT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomBigPlusNRT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomK3FRT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomK3NRT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomQ3XFRT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomQ3XNRT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomKubeXFRT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomKubeXNRT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomVKP80IIIFRT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomP3NRT)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomFusionK)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.CustomFusionN)
                {
                    Parameters = GetCustomThirdGenerationDeviceParameters()
                },
                new (FiscalPrinterDeviceType.EpsonFP81II)
                {
                    Parameters = GetEpsonFPDeviceParameters()
                },
                new (FiscalPrinterDeviceType.EpsonFP90III)
                {
                    Parameters = GetEpsonFPDeviceParameters()
                }
            }
            .ToDictionary(definition => definition.Type)
            .AsReadOnly();
    public EntityConfigurationParameterDefinition[] Parameters { get; init; } = [];

    /// <summary>
    /// Parameter tree shared by all Custom models. Parameters 1 and 4 are structures: 1 groups a
    /// bool with an integer choice of 1 to 12, and 4 groups a Guid with an integer choice of 1 to
    /// 13.
    /// </summary>
    private static EntityConfigurationParameterDefinition[] GetCustomThirdGenerationDeviceParameters() =>
    [
        new(0),
        new(1)
        {
            ValueType = EntityConfigurationParameterValueType.Structure,
            Parameters =
            [
                new(2)
                {
                    ValueType = EntityConfigurationParameterValueType.Bool
                },
                new(3)
                {
                    ValueType = EntityConfigurationParameterValueType.Integer,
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
            ValueType = EntityConfigurationParameterValueType.Structure,
            Parameters =
            [
                new(5)
                {
                    ValueType = EntityConfigurationParameterValueType.Guid
                },
                new(6)
                {
                    ValueType = EntityConfigurationParameterValueType.Integer,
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
    /// Same layout as the Custom tree except for the ranges. Parameter 3 offers 1 to 99, and
    /// parameter 6 starts at zero: Range(0, 6) gives the six values 0 to 5.
    /// </summary>
    private static EntityConfigurationParameterDefinition[] GetEpsonFPDeviceParameters() =>
    [
        new(0),
        new(1)
        {
            ValueType = EntityConfigurationParameterValueType.Structure,
            Parameters =
            [
                new(2)
                {
                    ValueType = EntityConfigurationParameterValueType.Bool
                },
                new(3)
                {
                    ValueType = EntityConfigurationParameterValueType.Integer,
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
            ValueType = EntityConfigurationParameterValueType.Structure,
            Parameters =
            [
                new(5)
                {
                    ValueType = EntityConfigurationParameterValueType.Guid
                },
                new(6)
                {
                    ValueType = EntityConfigurationParameterValueType.Integer,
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
