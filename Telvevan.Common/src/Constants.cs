/*
 * Holds shared constant values grouped into nested static classes by topic: cultures, currency
 * rounding, health-check names and paths, monitoring switches, code lists, storage and CDN
 * endpoints, time zone, boolean text forms, and web names such as headers, query parameters and
 * claim types. Because each value is const, it is copied into callers when they compile, so
 * changing one means rebuilding the calling assemblies. LinkerFlags, outside the main class,
 * supplies the trimming annotation that IClient places on its query-parameter type.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Common;

public static class CommonConstants {

	public static class Culture {
		/// <summary>
		/// Each language has a neutral parent culture name and a specific language-region culture
		/// name, covering the same six languages as LanguageType.
		/// </summary>
		public const string						ITALIAN_PARENT_CULTURE 					= "it";
		public const string						ITALIAN_CULTURE 						= "it-IT";

		public const string						ENGLISH_PARENT_CULTURE 					= "en";
		public const string						ENGLISH_CULTURE 						= "en-US";

		public const string						SPANISH_PARENT_CULTURE 					= "es";
		public const string						SPANISH_CULTURE 						= "es-ES";

		public const string						FRENCH_PARENT_CULTURE 					= "fr";
		public const string						FRENCH_CULTURE 							= "fr-FR";

		public const string						GERMAN_PARENT_CULTURE 					= "de";
		public const string						GERMAN_CULTURE 							= "de-DE";

		public const string						RUSSIAN_PARENT_CULTURE 					= "ru";
		public const string						RUSSIAN_CULTURE 						= "ru-RU";

		/// <summary>
		/// A two-letter country code, not a culture name.
		/// </summary>
		public const string						ITALIAN_TWO_LETTER_NATION_ISO_CODE 		= "IT";
	}

	public static class Currency {
		public const string						EURO_CURRENCY_ISO_CODE 					= "EUR";

		/// <summary>
		/// Decimal places for rounding: 4 for unit prices, 2 for totals and 8 for variation
		/// amounts.
		/// </summary>
		public const int						UNIT_PRICE_ROUNDING_DECIMALS 			= 4;
		public const int						TOTAL_AMOUNT_ROUNDING_DECIMALS			= 2;
		public const int						VARIATION_AMOUNT_ROUNDING_DECIMALS		= 8;
	}

	public static class HealthChecks {
		public const string						STARTUP_HEALTH_CHECK_NAME				= "startup";
		public const string						UI_HEALTH_CHECK_PATH					= "health";

		public const string						READY_HEALTH_CHECK_NAME					= "ready";
		public const string						READY_HEALTH_CHECK_TAG					= "ready";
		/// <summary>
		/// Constant string interpolation builds the ready and live paths from their check names,
		/// giving "health/ready" and "health/live", so renaming a check also moves its path.
		/// </summary>
		public const string						READY_HEALTH_CHECK_PATH					= $"health/{READY_HEALTH_CHECK_NAME}";

		public const string						LIVE_HEALTH_CHECK_NAME					= "live";
		public const string						LIVE_HEALTH_CHECK_PATH					= $"health/{LIVE_HEALTH_CHECK_NAME}";
	}

	public static class Items {
		public const int						RESOURCE_ITEM_ID						= 1;
	}

	public static class Monitoring {
		/// <summary>
		/// These are names of environment variables, not their values.
		/// </summary>
		public const string						ENABLE_TRACING_ENV_NAME					= "ENABLE_TRACING";
		public const string						ENABLE_METRICS_ENV_NAME					= "ENABLE_METRICS";
	}

	public static class SdICodes {
		/// <summary>
		/// One primary code and ten alternatives, each seven characters long.
		/// </summary>
		public const string						PRIMARY									= "P1M4SZA";
		public const string						ALTERNATIVE_1							= "5Z7H2K0";
		public const string						ALTERNATIVE_2							= "7267HDT";
		public const string						ALTERNATIVE_3							= "8Q8CQRB";
		public const string						ALTERNATIVE_4							= "C0TIQKB";
		public const string						ALTERNATIVE_5							= "CSHNUSM";
		public const string						ALTERNATIVE_6							= "K5LVZST";
		public const string						ALTERNATIVE_7							= "OCRRJVM";
		public const string						ALTERNATIVE_8							= "PS54GRT";
		public const string						ALTERNATIVE_9							= "SUAW4LV";
		public const string						ALTERNATIVE_10							= "T9WHCP3";
	}

	public static class Storage {
		/// <summary>
		/// Each storage account, infrastructure and exchange, has separate blob, queue and table
		/// endpoints.
		/// </summary>
		public const string						INFRASTRUCTURE_STORAGE_BLOB_ENDPOINT	= "https://infra-storage.blob.example";
		public const string						INFRASTRUCTURE_STORAGE_QUEUE_ENDPOINT	= "https://infra-storage.queue.example";
		public const string						INFRASTRUCTURE_STORAGE_TABLE_ENDPOINT	= "https://infra-storage.table.example";

		public const string						EXCHANGE_STORAGE_BLOB_ENDPOINT			= "https://exchange-storage.blob.example";
		public const string						EXCHANGE_STORAGE_QUEUE_ENDPOINT			= "https://exchange-storage.queue.example";
		public const string						EXCHANGE_STORAGE_TABLE_ENDPOINT			= "https://exchange-storage.table.example";
	}

	public static class TimeZone {
		/// <summary>
		/// A Windows-style time zone ID rather than an IANA one.
		/// </summary>
		public const string						ITALIAN_TIME_ZONE_ID					= "W. Europe Standard Time";
	}

	public static class Values {
		/// <summary>
		/// Booleans as text, in numeric and lowercase word forms.
		/// </summary>
		public const string						BOOL_TRUE_NUMBER_STRING					= "1";
		public const string						BOOL_FALSE_NUMBER_STRING				= "0";

		public const string						BOOL_TRUE_LOWER_STRING					= "true";
		public const string						BOOL_FALSE_LOWER_STRING					= "false";
	}

	public static class Web {
		/// <summary>
		/// The conventional value of the X-Requested-With header on script-issued requests.
		/// </summary>
		public const string						AJAX_REQUESTED_WITH_HEADER_VALUE		= "XMLHttpRequest";

		public const string						RETURN_URL_QUERY_STRING_PARAM			= "returnUrl";
		public const string						RETURN_PROJECT_QUERY_STRING_PARAM		= "returnProject";

		public const string						API_URL_PATH_PREFIX						= "api";

		public const string						SERVER_VERSION_HEADER_NAME				= "X-Server-Ver";

		/// <summary>
		/// Declared as a char rather than a string, unlike the other web constants.
		/// </summary>
		public const char						VIRTUAL_URL_INDENTIFIER_CHAR			= '~';

		public const string 					ANTIFORGERY_TOKEN_HEADER_NAME 			= "XSRF-TOKEN";

		public const string						CDN_PROPERTY_CONTAINER_ENDPOINT			= "https://property.cdn.example";
		public const string						CDN_WEB_CONTAINER_ENDPOINT				= "https://web.cdn.example";

		public static class ClaimsType {
			/// <summary>
			/// Claim type names. "sub" is the registered JWT subject claim, and name, email and
			/// role are plain short names rather than URI-style claim types.
			/// </summary>
			public const string					ACCESS_TOKEN_REFERENCE					= "atoken-ref";
			public const string					REFRESH_TOKEN_REFERENCE					= "rtoken-ref";

			public const string					OPERATOR_ID								= "operator";
			public const string					PERMISSION								= "permission";
			public const string					FEATURES								= "features";
			public const string					COMPANY_ID								= "company";
			public const string					COMPANY_USER_ID							= "company-user";
			public const string					BUILDING_ID								= "building";
			public const string					SUBJECT									= "sub";
			public const string					NAME									= "name";
			public const string					EMAIL									= "email";
			public const string					ROLE									= "role";

			public const string					SECURITY_STAMP							= "security-stamp";
		}
	}
}


public static class LinkerFlags {
	/// <summary>
	/// Combines public parameterless constructor and public properties, so the trimmer keeps both
	/// on any type annotated with it; IClient.GetAsync applies it to its params type.
	/// </summary>
	public const DynamicallyAccessedMemberTypes QUERY_STRING_SERIALIZER = DynamicallyAccessedMemberTypes.PublicParameterlessConstructor | DynamicallyAccessedMemberTypes.PublicProperties;
}
