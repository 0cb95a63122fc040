/*
 * Precomputes Animator parameter and state name hashes once, in static fields, so animation code
 * passes ints instead of hashing a name on every call. A few names are also kept as plain strings
 * for calls that take a name.
 */
using UnityEngine;

public class HashAnim
{
    /// <summary>
    /// Kept as a plain string, not hashed.
    /// </summary>
    public static string defaultClip = "animation";
    /// <summary>
    /// A name always hashes to the same int, so these initializers run once and every later lookup
    /// reuses the stored value.
    /// </summary>
    public static int hashShowCanvas = Animator.StringToHash("ShowCanvas");
    public static int hashHideCanvas = Animator.StringToHash("HideCanvas");
    public static int hashClose = Animator.StringToHash("Close");


    /// <summary>
    /// String forms of the two canvas names hashed above; each pair must stay spelled alike or the
    /// string and hash calls will target different parameters.
    /// </summary>
    public static string showCanvas = "ShowCanvas";
    public static string hideCanvas = "HideCanvas";
    /// <summary>
    /// Each hashed string must match the name in the Animator exactly, case included, or the hash
    /// refers to nothing there.
    /// </summary>
    public static int tfgatCan = Animator.StringToHash("Gat");
    public static int tfShowCard1 = Animator.StringToHash("Labai1");
    public static int tfShowCard2 = Animator.StringToHash("Labai2");
    public static int tfShowCard3 = Animator.StringToHash("Labai3");
    public static int tfShowCard4 = Animator.StringToHash("Labai4");

    public static int idleHashAnim = Animator.StringToHash("Idle");
    public static int throwHashAnim = Animator.StringToHash("Throw");
    public static int atkHashAnim = Animator.StringToHash("Atk");
    public static int jumpHashAnim = Animator.StringToHash("Jump");
    public static int jumpAtkHashAnim = Animator.StringToHash("JumpAtk");
    public static int runHashAnim = Animator.StringToHash("Run");
    public static int fallHashAnim = Animator.StringToHash("Fall");
    public static int jump1HashAnim = Animator.StringToHash("Jump1");
    public static int jump2HashAnim = Animator.StringToHash("Jump2");
    public static int atk1HashAnim = Animator.StringToHash("Atk1");
    public static int atk2HashAnim = Animator.StringToHash("Atk2");
    public static int atk3HashAnim = Animator.StringToHash("Atk3");
    public static int velocityYHashAnim = Animator.StringToHash("VelocityY");
    public static int jumpAtk1HashAnim = Animator.StringToHash("JumpAtk1");
    public static int jumpAtk2HashAnim = Animator.StringToHash("JumpAtk2");
    public static int dieHashAnim = Animator.StringToHash("Die");
    public static int die1HashAnim = Animator.StringToHash("Die1");
    public static int die2HashAnim = Animator.StringToHash("Die2");
    public static int die3HashAnim = Animator.StringToHash("Die3");
    public static int hitHashAnim = Animator.StringToHash("Hit");
    public static int rebornHashAnim = Animator.StringToHash("Reborn");
    public static int flyHashAnim = Animator.StringToHash("Fly");
    public static int groundedHashAnim = Animator.StringToHash("Grounded");
    /// <summary>
    /// These two names contain a space, which is part of the hashed string and must appear in the
    /// Animator name too.
    /// </summary>
    public static int fadeInHashAnim = Animator.StringToHash("Fade In");
    public static int fadeOutHashAnim = Animator.StringToHash("Fade Out");
    public static int flashAtkHashAnim = Animator.StringToHash("FlashAtk");
    public static int appearHashAnim = Animator.StringToHash("Appear");
    public static int startHashAnim = Animator.StringToHash("Start");

    /// <summary>
    /// Hashes for the two skill names, used like the action hashes above.
    /// </summary>
    public static int skill1HashAnim = Animator.StringToHash("Skill1");
    public static int skill2HashAnim = Animator.StringToHash("Skill2");
}
