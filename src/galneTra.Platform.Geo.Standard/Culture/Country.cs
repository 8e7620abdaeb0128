/*
 * Each Country member gets its metadata from a Culture attribute rather than from fields or code,
 * so anything that needs a dial code, ISO code, culture, Currency or CultureRegion must read that
 * attribute from the member. Most member values are the dial code read as an integer: Afghanistan
 * = 93 goes with dialCode "93", and North American numbering entries join the leading 1 to the
 * area code, as in 1684. Default = 0 is what an unset Country holds. The System import supplies
 * ObsoleteAttribute for the retired Unknown member. Where two members share a value they are equal
 * at run time.
 */
using System;

namespace galneTra.Platform.Geo.Standard.Culture;

/// <summary>
/// Represents countries with their dialing codes, culture info, and currencies.
/// Each country has associated metadata accessible via custom attributes.
/// </summary>
public enum Country
{
	/// <summary>
	/// With value 0, default(Country), a new array element and any unassigned Country field all
	/// resolve to this member, whose metadata reads "Unknown" with an en-US culture.
	/// </summary>
	[Culture(
		countryName: "Unknown",
		dialCode: "Unknown",
		iso3166CountryCode2: "Unknown",
		iso3166CountryCode: "Unknown",
		cultureCode: "en-US",
		currency: Currency.Unknown,
		region: CultureRegion.Unknown)]
		Default = 0,

	/// <summary>
	/// Marked Obsolete, so referencing it compiles with a warning. Its attribute matches Default's,
	/// so both give the same metadata, yet 333333 and 0 never compare equal.
	/// </summary>
	[Obsolete("Use Default instead")]
	[Culture(
		countryName: "Unknown",
		dialCode: "Unknown",
		iso3166CountryCode2: "Unknown",
		iso3166CountryCode: "Unknown",
		cultureCode: "en-US",
		currency: Currency.Unknown,
		region: CultureRegion.Unknown)]
	Unknown = 333333,

	#region Admin Zone Countries

	/// <summary>
	/// Afghanistan's value 93 is its dialCode "93" as an integer, the pattern most members below
	/// follow.
	/// </summary>
	[Culture(
		countryName: "Afghanistan",
		dialCode: "93",
		iso3166CountryCode2: "AF",
		iso3166CountryCode: "AFG",
		cultureCode: "fa-AF",
		currency: Currency.AFN,
		region: CultureRegion.APAC)]
	Afghanistan = 93,

	/// <summary>
	/// Casting Country.Albania to int gives 355, the same digits as its dialCode.
	/// </summary>
	[Culture(countryName: "Albania",
		dialCode: "355",
		iso3166CountryCode2: "AL",
		iso3166CountryCode: "ALB",
		cultureCode: "sq-AL",
		currency: Currency.ALL,
		region: CultureRegion.Europe)]
	Albania = 355,

	/// <summary>
	/// In "ar-DZ" the part after the hyphen matches the two-letter code DZ, as it does in the other
	/// country entries.
	/// </summary>
	[Culture(countryName: "Algeria",
		dialCode: "213",
		iso3166CountryCode2: "DZ",
		iso3166CountryCode: "DZA",
		cultureCode: "ar-DZ",
		currency: Currency.DZD,
		region: CultureRegion.MENA)]
	Algeria = 213,

	/// <summary>
	/// The dialCode "1684" is the shared leading 1 followed by area code 684, and the value 1684
	/// keeps this member apart from USA = 1.
	/// </summary>
	[Culture(countryName: "American Samoa",
		dialCode: "1684",
		iso3166CountryCode2: "AS",
		iso3166CountryCode: "ASM",
		cultureCode: "en-AS",
		currency: Currency.USD,
		region: CultureRegion.APAC)]
	AmericanSamoa = 1684,

