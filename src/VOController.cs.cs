/*
 * Declares a fixed catalogue of voice-over entries, each a VOController.sVOInfo built from a clip
 * string and two boolean flags, and gathers some of them into animal-keyed dictionaries and
 * ordered lists. Every member is static readonly, so the type initializer creates each value once,
 * in declaration order, the first time VOData is used, and all callers share it without needing a
 * VOData component in a scene. The single entries come first and the collections last, because
 * each collection initializer reads fields declared above it. Callers reach an entry by field
 * name, by a GameEnums.eAnimal key, or by list index; nothing here plays audio or chooses among
 * list items.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Holds only static data, so deriving from MonoBehaviour adds nothing to how the values are built
/// or read; every member is reached through the type name. Static field initializers run top to
/// bottom. A collection placed above a field it references would store that field's default value
/// instead of the built entry. Any exception in one initializer, such as a duplicate dictionary
/// key, fails the whole type initializer. After that, every access to any VOData member throws
/// TypeInitializationException. The readonly modifier fixes only each field's reference, so adding
/// to or removing from a shared list or dictionary changes it for all callers.
/// </summary>
public class VOData : MonoBehaviour
{
	
											//NULL
	public static readonly VOController.sVOInfo NULL_VO = new VOController.sVOInfo( string.Empty, true, false );
	
	
											//SPECIES FACT FILE VOICEOVERS
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ANTEATER01 = new VOController.sVOInfo( "EvmevanCC_FF_Anteater01", false, true );
	/// <summary>
	/// Every fact-file entry in this run passes the flag pair false, true, the same pair the
	/// congratulation and animal-name entries use. Species have three or four numbered clips each,
	/// for example four for the anteater and three for the archerfish. No list or dictionary in
	/// VOData groups the fact-file entries, so each one is reached only by its field name. Adding a
	/// fifth clip for a species means adding a new field and referencing it directly.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ANTEATER02 = new VOController.sVOInfo( "EvmevanCC_FF_Anteater02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ANTEATER03 = new VOController.sVOInfo( "EvmevanCC_FF_Anteater03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ANTEATER04 = new VOController.sVOInfo( "EvmevanCC_FF_Anteater04", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ARCHERFISH01 = new VOController.sVOInfo( "EvmevanCC_FF_Archerfish01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ARCHERFISH02 = new VOController.sVOInfo( "EvmevanCC_FF_Archerfish02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ARCHERFISH03 = new VOController.sVOInfo( "EvmevanCC_FF_Archerfish03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ARCTICFOX01 = new VOController.sVOInfo( "EvmevanCC_FF_ArcticFox01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ARCTICFOX02 = new VOController.sVOInfo( "EvmevanCC_FF_ArcticFox02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ARCTICFOX03 = new VOController.sVOInfo( "EvmevanCC_FF_ArcticFox03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ARCTICFOX04 = new VOController.sVOInfo( "EvmevanCC_FF_ArcticFox04", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_BALDEAGLE01 = new VOController.sVOInfo( "EvmevanCC_FF_BaldEagle01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_BALDEAGLE02 = new VOController.sVOInfo( "EvmevanCC_FF_BaldEagle02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_BALDEAGLE03 = new VOController.sVOInfo( "EvmevanCC_FF_BaldEagle03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_BOTTLENOSEDOLPHIN01 = new VOController.sVOInfo( "EvmevanCC_FF_BottlenoseDolphin01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_BOTTLENOSEDOLPHIN02 = new VOController.sVOInfo( "EvmevanCC_FF_BottlenoseDolphin02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_BOTTLENOSEDOLPHIN03 = new VOController.sVOInfo( "EvmevanCC_FF_BottlenoseDolphin03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_BOTTLENOSEDOLPHIN04 = new VOController.sVOInfo( "EvmevanCC_FF_BottlenoseDolphin04", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_CHAMELEON01 = new VOController.sVOInfo( "EvmevanCC_FF_Chameleon01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_CHAMELEON02 = new VOController.sVOInfo( "EvmevanCC_FF_Chameleon02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_CHAMELEON03 = new VOController.sVOInfo( "EvmevanCC_FF_Chameleon03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_CHAMELEON04 = new VOController.sVOInfo( "EvmevanCC_FF_Chameleon04", false, true );
	/// <summary>
	/// The species segment in these clip strings is EagleOwl, while the name and next entries
	/// further down use EurasianEagleOwl. The panda fact-file strings likewise use GiantPanda,
	/// while the name and next entries use Panda. Each field holds its own literal, so renaming the
	/// string in one family leaves the matching entries in the other families unchanged.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_FF_EAGLEOWL01 = new VOController.sVOInfo( "EvmevanCC_FF_EagleOwl01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_EAGLEOWL02 = new VOController.sVOInfo( "EvmevanCC_FF_EagleOwl02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_EAGLEOWL03 = new VOController.sVOInfo( "EvmevanCC_FF_EagleOwl03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_EAGLEOWL04 = new VOController.sVOInfo( "EvmevanCC_FF_EagleOwl04", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ELEPHANT01 = new VOController.sVOInfo( "EvmevanCC_FF_Elephant01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ELEPHANT02 = new VOController.sVOInfo( "EvmevanCC_FF_Elephant02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_ELEPHANT03 = new VOController.sVOInfo( "EvmevanCC_FF_Elephant03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_FLAMINGO01 = new VOController.sVOInfo( "EvmevanCC_FF_Flamingo01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_FLAMINGO02 = new VOController.sVOInfo( "EvmevanCC_FF_Flamingo02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_FLAMINGO03 = new VOController.sVOInfo( "EvmevanCC_FF_Flamingo03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_FLAMINGO04 = new VOController.sVOInfo( "EvmevanCC_FF_Flamingo04", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_GIANTPANDA01 = new VOController.sVOInfo( "EvmevanCC_FF_GiantPanda01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_GIANTPANDA02 = new VOController.sVOInfo( "EvmevanCC_FF_GiantPanda02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_GIANTPANDA03 = new VOController.sVOInfo( "EvmevanCC_FF_GiantPanda03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_GIANTPANDA04 = new VOController.sVOInfo( "EvmevanCC_FF_GiantPanda04", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_GRAYWOLF01 = new VOController.sVOInfo( "EvmevanCC_FF_GrayWolf01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_GRAYWOLF02 = new VOController.sVOInfo( "EvmevanCC_FF_GrayWolf02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_GRAYWOLF03 = new VOController.sVOInfo( "EvmevanCC_FF_GrayWolf03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_GRAYWOLF04 = new VOController.sVOInfo( "EvmevanCC_FF_GrayWolf04", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_KINGCOBRA01 = new VOController.sVOInfo( "EvmevanCC_FF_KingCobra01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_KINGCOBRA02 = new VOController.sVOInfo( "EvmevanCC_FF_KingCobra02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_KINGCOBRA03 = new VOController.sVOInfo( "EvmevanCC_FF_KingCobra03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_KINGCOBRA04 = new VOController.sVOInfo( "EvmevanCC_FF_KingCobra04", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_LEOPARDFROG01 = new VOController.sVOInfo( "EvmevanCC_FF_LeopardFrog01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_LEOPARDFROG02 = new VOController.sVOInfo( "EvmevanCC_FF_LeopardFrog02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_LEOPARDFROG03 = new VOController.sVOInfo( "EvmevanCC_FF_LeopardFrog03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_LION01 = new VOController.sVOInfo( "EvmevanCC_FF_Lion01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_LION02 = new VOController.sVOInfo( "EvmevanCC_FF_Lion02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_LION03 = new VOController.sVOInfo( "EvmevanCC_FF_Lion03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_OCTOPUS01 = new VOController.sVOInfo( "EvmevanCC_FF_Octopus01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_OCTOPUS02 = new VOController.sVOInfo( "EvmevanCC_FF_Octopus02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_OCTOPUS03 = new VOController.sVOInfo( "EvmevanCC_FF_Octopus03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_OCTOPUS04 = new VOController.sVOInfo( "EvmevanCC_FF_Octopus04", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_PLATYPUS01 = new VOController.sVOInfo( "EvmevanCC_FF_Platypus01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_PLATYPUS02 = new VOController.sVOInfo( "EvmevanCC_FF_Platypus02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_PLATYPUS03 = new VOController.sVOInfo( "EvmevanCC_FF_Platypus03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SALAMANDER01 = new VOController.sVOInfo( "EvmevanCC_FF_Salamander01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SALAMANDER02 = new VOController.sVOInfo( "EvmevanCC_FF_Salamander02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SALAMANDER03 = new VOController.sVOInfo( "EvmevanCC_FF_Salamander03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SALAMANDER04 = new VOController.sVOInfo( "EvmevanCC_FF_Salamander04", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SALTWATERCRODOCILE01 = new VOController.sVOInfo( "EvmevanCC_FF_SaltwaterCrodocile01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SALTWATERCRODOCILE02 = new VOController.sVOInfo( "EvmevanCC_FF_SaltwaterCrodocile02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SALTWATERCRODOCILE03 = new VOController.sVOInfo( "EvmevanCC_FF_SaltwaterCrodocile03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SIBERIANTIGER01 = new VOController.sVOInfo( "EvmevanCC_FF_SiberianTiger01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SIBERIANTIGER02 = new VOController.sVOInfo( "EvmevanCC_FF_SiberianTiger02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SIBERIANTIGER03 = new VOController.sVOInfo( "EvmevanCC_FF_SiberianTiger03", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SIBERIANTIGER04 = new VOController.sVOInfo( "EvmevanCC_FF_SiberianTiger04", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SNOWSHOEHARE01 = new VOController.sVOInfo( "EvmevanCC_FF_SnowshoeHare01", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SNOWSHOEHARE02 = new VOController.sVOInfo( "EvmevanCC_FF_SnowshoeHare02", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_FF_SNOWSHOEHARE03 = new VOController.sVOInfo( "EvmevanCC_FF_SnowshoeHare03", false, true );
	
	
											//GENERAIC TOUCH FEEDBACK
	public static readonly VOController.sVOInfo EVMEVANCC_ALLRIGHT = new VOController.sVOInfo( "EvmevanCC_AllRight", false, true );
	/// <summary>
	/// Unlike the congratulation entries around it, which pass false, true, this entry passes
	/// false, false. It is also absent from MINIGAME_COMPLETED_CONGRATULATIONS, so anything drawn
	/// from that list never yields the title clip.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_APPTITLE = new VOController.sVOInfo( "EvmevanCC_AppTitle", false, false );
	public static readonly VOController.sVOInfo EVMEVANCC_EXCELLENT = new VOController.sVOInfo( "EvmevanCC_Excellent", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_GOODJOB = new VOController.sVOInfo( "EvmevanCC_GoodJob", false, true );
	/// <summary>
	/// Both glove hint entries pass true, false, the pair used by the narrative, next-animal,
	/// replay and reset entries. The three touch and swipe hints below them pass false, false
	/// instead, so flag-based handling in VOController can treat these two glove hints differently
	/// from the other hints. Neither glove entry appears in a collection here.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_HINT_GLOVEREVEALCOLORS = new VOController.sVOInfo( "EvmevanCC_Hint_GloveRevealColors", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_HINT_GLOVEREVEALCOLORS_ALT = new VOController.sVOInfo( "EvmevanCC_Hint_GloveRevealColors_ALT", true, false );
	/// <summary>
	/// The swipe and touch hints share the false, false pair with the app title and the minigame
	/// instruction and hint clips. They are reached only by field name.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_HINT_SWIPEGLOBE = new VOController.sVOInfo( "EvmevanCC_Hint_SwipeGlobe", false, false );
	public static readonly VOController.sVOInfo EVMEVANCC_HINT_TOUCHCREATURE = new VOController.sVOInfo( "EvmevanCC_Hint_TouchCreature", false, false );
	public static readonly VOController.sVOInfo EVMEVANCC_HINT_TOUCHPLAY = new VOController.sVOInfo( "EvmevanCC_Hint_TouchPlay", false, false );
	/// <summary>
	/// The animal-name entries all pass false, true and are collected in ANIMAL_NAMES, keyed by
	/// GameEnums.eAnimal. The enum key does not always match the field name. For example, FISH maps
	/// to EVMEVANCC_NAME_ARCHERFISH, OWL to EVMEVANCC_NAME_EURASIANEAGLEOWL and COBRA to
	/// EVMEVANCC_NAME_KINGCOBRA. A lookup must therefore go through the dictionary, not through a
	/// name built from the enum value.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_ANTEATER = new VOController.sVOInfo( "EvmevanCC_Name_Anteater", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_ARCHERFISH = new VOController.sVOInfo( "EvmevanCC_Name_Archerfish", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_ARCTICFOX = new VOController.sVOInfo( "EvmevanCC_Name_ArcticFox", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_BALDEAGLE = new VOController.sVOInfo( "EvmevanCC_Name_BaldEagle", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_BOTTLENOSEDOLPHIN = new VOController.sVOInfo( "EvmevanCC_Name_BottlenoseDolphin", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_CHAMELEON = new VOController.sVOInfo( "EvmevanCC_Name_Chameleon", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_ELEPHANT = new VOController.sVOInfo( "EvmevanCC_Name_Elephant", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_EURASIANEAGLEOWL = new VOController.sVOInfo( "EvmevanCC_Name_EurasianEagleOwl", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_FLAMINGO = new VOController.sVOInfo( "EvmevanCC_Name_Flamingo", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_GRAYWOLF = new VOController.sVOInfo( "EvmevanCC_Name_GrayWolf", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_KINGCOBRA = new VOController.sVOInfo( "EvmevanCC_Name_KingCobra", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_LEOPARDFROG = new VOController.sVOInfo( "EvmevanCC_Name_LeopardFrog", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_LION = new VOController.sVOInfo( "EvmevanCC_Name_Lion", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_OCTOPUS = new VOController.sVOInfo( "EvmevanCC_Name_Octopus", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_PANDA = new VOController.sVOInfo( "EvmevanCC_Name_Panda", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_PLATYPUS = new VOController.sVOInfo( "EvmevanCC_Name_Platypus", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_SALAMANDER = new VOController.sVOInfo( "EvmevanCC_Name_Salamander", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_SALTWATERCROCODILE = new VOController.sVOInfo( "EvmevanCC_Name_SaltwaterCrocodile", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_SIBERIANTIGER = new VOController.sVOInfo( "EvmevanCC_Name_SiberianTiger", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_NAME_SNOWSHOEHARE = new VOController.sVOInfo( "EvmevanCC_Name_SnowshoeHare", false, true );
	/// <summary>
	/// The four narrative entries all pass true, false, and none of them is gathered into a list. A
	/// caller that plays them in sequence must name each field itself.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_NARRATIVE01 = new VOController.sVOInfo( "EvmevanCC_Narrative01", true, false  );
	public static readonly VOController.sVOInfo EVMEVANCC_NARRATIVE02 = new VOController.sVOInfo( "EvmevanCC_Narrative02", true, false  );
	public static readonly VOController.sVOInfo EVMEVANCC_NARRATIVE04 = new VOController.sVOInfo( "EvmevanCC_Narrative04", true, false  );
	public static readonly VOController.sVOInfo EVMEVANCC_NARRATIVE06 = new VOController.sVOInfo( "EvmevanCC_Narrative06", true, false  );
	/// <summary>
	/// The next-animal entries all pass true, false, the opposite pair from the animal-name entries
	/// just above. They are collected in NEXT_ANIMALS under the same twenty GameEnums.eAnimal keys
	/// that ANIMAL_NAMES uses. For any animal, the two dictionaries therefore return entries with
	/// opposite flag pairs.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_ANTEATER = new VOController.sVOInfo( "EvmevanCC_Next_Anteater", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_ARCHERFISH = new VOController.sVOInfo( "EvmevanCC_Next_Archerfish", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_ARCTICFOX = new VOController.sVOInfo( "EvmevanCC_Next_ArcticFox", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_BALDEAGLE = new VOController.sVOInfo( "EvmevanCC_Next_BaldEagle", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_BOTTLENOSEDOLPHIN = new VOController.sVOInfo( "EvmevanCC_Next_BottlenoseDolphin", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_CHAMELEON = new VOController.sVOInfo( "EvmevanCC_Next_Chameleon", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_ELEPHANT = new VOController.sVOInfo( "EvmevanCC_Next_Elephant", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_EURASIANEAGLEOWL = new VOController.sVOInfo( "EvmevanCC_Next_EurasianEagleOwl", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_FLAMINGO = new VOController.sVOInfo( "EvmevanCC_Next_Flamingo", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_GRAYWOLF = new VOController.sVOInfo( "EvmevanCC_Next_GrayWolf", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_KINGCOBRA = new VOController.sVOInfo( "EvmevanCC_Next_KingCobra", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_LEOPARDFROG = new VOController.sVOInfo( "EvmevanCC_Next_LeopardFrog", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_LION = new VOController.sVOInfo( "EvmevanCC_Next_Lion", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_OCTOPUS = new VOController.sVOInfo( "EvmevanCC_Next_Octopus", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_PANDA = new VOController.sVOInfo( "EvmevanCC_Next_Panda", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_PLATYPUS = new VOController.sVOInfo( "EvmevanCC_Next_Platypus", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_SALAMANDER = new VOController.sVOInfo( "EvmevanCC_Next_Salamander", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_SALTWATERCROCODILE = new VOController.sVOInfo( "EvmevanCC_Next_SaltwaterCrocodile", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_SIBERIANTIGER = new VOController.sVOInfo( "EvmevanCC_Next_SiberianTiger", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_NEXT_SNOWSHOEHARE = new VOController.sVOInfo( "EvmevanCC_Next_SnowshoeHare", true, false );
	/// <summary>
	/// Replay, reset and the tap-again reminder share the true, false pair with the narrative
	/// entries. Each is used by field name only, since no collection here contains them.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_REPLAY = new VOController.sVOInfo( "EvmevanCC_Replay", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_RESET = new VOController.sVOInfo( "EvmevanCC_Reset", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_TAPAGAINREMINDER = new VOController.sVOInfo( "EvmevanCC_TapAgainReminder", true, false );
	public static readonly VOController.sVOInfo EVMEVANCC_THATSTHEWAY = new VOController.sVOInfo( "EvmevanCC_Thatstheway", false, true );
	/// <summary>
	/// Both unlock-all entries pass false, true and are the only two members of
	/// EVMEVANCC_UNLOCKALL_RANDOM. Adding a third variant requires both a new field here and a new
	/// line in that list.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_UNLOCKALL = new VOController.sVOInfo( "EvmevanCC_UnlockAll", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_UNLOCKALL_ALT = new VOController.sVOInfo( "EvmevanCC_UnlockAll_ALT", false, true );
	/// <summary>
	/// This reminder passes false, false, unlike the two unlock-all entries above it, and it is not
	/// in EVMEVANCC_UNLOCKALL_RANDOM. Drawing from that list therefore never returns it.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_UNLOCKFULLREMINDER = new VOController.sVOInfo( "EvmevanCC_UnlockFullReminder", false, false );
	public static readonly VOController.sVOInfo EVMEVANCC_WELLDONE = new VOController.sVOInfo( "EvmevanCC_WellDone", false, true );
	public static readonly VOController.sVOInfo EVMEVANCC_YOUDIDIT = new VOController.sVOInfo( "EvmevanCC_YouDidIt", false, true );
	
	
											//MINIGAME VOICEOVERS
		//CAMOUFLAGE
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_CUSTOMIZATION01 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Customization01", false, false );
	/// <summary>
	/// All camouflage customization, find, hint and magnifying-glass entries pass false, false.
	/// Only the ten number entries further down differ, passing false, true. The customization
	/// clips are numbered 01 to 03 but are not collected in a list, so callers choose among them by
	/// field name.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_CUSTOMIZATION02 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Customization02", false, false );
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_CUSTOMIZATION03 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Customization03", false, false );
	/// <summary>
	/// The four find entries are reached only by field name. No dictionary maps a GameEnums.eAnimal
	/// value to its find clip, so a caller must pick the right field for the chameleon, fox, hare
	/// or octopus round itself.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_FINDCHAMELEONS = new VOController.sVOInfo( "EvmevanCC_Camouflage_FindChameleons", false, false );
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_FINDFOXES = new VOController.sVOInfo( "EvmevanCC_Camouflage_FindFoxes", false, false );
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_FINDHARES = new VOController.sVOInfo( "EvmevanCC_Camouflage_FindHares", false, false );
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_FINDOCTOPUSES = new VOController.sVOInfo( "EvmevanCC_Camouflage_FindOctopuses", false, false );
	/// <summary>
	/// This camouflage hint is a separate entry from the two magnifying-glass hints that follow. It
	/// is not in MAGNIFYING_GLASS_HINTS, so drawing from that list never returns it.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_HINT = new VOController.sVOInfo( "EvmevanCC_Camouflage_Hint", false, false  );
	/// <summary>
	/// This entry carries the same clip string as EVMEVANCC_CAMOUFLAGE_MG_INSTRUCTIONS, so both
	/// fields name one clip. Changing the string here leaves the other field unchanged.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_MG = new VOController.sVOInfo( "EvmevanCC_Camouflage_MG_Instructions", false, false );
	/// <summary>
	/// This clip string ("MG_Instruct_ALT") differs from the one in
	/// EVMEVANCC_CAMOUFLAGE_MG_INSTRUCTIONS_ALT ("MG_Instructions_ALT"), so the two ALT fields name
	/// different clips.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_MG_ALT = new VOController.sVOInfo( "EvmevanCC_Camouflage_MG_Instruct_ALT", false, false );
	/// <summary>
	/// Same clip string as EVMEVANCC_CAMOUFLAGE_MG. It is not part of MAGNIFYING_GLASS_HINTS; only
	/// EVMEVANCC_CAMOUFLAGE_MG is in that list.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_MG_INSTRUCTIONS = new VOController.sVOInfo( "EvmevanCC_Camouflage_MG_Instructions", false, false  ); 
	/// <summary>
	/// This is the only camouflage instruction entry that appears in no collection here. It is
	/// reached solely through this field, while the magnifying-glass list holds
	/// EVMEVANCC_CAMOUFLAGE_MG and EVMEVANCC_CAMOUFLAGE_MG_ALT instead.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_MG_INSTRUCTIONS_ALT = new VOController.sVOInfo( "EvmevanCC_Camouflage_MG_Instructions_ALT", false, false  ); 
	/// <summary>
	/// The number fields are declared in string-sort order (1, 10, 2, … 9), but
	/// CAMOUFLAGE_ITEM_NUMBERS lists them in numeric order. Declaration order here does not affect
	/// list position. Every number entry passes false, true, the same pair as the congratulation
	/// clips.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_NUMBER1 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Number1", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_NUMBER10 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Number10", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_NUMBER2 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Number2", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_NUMBER3 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Number3", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_NUMBER4 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Number4", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_NUMBER5 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Number5", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_NUMBER6 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Number6", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_NUMBER7 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Number7", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_NUMBER8 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Number8", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_CAMOUFLAGE_NUMBER9 = new VOController.sVOInfo( "EvmevanCC_Camouflage_Number9", false, true  ); 
	
	
		//COLOR THE ANIMAL
	public static readonly VOController.sVOInfo EVMEVANCC_COLORTHEANIMAL_HINTTAP = new VOController.sVOInfo( "EvmevanCC_ColortheAnimal_HintTap", false, false  ); 
	/// <summary>
	/// All five color-the-animal entries pass false, false, and none of them is placed in a list or
	/// dictionary. Each must be referenced by field name wherever it is played.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_COLORTHEANIMAL_INSTRUCTIONS = new VOController.sVOInfo( "EvmevanCC_ColortheAnimal_Instructions", false, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_COLORTHEANIMAL_INSTRUCTIONS_ALT = new VOController.sVOInfo( "EvmevanCC_ColortheAnimal_Instructions_ALT", false, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_COLORTHEANIMAL_HINTDONE = new VOController.sVOInfo( "EvmevanCC_ColortheAnimal_HintDone", false, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_COLORTHEANIMAL_HINTDRAW = new VOController.sVOInfo( "EvmevanCC_ColortheAnimal_HintDraw", false, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_COLORTHEANIMAL_HINTMULTICOLOR = new VOController.sVOInfo( "EvmevanCC_ColortheAnimal_HintMulticolor", false, false  ); 
	
	
		//FEEDING
	public static readonly VOController.sVOInfo EVMEVANCC_FEEDING_COLOREDINSECTS01 = new VOController.sVOInfo( "EvmevanCC_Feeding_ColoredInsects01", true, false  ); 
	/// <summary>
	/// The three colored-insect entries pass true, false and make up FEEDING_COLORED_INSECTS in 01,
	/// 02, 03 order. Index 0 therefore yields the 01 clip and index 2 the 03 clip.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_FEEDING_COLOREDINSECTS02 = new VOController.sVOInfo( "EvmevanCC_Feeding_ColoredInsects02", true, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_FEEDING_COLOREDINSECTS03 = new VOController.sVOInfo( "EvmevanCC_Feeding_ColoredInsects03", true, false  ); 
	/// <summary>
	/// The feeding hint and both feeding instruction entries pass false, false and sit in no
	/// collection. The ALT01 suffix is only part of the clip string; nothing here pairs it with the
	/// plain instructions entry.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_FEEDING_HINT = new VOController.sVOInfo( "EvmevanCC_Feeding_Hint", false, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_FEEDING_INSTRUCTIONS = new VOController.sVOInfo( "EvmevanCC_Feeding_Instructions", false, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_FEEDING_INSTRUCTIONS_ALT01 = new VOController.sVOInfo( "EvmevanCC_Feeding_Instructions_ALT01", false, false  );
	
	
		//MATCHING PARTS
	public static readonly VOController.sVOInfo EVMEVANCC_MATCHINGPARTS_DONE = new VOController.sVOInfo( "EvmevanCC_MatchingParts_Done", false, true  ); 
	/// <summary>
	/// Among the matching-parts entries, only Done, declared just above, passes false, true. Hint,
	/// both instruction entries and OneMore pass false, false. None of the matching-parts entries
	/// is collected.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_MATCHINGPARTS_HINT = new VOController.sVOInfo( "EvmevanCC_MatchingParts_Hint", false, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_MATCHINGPARTS_INSTRUCTIONS = new VOController.sVOInfo( "EvmevanCC_MatchingParts_Instructions", false, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_MATCHINGPARTS_INSTRUCTIONSALT = new VOController.sVOInfo( "EvmevanCC_MatchingParts_InstructionsALT", false, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_MATCHINGPARTS_ONEMORE = new VOController.sVOInfo( "EvmevanCC_MatchingParts_OneMore", false, false  ); 
	
	
		//ANIMAL SOUNDS
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_2ND = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_2nd", false, true  ); 
	/// <summary>
	/// The 2nd and 3rd entries both pass false, true and are the two members of SOUNDS_NEXT_ROUND,
	/// in that order. Index 0 is the 2nd clip and index 1 the 3rd.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_3RD = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_3rd", false, true  ); 
	/// <summary>
	/// The four correct-answer entries pass false, true and are the only values in
	/// SOUNDS_CORRECT_ANIMAL, keyed COBRA, OWL, TIGER and WOLF. They are the only animals with such
	/// a clip here.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_CORRECTCOBRA = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_CorrectCobra", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_CORRECTOWL = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_CorrectOwl", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_CORRECTTIGER = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_CorrectTiger", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_CORRECTWOLF = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_CorrectWolf", false, true  ); 
	/// <summary>
	/// The animal-sounds hint passes true, false, unlike the camouflage, feeding and matching-parts
	/// hints, which pass false, false.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_HINT = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_Hint", true, false  ); 
	/// <summary>
	/// The two animal-sounds instruction entries carry opposite flag pairs: 01 passes false, true
	/// and 02 passes true, false. Swapping which one is played therefore also swaps the flags
	/// VOController receives.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_INSTRUCTIONS01 = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_Instructions01", false, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_INSTRUCTIONS02 = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_Instructions02", true, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_INTHEMIC = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_InTheMic", true, false  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_LISTEN = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_Listen", true, false  ); 
	/// <summary>
	/// The two mic-again entries and EVMEVANCC_ANIMALSOUNDS_YOURVERSION are the only entries in
	/// VOData that pass true for both flags. MicLast, just below, passes false, true.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_MICAGAIN01 = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_MicAgain01", true, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_MICAGAIN02 = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_MicAgain02", true, true  ); 
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_MICLAST = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_MicLast", false, true  ); 
	/// <summary>
	/// The two mic-permission entries both pass false, true and form MICROPHONE_PERMISSION_REQUESTS
	/// in plain-then-ALT order.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_MICPERMISSION = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_MicPermission", false, true  );
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_MICPERMISSION_ALT = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_MicPermission_ALT", false, true  ); 
	/// <summary>
	/// Together with the two mic-again entries, this is one of the three entries here that pass
	/// true, true. Like them, it appears in no collection.
	/// </summary>
	public static readonly VOController.sVOInfo EVMEVANCC_ANIMALSOUNDS_YOURVERSION = new VOController.sVOInfo( "EvmevanCC_AnimalSounds_YourVersion", true, true  ); 
	
	
	
									//DICTIONARIES
	public static readonly Dictionary<GameEnums.eAnimal, VOController.sVOInfo> ANIMAL_NAMES = new Dictionary<GameEnums.eAnimal, VOController.sVOInfo>
																							{
																								{GameEnums.eAnimal.ANTEATER, EVMEVANCC_NAME_ANTEATER},
																								{GameEnums.eAnimal.CHAMELEON, EVMEVANCC_NAME_CHAMELEON},
																								{GameEnums.eAnimal.COBRA, EVMEVANCC_NAME_KINGCOBRA},
																								{GameEnums.eAnimal.CROCODILE, EVMEVANCC_NAME_SALTWATERCROCODILE},
																								{GameEnums.eAnimal.DOLPHIN, EVMEVANCC_NAME_BOTTLENOSEDOLPHIN},
																								{GameEnums.eAnimal.EAGLE, EVMEVANCC_NAME_BALDEAGLE},
																								{GameEnums.eAnimal.ELEPHANT, EVMEVANCC_NAME_ELEPHANT},
																								{GameEnums.eAnimal.FISH, EVMEVANCC_NAME_ARCHERFISH},
																								{GameEnums.eAnimal.FLAMINGO, EVMEVANCC_NAME_FLAMINGO},
																								{GameEnums.eAnimal.FOX, EVMEVANCC_NAME_ARCTICFOX},
																								{GameEnums.eAnimal.FROG, EVMEVANCC_NAME_LEOPARDFROG},
																								{GameEnums.eAnimal.HARE, EVMEVANCC_NAME_SNOWSHOEHARE},
																								{GameEnums.eAnimal.LION, EVMEVANCC_NAME_LION},
																								{GameEnums.eAnimal.OCTOPUS, EVMEVANCC_NAME_OCTOPUS},
																								{GameEnums.eAnimal.OWL, EVMEVANCC_NAME_EURASIANEAGLEOWL},
																								{GameEnums.eAnimal.PANDA, EVMEVANCC_NAME_PANDA},
																								{GameEnums.eAnimal.PLATYPUS, EVMEVANCC_NAME_PLATYPUS},
																								{GameEnums.eAnimal.SALAMANDER, EVMEVANCC_NAME_SALAMANDER},
																								{GameEnums.eAnimal.TIGER, EVMEVANCC_NAME_SIBERIANTIGER},
																								{GameEnums.eAnimal.WOLF, EVMEVANCC_NAME_GRAYWOLF}
																							};
	
	
	/// <summary>
	/// Uses the same twenty keys as ANIMAL_NAMES, each mapped to the matching next-animal entry.
	/// For example, HARE gives EVMEVANCC_NEXT_SNOWSHOEHARE and OWL gives
	/// EVMEVANCC_NEXT_EURASIANEAGLEOWL. Both dictionaries are built with collection initializers,
	/// which call Add, so a repeated key throws while the type initializes. A key added to
	/// GameEnums.eAnimal but not here makes the indexer throw KeyNotFoundException. TryGetValue
	/// returns false instead.
	/// </summary>
	public static readonly Dictionary<GameEnums.eAnimal, VOController.sVOInfo> NEXT_ANIMALS = new Dictionary<GameEnums.eAnimal, VOController.sVOInfo>
																							{
																								{GameEnums.eAnimal.ANTEATER, EVMEVANCC_NEXT_ANTEATER},
																								{GameEnums.eAnimal.CHAMELEON, EVMEVANCC_NEXT_CHAMELEON},
																								{GameEnums.eAnimal.COBRA, EVMEVANCC_NEXT_KINGCOBRA},
																								{GameEnums.eAnimal.CROCODILE, EVMEVANCC_NEXT_SALTWATERCROCODILE},
																								{GameEnums.eAnimal.DOLPHIN, EVMEVANCC_NEXT_BOTTLENOSEDOLPHIN},
																								{GameEnums.eAnimal.EAGLE, EVMEVANCC_NEXT_BALDEAGLE},
																								{GameEnums.eAnimal.ELEPHANT, EVMEVANCC_NEXT_ELEPHANT},
																								{GameEnums.eAnimal.FISH, EVMEVANCC_NEXT_ARCHERFISH},
																								{GameEnums.eAnimal.FLAMINGO, EVMEVANCC_NEXT_FLAMINGO},
																								{GameEnums.eAnimal.FOX, EVMEVANCC_NEXT_ARCTICFOX},
																								{GameEnums.eAnimal.FROG, EVMEVANCC_NEXT_LEOPARDFROG},
																								{GameEnums.eAnimal.HARE, EVMEVANCC_NEXT_SNOWSHOEHARE},
																								{GameEnums.eAnimal.LION, EVMEVANCC_NEXT_LION},
																								{GameEnums.eAnimal.OCTOPUS, EVMEVANCC_NEXT_OCTOPUS},
																								{GameEnums.eAnimal.OWL, EVMEVANCC_NEXT_EURASIANEAGLEOWL},
																								{GameEnums.eAnimal.PANDA, EVMEVANCC_NEXT_PANDA},
																								{GameEnums.eAnimal.PLATYPUS, EVMEVANCC_NEXT_PLATYPUS},
																								{GameEnums.eAnimal.SALAMANDER, EVMEVANCC_NEXT_SALAMANDER},
																								{GameEnums.eAnimal.TIGER, EVMEVANCC_NEXT_SIBERIANTIGER},
																								{GameEnums.eAnimal.WOLF, EVMEVANCC_NEXT_GRAYWOLF}
																							};
	
	/// <summary>
	/// Holds only four of the animals, COBRA, OWL, TIGER and WOLF, so indexing with any other key
	/// throws KeyNotFoundException. For example, SOUNDS_CORRECT_ANIMAL[GameEnums.eAnimal.LION]
	/// fails, while the same key works in ANIMAL_NAMES and NEXT_ANIMALS. Callers passing other
	/// animals should use TryGetValue or ContainsKey first.
	/// </summary>
	public static readonly Dictionary<GameEnums.eAnimal, VOController.sVOInfo> SOUNDS_CORRECT_ANIMAL = new Dictionary<GameEnums.eAnimal, VOController.sVOInfo>
																							{
																								{GameEnums.eAnimal.COBRA, EVMEVANCC_ANIMALSOUNDS_CORRECTCOBRA},
																								{GameEnums.eAnimal.OWL, EVMEVANCC_ANIMALSOUNDS_CORRECTOWL},
																								{GameEnums.eAnimal.TIGER, EVMEVANCC_ANIMALSOUNDS_CORRECTTIGER},
																								{GameEnums.eAnimal.WOLF, EVMEVANCC_ANIMALSOUNDS_CORRECTWOLF}
																							};
	
																							
	/// <summary>
	/// Orders the ten number entries so that index n - 1 holds the clip for number n. For example,
	/// n = 3 reads index 2 and gets EVMEVANCC_CAMOUFLAGE_NUMBER3, and n = 10 reads index 9 and gets
	/// EVMEVANCC_CAMOUFLAGE_NUMBER10. An n of 0 or 11 falls outside 0 to 9, and the List indexer
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	public static readonly List<VOController.sVOInfo> CAMOUFLAGE_ITEM_NUMBERS = new List<VOController.sVOInfo>
																							{
																								EVMEVANCC_CAMOUFLAGE_NUMBER1,
																								EVMEVANCC_CAMOUFLAGE_NUMBER2,
																								EVMEVANCC_CAMOUFLAGE_NUMBER3,
																								EVMEVANCC_CAMOUFLAGE_NUMBER4,
																								EVMEVANCC_CAMOUFLAGE_NUMBER5,
																								EVMEVANCC_CAMOUFLAGE_NUMBER6,
																								EVMEVANCC_CAMOUFLAGE_NUMBER7,
																								EVMEVANCC_CAMOUFLAGE_NUMBER8,
																								EVMEVANCC_CAMOUFLAGE_NUMBER9,
																								EVMEVANCC_CAMOUFLAGE_NUMBER10
																							};
																							
	/// <summary>
	/// Two entries, the plain request at index 0 and the ALT request at index 1. Any index used
	/// with this list must be 0 or 1.
	/// </summary>
	public static readonly List<VOController.sVOInfo> MICROPHONE_PERMISSION_REQUESTS = new List<VOController.sVOInfo>
																							{
																								EVMEVANCC_ANIMALSOUNDS_MICPERMISSION,
																								EVMEVANCC_ANIMALSOUNDS_MICPERMISSION_ALT
																							};
																							
	/// <summary>
	/// Contains the six entries that share the false, true pair with the fact-file clips.
	/// EVMEVANCC_APPTITLE, declared among them, is excluded. The order follows the field
	/// declarations, so index 0 is EVMEVANCC_ALLRIGHT and index 5 is EVMEVANCC_YOUDIDIT. The list
	/// holds only the entries; nothing here chooses among them.
	/// </summary>
	public static readonly List<VOController.sVOInfo> MINIGAME_COMPLETED_CONGRATULATIONS = new List<VOController.sVOInfo>
																							{
																								EVMEVANCC_ALLRIGHT,
																								EVMEVANCC_EXCELLENT,
																								EVMEVANCC_GOODJOB,
																								EVMEVANCC_THATSTHEWAY,
																								EVMEVANCC_WELLDONE,
																								EVMEVANCC_YOUDIDIT
																							};
																							
	/// <summary>
	/// Holds EVMEVANCC_CAMOUFLAGE_MG and EVMEVANCC_CAMOUFLAGE_MG_ALT. The first shares its clip
	/// string with EVMEVANCC_CAMOUFLAGE_MG_INSTRUCTIONS, so that clip is also reachable outside
	/// this list.
	/// </summary>
	public static readonly List<VOController.sVOInfo> MAGNIFYING_GLASS_HINTS = new List<VOController.sVOInfo>
																							{
																								EVMEVANCC_CAMOUFLAGE_MG,
																								EVMEVANCC_CAMOUFLAGE_MG_ALT
																							};
																							
	/// <summary>
	/// Despite the field's naming style, this is a list, not a single voice-over entry. It holds
	/// the plain unlock-all entry at index 0 and the ALT one at index 1. Any choice between them is
	/// left to callers, and an index outside 0 to 1 throws.
	/// </summary>
	public static readonly List<VOController.sVOInfo> EVMEVANCC_UNLOCKALL_RANDOM = new List<VOController.sVOInfo>
																							{
																								EVMEVANCC_UNLOCKALL,
																								EVMEVANCC_UNLOCKALL_ALT
																							};
																							
	/// <summary>
	/// Three entries in 01, 02, 03 order, all passing true, false. A valid index is 0, 1 or 2, so a
	/// round counter starting at 1 needs 1 subtracted before indexing.
	/// </summary>
	public static readonly List<VOController.sVOInfo> FEEDING_COLORED_INSECTS = new List<VOController.sVOInfo>
																							{
																								EVMEVANCC_FEEDING_COLOREDINSECTS01,
																								EVMEVANCC_FEEDING_COLOREDINSECTS02,
																								EVMEVANCC_FEEDING_COLOREDINSECTS03
																							};
																							
	/// <summary>
	/// The trailing comma after the last element is legal in a C# collection initializer and adds
	/// no entry, so Count is 2. Index 0 gives EVMEVANCC_ANIMALSOUNDS_2ND and index 1 gives
	/// EVMEVANCC_ANIMALSOUNDS_3RD. There is no entry for a first round, so a round number r from 2
	/// to 3 maps to index r - 2.
	/// </summary>
	public static readonly List<VOController.sVOInfo> SOUNDS_NEXT_ROUND = new List<VOController.sVOInfo>
																							{
																								EVMEVANCC_ANIMALSOUNDS_2ND,
																								EVMEVANCC_ANIMALSOUNDS_3RD,
																							};
}
