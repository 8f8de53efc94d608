namespace Telvevan.Entity.Configuration.Database.Models
{
    /// <summary>
    /// Base class for entity configuration values.
    /// </summary>
    public abstract class EntityConfigurationValueEntityBase
    {
        /// <summary>
        /// Gets or sets the type of configuration parameter.
        /// </summary>
        public int ConfigurationParameterType { get; set; }
        /// <summary>
        /// Gets or sets the group identifier for the configuration value.
        /// </summary>
        public string? GroupId { get; set; }
        /// <summary>
        /// Gets or sets the configuration value.
        /// </summary>
        public string? Value { get; set; }
    }
}