	/// <summary>
	/// Andorra is one of many members using Currency.EUR, so the currency alone never identifies a
	/// country.
	/// </summary>
	[Culture(countryName: "Andorra",
		dialCode: "376",
		iso3166CountryCode2: "AD",
		iso3166CountryCode: "AND",
		cultureCode: "ca-AD",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Andorra = 376,

	/// <summary>
	/// Angola sits in the Africa region with its own AOA currency, and its value 244 equals its
	/// dial code.
	/// </summary>
	[Culture(countryName: "Angola",
		dialCode: "244",
		iso3166CountryCode2: "AO",
		iso3166CountryCode: "AGO",
		cultureCode: "pt-AO",
		currency: Currency.AOA,
		region: CultureRegion.Africa)]
	Angola = 244,

	/// <summary>
	/// 1 followed by area code 264 gives 1264 for both dialCode and value. XCD is shared with the
	/// other eastern Caribbean members below.
	/// </summary>
	[Culture(countryName: "Anguilla",
		dialCode: "1264",
		iso3166CountryCode2: "AI",
		iso3166CountryCode: "AIA",
		cultureCode: "en-AI",
		currency: Currency.XCD,
		region: CultureRegion.LatinAmerica)]
	Anguilla = 1264,

	/// <summary>
	/// The value 1268 is the leading 1 plus 268. Currency XCD is shared with Anguilla, Dominica,
	/// Grenada and Montserrat.
	/// </summary>
	[Culture(countryName: "Antigua and Barbuda",
		dialCode: "1268",
		iso3166CountryCode2: "AG",
		iso3166CountryCode: "ATG",
		cultureCode: "en-AG",
		currency: Currency.XCD,
		region: CultureRegion.LatinAmerica)]
	AntiguaAndBarbuda = 1268,

	/// <summary>
	/// Argentina's two-digit dial code 54 doubles as its enum value.
	/// </summary>
	[Culture(countryName: "Argentina",
		dialCode: "54",
		iso3166CountryCode2: "AR",
		iso3166CountryCode: "ARG",
		cultureCode: "es-AR",
		currency: Currency.ARS,
		region: CultureRegion.LatinAmerica)]
	Argentina = 54,

	/// <summary>
	/// Armenia is grouped under the Europe region, and its value 374 equals its dial code.
	/// </summary>
	[Culture(countryName: "Armenia",
		dialCode: "374",
		iso3166CountryCode2: "AM",
		iso3166CountryCode: "ARM",
		cultureCode: "hy-AM",
		currency: Currency.AMD,
		region: CultureRegion.Europe)]
	Armenia = 374,

	/// <summary>
	/// Aruba's dialCode "297" and value 297 match.
	/// </summary>
	[Culture(countryName: "Aruba",
		dialCode: "297",
		iso3166CountryCode2: "AW",
		iso3166CountryCode: "ABW",
		cultureCode: "nl-AW",
		currency: Currency.AWG,
		region: CultureRegion.LatinAmerica)]
	Aruba = 297,

	/// <summary>
	/// Currency AUD also appears on Tuvalu further down, so AUD is not unique to Australia.
	/// </summary>
	[Culture(countryName: "Australia",
		dialCode: "61",
		iso3166CountryCode2: "AU",
		iso3166CountryCode: "AUS",
		cultureCode: "en-AU",
		currency: Currency.AUD,
		region: CultureRegion.APAC)]
	Australia = 61,

	/// <summary>
	/// Austria uses German "de" like Germany and Switzerland, but each has its own region subtag:
	/// AT, DE and CH.
	/// </summary>
	[Culture(countryName: "Austria",
		dialCode: "43",
		iso3166CountryCode2: "AT",
		iso3166CountryCode: "AUT",
		cultureCode: "de-AT",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Austria = 43,

	/// <summary>
	/// Azerbaijan's value 994 equals its three-digit dial code.
	/// </summary>
	[Culture(countryName: "Azerbaijan",
		dialCode: "994",
		iso3166CountryCode2: "AZ",
		iso3166CountryCode: "AZE",
		cultureCode: "az-AZ",
		currency: Currency.AZN,
		region: CultureRegion.Europe)]
	Azerbaijan = 994,

	/// <summary>
	/// Bahamas takes 1242, the leading 1 plus area code 242.
	/// </summary>
	[Culture(countryName: "Bahamas",
		dialCode: "1242",
		iso3166CountryCode2: "BS",
		iso3166CountryCode: "BHS",
		cultureCode: "en-BS",
		currency: Currency.BSD,
		region: CultureRegion.LatinAmerica)]
	Bahamas = 1242,

	/// <summary>
	/// Bahrain is in the MENA region, and its value 973 equals its dial code.
	/// </summary>
	[Culture(countryName: "Bahrain",
		dialCode: "973",
		iso3166CountryCode2: "BH",
		iso3166CountryCode: "BHR",
		cultureCode: "ar-BH",
		currency: Currency.BHD,
		region: CultureRegion.MENA)]
	Bahrain = 973,

	/// <summary>
	/// Bangladesh's value 880 equals its dial code.
	/// </summary>
	[Culture(countryName: "Bangladesh",
		dialCode: "880",
		iso3166CountryCode2: "BD",
		iso3166CountryCode: "BGD",
		cultureCode: "bn-BD",
		currency: Currency.BDT,
		region: CultureRegion.APAC)]
	Bangladesh = 880,

	/// <summary>
	/// Barbados uses 1246, the leading 1 plus area code 246.
	/// </summary>
	[Culture(countryName: "Barbados",
		dialCode: "1246",
		iso3166CountryCode2: "BB",
		iso3166CountryCode: "BRB",
		cultureCode: "en-BB",
		currency: Currency.BBD,
		region: CultureRegion.LatinAmerica)]
	Barbados = 1246,

	/// <summary>
	/// Belarus carries currency BYN, and its value 375 equals its dial code.
	/// </summary>
	[Culture(countryName: "Belarus",
		dialCode: "375",
		iso3166CountryCode2: "BY",
		iso3166CountryCode: "BLR",
		cultureCode: "be-BY",
		currency: Currency.BYN,
		region: CultureRegion.Europe)]
	Belarus = 375,

	/// <summary>
	/// The culture chosen for Belgium is Dutch, "nl-BE". Its value 32 equals its dial code.
	/// </summary>
	[Culture(countryName: "Belgium",
		dialCode: "32",
		iso3166CountryCode2: "BE",
		iso3166CountryCode: "BEL",
		cultureCode: "nl-BE",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Belgium = 32,

	/// <summary>
	/// Belize's value 501 equals its dial code.
	/// </summary>
	[Culture(countryName: "Belize",
		dialCode: "501",
		iso3166CountryCode2: "BZ",
		iso3166CountryCode: "BLZ",
		cultureCode: "en-BZ",
		currency: Currency.BZD,
		region: CultureRegion.LatinAmerica)]
	Belize = 501,

	/// <summary>
	/// XOF is shared with Burkina Faso, Mali, Niger, Senegal, Togo and Guinea-Bissau, so a lookup
	/// by that currency finds several members.
	/// </summary>
	[Culture(countryName: "Benin",
		dialCode: "229",
		iso3166CountryCode2: "BJ",
		iso3166CountryCode: "BEN",
		cultureCode: "fr-BJ",
		currency: Currency.XOF,
		region: CultureRegion.Africa)]
	Benin = 229,

	/// <summary>
	/// Bermuda takes 1441, the leading 1 plus area code 441.
	/// </summary>
	[Culture(countryName: "Bermuda",
		dialCode: "1441",
		iso3166CountryCode2: "BM",
		iso3166CountryCode: "BMU",
		cultureCode: "en-BM",
		currency: Currency.BMD,
		region: CultureRegion.LatinAmerica)]
	Bermuda = 1441,

	/// <summary>
	/// The currency Currency.BTN has the same letters as the string code "BTN", but one is a
	/// Currency enum value and the other a string.
	/// </summary>
	[Culture(
		countryName: "Bhutan",
		dialCode: "975",
		iso3166CountryCode2: "BT",
		iso3166CountryCode: "BTN",
		cultureCode: "dz-BT",
		currency: Currency.BTN,
		region: CultureRegion.APAC)]
	Bhutan = 975,

	/// <summary>
	/// Bolivia's value 591 equals its dial code.
	/// </summary>
	[Culture(countryName: "Bolivia",
		dialCode: "591",
		iso3166CountryCode2: "BO",
		iso3166CountryCode: "BOL",
		cultureCode: "es-BO",
		currency: Currency.BOB,
		region: CultureRegion.LatinAmerica)]
	Bolivia = 591,

	/// <summary>
	/// Bosnia and Herzegovina uses culture "bs-BA" and value 387, matching its dial code.
	/// </summary>
	[Culture(countryName: "Bosnia and Herzegovina",
		dialCode: "387",
		iso3166CountryCode2: "BA",
		iso3166CountryCode: "BIH",
		cultureCode: "bs-BA",
		currency: Currency.BAM,
		region: CultureRegion.Europe)]
	BosniaAndHerzegovina = 387,

	/// <summary>
	/// Botswana's value 267 equals its dial code.
	/// </summary>
	[Culture(countryName: "Botswana",
		dialCode: "267",
		iso3166CountryCode2: "BW",
		iso3166CountryCode: "BWA",
		cultureCode: "en-BW",
		currency: Currency.BWP,
		region: CultureRegion.Africa)]
	Botswana = 267,

	/// <summary>
	/// Brazil's value 55 equals its dial code, and its culture is "pt-BR".
	/// </summary>
	[Culture(countryName: "Brazil",
		dialCode: "55",
		iso3166CountryCode2: "BR",
		iso3166CountryCode: "BRA",
		cultureCode: "pt-BR",
		currency: Currency.BRL,
		region: CultureRegion.LatinAmerica)]
	Brazil = 55,

	/// <summary>
	/// The two-letter code IO does not come from the English name. The entry uses USD, and its
	/// value is 246.
	/// </summary>
	[Culture(countryName: "British Indian Ocean Territory",
		dialCode: "246",
		iso3166CountryCode2: "IO",
		iso3166CountryCode: "IOT",
		cultureCode: "en-IO",
		currency: Currency.USD,
		region: CultureRegion.APAC)]
	BritishIndianOceanTerritory = 246,

	/// <summary>
	/// Brunei's value 673 equals its dial code.
	/// </summary>
	[Culture(countryName: "Brunei",
		dialCode: "673",
		iso3166CountryCode2: "BN",
		iso3166CountryCode: "BRN",
		cultureCode: "ms-BN",
		currency: Currency.BND,
		region: CultureRegion.APAC)]
	Brunei = 673,

	/// <summary>
	/// Bulgaria's value 359 equals its dial code.
	/// </summary>
	[Culture(countryName: "Bulgaria",
		dialCode: "359",
		iso3166CountryCode2: "BG",
		iso3166CountryCode: "BGR",
		cultureCode: "bg-BG",
		currency: Currency.BGN,
		region: CultureRegion.Europe)]
	Bulgaria = 359,

	/// <summary>
	/// Burkina Faso is another XOF member, and its value 226 equals its dial code.
	/// </summary>
	[Culture(countryName: "Burkina Faso",
		dialCode: "226",
		iso3166CountryCode2: "BF",
		iso3166CountryCode: "BFA",
		cultureCode: "fr-BF",
		currency: Currency.XOF,
		region: CultureRegion.Africa)]
	BurkinaFaso = 226,

	/// <summary>
	/// Burundi's value 257 equals its dial code.
	/// </summary>
	[Culture(countryName: "Burundi",
		dialCode: "257",
		iso3166CountryCode2: "BI",
		iso3166CountryCode: "BDI",
		cultureCode: "fr-BI",
		currency: Currency.BIF,
		region: CultureRegion.Africa)]
	Burundi = 257,

	/// <summary>
	/// The ISO codes KH and KHM are not built from the English name. The value 855 equals the dial
	/// code.
	/// </summary>
	[Culture(countryName: "Cambodia",
		dialCode: "855",
		iso3166CountryCode2: "KH",
		iso3166CountryCode: "KHM",
		cultureCode: "km-KH",
		currency: Currency.KHR,
		region: CultureRegion.APAC)]
	Cambodia = 855,

	/// <summary>
	/// XAF is shared with the Central African Republic, Chad, Gabon, Equatorial Guinea and Congo
	/// Brazzaville.
	/// </summary>
	[Culture(countryName: "Cameroon",
		dialCode: "237",
		iso3166CountryCode2: "CM",
		iso3166CountryCode: "CMR",
		cultureCode: "fr-CM",
		currency: Currency.XAF,
		region: CultureRegion.Africa)]
	Cameroon = 237,

	/// <summary>
	/// This dialCode is a comma-separated list starting with "1", so any reader must split it on ",
	/// " rather than parse one number. The value 4095 is not in the list, and it keeps Canada
	/// distinct from USA = 1.
	/// </summary>
	[Culture(countryName: "Canada",
		dialCode: "1, 1204, 1226, 1236, 1249, 1289, 1306, 1364, 1365, 1367, 1358, 1403, 1416, 1418, 1431, 1437, 1438, 1474, 1506, 1514, 1519, 1579, 1581, 1587, 1604, 1613, 1639, 1647, 1672, 1705, 1709, 1778, 1780, 1782, 1807, 1819, 1825, 1879, 1899, 1902, 1905",
		iso3166CountryCode2: "CA",
		iso3166CountryCode: "CAN",
		cultureCode: "en-CA",
		currency: Currency.CAD,
		region: CultureRegion.NorthAmerica)]
	Canada = 4095,

	/// <summary>
	/// Cape Verde's value 238 equals its dial code, and its culture is Portuguese "pt-CV".
	/// </summary>
	[Culture(countryName: "Cape Verde",
		dialCode: "238",
		iso3166CountryCode2: "CV",
		iso3166CountryCode: "CPV",
		cultureCode: "pt-CV",
		currency: Currency.CVE,
		region: CultureRegion.Africa)]
	CapeVerde = 238,

	/// <summary>
	/// Cayman Islands takes 1345, the leading 1 plus area code 345. Its ISO codes KY and CYM do not
	/// start with C.
	/// </summary>
	[Culture(countryName: "Cayman Islands",
		dialCode: "1345",
		iso3166CountryCode2: "KY",
		iso3166CountryCode: "CYM",
		cultureCode: "en-KY",
		currency: Currency.KYD,
		region: CultureRegion.LatinAmerica)]
	CaymanIslands = 1345,

	/// <summary>
	/// The Central African Republic is an XAF member, and its value 236 equals its dial code.
	/// </summary>
	[Culture(countryName: "Central African Republic",
		dialCode: "236",
		iso3166CountryCode2: "CF",
		iso3166CountryCode: "CAF",
		cultureCode: "fr-CF",
		currency: Currency.XAF,
		region: CultureRegion.Africa)]
	CentralAfricanRepublic = 236,

	/// <summary>
	/// Chad's ISO codes TD and TCD differ from its English initial. It shares XAF, and its value is
	/// 235.
	/// </summary>
	[Culture(countryName: "Chad",
		dialCode: "235",
		iso3166CountryCode2: "TD",
		iso3166CountryCode: "TCD",
		cultureCode: "fr-TD",
		currency: Currency.XAF,
		region: CultureRegion.Africa)]
	Chad = 235,

	/// <summary>
	/// Chile's value 56 equals its dial code.
	/// </summary>
	[Culture(countryName: "Chile",
		dialCode: "56",
		iso3166CountryCode2: "CL",
		iso3166CountryCode: "CHL",
		cultureCode: "es-CL",
		currency: Currency.CLP,
		region: CultureRegion.LatinAmerica)]
	Chile = 56,

	/// <summary>
	/// China's value 86 equals its dial code, and its culture is "zh-CN".
	/// </summary>
	[Culture(countryName: "China",
		dialCode: "86",
		iso3166CountryCode2: "CN",
		iso3166CountryCode: "CHN",
		cultureCode: "zh-CN",
		currency: Currency.CNY,
		region: CultureRegion.APAC)]
	China = 86,

	/// <summary>
	/// Colombia's value 57 equals its dial code.
	/// </summary>
	[Culture(countryName: "Colombia",
		dialCode: "57",
		iso3166CountryCode2: "CO",
		iso3166CountryCode: "COL",
		cultureCode: "es-CO",
		currency: Currency.COP,
		region: CultureRegion.LatinAmerica)]
	Colombia = 57,

	/// <summary>
	/// Comoros uses ISO codes KM and COM with value 269. Currency KMF has letters in common with
	/// the two-letter code.
	/// </summary>
	[Culture(countryName: "Comoros",
		dialCode: "269",
		iso3166CountryCode2: "KM",
		iso3166CountryCode: "COM",
		cultureCode: "ar-KM",
		currency: Currency.KMF,
		region: CultureRegion.Africa)]
	Comoros = 269,

	/// <summary>
	/// Costa Rica's value 506 equals its dial code.
	/// </summary>
	[Culture(countryName: "Costa Rica",
		dialCode: "506",
		iso3166CountryCode2: "CR",
		iso3166CountryCode: "CRI",
		cultureCode: "es-CR",
		currency: Currency.CRC,
		region: CultureRegion.LatinAmerica)]
	CostaRica = 506,

	/// <summary>
	/// Croatia's value 385 equals its dial code.
	/// </summary>
	[Culture(countryName: "Croatia",
		dialCode: "385",
		iso3166CountryCode2: "HR",
		iso3166CountryCode: "HRV",
		cultureCode: "hr-HR",
		currency: Currency.HRK,
		region: CultureRegion.Europe)]
	Croatia = 385,

	/// <summary>
	/// Cuba's value 53 equals its dial code.
	/// </summary>
	[Culture(countryName: "Cuba",
		dialCode: "53",
		iso3166CountryCode2: "CU",
		iso3166CountryCode: "CUB",
		cultureCode: "es-CU",
		currency: Currency.CUP,
		region: CultureRegion.LatinAmerica)]
	Cuba = 53,

	/// <summary>
	/// Cyprus uses Greek "el-CY" while Greece uses "el-GR". Both carry EUR.
	/// </summary>
	[Culture(countryName: "Cyprus",
		dialCode: "357",
		iso3166CountryCode2: "CY",
		iso3166CountryCode: "CYP",
		cultureCode: "el-CY",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Cyprus = 357,

	/// <summary>
	/// Czech Republic's value 420 sits next to Slovakia's 421, and each equals its own dial code.
	/// </summary>
	[Culture(countryName: "Czech Republic",
		dialCode: "420",
		iso3166CountryCode2: "CZ",
		iso3166CountryCode: "CZE",
		cultureCode: "cs-CZ",
		currency: Currency.CZK,
		region: CultureRegion.Europe)]
	CzechRepublic = 420,

	/// <summary>
	/// The member name RDC differs from countryName "Congo Kinshasa". Its value 243 sits beside
	/// CongoBrazzaville's 242 further down.
	/// </summary>
	[Culture(countryName: "Congo Kinshasa",
		dialCode: "243",
		iso3166CountryCode2: "CD",
		iso3166CountryCode: "COD",
		cultureCode: "fr-CD",
		currency: Currency.CDF,
		region: CultureRegion.Africa)]
	RDC = 243,

	/// <summary>
	/// DKK also appears on Greenland, and Denmark's value 45 equals its dial code.
	/// </summary>
	[Culture(countryName: "Denmark",
		dialCode: "45",
		iso3166CountryCode2: "DK",
		iso3166CountryCode: "DNK",
		cultureCode: "da-DK",
		currency: Currency.DKK,
		region: CultureRegion.Europe)]
	Denmark = 45,

	/// <summary>
	/// Djibouti's value 253 equals its dial code.
	/// </summary>
	[Culture(countryName: "Djibouti",
		dialCode: "253",
		iso3166CountryCode2: "DJ",
		iso3166CountryCode: "DJI",
		cultureCode: "fr-DJ",
		currency: Currency.DJF,
		region: CultureRegion.Africa)]
	Djibouti = 253,

	/// <summary>
	/// Dominica takes 1767, the leading 1 plus area code 767. It is an XCD member.
	/// </summary>
	[Culture(countryName: "Dominica",
		dialCode: "1767",
		iso3166CountryCode2: "DM",
		iso3166CountryCode: "DMA",
		cultureCode: "en-DM",
		currency: Currency.XCD,
		region: CultureRegion.Caribbean)]
	Dominica = 1767,

	/// <summary>
	/// Dominican Republic takes 1809, the leading 1 plus area code 809.
	/// </summary>
	[Culture(countryName: "Dominican Republic",
		dialCode: "1809",
		iso3166CountryCode2: "DO",
		iso3166CountryCode: "DOM",
		cultureCode: "es-DO",
		currency: Currency.DOP,
		region: CultureRegion.Caribbean)]
	DominicanRepublic = 1809,

	/// <summary>
	/// East Timor's ISO codes TL and TLS differ from its English name. It uses USD, and its value
	/// is 670.
	/// </summary>
	[Culture(countryName: "East Timor",
		dialCode: "670",
		iso3166CountryCode2: "TL",
		iso3166CountryCode: "TLS",
		cultureCode: "pt-TL",
		currency: Currency.USD,
		region: CultureRegion.APAC)]
	EastTimor = 670,

	/// <summary>
	/// Ecuador is another USD member outside the United States, and its value 593 equals its dial
	/// code.
	/// </summary>
	[Culture(countryName: "Ecuador",
		dialCode: "593",
		iso3166CountryCode2: "EC",
		iso3166CountryCode: "ECU",
		cultureCode: "es-EC",
		currency: Currency.USD,
		region: CultureRegion.LatinAmerica)]
	Ecuador = 593,

	/// <summary>
	/// Egypt's two-digit dial code 20 is also its value.
	/// </summary>
	[Culture(countryName: "Egypt",
		dialCode: "20",
		iso3166CountryCode2: "EG",
		iso3166CountryCode: "EGY",
		cultureCode: "ar-EG",
		currency: Currency.EGP,
		region: CultureRegion.MENA)]
	Egypt = 20,

	/// <summary>
	/// El Salvador carries currency SVC, and its value 503 equals its dial code.
	/// </summary>
	[Culture(countryName: "El Salvador",
		dialCode: "503",
		iso3166CountryCode2: "SV",
		iso3166CountryCode: "SLV",
		cultureCode: "es-SV",
		currency: Currency.SVC,
		region: CultureRegion.LatinAmerica)]
	ElSalvador = 503,

	/// <summary>
	/// Equatorial Guinea uses Spanish "es-GQ" and the XAF currency. Its value 240 equals its dial
	/// code.
	/// </summary>
	[Culture(countryName: "Equatorial Guinea",
		dialCode: "240",
		iso3166CountryCode2: "GQ",
		iso3166CountryCode: "GNQ",
		cultureCode: "es-GQ",
		currency: Currency.XAF,
		region: CultureRegion.Africa)]
	EquatorialGuinea = 240,

	/// <summary>
	/// Eritrea's value 291 equals its dial code.
	/// </summary>
	[Culture(countryName: "Eritrea",
		dialCode: "291",
		iso3166CountryCode2: "ER",
		iso3166CountryCode: "ERI", 
		cultureCode: "ar-ER",
		currency: Currency.ERN,
		region: CultureRegion.Africa)]
	Eritrea = 291,

	/// <summary>
	/// Estonia is a EUR member, and its value 372 equals its dial code.
	/// </summary>
	[Culture(countryName: "Estonia",
		dialCode: "372",
		iso3166CountryCode2: "EE",
		iso3166CountryCode: "EST",
		cultureCode: "et-EE",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Estonia = 372,

	/// <summary>
	/// Ethiopia uses culture "am-ET", and its value 251 equals its dial code.
	/// </summary>
	[Culture(countryName: "Ethiopia",
		dialCode: "251",
		iso3166CountryCode2: "ET",
		iso3166CountryCode: "ETH",
		cultureCode: "am-ET",
		currency: Currency.ETB,
		region: CultureRegion.Africa)]
	Ethiopia = 251,

	/// <summary>
	/// Fiji's value 679 equals its dial code.
	/// </summary>
	[Culture(countryName: "Fiji",
		dialCode: "679",
		iso3166CountryCode2: "FJ",
		iso3166CountryCode: "FJI",
		cultureCode: "en-FJ",
		currency: Currency.FJD,
		region: CultureRegion.APAC)]
	Fiji = 679,

	/// <summary>
	/// Finland's value 358 equals its dial code.
	/// </summary>
	[Culture(countryName: "Finland",
		dialCode: "358",
		iso3166CountryCode2: "FI",
		iso3166CountryCode: "FIN",
		cultureCode: "fi-FI",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Finland = 358,

	/// <summary>
	/// France's value 33 equals its dial code, and its culture is "fr-FR".
	/// </summary>
	[Culture(countryName: "France",
		dialCode: "33",
		iso3166CountryCode2: "FR",
		iso3166CountryCode: "FRA",
		cultureCode: "fr-FR",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	France = 33,

	/// <summary>
	/// French Guiana uses EUR and "fr-GF", and its value 594 equals its dial code.
	/// </summary>
	[Culture(countryName: "French Guiana",
		dialCode: "594",
		iso3166CountryCode2: "GF",
		iso3166CountryCode: "GUF",
		cultureCode: "fr-GF",
		currency: Currency.EUR,
		region: CultureRegion.Caribbean)]
	FrenchGuiana = 594,

	/// <summary>
	/// XPF is shared with New Caledonia and Wallis and Futuna.
	/// </summary>
	[Culture(countryName: "French Polynesia",
		dialCode: "689",
		iso3166CountryCode2: "PF",
		iso3166CountryCode: "PYF",
		cultureCode: "fr-PF",
		currency: Currency.XPF,
		region: CultureRegion.APAC)]
	FrenchPolynesia = 689,

	/// <summary>
	/// Gabon is an XAF member, and its value 241 equals its dial code.
	/// </summary>
	[Culture(countryName: "Gabon",
		dialCode: "241",
		iso3166CountryCode2: "GA",
		iso3166CountryCode: "GAB",
		cultureCode: "fr-GA",
		currency: Currency.XAF,
		region: CultureRegion.Africa)]
	Gabon = 241,

	/// <summary>
	/// Gambia's value 220 equals its dial code.
	/// </summary>
	[Culture(countryName: "Gambia",
		dialCode: "220",
		iso3166CountryCode2: "GM",
		iso3166CountryCode: "GMB",
		cultureCode: "en-GM",
		currency: Currency.GMD,
		region: CultureRegion.Africa)]
	Gambia = 220,

	/// <summary>
	/// Georgia's value 995 equals its dial code.
	/// </summary>
	[Culture(countryName: "Georgia",
		dialCode: "995",
		iso3166CountryCode2: "GE",
		iso3166CountryCode: "GEO",
		cultureCode: "ka-GE",
		currency: Currency.GEL,
		region: CultureRegion.Europe)]
	Georgia = 995,

	/// <summary>
	/// Germany's ISO codes DE and DEU do not come from the English name. Its value 49 equals its
	/// dial code.
	/// </summary>
	[Culture(countryName: "Germany",
		dialCode: "49",
		iso3166CountryCode2: "DE",
		iso3166CountryCode: "DEU",
		cultureCode: "de-DE",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Germany = 49,

	/// <summary>
	/// Ghana's value 233 equals its dial code.
	/// </summary>
	[Culture(countryName: "Ghana",
		dialCode: "233",
		iso3166CountryCode2: "GH",
		iso3166CountryCode: "GHA",
		cultureCode: "en-GH",
		currency: Currency.GHS,
		region: CultureRegion.Africa)]
	Ghana = 233,

	/// <summary>
	/// Gibraltar carries GIP, and its value 350 equals its dial code.
	/// </summary>
	[Culture(countryName: "Gibraltar",
		dialCode: "350",
		iso3166CountryCode2: "GI",
		iso3166CountryCode: "GIB",
		cultureCode: "en-GI",
		currency: Currency.GIP,
		region: CultureRegion.Europe)]
	Gibraltar = 350,

	/// <summary>
	/// Greece's value 30 equals its dial code.
	/// </summary>
	[Culture(countryName: "Greece",
		dialCode: "30",
		iso3166CountryCode2: "GR",
		iso3166CountryCode: "GRC",
		cultureCode: "el-GR",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Greece = 30,

	/// <summary>
	/// Greenland shares DKK with Denmark, and its value 299 equals its dial code.
	/// </summary>
	[Culture(countryName: "Greenland",
		dialCode: "299",
		iso3166CountryCode2: "GL",
		iso3166CountryCode: "GRL",
		cultureCode: "kl-GL",
		currency: Currency.DKK,
		region: CultureRegion.Europe)]
	Greenland = 299,

	/// <summary>
	/// Grenada takes 1473, the leading 1 plus area code 473. It is an XCD member.
	/// </summary>
	[Culture(countryName: "Grenada",
		dialCode: "1473",
		iso3166CountryCode2: "GD",
		iso3166CountryCode: "GRD",
		cultureCode: "en-GD",
		currency: Currency.XCD,
		region: CultureRegion.Caribbean)]
	Grenada = 1473,

	/// <summary>
	/// Guadeloupe's value 590 equals its dial code.
	/// </summary>
	[Culture(countryName: "Guadeloupe",
		dialCode: "590",
		iso3166CountryCode2: "GP",
		iso3166CountryCode: "GLP",
		cultureCode: "fr-GP",
		currency: Currency.EUR,
		region: CultureRegion.Caribbean)]
	Guadeloupe = 590,

	/// <summary>
	/// Guatemala's value 502 equals its dial code.
	/// </summary>
	[Culture(countryName: "Guatemala",
		dialCode: "502",
		iso3166CountryCode2: "GT",
		iso3166CountryCode: "GTM",
		cultureCode: "es-GT",
		currency: Currency.GTQ,
		region: CultureRegion.LatinAmerica)]
	Guatemala = 502,

	/// <summary>
	/// Guinea's value is 224. Guinea-Bissau uses 245 and Equatorial Guinea 240, so the three stay
	/// separate.
	/// </summary>
	[Culture(countryName: "Guinea",
		dialCode: "224",
		iso3166CountryCode2: "GN",
		iso3166CountryCode: "GIN",
		cultureCode: "fr-GN",
		currency: Currency.GNF,
		region: CultureRegion.Africa)]
	Guinea = 224,

	/// <summary>
	/// Guinea-Bissau uses Portuguese "pt-GW" but shares XOF with its French-speaking neighbours.
	/// </summary>
	[Culture(countryName: "Guinea-Bissau",
		dialCode: "245",
		iso3166CountryCode2: "GW",
		iso3166CountryCode: "GNB",
		cultureCode: "pt-GW",
		currency: Currency.XOF,
		region: CultureRegion.Africa)]
	GuineaBissau = 245,

	/// <summary>
	/// Guyana's value 592 equals its dial code.
	/// </summary>
	[Culture(countryName: "Guyana",
		dialCode: "592",
		iso3166CountryCode2: "GY",
		iso3166CountryCode: "GUY",
		cultureCode: "en-GY",
		currency: Currency.GYD,
		region: CultureRegion.Caribbean)]
	Guyana = 592,

	/// <summary>
	/// Haiti's value 509 equals its dial code.
	/// </summary>
	[Culture(countryName: "Haiti",
		dialCode: "509",
		iso3166CountryCode2: "HT",
		iso3166CountryCode: "HTI",
		cultureCode: "fr-HT",
		currency: Currency.HTG,
		region: CultureRegion.Caribbean)]
	Haiti = 509,

	/// <summary>
	/// Honduras's value 504 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Honduras",
		dialCode: "504",
		iso3166CountryCode2: "HN",
		iso3166CountryCode: "HND",
		cultureCode: "es-HN",
		currency: Currency.HNL,
		region: CultureRegion.LatinAmerica)]
	Honduras = 504,

	/// <summary>
	/// Hong Kong carries HKD rather than China's CNY. Its value 852 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Hong Kong",
		dialCode: "852",
		iso3166CountryCode2: "HK",
		iso3166CountryCode: "HKG",
		cultureCode: "zh-HK",
		currency: Currency.HKD,
		region: CultureRegion.APAC)]
	HongKong = 852,

	/// <summary>
	/// Hungary's value 36 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Hungary",
		dialCode: "36",
		iso3166CountryCode2: "HU",
		iso3166CountryCode: "HUN",
		cultureCode: "hu-HU",
		currency: Currency.HUF,
		region: CultureRegion.Europe)]
	Hungary = 36,

	/// <summary>
	/// Iceland's value 354 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Iceland",
		dialCode: "354",
		iso3166CountryCode2: "IS",
		iso3166CountryCode: "ISL",
		cultureCode: "is-IS",
		currency: Currency.ISK,
		region: CultureRegion.Europe)]
	Iceland = 354,

	/// <summary>
	/// India's culture is "en-IN", and its value 91 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "India",
		dialCode: "91",
		iso3166CountryCode2: "IN",
		iso3166CountryCode: "IND",
		cultureCode: "en-IN",
		currency: Currency.INR,
		region: CultureRegion.APAC)]
	India = 91,

	/// <summary>
	/// Indonesia's value 62 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Indonesia",
		dialCode: "62",
		iso3166CountryCode2: "ID",
		iso3166CountryCode: "IDN",
		cultureCode: "id-ID",
		currency: Currency.IDR,
		region: CultureRegion.APAC)]
	Indonesia = 62,

	/// <summary>
	/// Iran uses "fa-IR" while Afghanistan uses "fa-AF". Iran's value 98 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Iran",
		dialCode: "98",
		iso3166CountryCode2: "IR",
		iso3166CountryCode: "IRN",
		cultureCode: "fa-IR",
		currency: Currency.IRR,
		region: CultureRegion.MENA)]
	Iran = 98,

	/// <summary>
	/// Iraq's value 964 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Iraq",
		dialCode: "964",
		iso3166CountryCode2: "IQ",
		iso3166CountryCode: "IRQ",
		cultureCode: "ar-IQ",
		currency: Currency.IQD,
		region: CultureRegion.MENA)]
	Iraq = 964,

	/// <summary>
	/// Ireland is a EUR member with culture "en-IE". Its value 353 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Ireland",
		dialCode: "353",
		iso3166CountryCode2: "IE",
		iso3166CountryCode: "IRL",
		cultureCode: "en-IE",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Ireland = 353,

	/// <summary>
	/// ILS also appears on the Palestinian Territory member. Israel's value 972 equals its dial
	/// code.
	/// </summary>
	[Culture(
		countryName: "Israel",
		dialCode: "972",
		iso3166CountryCode2: "IL",
		iso3166CountryCode: "ISR",
		cultureCode: "he-IL",
		currency: Currency.ILS,
		region: CultureRegion.Europe)]
	Israel = 972,

	/// <summary>
	/// Italy's value 39 equals its dial code. Vatican City reuses the "it" language with its own
	/// region VA.
	/// </summary>
	[Culture(
		countryName: "Italy",
		dialCode: "39",
		iso3166CountryCode2: "IT",
		iso3166CountryCode: "ITA",
		cultureCode: "it-IT",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Italy = 39,

	/// <summary>
	/// Jamaica takes 1876, the leading 1 plus area code 876.
	/// </summary>
	[Culture(countryName: "Jamaica",
		dialCode: "1876",
		iso3166CountryCode2: "JM",
		iso3166CountryCode: "JAM",
		cultureCode: "en-JM",
		currency: Currency.JMD,
		region: CultureRegion.Caribbean)]
	Jamaica = 1876,

	/// <summary>
	/// Japan's value 81 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Japan",
		dialCode: "81",
		iso3166CountryCode2: "JP",
		iso3166CountryCode: "JPN",
		cultureCode: "ja-JP",
		currency: Currency.JPY,
		region: CultureRegion.APAC)]
	Japan = 81,

	/// <summary>
	/// Jordan's value 962 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Jordan",
		dialCode: "962",
		iso3166CountryCode2: "JO",
		iso3166CountryCode: "JOR",
		cultureCode: "ar-JO",
		currency: Currency.JOD,
		region: CultureRegion.MENA)]
	Jordan = 962,

