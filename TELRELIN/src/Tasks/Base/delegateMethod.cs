/*
 * Declares a delegate type for methods with no parameters and no result.
 */
namespace TELRELIN.Tasks.Base
{
    public delegate void delegateMethod();
}
