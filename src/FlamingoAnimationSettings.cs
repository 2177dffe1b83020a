/*
 * Supplies a fixed catalogue of part settings for three flamingo variants through the
 * GetPartSettings override of MatchingAnimalAnimationSettings. Each part is a static readonly
 * sMatchingPartSettings built from an eAnimalPartType, a variant number and a name string. All 66
 * parts are gathered into one static list when the class is first used. The class holds no
 * instance state, so every FlamingoAnimationSettings returns the same list object. The only order
 * the code needs is among the static initializers: the part fields must be set before the list
 * that gathers them is built.
 */
using System.Collections.Generic;

/// <summary>
/// Adds only data to MatchingAnimalAnimationSettings; its sole behaviour is the GetPartSettings
/// override, which gives any caller holding the base type this shared flamingo list.
/// </summary>
public class FlamingoAnimationSettings : MatchingAnimalAnimationSettings
{
    /// <summary>
    /// Variant 1 parts follow, one field per part. Every entry passes the same variant number as
    /// the digits in its field name, and the same final true flag. A new part is added by copying a
    /// line, changing its type, number and name, and listing the new field in PART_SETTINGS below.
    /// Across all variants only three eAnimalPartType values are used: HEAD, BODY and TAIL.
    /// </summary>
    private static readonly sMatchingPartSettings FLAMINGO01BODY = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 1, "Flamingo01Body", true);
    /// <summary>
    /// Calves, thighs and every foot pose are typed TAIL, while the upper legs and wings are typed
    /// BODY. In variant 1 this gives 6 HEAD, 5 BODY and 10 TAIL entries, 21 in total.
    /// </summary>
    private static readonly sMatchingPartSettings FLAMINGO01CALFLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 1, "Flamingo01CalfLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO01CALFRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 1, "Flamingo01CalfRight", true);
    private static readonly sMatchingPartSettings FLAMINGO01EYES = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Famingo01Eyes", true);
    /// <summary>
    /// Blink and wink are separate HEAD entries beside the plain eyes, so each eye state is its own
    /// part rather than a setting on the eyes entry.
    /// </summary>
    private static readonly sMatchingPartSettings FLAMINGO01EYESBLINK = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Flamingo01EyesBlink", true);
    private static readonly sMatchingPartSettings FLAMINGO01EYESWINK = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Flamingo01EyesWink", true);
    /// <summary>
    /// Each foot has three entries (plain, Bend and Flipped), all typed TAIL, so each side's foot
    /// appears three times per variant.
    /// </summary>
    private static readonly sMatchingPartSettings FLAMINGO01FOOTLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 1, "Flamingo01FootLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO01FOOTLEFTBEND = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 1, "Flamingo01FootLeftBend", true);
    private static readonly sMatchingPartSettings FLAMINGO01FOOTLEFTFLIPPED = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 1, "Flamingo01FootLeftFlipped", true);
    private static readonly sMatchingPartSettings FLAMINGO01FOOTRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 1, "Flamingo01FootRight", true);
    private static readonly sMatchingPartSettings FLAMINGO01FOOTRIGHTBEND = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 1, "Flamingo01FootRightBend", true);
    private static readonly sMatchingPartSettings FLAMINGO01FOOTRIGHTFLIPPED = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 1, "Flamingo01FootRightFlipped", true);
    /// <summary>
    /// The head, like the neck, mouth and all eye states, is typed HEAD, so the HEAD group covers
    /// everything from the neck up.
    /// </summary>
    private static readonly sMatchingPartSettings FLAMINGO01HEAD = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Flamingo01Head", true);
    private static readonly sMatchingPartSettings FLAMINGO01LEGLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 1, "Flamingo01LegLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO01LEGRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 1, "Flamingo01LegRight", true);
    private static readonly sMatchingPartSettings FLAMINGO01MOUTH = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Flamingo01Mouth", true);
    private static readonly sMatchingPartSettings FLAMINGO01NECK = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Flamingo01Neck", true);
    private static readonly sMatchingPartSettings FLAMINGO01THIGHLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 1, "Flamingo01ThighLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO01THIGHRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 1, "Flamingo01ThighRight", true);
    private static readonly sMatchingPartSettings FLAMINGO01WINGLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 1, "Flamingo01WingLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO01WINGRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 1, "Flamingo01WingRight", true);
    /// <summary>
    /// Variant 2 repeats the variant 1 set part for part, with variant number 2 and names carrying
    /// 02. Both sets have the same 21 parts with the same part types.
    /// </summary>
    private static readonly sMatchingPartSettings FLAMINGO02BODY = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 2, "Flamingo02Body", true);
    private static readonly sMatchingPartSettings FLAMINGO02CALFLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 2, "Flamingo02CalfLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO02CALFRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 2, "Flamingo02CalfRight", true);
    private static readonly sMatchingPartSettings FLAMINGO02EYES = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Famingo02Eyes", true);
    private static readonly sMatchingPartSettings FLAMINGO02EYESBLINK = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Flamingo02EyesBlink", true);
    private static readonly sMatchingPartSettings FLAMINGO02EYESWINK = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Flamingo02EyesWink", true);
    private static readonly sMatchingPartSettings FLAMINGO02FOOTLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 2, "Flamingo02FootLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO02FOOTLEFTBEND = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 2, "Flamingo02FootLeftBend", true);
    private static readonly sMatchingPartSettings FLAMINGO02FOOTLEFTFLIPPED = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 2, "Flamingo02FootLeftFlipped", true);
    private static readonly sMatchingPartSettings FLAMINGO02FOOTRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 2, "Flamingo02FootRight", true);
    private static readonly sMatchingPartSettings FLAMINGO02FOOTRIGHTBEND = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 2, "Flamingo02FootRightBend", true);
    private static readonly sMatchingPartSettings FLAMINGO02FOOTRIGHTFLIPPED = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 2, "Flamingo02FootRightFlipped", true);
    private static readonly sMatchingPartSettings FLAMINGO02HEAD = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Flamingo02Head", true);
    private static readonly sMatchingPartSettings FLAMINGO02LEGLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 2, "Flamingo02LegLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO02LEGRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 2, "Flamingo02LegRight", true);
    private static readonly sMatchingPartSettings FLAMINGO02MOUTH = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Flamingo02Mouth", true);
    private static readonly sMatchingPartSettings FLAMINGO02NECK = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Flamingo02Neck", true);
    private static readonly sMatchingPartSettings FLAMINGO02THIGHLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 2, "Flamingo02ThighLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO02THIGHRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 2, "Flamingo02ThighRight", true);
    private static readonly sMatchingPartSettings FLAMINGO02WINGLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 2, "Flamingo02WingLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO02WINGRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 2, "Flamingo02WingRight", true);
    /// <summary>
    /// Variant 3 has the same 21 parts as the others, plus three extra mouth entries, giving 24 and
    /// bringing the list total to 66.
    /// </summary>
    private static readonly sMatchingPartSettings FLAMINGO03BODY = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 3, "Flamingo03Body", true);
    private static readonly sMatchingPartSettings FLAMINGO03CALFLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 3, "Flamingo03CalfLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO03CALFRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 3, "Flamingo03CalfRight", true);
    private static readonly sMatchingPartSettings FLAMINGO03EYES = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Famingo03Eyes", true);
    private static readonly sMatchingPartSettings FLAMINGO03EYESBLINK = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Flamingo03EyesBlink", true);
    private static readonly sMatchingPartSettings FLAMINGO03EYESWINK = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Flamingo03EyesWink", true);
    private static readonly sMatchingPartSettings FLAMINGO03FOOTLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 3, "Flamingo03FootLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO03FOOTLEFTBEND = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 3, "Flamingo03FootLeftBend", true);
    private static readonly sMatchingPartSettings FLAMINGO03FOOTLEFTFLIPPED = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 3, "Flamingo03FootLeftFlipped", true);
    private static readonly sMatchingPartSettings FLAMINGO03FOOTRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 3, "Flamingo03FootRight", true);
    private static readonly sMatchingPartSettings FLAMINGO03FOOTRIGHTBEND = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 3, "Flamingo03FootRightBend", true);
    private static readonly sMatchingPartSettings FLAMINGO03FOOTRIGHTFLIPPED = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 3, "Flamingo03FootRightFlipped", true);
    private static readonly sMatchingPartSettings FLAMINGO03HEAD = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Flamingo03Head", true);
    private static readonly sMatchingPartSettings FLAMINGO03LEGLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 3, "Flamingo03LegLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO03LEGRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 3, "Flamingo03LegRight", true);
    private static readonly sMatchingPartSettings FLAMINGO03MOUTH = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Flamingo03Mouth", true);
    /// <summary>
    /// The bottom, bottom-with-tongue and closed mouth entries exist only for variant 3. They are
    /// typed HEAD like the plain mouth, raising that variant's HEAD count from 6 to 9.
    /// </summary>
    private static readonly sMatchingPartSettings FLAMINGO03MOUTHBOTTOM = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Flamingo03MouthBottom", true);
    private static readonly sMatchingPartSettings FLAMINGO03MOUTHBOTTOMTONGUE = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Flamingo03MouthBottomTongue", true);
    private static readonly sMatchingPartSettings FLAMINGO03MOUTHCLOSED = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Flamingo03MouthClosed", true);
    private static readonly sMatchingPartSettings FLAMINGO03NECK = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Flamingo03Neck", true);
    private static readonly sMatchingPartSettings FLAMINGO03THIGHLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 3, "Flamingo03ThighLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO03THIGHRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 3, "Flamingo03ThighRight", true);
    private static readonly sMatchingPartSettings FLAMINGO03WINGLEFT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 3, "Flamingo03WingLeft", true);
    private static readonly sMatchingPartSettings FLAMINGO03WINGRIGHT = new sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 3, "Flamingo03WingRight", true);
    /// <summary>
    /// Built from the fields above when the class's static initializers run. C# runs those
    /// initializers in the order they appear, so this declaration must stay after every part field;
    /// otherwise the list would capture their unassigned default values instead of the constructed
    /// settings. A part field left out of this list is never returned by GetPartSettings. Entries
    /// are ordered by variant, then by part name.
    /// </summary>
    private static readonly List<sMatchingPartSettings> PART_SETTINGS = new List<sMatchingPartSettings>() {
        FLAMINGO01BODY,
        FLAMINGO01CALFLEFT,
        FLAMINGO01CALFRIGHT,
        FLAMINGO01EYES,
        FLAMINGO01EYESBLINK,
        FLAMINGO01EYESWINK,
        FLAMINGO01FOOTLEFT,
        FLAMINGO01FOOTLEFTBEND,
        FLAMINGO01FOOTLEFTFLIPPED,
        FLAMINGO01FOOTRIGHT,
        FLAMINGO01FOOTRIGHTBEND,
        FLAMINGO01FOOTRIGHTFLIPPED,
        FLAMINGO01HEAD,
        FLAMINGO01LEGLEFT,
        FLAMINGO01LEGRIGHT,
        FLAMINGO01MOUTH,
        FLAMINGO01NECK,
        FLAMINGO01THIGHLEFT,
        FLAMINGO01THIGHRIGHT,
        FLAMINGO01WINGLEFT,
        FLAMINGO01WINGRIGHT,
        FLAMINGO02BODY,
        FLAMINGO02CALFLEFT,
        FLAMINGO02CALFRIGHT,
        FLAMINGO02EYES,
        FLAMINGO02EYESBLINK,
        FLAMINGO02EYESWINK,
        FLAMINGO02FOOTLEFT,
        FLAMINGO02FOOTLEFTBEND,
        FLAMINGO02FOOTLEFTFLIPPED,
        FLAMINGO02FOOTRIGHT,
        FLAMINGO02FOOTRIGHTBEND,
        FLAMINGO02FOOTRIGHTFLIPPED,
        FLAMINGO02HEAD,
        FLAMINGO02LEGLEFT,
        FLAMINGO02LEGRIGHT,
        FLAMINGO02MOUTH,
        FLAMINGO02NECK,
        FLAMINGO02THIGHLEFT,
        FLAMINGO02THIGHRIGHT,
        FLAMINGO02WINGLEFT,
        FLAMINGO02WINGRIGHT,
        FLAMINGO03BODY,
        FLAMINGO03CALFLEFT,
        FLAMINGO03CALFRIGHT,
        FLAMINGO03EYES,
        FLAMINGO03EYESBLINK,
        FLAMINGO03EYESWINK,
        FLAMINGO03FOOTLEFT,
        FLAMINGO03FOOTLEFTBEND,
        FLAMINGO03FOOTLEFTFLIPPED,
        FLAMINGO03FOOTRIGHT,
        FLAMINGO03FOOTRIGHTBEND,
        FLAMINGO03FOOTRIGHTFLIPPED,
        FLAMINGO03HEAD,
        FLAMINGO03LEGLEFT,
        FLAMINGO03LEGRIGHT,
        FLAMINGO03MOUTH,
        FLAMINGO03MOUTHBOTTOM,
        FLAMINGO03MOUTHBOTTOMTONGUE,
        FLAMINGO03MOUTHCLOSED,
        FLAMINGO03NECK,
        FLAMINGO03THIGHLEFT,
        FLAMINGO03THIGHRIGHT,
        FLAMINGO03WINGLEFT,
        FLAMINGO03WINGRIGHT
    };
    /// <summary>
    /// Returns the list as it is, with no filtering by variant or part type, so the caller receives
    /// all 66 entries for all three variants, each carrying its own variant number.
    /// </summary>
    public override List<sMatchingPartSettings> GetPartSettings()
    {
        // Every call on every instance returns this one List object. readonly stops the field from
        // being reassigned but not the list from being changed, so an Add, Remove or Sort by any
        // caller would alter what all later calls return.
        return PART_SETTINGS;
    }

}
