namespace Telvevan.Entity.Configuration.DTO;

/// <summary>
/// Numbers may be persisted or sent to clients, so existing members keep their values and new ones
/// are added at the end.
/// </summary>
public enum EntityConfigurationParameterValueType
{
	Text = 0,
	Number = 1,
	Currency = 2,
	SingleSelection = 3,
	Date = 4,
	FinancialEntity = 5,
	TextSecure = 6,
	List = 7,
	ResourceType = 8,
	RatePlan = 9,
	OccupantType = 10,
	OccupantTypes = 11,
	ReservationChannel = 12,
	ResourceGroup = 13,
	Contract = 14,
	VatCode = 15,
	PaymentMode = 16,
	ApiKey = 17,
	Item = 18,
	/// <summary>
	/// Holds no value of its own: its Parameters are the child definitions, stored as values of their own.
	/// </summary>
	Folder = 19,
}
