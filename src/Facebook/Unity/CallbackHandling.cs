/*
 * Declares two callback delegates, one taking an IResult-derived result and one taking an
 * isUnityShown flag.
 */
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void HideUnityDelegate(bool isUnityShown);
}
