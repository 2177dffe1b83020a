/*
 * Builds one fixed table of crocodile part descriptors and hands it out through the base-class
 * override GetPartSettings. Each descriptor pairs a part category, a variant number (1, 2 or 3)
 * and a part name; some also pass true as a fourth argument. Each variant gets its own block of 27
 * static fields, and those fields are gathered into a single 81-entry static list. Nothing is
 * computed at run time: every call returns the same list built once when the class is initialized,
 * so all instances share the same settings.
 */
using System.Collections.Generic;
using static MatchingAnimal;

/// <summary>
/// Adds no instance state, so any two instances return identical settings. Only the part table
/// differs from other MatchingAnimalAnimationSettings subclasses.
/// </summary>
public class CrocodileAnimationSettings : MatchingAnimalAnimationSettings
{
    /// <summary>
    /// Variant 1 block. Every part passes variant number 1 as the second argument, and that number
    /// is what separates it from the same-named parts in blocks 2 and 3. For example,
    /// "CrocoBackLegLeft" appears three times, once with each of 1, 2 and 3.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO01BACKLEGLEFT = new sMatchingPartSettings(eAnimalPartType.BODY, 1, "CrocoBackLegLeft", true);
    private static readonly sMatchingPartSettings CROCO01BACKLEGLEFTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 1, "CrocoBackLegLeftFoot", true);
    private static readonly sMatchingPartSettings CROCO01BACKLEGRIGHT = new sMatchingPartSettings(eAnimalPartType.BODY, 1, "CrocoBackLegRight", true);
    private static readonly sMatchingPartSettings CROCO01BACKLEGRIGHTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 1, "CrocoBackLegRightFoot", true);
    /// <summary>
    /// Body, body-lines and body-scales names carry the variant in the string itself
    /// ("Croco01..."). The leg and foot names above do not, so for legs the integer argument is the
    /// only thing telling the variants apart.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO01BODY = new sMatchingPartSettings(eAnimalPartType.BODY, 1, "Croco01Body", true);
    private static readonly sMatchingPartSettings CROCO01BODYLINES = new sMatchingPartSettings(eAnimalPartType.BODY, 1, "Croco01BodyLines", true);
    private static readonly sMatchingPartSettings CROCO01FRONTLEGLEFT = new sMatchingPartSettings(eAnimalPartType.BODY, 1, "CrocoFrontLegLeft", true);
    private static readonly sMatchingPartSettings CROCO01FRONTLEGLEFTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 1, "CrocoFrontLegLeftFoot", true);
    private static readonly sMatchingPartSettings CROCO01FRONTLEGRIGHT = new sMatchingPartSettings(eAnimalPartType.BODY, 1, "CrocoFrontLegRight", true);
    private static readonly sMatchingPartSettings CROCO01FRONTLEGRIGHTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 1, "CrocoFrontLegRightFoot", true);
    /// <summary>
    /// Head-category parts start here and run through the right-eyelid blink entry. Several of them
    /// describe alternative mouth and eyelid states (closed, half open, snap, blink) that sit side
    /// by side as separate parts.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO01HEAD = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01Head", true);
    /// <summary>
    /// This head-belly entry uses the three-argument form, so its fourth value comes from the
    /// constructor's default rather than an explicit true. Tongue, mouth-int and tail-belly entries
    /// in every block do the same. Give one of them the same flag as its neighbours by adding true
    /// explicitly.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO01HEADBELLY = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "CrocoHeadBelly");
    private static readonly sMatchingPartSettings CROCO01HEADSNAP = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01HeadSnap", true);
    private static readonly sMatchingPartSettings CROCO01LEFTEYELID = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01LeftEyeLid", true);
    private static readonly sMatchingPartSettings CROCO01LEFTEYELIDBLINK = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01LeftEyeLidBlink", true);
    /// <summary>
    /// The closed, half-open and snap mouth shapes are separate descriptors. The snap shape also
    /// has its own top and bottom teeth parts and a matching head-snap part declared above.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO01MOUTHCLOSED = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01MouthClosed", true);
    private static readonly sMatchingPartSettings CROCO01MOUTHHALFOPEN = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01MouthHalfOpen", true);
    private static readonly sMatchingPartSettings CROCO01MOUTHSNAP = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01MouthSnap", true);
    private static readonly sMatchingPartSettings CROCO01MOUTHSNAPTEETHBOTTOM = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01MouthSnapTeethBottom", true);
    private static readonly sMatchingPartSettings CROCO01MOUTHSNAPTEETHTOP = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01MouthSnapTeethTop", true);
    private static readonly sMatchingPartSettings CROCO01MOUTHTONGUE = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01MouthTongue");
    private static readonly sMatchingPartSettings CROCO01MOUTHINT = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01MouthInt");
    private static readonly sMatchingPartSettings CROCO01RIGHTEYELID = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01RightEyeLid", true);
    private static readonly sMatchingPartSettings CROCO01RIGHTEYELIDBLINK = new sMatchingPartSettings(eAnimalPartType.HEAD, 1, "Croco01RightEyeLidBlink", true);
    /// <summary>
    /// Body scales are declared after the head parts but are still BODY category. The category
    /// argument, not the position in the block, decides which group a part belongs to.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO01BODYSCALES = new sMatchingPartSettings(eAnimalPartType.BODY, 1, "Croco01BodyScales", true);
    /// <summary>
    /// Tail parts take the TAIL category. The tail-belly name below is shared by all three
    /// variants, so only the variant number distinguishes them.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO01TAIL = new sMatchingPartSettings(eAnimalPartType.TAIL, 1, "Croco01Tail", true);
    private static readonly sMatchingPartSettings CROCO01TAILBELLY = new sMatchingPartSettings(eAnimalPartType.TAIL, 1, "CrocoTailBelly");

    /// <summary>
    /// Variant 2 block. It mirrors block 1 entry for entry, with the same category and
    /// fourth-argument pattern. The differences are the variant number 2 and, where a name is
    /// variant-specific, the "Croco02" prefix.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO02BACKLEGLEFT = new sMatchingPartSettings(eAnimalPartType.BODY, 2, "CrocoBackLegLeft", true);
    private static readonly sMatchingPartSettings CROCO02BACKLEGLEFTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 2, "CrocoBackLegLeftFoot", true);
    private static readonly sMatchingPartSettings CROCO02BACKLEGRIGHT = new sMatchingPartSettings(eAnimalPartType.BODY, 2, "CrocoBackLegRight", true);
    private static readonly sMatchingPartSettings CROCO02BACKLEGRIGHTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 2, "CrocoBackLegRightFoot", true);
    private static readonly sMatchingPartSettings CROCO02BODY = new sMatchingPartSettings(eAnimalPartType.BODY, 2, "Croco02Body", true);
    private static readonly sMatchingPartSettings CROCO02BODYLINES = new sMatchingPartSettings(eAnimalPartType.BODY, 2, "Croco02BodyLines", true);
    private static readonly sMatchingPartSettings CROCO02FRONTLEGLEFT = new sMatchingPartSettings(eAnimalPartType.BODY, 2, "CrocoFrontLegLeft", true);
    private static readonly sMatchingPartSettings CROCO02FRONTLEGLEFTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 2, "CrocoFrontLegLeftFoot", true);
    private static readonly sMatchingPartSettings CROCO02FRONTLEGRIGHT = new sMatchingPartSettings(eAnimalPartType.BODY, 2, "CrocoFrontLegRight", true);
    private static readonly sMatchingPartSettings CROCO02FRONTLEGRIGHTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 2, "CrocoFrontLegRightFoot", true);
    private static readonly sMatchingPartSettings CROCO02HEAD = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02Head", true);
    /// <summary>
    /// Same "CrocoHeadBelly" string as in blocks 1 and 3. Renaming it here without renaming the
    /// others would leave the variants with different names for what is otherwise the same slot.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO02HEADBELLY = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "CrocoHeadBelly");
    private static readonly sMatchingPartSettings CROCO02HEADSNAP = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02HeadSnap", true);
    private static readonly sMatchingPartSettings CROCO02LEFTEYELID = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02LeftEyeLid", true);
    private static readonly sMatchingPartSettings CROCO02LEFTEYELIDBLINK = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02LeftEyeLidBlink", true);
    private static readonly sMatchingPartSettings CROCO02MOUTHCLOSED = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02MouthClosed", true);
    private static readonly sMatchingPartSettings CROCO02MOUTHHALFOPEN = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02MouthHalfOpen", true);
    private static readonly sMatchingPartSettings CROCO02MOUTHSNAP = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02MouthSnap", true);
    private static readonly sMatchingPartSettings CROCO02MOUTHSNAPTEETHBOTTOM = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02MouthSnapTeethBottom", true);
    private static readonly sMatchingPartSettings CROCO02MOUTHSNAPTEETHTOP = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02MouthSnapTeethTop", true);
    private static readonly sMatchingPartSettings CROCO02MOUTHTONGUE = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02MouthTongue");
    private static readonly sMatchingPartSettings CROCO02MOUTHINT = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02MouthInt");
    private static readonly sMatchingPartSettings CROCO02RIGHTEYELID = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02RightEyeLid", true);
    private static readonly sMatchingPartSettings CROCO02RIGHTEYELIDBLINK = new sMatchingPartSettings(eAnimalPartType.HEAD, 2, "Croco02RightEyeLidBlink", true);
    private static readonly sMatchingPartSettings CROCO02BODYSCALES = new sMatchingPartSettings(eAnimalPartType.BODY, 2, "Croco02BodyScales", true);
    private static readonly sMatchingPartSettings CROCO02TAIL = new sMatchingPartSettings(eAnimalPartType.TAIL, 2, "Croco02Tail", true);
    private static readonly sMatchingPartSettings CROCO02TAILBELLY = new sMatchingPartSettings(eAnimalPartType.TAIL, 2, "CrocoTailBelly");

    /// <summary>
    /// Variant 3 block. It also has 27 entries, but the set differs: there is no body-lines part,
    /// and a head-scale part is added instead. Code that assumes all three variants expose
    /// identical part names will not hold for these two entries.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO03BACKLEGLEFT = new sMatchingPartSettings(eAnimalPartType.BODY, 3, "CrocoBackLegLeft", true);
    private static readonly sMatchingPartSettings CROCO03BACKLEGLEFTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 3, "CrocoBackLegLeftFoot", true);
    private static readonly sMatchingPartSettings CROCO03BACKLEGRIGHT = new sMatchingPartSettings(eAnimalPartType.BODY, 3, "CrocoBackLegRight", true);
    private static readonly sMatchingPartSettings CROCO03BACKLEGRIGHTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 3, "CrocoBackLegRightFoot", true);
    /// <summary>
    /// The variant 3 body is followed directly by the front legs, because this block has no
    /// body-lines entry to go between them.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO03BODY = new sMatchingPartSettings(eAnimalPartType.BODY, 3, "Croco03Body", true);
    private static readonly sMatchingPartSettings CROCO03FRONTLEGLEFT = new sMatchingPartSettings(eAnimalPartType.BODY, 3, "CrocoFrontLegLeft", true);
    private static readonly sMatchingPartSettings CROCO03FRONTLEGLEFTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 3, "CrocoFrontLegLeftFoot", true);
    private static readonly sMatchingPartSettings CROCO03FRONTLEGRIGHT = new sMatchingPartSettings(eAnimalPartType.BODY, 3, "CrocoFrontLegRight", true);
    private static readonly sMatchingPartSettings CROCO03FRONTLEGRIGHTFOOT = new sMatchingPartSettings(eAnimalPartType.BODY, 3, "CrocoFrontLegRightFoot", true);
    private static readonly sMatchingPartSettings CROCO03HEAD = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03Head", true);
    private static readonly sMatchingPartSettings CROCO03HEADBELLY = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "CrocoHeadBelly");
    /// <summary>
    /// The extra head-scale part exists only in variant 3. Its category argument is BODY, so it is
    /// grouped with body parts even though it is declared among the head entries.
    /// </summary>
    private static readonly sMatchingPartSettings CROCO03HEADSCALE = new sMatchingPartSettings(eAnimalPartType.BODY, 3, "Croco03HeadScale", true);
    private static readonly sMatchingPartSettings CROCO03HEADSNAP = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03HeadSnap", true);
    private static readonly sMatchingPartSettings CROCO03LEFTEYELID = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03LeftEyeLid", true);
    private static readonly sMatchingPartSettings CROCO03LEFTEYELIDBLINK = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03LeftEyeLidBlink", true);
    private static readonly sMatchingPartSettings CROCO03MOUTHCLOSED = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03MouthClosed", true);
    private static readonly sMatchingPartSettings CROCO03MOUTHHALFOPEN = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03MouthHalfOpen", true);
    private static readonly sMatchingPartSettings CROCO03MOUTHSNAP = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03MouthSnap", true);
    private static readonly sMatchingPartSettings CROCO03MOUTHSNAPTEETHBOTTOM = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03MouthSnapTeethBottom", true);
    private static readonly sMatchingPartSettings CROCO03MOUTHSNAPTEETHTOP = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03MouthSnapTeethTop", true);
    private static readonly sMatchingPartSettings CROCO03MOUTHTONGUE = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03MouthTongue");
    private static readonly sMatchingPartSettings CROCO03MOUTHINT = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03MouthInt");
    private static readonly sMatchingPartSettings CROCO03RIGHTEYELID = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03RightEyeLid", true);
    private static readonly sMatchingPartSettings CROCO03RIGHTEYELIDBLINK = new sMatchingPartSettings(eAnimalPartType.HEAD, 3, "Croco03RightEyeLidBlink", true);
    private static readonly sMatchingPartSettings CROCO03BODYSCALES = new sMatchingPartSettings(eAnimalPartType.BODY, 3, "Croco03BodyScales", true);
    private static readonly sMatchingPartSettings CROCO03TAIL = new sMatchingPartSettings(eAnimalPartType.TAIL, 3, "Croco03Tail", true);
    private static readonly sMatchingPartSettings CROCO03TAILBELLY = new sMatchingPartSettings(eAnimalPartType.TAIL, 3, "CrocoTailBelly");

    /// <summary>
    /// Static field initializers run in textual order. This list therefore has to stay below every
    /// part field it references. If it were moved above them, it would capture default,
    /// uninitialized values instead of the descriptors. The list holds 81 entries: the 27 fields of
    /// variant 1, then variant 2, then variant 3, each in its declaration order. A new part field
    /// does nothing until it is also added here. A part left out of this list is never returned by
    /// GetPartSettings.
    /// </summary>
    private static readonly List<sMatchingPartSettings> PART_SETTINGS =
    new List<sMatchingPartSettings>
    {
        CROCO01BACKLEGLEFT,
        CROCO01BACKLEGLEFTFOOT,
        CROCO01BACKLEGRIGHT,
        CROCO01BACKLEGRIGHTFOOT,
        CROCO01BODY,
        CROCO01BODYLINES,
        CROCO01FRONTLEGLEFT,
        CROCO01FRONTLEGLEFTFOOT,
        CROCO01FRONTLEGRIGHT,
        CROCO01FRONTLEGRIGHTFOOT,
        CROCO01HEAD,
        CROCO01HEADBELLY,
        CROCO01HEADSNAP,
        CROCO01LEFTEYELID,
        CROCO01LEFTEYELIDBLINK,
        CROCO01MOUTHCLOSED,
        CROCO01MOUTHHALFOPEN,
        CROCO01MOUTHSNAP,
        CROCO01MOUTHSNAPTEETHBOTTOM,
        CROCO01MOUTHSNAPTEETHTOP,
        CROCO01MOUTHTONGUE,
        CROCO01MOUTHINT,
        CROCO01RIGHTEYELID,
        CROCO01RIGHTEYELIDBLINK,
        CROCO01BODYSCALES,
        CROCO01TAIL,
        CROCO01TAILBELLY,

        CROCO02BACKLEGLEFT,
        CROCO02BACKLEGLEFTFOOT,
        CROCO02BACKLEGRIGHT,
        CROCO02BACKLEGRIGHTFOOT,
        CROCO02BODY,
        CROCO02BODYLINES,
        CROCO02FRONTLEGLEFT,
        CROCO02FRONTLEGLEFTFOOT,
        CROCO02FRONTLEGRIGHT,
        CROCO02FRONTLEGRIGHTFOOT,
        CROCO02HEAD,
        CROCO02HEADBELLY,
        CROCO02HEADSNAP,
        CROCO02LEFTEYELID,
        CROCO02LEFTEYELIDBLINK,
        CROCO02MOUTHCLOSED,
        CROCO02MOUTHHALFOPEN,
        CROCO02MOUTHSNAP,
        CROCO02MOUTHSNAPTEETHBOTTOM,
        CROCO02MOUTHSNAPTEETHTOP,
        CROCO02MOUTHTONGUE,
        CROCO02MOUTHINT,
        CROCO02RIGHTEYELID,
        CROCO02RIGHTEYELIDBLINK,
        CROCO02BODYSCALES,
        CROCO02TAIL,
        CROCO02TAILBELLY,

        CROCO03BACKLEGLEFT,
        CROCO03BACKLEGLEFTFOOT,
        CROCO03BACKLEGRIGHT,
        CROCO03BACKLEGRIGHTFOOT,
        CROCO03BODY,
        CROCO03FRONTLEGLEFT,
        CROCO03FRONTLEGLEFTFOOT,
        CROCO03FRONTLEGRIGHT,
        CROCO03FRONTLEGRIGHTFOOT,
        CROCO03HEAD,
        CROCO03HEADBELLY,
        CROCO03HEADSCALE,
        CROCO03HEADSNAP,
        CROCO03LEFTEYELID,
        CROCO03LEFTEYELIDBLINK,
        CROCO03MOUTHCLOSED,
        CROCO03MOUTHHALFOPEN,
        CROCO03MOUTHSNAP,
        CROCO03MOUTHSNAPTEETHBOTTOM,
        CROCO03MOUTHSNAPTEETHTOP,
        CROCO03MOUTHTONGUE,
        CROCO03MOUTHINT,
        CROCO03RIGHTEYELID,
        CROCO03RIGHTEYELIDBLINK,
        CROCO03BODYSCALES,
        CROCO03TAIL,
        CROCO03TAILBELLY,
    };

    /// <summary>
    /// Overrides the base-class hook so the shared animal code receives this crocodile's table. The
    /// result is never null and always has the same 81 entries.
    /// </summary>
    public override List<sMatchingPartSettings> GetPartSettings()
    {
        // Returns the shared static list itself, not a new list per call. Any caller that adds,
        // removes or reorders entries changes what every later call and every other instance sees.
        // A caller that needs its own modified copy should build a new list from this result.
        return PART_SETTINGS;
    }
}
