/*
 * Declares an internal enum with two values, OriginalFinal then FinalOriginal.
 */
namespace time.track.logic
{
    internal enum Sentido { OriginalFinal, FinalOriginal };
}
