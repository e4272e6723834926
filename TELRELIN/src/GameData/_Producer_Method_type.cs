/*
 * Six action codes numbered 1 to 6; none is 0, the default value of the enum.
 */
namespace TELRELIN.GameData
{
    /// <summary>The six princess-maker actions (C2M_PrincessMaker.bAction).</summary>
    public enum _Producer_Method_type
    {
        Method_love = 1,
        Method_anger = 2,
        Method_tryilize = 3,
        Method_trimph = 4,
        Method_singla = 5,
        Method_pound = 6,
    }
}
