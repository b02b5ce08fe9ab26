/// <summary>
/// Unit numbers are saved and sent to the server, and UnitManager picks classes and enemy pools by
/// number: 0..135 are all valid. IDs without a name are generic units: 45-54 and 66-113 melee,
/// 114-125 mage, 126-129 range, 130-135 the early-stage pool (melee).
/// </summary>
public enum UnitID
{
	NONE = 0,

	CLASHER = 1,
	GLIDER = 2,
	ARCHER = 3,
	ADEPT = 4,

	// Heroes
	Champion = 5,
	Whitemage = 6,
	Marksman = 7,
	Fencer = 8,
	Archmagef = 9,
	Necromancer = 10,
	Greatmagef = 11,
	Redmage = 12,
	Whitecleric = 13,
	Elfranger = 14,
	Bowman = 15,
	Ranger = 16,
	Master = 17,
	Spearmanx = 18,
	Druid = 19,
	Enchantress = 20,
	Sylph = 21,
	Shyde = 22,
	Shaman = 23,

	// Bosses
	Armageddon = 24,
	Blademaster = 25,
	Burner = 26,
	Enforcer = 27,
	Fighter = 28,
	Fire = 29,
	Flameheart = 30,
	Flare = 31,
	Hurricane = 32,
	Inferno = 33,
	Sky = 34,

	Direwolver = 35,
	Impaler = 36,
	Knight = 37,
	Pillager = 38,
	Rouser = 39,
	Spearman = 40,
	WolfRider = 41,
	Warrior = 42,
	Peasant = 43,
	Sergeant = 44,

	// Generic melee (45-54)
	Lord = 45,
	Ogre = 46,
	General = 47,
	Mwarrior = 48,
	Mfighter = 49,
	Myrmidon = 50,

	Steelclad = 55,
	Thunderer = 56,
	Thunderguard = 57,
	Sorceress = 58,
	Highlord = 59,
	Hero = 60,
	Elfmarshal = 61,
	Elflord = 62,
	Captain = 63,
	Avenger = 64,

	// Generic melee (66-113)
	Wraith = 66,
	Spectre = 67,
	Ghast = 68,
	Ghost = 69,
	Yeti = 70,

	// Generic mage (114-125)
	Lich = 114,
	Ancientlich = 115,
	Silvermage = 116,
	Darksorcerer = 117,
	Eldermage = 118,
	Greatmage = 119,
}