	/// <summary>
	/// Kazakhstan shares the value 7 with Russia, so the two are the same value at run time. Code
	/// starting from the number cannot tell which was written, and Enum.GetName may return either
	/// name.
	/// </summary>
	[Culture(
		countryName: "Kazakhstan",
		dialCode: "7",
		iso3166CountryCode2: "KZ",
		iso3166CountryCode: "KAZ",
		cultureCode: "kk-KZ",
		currency: Currency.KZT,
		region: CultureRegion.Europe)]
	Kazakhstan = 7,

	[Culture(
		countryName: "Kenya",
		dialCode: "254",
		iso3166CountryCode2: "KE",
		iso3166CountryCode: "KEN",
		cultureCode: "en-KE",
		currency: Currency.KES,
		region: CultureRegion.Africa)]
	Kenya = 8,

	/// <summary>
	/// Kuwait's value 965 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Kuwait",
		dialCode: "965",
		iso3166CountryCode2: "KW",
		iso3166CountryCode: "KWT",
		cultureCode: "ar-KW",
		currency: Currency.KWD,
		region: CultureRegion.MENA)]
	Kuwait = 965,

	/// <summary>
	/// Kyrgyzstan's value 996 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Kyrgyzstan",
		dialCode: "996",
		iso3166CountryCode2: "KG",
		iso3166CountryCode: "KGZ",
		cultureCode: "ky-KG",
		currency: Currency.KGS,
		region: CultureRegion.Europe)]
	Kyrgyzstan = 996,

	/// <summary>
	/// Laos's value 856 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Laos",
		dialCode: "856",
		iso3166CountryCode2: "LA",
		iso3166CountryCode: "LAO",
		cultureCode: "lo-LA",
		currency: Currency.LAK,
		region: CultureRegion.APAC)]
	Laos = 856,

	/// <summary>
	/// Latvia's value 371 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Latvia",
		dialCode: "371",
		iso3166CountryCode2: "LV",
		iso3166CountryCode: "LVA",
		cultureCode: "lv-LV",
		currency: Currency.LVL,
		region: CultureRegion.Europe)]
	Latvia = 371,

	/// <summary>
	/// Lebanon's value 961 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Lebanon",
		dialCode: "961",
		iso3166CountryCode2: "LB",
		iso3166CountryCode: "LBN",
		cultureCode: "ar-LB",
		currency: Currency.LBP,
		region: CultureRegion.MENA)]
	Lebanon = 961,

	/// <summary>
	/// Lesotho's value 266 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Lesotho",
		dialCode: "266",
		iso3166CountryCode2: "LS",
		iso3166CountryCode: "LSO",
		cultureCode: "en-LS",
		currency: Currency.LSL,
		region: CultureRegion.Africa)]
	Lesotho = 266,

	/// <summary>
	/// Liberia's value 231 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Liberia",
		dialCode: "231",
		iso3166CountryCode2: "LR",
		iso3166CountryCode: "LBR",
		cultureCode: "en-LR",
		currency: Currency.LRD,
		region: CultureRegion.Africa)]
	Liberia = 231,

	/// <summary>
	/// Libya's value 218 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Libya",
		dialCode: "218",
		iso3166CountryCode2: "LY",
		iso3166CountryCode: "LBY",
		cultureCode: "ar-LY",
		currency: Currency.LYD,
		region: CultureRegion.MENA)]
	Libya = 218,

	/// <summary>
	/// Liechtenstein shares CHF with Switzerland, and its value 423 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Liechtenstein",
		dialCode: "423",
		iso3166CountryCode2: "LI",
		iso3166CountryCode: "LIE",
		cultureCode: "de-LI",
		currency: Currency.CHF,
		region: CultureRegion.Europe)]
	Liechtenstein = 423,

	/// <summary>
	/// Lithuania's value 370 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Lithuania",
		dialCode: "370",
		iso3166CountryCode2: "LT",
		iso3166CountryCode: "LTU",
		cultureCode: "lt-LT",
		currency: Currency.LTL,
		region: CultureRegion.Europe)]
	Lithuania = 370,

	/// <summary>
	/// Luxembourg uses French "fr-LU" and EUR. Its value 352 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Luxembourg",
		dialCode: "352",
		iso3166CountryCode2: "LU",
		iso3166CountryCode: "LUX",
		cultureCode: "fr-LU",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Luxembourg = 352,

	/// <summary>
	/// Macau carries MOP, and its value 853 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Macau",
		dialCode: "853",
		iso3166CountryCode2: "MO",
		iso3166CountryCode: "MAC",
		cultureCode: "zh-MO",
		currency: Currency.MOP,
		region: CultureRegion.APAC)]
	Macau = 853,

	/// <summary>
	/// Currency.MKD has the same letters as the string code "MKD", but they are separate types.
	/// Macedonia's value is 389.
	/// </summary>
	[Culture(
		countryName: "Macedonia",
		dialCode: "389",
		iso3166CountryCode2: "MK",
		iso3166CountryCode: "MKD",
		cultureCode: "mk-MK",
		currency: Currency.MKD,
		region: CultureRegion.Europe)]
	Macedonia = 389,

	/// <summary>
	/// Madagascar's value 261 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Madagascar",
		dialCode: "261",
		iso3166CountryCode2: "MG",
		iso3166CountryCode: "MDG",
		cultureCode: "fr-MG",
		currency: Currency.MGA,
		region: CultureRegion.Africa)]
	Madagascar = 261,

	/// <summary>
	/// Malawi's value 265 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Malawi",
		dialCode: "265",
		iso3166CountryCode2: "MW",
		iso3166CountryCode: "MWI",
		cultureCode: "en-MW",
		currency: Currency.MWK,
		region: CultureRegion.Africa)]
	Malawi = 265,

	/// <summary>
	/// Malaysia's value 60 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Malaysia",
		dialCode: "60",
		iso3166CountryCode2: "MY",
		iso3166CountryCode: "MYS",
		cultureCode: "ms-MY",
		currency: Currency.MYR,
		region: CultureRegion.APAC)]
	Malaysia = 60,

	/// <summary>
	/// Maldives uses culture "dv-MV", and its value 960 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Maldives",
		dialCode: "960",
		iso3166CountryCode2: "MV",
		iso3166CountryCode: "MDV",
		cultureCode: "dv-MV",
		currency: Currency.MVR,
		region: CultureRegion.APAC)]
	Maldives = 960,

	/// <summary>
	/// Mali is an XOF member, and its value 223 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Mali",
		dialCode: "223",
		iso3166CountryCode2: "ML",
		iso3166CountryCode: "MLI",
		cultureCode: "fr-ML",
		currency: Currency.XOF,
		region: CultureRegion.Africa)]
	Mali = 223,

	/// <summary>
	/// Malta's value 356 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Malta",
		dialCode: "356",
		iso3166CountryCode2: "MT",
		iso3166CountryCode: "MLT",
		cultureCode: "mt-MT",
		currency: Currency.MTL,
		region: CultureRegion.Europe)]
	Malta = 356,

	/// <summary>
	/// Martinique uses EUR and "fr-MQ", and its value 596 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Martinique",
		dialCode: "596",
		iso3166CountryCode2: "MQ",
		iso3166CountryCode: "MTQ",
		cultureCode: "fr-MQ",
		currency: Currency.EUR,
		region: CultureRegion.Caribbean)]
	Martinique = 596,

	/// <summary>
	/// Mauritania's value 222 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Mauritania",
		dialCode: "222",
		iso3166CountryCode2: "MR",
		iso3166CountryCode: "MRT",
		cultureCode: "ar-MR",
		currency: Currency.MRO,
		region: CultureRegion.Africa)]
	Mauritania = 222,

	/// <summary>
	/// Mauritius's value 230 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Mauritius",
		dialCode: "230",
		iso3166CountryCode2: "MU",
		iso3166CountryCode: "MUS",
		cultureCode: "en-MU",
		currency: Currency.MUR,
		region: CultureRegion.Africa)]
	Mauritius = 230,

	/// <summary>
	/// Mayotte shares both dialCode "262" and value 262 with Réunion, so the two members are equal
	/// at run time.
	/// </summary>
	[Culture(
		countryName: "Mayotte",
		dialCode: "262",
		iso3166CountryCode2: "YT",
		iso3166CountryCode: "MYT",
		cultureCode: "fr-YT",
		currency: Currency.EUR,
		region: CultureRegion.Africa)]
	Mayotte = 262,

	/// <summary>
	/// Mexico's value 52 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Mexico",
		dialCode: "52",
		iso3166CountryCode2: "MX",
		iso3166CountryCode: "MEX",
		cultureCode: "es-MX",
		currency: Currency.MXN,
		region: CultureRegion.LatinAmerica)]
	Mexico = 52,

	/// <summary>
	/// Micronesia's ISO codes FM and FSM differ from its English name. It uses USD, and its value
	/// is 691.
	/// </summary>
	[Culture(countryName: "Micronesia",
		dialCode: "691",
		iso3166CountryCode2: "FM",
		iso3166CountryCode: "FSM",
		cultureCode: "en-FM",
		currency: Currency.USD,
		region: CultureRegion.APAC)]
	Micronesia = 691,

	/// <summary>
	/// Moldova uses Romanian "ro-MD" while Romania uses "ro-RO". Moldova's value 373 equals its
	/// dial code.
	/// </summary>
	[Culture(
		countryName: "Moldova",
		dialCode: "373",
		iso3166CountryCode2: "MD",
		iso3166CountryCode: "MDA",
		cultureCode: "ro-MD",
		currency: Currency.MDL,
		region: CultureRegion.Europe)]
	Moldova = 373,

	/// <summary>
	/// Monaco is a EUR member, and its value 377 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Monaco",
		dialCode: "377",
		iso3166CountryCode2: "MC",
		iso3166CountryCode: "MCO",
		cultureCode: "fr-MC",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Monaco = 377,

	/// <summary>
	/// Mongolia's value 976 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Mongolia",
		dialCode: "976",
		iso3166CountryCode2: "MN",
		iso3166CountryCode: "MNG",
		cultureCode: "mn-MN",
		currency: Currency.MNT,
		region: CultureRegion.APAC)]
	Mongolia = 976,

	/// <summary>
	/// Montenegro uses EUR and "sr-ME". Its value 382 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Montenegro",
		dialCode: "382",
		iso3166CountryCode2: "ME",
		iso3166CountryCode: "MNE",
		cultureCode: "sr-ME",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Montenegro = 382,

	/// <summary>
	/// Montserrat takes 1664, the leading 1 plus area code 664. It is an XCD member.
	/// </summary>
	[Culture(countryName: "Montserrat",
		dialCode: "1664",
		iso3166CountryCode2: "MS",
		iso3166CountryCode: "MSR",
		cultureCode: "en-MS",
		currency: Currency.XCD,
		region: CultureRegion.Caribbean)]
	Montserrat = 1664,

	/// <summary>
	/// Morocco's value 212 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Morocco",
		dialCode: "212",
		iso3166CountryCode2: "MA",
		iso3166CountryCode: "MAR",
		cultureCode: "ar-MA",
		currency: Currency.MAD,
		region: CultureRegion.Africa)]
	Morocco = 212,

	/// <summary>
	/// Mozambique's value 258 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Mozambique",
		dialCode: "258",
		iso3166CountryCode2: "MZ",
		iso3166CountryCode: "MOZ",
		cultureCode: "pt-MZ",
		currency: Currency.MZN,
		region: CultureRegion.Africa)]
	Mozambique = 258,

	/// <summary>
	/// Myanmar's value 95 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Myanmar",
		dialCode: "95",
		iso3166CountryCode2: "MM",
		iso3166CountryCode: "MMR",
		cultureCode: "my-MM",
		currency: Currency.MMK,
		region: CultureRegion.APAC)]
	Myanmar = 95,

	/// <summary>
	/// Namibia's value 264 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Namibia",
		dialCode: "264",
		iso3166CountryCode2: "NA",
		iso3166CountryCode: "NAM",
		cultureCode: "en-NA",
		currency: Currency.NAD,
		region: CultureRegion.Africa)]
	Namibia = 264,

	/// <summary>
	/// Nepal's value 977 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Nepal",
		dialCode: "977",
		iso3166CountryCode2: "NP",
		iso3166CountryCode: "NPL",
		cultureCode: "ne-NP",
		currency: Currency.NPR,
		region: CultureRegion.APAC)]
	Nepal = 977,

	/// <summary>
	/// Netherlands's value 31 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Netherlands",
		dialCode: "31",
		iso3166CountryCode2: "NL",
		iso3166CountryCode: "NLD",
		cultureCode: "nl-NL",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Netherlands = 31,

	/// <summary>
	/// ANG is shared with Sint Maarten. The value 599 equals the dial code.
	/// </summary>
	[Culture(countryName: "Netherlands Antilles",
		dialCode: "599",
		iso3166CountryCode2: "AN",
		iso3166CountryCode: "ANT",
		cultureCode: "nl-AN",
		currency: Currency.ANG,
		region: CultureRegion.Caribbean)]
	NetherlandsAntilles = 599,

	/// <summary>
	/// New Caledonia is an XPF member, and its value 687 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "New Caledonia",
		dialCode: "687",
		iso3166CountryCode2: "NC",
		iso3166CountryCode: "NCL",
		cultureCode: "fr-NC",
		currency: Currency.XPF,
		region: CultureRegion.APAC)]
	NewCaledonia = 687,

	/// <summary>
	/// NZD also appears on Tokelau. New Zealand's value 64 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "New Zealand",
		dialCode: "64",
		iso3166CountryCode2: "NZ",
		iso3166CountryCode: "NZL",
		cultureCode: "en-NZ",
		currency: Currency.NZD,
		region: CultureRegion.APAC)]
	NewZealand = 64,

	/// <summary>
	/// Nicaragua's value 505 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Nicaragua",
		dialCode: "505",
		iso3166CountryCode2: "NI",
		iso3166CountryCode: "NIC",
		cultureCode: "es-NI",
		currency: Currency.NIO,
		region: CultureRegion.LatinAmerica)]
	Nicaragua = 505,

	/// <summary>
	/// Niger's value is 227 while Nigeria's is 234, so the similar names never collide.
	/// </summary>
	[Culture(
		countryName: "Niger",
		dialCode: "227",
		iso3166CountryCode2: "NE",
		iso3166CountryCode: "NER",
		cultureCode: "fr-NE",
		currency: Currency.XOF,
		region: CultureRegion.Africa)]
	Niger = 227,

	/// <summary>
	/// Nigeria's value 234 equals its dial code, and its culture is "en-NG".
	/// </summary>
	[Culture(
		countryName: "Nigeria",
		dialCode: "234",
		iso3166CountryCode2: "NG",
		iso3166CountryCode: "NGA",
		cultureCode: "en-NG",
		currency: Currency.NGN,
		region: CultureRegion.Africa)]
	Nigeria = 234,

	/// <summary>
	/// North Korea's ISO codes KP and PRK differ from its English name. Its value 850 equals its
	/// dial code.
	/// </summary>
	[Culture(
		countryName: "North Korea",
		dialCode: "850",
		iso3166CountryCode2: "KP",
		iso3166CountryCode: "PRK",
		cultureCode: "ko-KP",
		currency: Currency.KPW,
		region: CultureRegion.APAC)]
	NorthKorea = 850,

	/// <summary>
	/// NOK also appears on Svalbard and Jan Mayen, whose value starts with Norway's 47.
	/// </summary>
	[Culture(
		countryName: "Norway",
		dialCode: "47",
		iso3166CountryCode2: "NO",
		iso3166CountryCode: "NOR",
		cultureCode: "no-NO",
		currency: Currency.NOK,
		region: CultureRegion.Europe)]
	Norway = 47,

	/// <summary>
	/// Oman's value 968 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Oman",
		dialCode: "968",
		iso3166CountryCode2: "OM",
		iso3166CountryCode: "OMN",
		cultureCode: "ar-OM",
		currency: Currency.OMR,
		region: CultureRegion.APAC)]
	Oman = 968,

	/// <summary>
	/// Pakistan's value 92 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Pakistan",
		dialCode: "92",
		iso3166CountryCode2: "PK",
		iso3166CountryCode: "PAK",
		cultureCode: "ur-PK",
		currency: Currency.PKR,
		region: CultureRegion.APAC)]
	Pakistan = 92,

	/// <summary>
	/// The Palestinian Territory shares ILS with Israel, and its value 970 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Palestinian Territory",
		dialCode: "970",
		iso3166CountryCode2: "PS",
		iso3166CountryCode: "PSE",
		cultureCode: "ar-PS",
		currency: Currency.ILS,
		region: CultureRegion.APAC)]
	PalestinianTerritory = 970,

	/// <summary>
	/// Panama's value 507 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Panama",
		dialCode: "507",
		iso3166CountryCode2: "PA",
		iso3166CountryCode: "PAN",
		cultureCode: "es-PA",
		currency: Currency.PAB,
		region: CultureRegion.LatinAmerica)]
	Panama = 507,

	/// <summary>
	/// Papua New Guinea's value 675 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Papua New Guinea",
		dialCode: "675",
		iso3166CountryCode2: "PG",
		iso3166CountryCode: "PNG",
		cultureCode: "en-PG",
		currency: Currency.PGK,
		region: CultureRegion.APAC)]
	PapuaNewGuinea = 675,

	/// <summary>
	/// Paraguay's value 595 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Paraguay",
		dialCode: "595",
		iso3166CountryCode2: "PY",
		iso3166CountryCode: "PRY",
		cultureCode: "es-PY",
		currency: Currency.PYG,
		region: CultureRegion.LatinAmerica)]
	Paraguay = 595,

	/// <summary>
	/// Peru's value 51 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Peru",
		dialCode: "51",
		iso3166CountryCode2: "PE",
		iso3166CountryCode: "PER",
		cultureCode: "es-PE",
		currency: Currency.PEN,
		region: CultureRegion.LatinAmerica)]
	Peru = 51,

	/// <summary>
	/// Philippines's value 63 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Philippines",
		dialCode: "63",
		iso3166CountryCode2: "PH",
		iso3166CountryCode: "PHL",
		cultureCode: "en-PH",
		currency: Currency.PHP,
		region: CultureRegion.APAC)]
	Philippines = 63,

	/// <summary>
	/// Poland's value 48 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Poland",
		dialCode: "48",
		iso3166CountryCode2: "PL",
		iso3166CountryCode: "POL",
		cultureCode: "pl-PL",
		currency: Currency.PLN,
		region: CultureRegion.Europe)]
	Poland = 48,

	/// <summary>
	/// Portugal's value 351 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Portugal",
		dialCode: "351",
		iso3166CountryCode2: "PT",
		iso3166CountryCode: "PRT",
		cultureCode: "pt-PT",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Portugal = 351,

	/// <summary>
	/// The dialCode "1" is the same as USA's, so the dial code alone does not identify this member.
	/// The value 1002 keeps it a separate member from USA = 1.
	/// </summary>
	[Culture(countryName: "Puerto Rico",
		dialCode: "1",
		iso3166CountryCode2: "PR",
		iso3166CountryCode: "PRI",
		cultureCode: "es-PR",
		currency: Currency.USD,
		region: CultureRegion.Caribbean)]
	PuertoRico = 1002,

	/// <summary>
	/// Qatar's value 974 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Qatar",
		dialCode: "974",
		iso3166CountryCode2: "QA",
		iso3166CountryCode: "QAT",
		cultureCode: "ar-QA",
		currency: Currency.QAR,
		region: CultureRegion.APAC)]
	Qatar = 974,

	/// <summary>
	/// This member is out of alphabetical order, which does not matter because every value is set
	/// explicitly. Its value 242 sits beside RDC's 243.
	/// </summary>
	[Culture(
		countryName: "Congo Brazzaville",
		dialCode: "242",
		iso3166CountryCode2: "CG",
		iso3166CountryCode: "COG",
		cultureCode: "fr-CG",
		currency: Currency.XAF,
		region: CultureRegion.Africa)]
	CongoBrazzaville = 242,

	/// <summary>
	/// The member name contains a non-ASCII letter, which C# identifiers allow. Réunion shares
	/// dialCode "262" and value 262 with Mayotte.
	/// </summary>
	[Culture(
		countryName: "Réunion",
		dialCode: "262",
		iso3166CountryCode2: "RE",
		iso3166CountryCode: "REU",
		cultureCode: "fr-RE",
		currency: Currency.EUR,
		region: CultureRegion.Africa)]
	Réunion = 262,

	/// <summary>
	/// Romania's value 40 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Romania",
		dialCode: "40",
		iso3166CountryCode2: "RO",
		iso3166CountryCode: "ROU",
		cultureCode: "ro-RO",
		currency: Currency.RON,
		region: CultureRegion.Europe)]
	Romania = 40,

	/// <summary>
	/// Russia has the value 7, the same as Kazakhstan, so comparing a Country to Russia also
	/// matches a value written as Kazakhstan.
	/// </summary>
	[Culture(
		countryName: "Russia",
		dialCode: "7",
		iso3166CountryCode2: "RU",
		iso3166CountryCode: "RUS",
		cultureCode: "ru-RU",
		currency: Currency.RUB,
		region: CultureRegion.Europe)]
	Russia = 7,

	/// <summary>
	/// Rwanda's value 250 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Rwanda",
		dialCode: "250",
		iso3166CountryCode2: "RW",
		iso3166CountryCode: "RWA",
		cultureCode: "rw-RW",
		currency: Currency.RWF,
		region: CultureRegion.Africa)]
	Rwanda = 250,

	/// <summary>
	/// Sao Tome and Principe's value 239 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Sao Tome and Principe",
		dialCode: "239",
		iso3166CountryCode2: "ST",
		iso3166CountryCode: "STP",
		cultureCode: "pt-ST",
		currency: Currency.STD,
		region: CultureRegion.Africa)]
	SaoTomeandPrincipe = 239,

	/// <summary>
	/// Saudi Arabia's value 966 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Saudi Arabia",
		dialCode: "966",
		iso3166CountryCode2: "SA",
		iso3166CountryCode: "SAU",
		cultureCode: "ar-SA",
		currency: Currency.SAR,
		region: CultureRegion.APAC)]
	SaudiArabia = 966,

	/// <summary>
	/// Senegal is an XOF member, and its value 221 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Senegal",
		dialCode: "221",
		iso3166CountryCode2: "SN",
		iso3166CountryCode: "SEN",
		cultureCode: "fr-SN",
		currency: Currency.XOF,
		region: CultureRegion.Africa)]
	Senegal = 221,

	/// <summary>
	/// Serbia's ISO codes RS and SRB do not start with "SE". Its value 381 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Serbia",
		dialCode: "381",
		iso3166CountryCode2: "RS",
		iso3166CountryCode: "SRB",
		cultureCode: "sr-RS",
		currency: Currency.RSD,
		region: CultureRegion.Europe)]
	Serbia = 381,

	/// <summary>
	/// Seychelles's value 248 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Seychelles",
		dialCode: "248",
		iso3166CountryCode2: "SC",
		iso3166CountryCode: "SYC",
		cultureCode: "fr-SC",
		currency: Currency.SCR,
		region: CultureRegion.Africa)]
	Seychelles = 248,

	/// <summary>
	/// Sierra Leone's value 232 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Sierra Leone",
		dialCode: "232",
		iso3166CountryCode2: "SL",
		iso3166CountryCode: "SLE",
		cultureCode: "en-SL",
		currency: Currency.SLL,
		region: CultureRegion.Africa)]
	SierraLeone = 232,

	/// <summary>
	/// Singapore's value 65 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Singapore",
		dialCode: "65",
		iso3166CountryCode2: "SG",
		iso3166CountryCode: "SGP",
		cultureCode: "en-SG",
		currency: Currency.SGD,
		region: CultureRegion.APAC)]
	Singapore = 65,

	/// <summary>
	/// Sint Maarten takes 1721, the leading 1 plus 721. It shares ANG with Netherlands Antilles.
	/// </summary>
	[Culture(countryName: "Sint Maarten",
		dialCode: "1721",
		iso3166CountryCode2: "SX",
		iso3166CountryCode: "SXM",
		cultureCode: "nl-SX",
		currency: Currency.ANG,
		region: CultureRegion.Caribbean)]
	SintMaarten = 1721,

	/// <summary>
	/// Slovakia's value 421 sits next to Czech Republic's 420, and each equals its own dial code.
	/// </summary>
	[Culture(
		countryName: "Slovakia",
		dialCode: "421",
		iso3166CountryCode2: "SK",
		iso3166CountryCode: "SVK",
		cultureCode: "sk-SK",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Slovakia = 421,

	/// <summary>
	/// Slovenia's value 386 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Slovenia",
		dialCode: "386",
		iso3166CountryCode2: "SI",
		iso3166CountryCode: "SVN",
		cultureCode: "sl-SI",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Slovenia = 386,

	/// <summary>
	/// Solomon Islands's value 677 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Solomon Islands",
		dialCode: "677",
		iso3166CountryCode2: "SB",
		iso3166CountryCode: "SLB",
		cultureCode: "en-SB",
		currency: Currency.SBD,
		region: CultureRegion.APAC)]
	SolomonIslands = 677,

	/// <summary>
	/// Somalia's value 252 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Somalia",
		dialCode: "252",
		iso3166CountryCode2: "SO",
		iso3166CountryCode: "SOM",
		cultureCode: "so-SO",
		currency: Currency.SOS,
		region: CultureRegion.Africa)]
	Somalia = 252,

	/// <summary>
	/// South Africa's ISO codes ZA and ZAF differ from its English name. Its value 27 equals its
	/// dial code.
	/// </summary>
	[Culture(
		countryName: "South Africa",
		dialCode: "27",
		iso3166CountryCode2: "ZA",
		iso3166CountryCode: "ZAF",
		cultureCode: "en-ZA",
		currency: Currency.ZAR,
		region: CultureRegion.Africa)]
	SouthAfrica = 27,

	/// <summary>
	/// South Korea uses "ko-KR" while North Korea uses "ko-KP". South Korea's value 82 equals its
	/// dial code.
	/// </summary>
	[Culture(
		countryName: "South Korea",
		dialCode: "82",
		iso3166CountryCode2: "KR",
		iso3166CountryCode: "KOR",
		cultureCode: "ko-KR",
		currency: Currency.KRW,
		region: CultureRegion.APAC)]
	SouthKorea = 82,

	/// <summary>
	/// South Sudan's value 211 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "South Sudan",
		dialCode: "211",
		iso3166CountryCode2: "SS",
		iso3166CountryCode: "SSD",
		cultureCode: "en-SS",
		currency: Currency.SSP,
		region: CultureRegion.Africa)]
	SouthSudan = 211,

	/// <summary>
	/// Spain's value 34 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Spain",
		dialCode: "34",
		iso3166CountryCode2: "ES",
		iso3166CountryCode: "ESP",
		cultureCode: "es-ES",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	Spain = 34,

	/// <summary>
	/// Sri Lanka's value 94 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Sri Lanka",
		dialCode: "94",
		iso3166CountryCode2: "LK",
		iso3166CountryCode: "LKA",
		cultureCode: "si-LK",
		currency: Currency.LKR,
		region: CultureRegion.APAC)]
	SriLanka = 94,

	/// <summary>
	/// Sudan's value 249 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Sudan",
		dialCode: "249",
		iso3166CountryCode2: "SD",
		iso3166CountryCode: "SDN",
		cultureCode: "ar-SD",
		currency: Currency.SDG,
		region: CultureRegion.Africa)]
	Sudan = 249,

	/// <summary>
	/// Suriname's value 597 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Suriname",
		dialCode: "597",
		iso3166CountryCode2: "SR",
		iso3166CountryCode: "SUR",
		cultureCode: "nl-SR",
		currency: Currency.SRD,
		region: CultureRegion.LatinAmerica)]
	Suriname = 597,

	/// <summary>
	/// The dialCode and value 4779 join Norway's 47 with 79. The member also shares NOK with
	/// Norway.
	/// </summary>
	[Culture(countryName: "Svalbard and Jan Mayen",
		dialCode: "4779",
		iso3166CountryCode2: "SJ",
		iso3166CountryCode: "SJM",
		cultureCode: "no-SJ",
		currency: Currency.NOK,
		region: CultureRegion.Europe)]
	SvalbardandJanMayen = 4779,

	/// <summary>
	/// Swaziland's value 268 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Swaziland",
		dialCode: "268",
		iso3166CountryCode2: "SZ",
		iso3166CountryCode: "SWZ",
		cultureCode: "en-SZ",
		currency: Currency.SZL,
		region: CultureRegion.Africa)]
	Swaziland = 268,

	/// <summary>
	/// Sweden's value 46 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Sweden",
		dialCode: "46",
		iso3166CountryCode2: "SE",
		iso3166CountryCode: "SWE",
		cultureCode: "sv-SE",
		currency: Currency.SEK,
		region: CultureRegion.Europe)]
	Sweden = 46,

	/// <summary>
	/// Switzerland's ISO codes CH and CHE do not come from the English name. Its value 41 equals
	/// its dial code.
	/// </summary>
	[Culture(
		countryName: "Switzerland",
		dialCode: "41",
		iso3166CountryCode2: "CH",
		iso3166CountryCode: "CHE",
		cultureCode: "de-CH",
		currency: Currency.CHF,
		region: CultureRegion.Europe)]
	Switzerland = 41,

	/// <summary>
	/// Syria's value 963 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Syria",
		dialCode: "963",
		iso3166CountryCode2: "SY",
		iso3166CountryCode: "SYR",
		cultureCode: "ar-SY",
		currency: Currency.SYP,
		region: CultureRegion.APAC)]
	Syria = 963,

	/// <summary>
	/// Taiwan's value 886 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Taiwan",
		dialCode: "886",
		iso3166CountryCode2: "TW",
		iso3166CountryCode: "TWN",
		cultureCode: "zh-TW",
		currency: Currency.TWD,
		region: CultureRegion.APAC)]
	Taiwan = 886,

	/// <summary>
	/// Tajikistan's value 992 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Tajikistan",
		dialCode: "992",
		iso3166CountryCode2: "TJ",
		iso3166CountryCode: "TJK",
		cultureCode: "tg-TJ",
		currency: Currency.TJS,
		region: CultureRegion.APAC)]
	Tajikistan = 992,

	/// <summary>
	/// Tanzania's value 255 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Tanzania",
		dialCode: "255",
		iso3166CountryCode2: "TZ",
		iso3166CountryCode: "TZA",
		cultureCode: "sw-TZ",
		currency: Currency.TZS,
		region: CultureRegion.Africa)]
	Tanzania = 255,

	/// <summary>
	/// Thailand's value 66 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Thailand",
		dialCode: "66",
		iso3166CountryCode2: "TH",
		iso3166CountryCode: "THA",
		cultureCode: "th-TH",
		currency: Currency.THB,
		region: CultureRegion.APAC)]
	Thailand = 66,

	/// <summary>
	/// Togo is the last XOF member, and its value 228 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Togo",
		dialCode: "228",
		iso3166CountryCode2: "TG",
		iso3166CountryCode: "TGO",
		cultureCode: "fr-TG",
		currency: Currency.XOF,
		region: CultureRegion.Africa)]
	Togo = 228,

	/// <summary>
	/// Tokelau shares NZD with New Zealand, and its value 690 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Tokelau",
		dialCode: "690",
		iso3166CountryCode2: "TK",
		iso3166CountryCode: "TKL",
		cultureCode: "tk-TK",
		currency: Currency.NZD,
		region: CultureRegion.APAC)]
	Tokelau = 690,

	/// <summary>
	/// Tonga's value 676 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Tonga",
		dialCode: "676",
		iso3166CountryCode2: "TO",
		iso3166CountryCode: "TON",
		cultureCode: "to-TO",
		currency: Currency.TOP,
		region: CultureRegion.APAC)]
	Tonga = 676,

	/// <summary>
	/// Trinidad and Tobago takes 1868, the leading 1 plus area code 868.
	/// </summary>
	[Culture(countryName: "Trinidad and Tobago",
		dialCode: "1868",
		iso3166CountryCode2: "TT",
		iso3166CountryCode: "TTO",
		cultureCode: "en-TT",
		currency: Currency.TTD,
		region: CultureRegion.LatinAmerica)]
	TrinidadandTobago = 1868,

	/// <summary>
	/// Tunisia's value 216 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Tunisia",
		dialCode: "216",
		iso3166CountryCode2: "TN",
		iso3166CountryCode: "TUN",
		cultureCode: "ar-TN",
		currency: Currency.TND,
		region: CultureRegion.Africa)]
	Tunisia = 216,

	/// <summary>
	/// Turkey's value 90 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Turkey",
		dialCode: "90",
		iso3166CountryCode2: "TR",
		iso3166CountryCode: "TUR",
		cultureCode: "tr-TR",
		currency: Currency.TRY,
		region: CultureRegion.Europe)]
	Turkey = 90,

	/// <summary>
	/// Turkmenistan's value 993 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Turkmenistan",
		dialCode: "993",
		iso3166CountryCode2: "TM",
		iso3166CountryCode: "TKM",
		cultureCode: "tk-TM",
		currency: Currency.TMT,
		region: CultureRegion.APAC)]
	Turkmenistan = 993,

	/// <summary>
	/// Turks and Caicos Islands takes 1649, the leading 1 plus 649, and it uses USD.
	/// </summary>
	[Culture(countryName: "Turks and Caicos Islands",
		dialCode: "1649",
		iso3166CountryCode2: "TC",
		iso3166CountryCode: "TCA",
		cultureCode: "en-TC",
		currency: Currency.USD,
		region: CultureRegion.LatinAmerica)]
	TurksandCaicosIslands = 1649,

	/// <summary>
	/// Tuvalu shares AUD with Australia, and its value 688 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Tuvalu",
		dialCode: "688",
		iso3166CountryCode2: "TV",
		iso3166CountryCode: "TUV",
		cultureCode: "tvl-TV",
		currency: Currency.AUD,
		region: CultureRegion.APAC)]
	Tuvalu = 688,

	/// <summary>
	/// Uganda's value 256 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Uganda",
		dialCode: "256",
		iso3166CountryCode2: "UG",
		iso3166CountryCode: "UGA",
		cultureCode: "en-UG",
		currency: Currency.UGX,
		region: CultureRegion.Africa)]
	Uganda = 256,

	/// <summary>
	/// Ukraine's value 380 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Ukraine",
		dialCode: "380",
		iso3166CountryCode2: "UA",
		iso3166CountryCode: "UKR",
		cultureCode: "uk-UA",
		currency: Currency.UAH,
		region: CultureRegion.Europe)]
	Ukraine = 380,

	/// <summary>
	/// The ISO codes AE and ARE differ from the English initials. The value 971 equals the dial
	/// code.
	/// </summary>
	[Culture(
		countryName: "United Arab Emirates",
		dialCode: "971",
		iso3166CountryCode2: "AE",
		iso3166CountryCode: "ARE",
		cultureCode: "ar-AE",
		currency: Currency.AED,
		region: CultureRegion.APAC)]
	UnitedArabEmirates = 971,

	/// <summary>
	/// The two-letter code is GB, not UK, and the value 44 equals the dial code.
	/// </summary>
	[Culture(
		countryName: "United Kingdom",
		dialCode: "44",
		iso3166CountryCode2: "GB",
		iso3166CountryCode: "GBR",
		cultureCode: "en-GB",
		currency: Currency.GBP,
		region: CultureRegion.Europe)]
	UnitedKingdom = 44,

	/// <summary>
	/// The value 1 equals dialCode "1". Puerto Rico has the same dial code, and it is the first
	/// entry in Canada's list.
	/// </summary>
	[Culture(
		countryName: "United States",
		dialCode: "1",
		iso3166CountryCode2: "US",
		iso3166CountryCode: "USA",
		cultureCode: "en-US",
		currency: Currency.USD,
		region: CultureRegion.NorthAmerica)]
	USA = 1,

	/// <summary>
	/// Uruguay's value 598 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Uruguay",
		dialCode: "598",
		iso3166CountryCode2: "UY",
		iso3166CountryCode: "URY",
		cultureCode: "es-UY",
		currency: Currency.UYU,
		region: CultureRegion.LatinAmerica)]
	Uruguay = 598,

	/// <summary>
	/// Uzbekistan's value 998 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Uzbekistan",
		dialCode: "998",
		iso3166CountryCode2: "UZ",
		iso3166CountryCode: "UZB",
		cultureCode: "uz-UZ",
		currency: Currency.UZS,
		region: CultureRegion.APAC)]
	Uzbekistan = 998,

	/// <summary>
	/// Vanuatu's value 678 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Vanuatu",
		dialCode: "678",
		iso3166CountryCode2: "VU",
		iso3166CountryCode: "VUT",
		cultureCode: "bi-VU",
		currency: Currency.VUV,
		region: CultureRegion.APAC)]
	Vanuatu = 678,

	/// <summary>
	/// Vatican City uses "it-VA" and EUR, and its value 379 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Vatican City",
		dialCode: "379",
		iso3166CountryCode2: "VA",
		iso3166CountryCode: "VAT",
		cultureCode: "it-VA",
		currency: Currency.EUR,
		region: CultureRegion.Europe)]
	VaticanCity = 379,

	/// <summary>
	/// Venezuela's value 58 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Venezuela",
		dialCode: "58",
		iso3166CountryCode2: "VE",
		iso3166CountryCode: "VEN",
		cultureCode: "es-VE",
		currency: Currency.VEF,
		region: CultureRegion.LatinAmerica)]
	Venezuela = 58,

	/// <summary>
	/// Vietnam's value 84 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Vietnam",
		dialCode: "84",
		iso3166CountryCode2: "VN",
		iso3166CountryCode: "VNM",
		cultureCode: "vi-VN",
		currency: Currency.VND,
		region: CultureRegion.APAC)]
	Vietnam = 84,

	/// <summary>
	/// Wallis and Futuna is the third XPF member, and its value 681 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Wallis and Futuna",
		dialCode: "681",
		iso3166CountryCode2: "WF",
		iso3166CountryCode: "WLF",
		cultureCode: "wls-WF",
		currency: Currency.XPF,
		region: CultureRegion.APAC)]
	WallisandFutuna = 681,

	/// <summary>
	/// Yemen's value 967 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Yemen",
		dialCode: "967",
		iso3166CountryCode2: "YE",
		iso3166CountryCode: "YEM",
		cultureCode: "ar-YE",
		currency: Currency.YER,
		region: CultureRegion.APAC)]
	Yemen = 967,

	/// <summary>
	/// Zambia's value 260 equals its dial code.
	/// </summary>
	[Culture(
		countryName: "Zambia",
		dialCode: "260",
		iso3166CountryCode2: "ZM",
		iso3166CountryCode: "ZMB",
		cultureCode: "en-ZM",
		currency: Currency.ZMW,
		region: CultureRegion.Africa)]
	Zambia = 260,

	/// <summary>
	/// Zimbabwe is the last member, and its value 263 equals its dial code. New members need an
	/// explicit value that differs from every existing one unless an alias is intended.
	/// </summary>
	[Culture(
		countryName: "Zimbabwe",
		dialCode: "263",
		iso3166CountryCode2: "ZW",
		iso3166CountryCode: "ZWE",
		cultureCode: "en-ZW",
		currency: Currency.ZWL,
		region: CultureRegion.Africa)]
		Zimbabwe = 263,

	#endregion
}
