namespace Telvevan.Components.Planner;

/// <summary>
/// Daily weather for one city on one date; CityId and Date together identify an entry, and
/// temperatures, wind and precipitation use the units noted on each property.
/// </summary>
public class HexePlannerCityWeather
{
    /// <summary>
    /// Required
    /// </summary>
    public required int CityId { get; set; }
    /// <summary>
    /// Required
    /// </summary>
    public required string CityName { get; set; }
    /// <summary>
    /// Required
    /// </summary>
    public required DateOnly Date { get; set; }
    /// <summary>
    /// °C
    /// </summary>
    public double MaxTemperature { get; set; }
    /// <summary>
    /// °C
    /// </summary>
    public double MinTemperature { get; set; }
    /// <summary>
    /// Free text and icon name for the day's conditions; either may be null when not supplied.
    /// </summary>
    public string? WeatherConditionDescription { get; set; }
    public string? WeatherConditionIcon { get; set; }
    /// <summary>
    /// 0-100
    /// </summary>
    public double RelativeHumidity { get; set; }
    /// <summary>
    /// km/h
    /// </summary>
    public double WindSpeed { get; set; }
    /// <summary>
    /// Degrees from North (0-360)
    /// </summary>
    public float? WindDirectionDegrees { get; set; }
    /// <summary>
    /// Textual wind direction, independent of WindDirectionDegrees; either can be null.
    /// </summary>
    public string? WindDirectionDescription { get; set; }
    /// <summary>
    /// Percentage probability of precipitation
    /// </summary>
    public int PrecipitationProbabilityPercent { get; set; }
    /// <summary>
    /// mm
    /// </summary>
    public float? PrecipitationQuantity { get; set; }
    /// <summary>
    /// Null when the time is not known for that date and city.
    /// </summary>
    public TimeOnly? SunriseTime { get; set; }
    public TimeOnly? SunsetTime { get; set; }
}
